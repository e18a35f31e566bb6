/*
 * Queues method calls from any thread and runs them on the Unity main thread. Send builds a Work,
 * which resolves the target method by reflection at once on the calling thread, then appends it
 * under a lock. Each frame, Update runs the items that were queued when the frame began, in order,
 * and removes them from the front. UtilityLibrary attaches this component to a hidden GameObject
 * and routes RunOnMainThread through it, so listener callbacks from Java run here.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Obravo.UtilityLib
{
    public class WorkHandler : MonoBehaviour
    {
        /// <summary>
        /// Holds a bound method and its arguments. Lookup happens in the constructor, so a bad name
        /// or argument list throws from Send rather than in a later frame.
        /// </summary>
        public class Work
        {
            private object mTarget;
            private MethodInfo mMethod;
            private object[] mParameters;

            private bool mProcessed;

            public Work(object target, string methodName, object[] parameters)
            {
                if (target == null)
                {
                    throw new ArgumentNullException("Target is null.");
                }

                if (string.IsNullOrEmpty(methodName))
                {
                    throw new ArgumentException("Method is null or empty");
                }

                MethodInfo method = null;

                if (parameters != null && parameters.Length > 0)
                {
                    // Lookup uses each argument's runtime type: { someString, 3 } searches for
                    // (String, Int32). A null argument is looked up as object.
                    Type[] paramTypes = new Type[parameters.Length];

                    for (int i = 0; i < parameters.Length; i++)
                    {
                        object param = parameters[i];
                        if (param == null)
                        {
                            paramTypes[i] = typeof(object);
                        }
                        else
                        {
                            paramTypes[i] = param.GetType();
                        }
                    }

                    method = target.GetType().GetMethod(
                        methodName,
                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
                        null,
                        CallingConventions.Any,
                        paramTypes,
                        null);
                }
                else
                {
                    // With no arguments, the match is by name alone across public and non-public
                    // instance methods. Overloads of that name make GetMethod throw an ambiguous
                    // match exception.
                    method = target.GetType().GetMethod(
                        methodName,
                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                }

                if (method == null)
                {
                    throw new ArgumentException("Method name or parameter is wrong.");
                }

                mTarget = target;
                mMethod = method;
                mParameters = parameters;
            }

            public bool Processed
            {
                get { return mProcessed; }
            }

            public void Process()
            {
                // Set before invoking, so Processed reads true even if the method throws.
                mProcessed = true;

                if (mParameters != null && mParameters.Length > 0)
                {
                    // Reflection wraps any exception from the target in TargetInvocationException.
                    mMethod.Invoke(mTarget, mParameters);
                }
                else
                {
                    mMethod.Invoke(mTarget, null);
                }
            }
        }

        private readonly List<Work> mWorkQueue = new List<Work>();
        private readonly object mLock = new object();

        public void Send(object target, string methodName, params object[] parameters)
        {
            Work work = new Work(target, methodName, parameters);

            lock (mLock)
            {
                mWorkQueue.Add(work);
            }
        }

        /// <summary>
        /// Unity calls this once per frame on the main thread.
        /// </summary>
        private void Update()
        {
            int count = 0;

            lock (mLock)
            {
                // Only this count is processed. Items Send adds during the loop wait for the next
                // frame. Indexing stays valid because Send only appends and only the finally block
                // removes.
                count = mWorkQueue.Count;
            }

            if (count > 0)
            {
                int done = 0;

                try
                {
                    for (int i = 0; i < count; i++)
                    {
                        Work work = null;

                        lock (mLock)
                        {
                            work = mWorkQueue[i];
                        }

                        // Runs outside the lock so a target method can call Send without deadlock; if
                        // it throws, that item is dropped and the rest of this batch waits for the
                        // next frame.
                        done = i + 1;
                        work.Process();
                    }
                }
                finally
                {
                    lock (mLock)
                    {
                        // Removes the processed items, including one that threw. For example, with
                        // 3 queued and the second throwing, done is 2: the third stays queued and
                        // the exception leaves Update.
                        mWorkQueue.RemoveRange(0, done);
                    }
                }
            }
        }
    }
}
