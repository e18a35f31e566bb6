/*
 * Lets code subscribe callbacks to animator state events by layer and state name instead of
 * writing a StateMachineBehaviour per state. Add and OnUpdate check that the state exists, hash
 * "layer.state" and store a Handler in one of four per-event maps. While enabled, the component
 * registers itself with a StateMachineBroadcaster behaviour found on its Animator. Its OnState*
 * methods take an AnimatorStateInfo, look up handlers by fullPathHash and run them. Update
 * handlers can also fire at a chosen normalized time within each loop, using the previous frame's
 * time stored per state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    [RequireComponent(typeof(Animator))]
    public class StateMachineListener : MonoBehaviour, StateMachineHandler
    {
        private Animator mTarget;

        /**
         * Key : StateHasCode
         * Value : HandlerList
         */
        private Dictionary<int, List<Handler>> mOnEnterCallback = new Dictionary<int, List<Handler>>();
        /// <summary>
        /// The exit, update and move maps work like the enter map. GetEventCallback chooses one of
        /// the four by event, and Remove drops a hash's entry once its list is empty.
        /// </summary>
        private Dictionary<int, List<Handler>> mOnExitCallback = new Dictionary<int, List<Handler>>();
        private Dictionary<int, List<Handler>> mOnUpdateCallback = new Dictionary<int, List<Handler>>();
        private Dictionary<int, List<Handler>> mOnMoveCallback = new Dictionary<int, List<Handler>>();

        /// <summary>
        /// Last seen normalized time of each active state, kept as a fraction in [0,1) by % 1f.
        /// OnStateEnter sets it, OnStateUpdate advances it and OnStateExit deletes it.
        /// </summary>
        private Dictionary<int, float> mPreviousUpdateTime = new Dictionary<int, float>();

        /// <summary>
        /// Fetches the Animator lazily so Add or HasState called before Awake still get the
        /// component; RequireComponent keeps one on the object.
        /// </summary>
        public Animator Target
        {
            get
            {
                if (mTarget == null)
                {
                    mTarget = GetComponent<Animator>();
                }
                return mTarget;
            }
        }

        /// <summary>
        /// Registers a callback that stays until Remove is called.
        /// </summary>
        public void Add(StateMachineEvent e, string layer, string state, System.Action callback)
        {
            Add(e, layer, state, callback, false);
        }

        /// <summary>
        /// Calls for a missing state or a null callback are ignored without error. A delegate
        /// already in the list is not added again, and its triggerOnce flag is left unchanged.
        /// </summary>
        public void Add(StateMachineEvent e, string layer, string state, System.Action callback, bool triggerOnce)
        {
            if (!HasState(layer, state))
                return;
            if (callback == null)
                return;
            // "Base Layer" and "S3" hash as "Base Layer.S3", the same full-path form that the
            // OnState* methods look up through fullPathHash for a state directly under its layer.
            int hash = Animator.StringToHash(layer + '.' + state);

            Dictionary<int, List<Handler>> map = GetEventCallback(e);
            if (!map.ContainsKey(hash))
            {
                map.Add(hash, new List<Handler>());
            }

            List<Handler> mList = map[hash];

            // Duplicates are matched by delegate equality, so a repeated Add of the same delegate
            // does nothing.
            int index = IndexOfHandler(mList, callback);
            if (index < 0)
            {
                var itm = new Handler();
                // -1 marks an untimed handler: TriggerCallback without times runs only these, and
                // the timed overload skips them because they fall outside any [0,1) window.
                itm.triggerTime = -1;
                itm.triggerOnce = triggerOnce;
                itm.triggerAction = callback;
                mList.Add(itm);
            }
        }

        public void OnUpdate(string layer, string state, float normalizedTime, System.Action callback)
        {
            OnUpdate(layer, state, normalizedTime, callback, false);
        }
        /// <summary>
        /// Adds a timed handler to the update map. normalizedTime is compared against the
        /// fractional part of the state's time, so for a looping state 0.5 fires at the midpoint of
        /// every loop.
        /// </summary>
        public void OnUpdate(string layer, string state, float normalizedTime, System.Action callback, bool triggerOnce)
        {
            if (!HasState(layer, state))
                return;
            if (callback == null)
                return;

            int hash = Animator.StringToHash(layer + '.' + state);

            Dictionary<int, List<Handler>> map = GetEventCallback(StateMachineEvent.OnUpdate);
            if (!map.ContainsKey(hash))
            {
                map.Add(hash, new List<Handler>());
            }

            List<Handler> mList = map[hash];

            int index = IndexOfHandler(mList, callback);
            if (index < 0)
            {
                var itm = new Handler();
                itm.triggerTime = normalizedTime;
                itm.triggerOnce = triggerOnce;
                itm.triggerAction = callback;
                mList.Add(itm);
            }
        }
        /// <summary>
        /// Returns the first position whose delegate is equal to callback under delegate ==, which
        /// compares target and method, or -1.
        /// </summary>
        private int IndexOfHandler(List<Handler> list, Action callback)
        {
            for (int i = 0, imax = list.Count; i < imax; i++)
            {
                if (list[i].triggerAction == callback)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Removes at most one matching handler. The state check and the hash must match those used
        /// by Add, or nothing is found.
        /// </summary>
        public void Remove(StateMachineEvent e, string layer, string state, System.Action callback)
        {
            if (!HasState(layer, state))
                return;

            int hash = Animator.StringToHash(layer + '.' + state);

            Dictionary<int, List<Handler>> map = GetEventCallback(e);

            if (map.ContainsKey(hash))
            {
                var list = map[hash];

                int index = IndexOfHandler(list, callback);
                if (index >= 0)
                {
                    list.RemoveAt(index);
                }

                // An empty list is dropped so the OnState* lookups stop finding the hash.
                if (list.Count == 0)
                    map.Remove(hash);
            }
        }

        /// <summary>
        /// Maps the four event kinds to their dictionaries and returns null for any other value.
        /// </summary>
        private Dictionary<int, List<Handler>> GetEventCallback(StateMachineEvent e)
        {
            switch (e)
            {
            case StateMachineEvent.OnEnter:
                return mOnEnterCallback;
            case StateMachineEvent.OnExit:
                return mOnExitCallback;
            case StateMachineEvent.OnUpdate:
                return mOnUpdateCallback;
            case StateMachineEvent.OnMove:
                return mOnMoveCallback;
            }
            return null;
        }

        /// <summary>
        /// Logs a warning and returns false when there is no Animator or a name is empty. Otherwise
        /// it asks the controller whether the short state name exists in the named layer.
        /// </summary>
        private bool HasState(string layer, string state)
        {
            if (Target == null)
            {
                Debug.LogWarning("Cant find component animator!");
                return false;
            }
            if (string.IsNullOrEmpty(layer) || string.IsNullOrEmpty(state))
            {
                Debug.LogWarning("Layer or State cant be empty!");
                return false;
            }
            // The state is hashed by its bare name here, while Add and Remove key their maps by
            // the full "layer.state" hash.
            int layerIndex = Target.GetLayerIndex(layer);
            int nameHashCode = Animator.StringToHash(state);
            return Target.HasState(layerIndex, nameHashCode);
        }

        void Awake()
        {
            mTarget = GetComponent<Animator>();
        }

        /// <summary>
        /// Subscription happens only if the controller has a StateMachineBroadcaster behaviour;
        /// without one, no callbacks ever run.
        /// </summary>
        void OnEnable()
        {
            if (Target != null)
            {
                StateMachineBroadcaster broadcaster = Target.GetBehaviour<StateMachineBroadcaster>();
                if (broadcaster != null)
                    broadcaster.AddHandler(this);
            }
        }

        /// <summary>
        /// Unregisters so a disabled listener receives no state events until it is enabled again.
        /// </summary>
        void OnDisable()
        {
            if (Target != null)
            {
                StateMachineBroadcaster broadcaster = Target.GetBehaviour<StateMachineBroadcaster>();
                if (broadcaster != null)
                    broadcaster.RemoveHandler(this);
            }
        }

        /// <summary>
        /// Runs only untimed handlers, over a copy of the list so callbacks may change it.
        /// Once-handlers are removed by reference after the loop.
        /// </summary>
        private void TriggerCallback(List<Handler> handlers)
        {
            List<Handler> removeHandlers = new List<Handler>();
            Handler[] snapshot = handlers.ToArray();
            for (int i = 0, imax = snapshot.Length; i < imax; i++)
            {
                var handler = snapshot[i];
                if (handler.triggerTime == -1)
                {
                    handler.triggerAction();
                    if (handler.triggerOnce)
                        removeHandlers.Add(handler);
                }
            }
            for (int i = removeHandlers.Count - 1; i >= 0; i--)
            {
                handlers.Remove(removeHandlers[i]);
            }
        }

        /// <summary>
        /// Runs timed handlers whose time falls in [previousTime, currentTime). If previousTime
        /// &gt; currentTime the state has looped, so the window wraps: previous 0.9 and current 0.1
        /// fire 0.95 and 0.05 but not 0.5. Runs over a copy of the list like the untimed overload.
        /// </summary>
        private void TriggerCallback(List<Handler> handlers, float previousTime, float currentTime)
        {
            List<Handler> removeHandlers = new List<Handler>();
            Handler[] snapshot = handlers.ToArray();
            for (int i = 0, imax = snapshot.Length; i < imax; i++)
            {
                var handler = snapshot[i];
                float triggerTime = handler.triggerTime;
                bool condition = false;

                if (previousTime > currentTime)
                {
                    condition = (triggerTime >= previousTime && triggerTime <= 1f) || (triggerTime >= 0 && triggerTime < currentTime);
                }
                else
                {
                    condition = (triggerTime >= previousTime && triggerTime < currentTime);
                }

                if (condition)
                {
                    handler.triggerAction();
                    if (handler.triggerOnce)
                        removeHandlers.Add(handler);
                }
            }
            for (int i = removeHandlers.Count - 1; i >= 0; i--)
            {
                handlers.Remove(removeHandlers[i]);
            }
        }

        /// <summary>
        /// Runs enter handlers first, then seeds the previous time with the entry time. The first
        /// update window therefore starts where the state began, not at zero.
        /// </summary>
        public void OnStateEnter(AnimatorStateInfo stateInfo, int layerIndex)
        {
            int hash = stateInfo.fullPathHash;

            if (mOnEnterCallback.ContainsKey(hash))
            {
                var callback = mOnEnterCallback[hash];
                if (callback != null)
                {
                    TriggerCallback(callback);
                }
            }

            if (!mPreviousUpdateTime.ContainsKey(hash))
            {
                mPreviousUpdateTime.Add(hash, stateInfo.normalizedTime % 1f);
            }
            else
            {
                mPreviousUpdateTime[hash] = stateInfo.normalizedTime % 1f;
            }
        }

        /// <summary>
        /// After exit handlers run, the stored time is dropped so the next entry starts fresh.
        /// </summary>
        public void OnStateExit(AnimatorStateInfo stateInfo, int layerIndex)
        {
            int hash = stateInfo.fullPathHash;

            if (mOnExitCallback.ContainsKey(hash))
            {
                var callback = mOnExitCallback[hash];
                if (callback != null)
                {
                    TriggerCallback(callback);
                }
            }

            if (mPreviousUpdateTime.ContainsKey(hash))
            {
                mPreviousUpdateTime.Remove(hash);
            }
        }

        /// <summary>
        /// Works out the window that timed handlers must fall in. For example, previous 0.2 and
        /// current 0.35 fire a handler set at 0.3; the next frame starts at 0.35.
        /// </summary>
        public void OnStateUpdate(AnimatorStateInfo stateInfo, int layerIndex)
        {
            int hash = stateInfo.fullPathHash;

            float currentTime = stateInfo.normalizedTime % 1f;
            float previousTime;
            // With no stored time the window is [current, current), which is empty, so only
            // untimed handlers run this frame.
            if (!mPreviousUpdateTime.TryGetValue(hash, out previousTime))
                previousTime = currentTime;

            if (mOnUpdateCallback.ContainsKey(hash))
            {
                var callback = mOnUpdateCallback[hash];
                if (callback != null)
                {
                    // Untimed handlers run every update, and timed ones only when their time is
                    // crossed. Each pass copies the list, so once-handlers removed by the first
                    // pass are gone before the second.
                    TriggerCallback(callback);
                    TriggerCallback(callback, previousTime, currentTime);
                }
            }

            // Stored even when the state has no update handlers, so the entry always holds the
            // latest fraction.
            mPreviousUpdateTime[hash] = currentTime;
        }

        /// <summary>
        /// Runs untimed move handlers on each move event; timed handlers in this map are never
        /// fired.
        /// </summary>
        public void OnStateMove(AnimatorStateInfo stateInfo, int layerIndex)
        {
            int hash = stateInfo.fullPathHash;
            if (mOnMoveCallback.ContainsKey(hash))
            {
                var callback = mOnMoveCallback[hash];
                if (callback != null)
                {
                    TriggerCallback(callback);
                }
            }
        }

        /// <summary>
        /// Returns the Animator's existing listener or adds one, so repeated calls share one set of
        /// handler maps.
        /// </summary>
        public static StateMachineListener Get(Animator animator)
        {
            StateMachineListener listener = animator.GetComponent<StateMachineListener>();
            if (listener == null)
                listener = animator.gameObject.AddComponent<StateMachineListener>();
            return listener;
        }

        /// <summary>
        /// Part of the handler interface; IK and sub-state-machine events are accepted and ignored.
        /// </summary>
        public void OnStateIK(AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public void OnStateMachineEnter(int stateMachinePathHash)
        {
        }

        public void OnStateMachineExit(int stateMachinePathHash)
        {
        }

        /// <summary>
        /// One registered callback: triggerTime is -1 for untimed handlers or a normalized time,
        /// and triggerOnce removes the handler after its first run.
        /// </summary>
        private sealed class Handler
        {
            public bool triggerOnce;
            public float triggerTime;
            public System.Action triggerAction;
        }
    }
}
