/*
 * Builds a singly linked chain of message filters, each of which can be switched on or off by type
 * or by name. Get walks the chain and returns null as soon as an enabled node rejects the message;
 * otherwise it returns the message itself. Enable and disable requests travel down the chain to
 * the first matching node. A state change is pushed to that node's subject and forwarded up toward
 * the head through AddSubFilter subscriptions.
 */
using System;
using UniRx;

namespace Lobby
{
    abstract public class MessageFilter
    {
        /// <summary>
        /// Next node in the chain; null marks the end.
        /// </summary>
        private MessageFilter mSubFilter = null;
        private Subject<MessageFilter> mChangedSubject = new Subject<MessageFilter>();
        private string mName;
        /// <summary>
        /// Every constructor leaves a filter disabled, so a new chain passes all messages until
        /// some filter is enabled.
        /// </summary>
        private bool mEnabled;

        public MessageFilter(string name, MessageFilter subFilter)
        {
            mName = name;
            mSubFilter = subFilter;
            mEnabled = false;
        }

        public MessageFilter(string name)
        {
            mName = name;
            mSubFilter = null;
            mEnabled = false;
        }

        public MessageFilter(MessageFilter subFilter)
        {
            // GetType().Name gives the runtime type's name, so an unnamed TypeFilter<T> is named
            // TypeFilter`1 whatever T is, and name lookups stop at the first such node.
            mName = this.GetType().Name;
            mSubFilter = subFilter;
            mEnabled = false;
        }

        public MessageFilter()
        {
            mName = this.GetType().Name;
            mSubFilter = null;
            mEnabled = false;
        }

        public MessageFilter SubFilter
        {
            get { return mSubFilter; }
            set { mSubFilter = value; }
        }

        public MessageFilter AddSubFilter(MessageFilter filter)
        {
            // Appends at the tail by recursion, and only the node that becomes the direct parent
            // subscribes to the new filter. Changes therefore bubble up parent by parent to the
            // head. A sub-filter given through a constructor or the SubFilter setter gets no such
            // subscription.
            if (mSubFilter == null)
            {
                mSubFilter = filter;
                mSubFilter.SubscribeChanged(x => mChangedSubject.OnNext(x));
            }
            else
            {
                mSubFilter.AddSubFilter(filter);
            }
            return this;
        }

        /// <summary>
        /// 添加对MessageFilter使能发生变化的监听，如果enabled发生变化会Invoke(this)
        /// </summary>
        public IDisposable SubscribeChanged(Action<MessageFilter> action)
        {
            return mChangedSubject.Subscribe(action);
        }

        /// <summary>
        /// 将已有的MessageFilter手动开启，使之对消息有过滤作用
        /// </summary>
        /// <typeparam name="T">要开启的过滤器类</typeparam>
        public void EnableFilter<T>() where T : MessageFilter
        {
            // Stops at the first node of type T, even if that node was already enabled, so later
            // nodes of the same type are never reached.
            if (this is T)
            {
                if (!mEnabled)
                {
                    mEnabled = true;
                    mChangedSubject.OnNext(this);
                }
            }
            else if (mSubFilter != null)
            {
                mSubFilter.EnableFilter<T>();
            }
        }

        /// <summary>
        /// 将已有的MessageFilter手动关闭，使之对消息没有过滤作用
        /// </summary>
        /// <typeparam name="T">要关闭的过滤器类</typeparam>
        public void DisableFilter<T>() where T : MessageFilter
        {
            if (this is T)
            {
                if (mEnabled)
                {
                    mEnabled = false;
                    mChangedSubject.OnNext(this);
                }
            }
            else if (mSubFilter != null)
            {
                mSubFilter.DisableFilter<T>();
            }
        }

        /// <summary>
        /// 将已有的MessageFilter手动开启，使之对消息有过滤作用
        /// </summary>
        /// <param name="name">要开启的过滤器名</param>
        public void EnableFilter(string name)
        {
            if (string.Equals(mName, name))
            {
                if (!mEnabled)
                {
                    mEnabled = true;
                    mChangedSubject.OnNext(this);
                }
            }
            else if (mSubFilter != null)
            {
                mSubFilter.EnableFilter(name);
            }
        }

        /// <summary>
        /// 将已有的MessageFilter手动关闭，使之对消息没有过滤作用
        /// </summary>
        /// <param name="name">要关闭的过滤器名</param>
        public void DisableFilter(string name)
        {
            if (string.Equals(mName, name))
            {
                if (mEnabled)
                {
                    mEnabled = false;
                    mChangedSubject.OnNext(this);
                }
            }
            else if (mSubFilter != null)
            {
                mSubFilter.DisableFilter(name);
            }
        }

        /// <summary>
        /// Returns the first node that is both a T and named name; a name match on a node of
        /// another type is skipped and the search continues.
        /// </summary>
        public T GetFilter<T>(string name) where T : MessageFilter
        {
            if (this is T)
            {
                if (string.Equals(mName, name))
                {
                    return (T)this;
                }
            }

            if (mSubFilter != null)
            {
                return mSubFilter.GetFilter<T>(name);
            }

            return null;
        }

        public T GetFilter<T>() where T : MessageFilter
        {
            if (this is T)
            {
                return (T)this;
            }

            if (mSubFilter != null)
            {
                return mSubFilter.GetFilter<T>();
            }
            else
            {
                return null;
            }
        }

        public BaseMessage Get(BaseMessage message)
        {
            // A disabled node passes every message without calling CanPass. Example: for a chain
            // where A is enabled and rejects, followed by B, Get returns null without asking B.
            if (mEnabled && CanPass(message) == false)
            {
                return null;
            }

            if (mSubFilter != null)
            {
                return mSubFilter.Get(message);
            }

            return message;
        }

        abstract protected bool CanPass(BaseMessage message);
    }

}
