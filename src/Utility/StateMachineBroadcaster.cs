//=============================================================================
// 有限状态机“广播器”
//-----------------------------------------------------------------------------
// 从StateMachineBehaviour派生来的类，因此在运行时需要将该脚本拖放到动画编辑器
// 里某个状态下的Behavior属性上，否则不会起作用。
//=============================================================================

using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// 有限状态机的“广播器”
    /// </summary>
    public class StateMachineBroadcaster : StateMachineBehaviour
    {
        /// <summary>
        /// 存储多个动画事件处理器
        /// </summary>
        private List<StateMachineHandler> mHandlers = new List<StateMachineHandler>();

        /// <summary>
        /// 增加一个动画事件处理器
        /// </summary>
        public void AddHandler(StateMachineHandler handler)
        {
            // Duplicates are ignored, so each handler receives at most one call per animator
            // event.
            if (!mHandlers.Contains(handler))
            {
                mHandlers.Add(handler);
            }
        }

        /// <summary>
        /// 删除一个动画事件处理器
        /// </summary>
        public void RemoveHandler(StateMachineHandler handler)
        {
            // Removing a handler that was never added does nothing.
            if (mHandlers.Contains(handler))
            {
                bool ret = mHandlers.Remove(handler);
            }
        }

        public bool ContainsHandler(StateMachineHandler handler)
        {
            return mHandlers.Contains(handler);
        }

        /// <summary>
        /// Forwards the state enter event to each handler in the order they were added, without the
        /// Animator argument; the count is read once, so a handler added during the loop is not
        /// called until the next event.
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            for (int i = 0, imax = mHandlers.Count; i < imax; ++i)
            {
                mHandlers[i].OnStateEnter(stateInfo, layerIndex);
            }
        }

        /// <summary>
        /// Called by the animator on every update of the state, and forwards that update to each
        /// handler.
        /// </summary>
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            for (int i = 0, imax = mHandlers.Count; i < imax; ++i)
            {
                mHandlers[i].OnStateUpdate(stateInfo, layerIndex);
            }
        }

        /// <summary>
        /// Forwards the state exit event to each handler, in the order they were added.
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            for (int i = 0, imax = mHandlers.Count; i < imax; ++i)
            {
                mHandlers[i].OnStateExit(stateInfo, layerIndex);
            }
        }

        /// <summary>
        /// Forwards the root-motion callback to each handler, without the Animator argument.
        /// </summary>
        public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            for (int i = 0, imax = mHandlers.Count; i < imax; ++i)
            {
                mHandlers[i].OnStateMove(stateInfo, layerIndex);
            }
        }

        /// <summary>
        /// Forwards the IK callback to each handler, without the Animator argument.
        /// </summary>
        public override void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            for (int i = 0, imax = mHandlers.Count; i < imax; ++i)
            {
                mHandlers[i].OnStateIK(stateInfo, layerIndex);
            }
        }


        /// <summary>
        /// Passes the sub-state machine path hash so handlers can tell which state machine was
        /// entered.
        /// </summary>
        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
            for (int i = 0, imax = mHandlers.Count; i < imax; ++i)
            {
                mHandlers[i].OnStateMachineEnter(stateMachinePathHash);
            }
        }

        /// <summary>
        /// Passes the sub-state machine path hash so handlers can tell which state machine was
        /// left.
        /// </summary>
        public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
        {
            for (int i = 0, imax = mHandlers.Count; i < imax; ++i)
            {
                mHandlers[i].OnStateMachineExit(stateMachinePathHash);
            }
        }
    }
}
