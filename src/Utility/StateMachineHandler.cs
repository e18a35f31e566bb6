using UnityEngine;

namespace Utility
{
    /// <summary>The events of an Animator state machine, as StateMachineListener registers them.</summary>
    public enum StateMachineEvent
    {
        OnEnter,
        OnExit,
        OnUpdate,
        OnMove
    }

    /// <summary>Receives the state events a StateMachineBroadcaster passes on.</summary>
    public interface StateMachineHandler
    {
        void OnStateEnter(AnimatorStateInfo stateInfo, int layerIndex);
        void OnStateExit(AnimatorStateInfo stateInfo, int layerIndex);
        void OnStateUpdate(AnimatorStateInfo stateInfo, int layerIndex);
        void OnStateMove(AnimatorStateInfo stateInfo, int layerIndex);
        void OnStateIK(AnimatorStateInfo stateInfo, int layerIndex);
        void OnStateMachineEnter(int stateMachinePathHash);
        void OnStateMachineExit(int stateMachinePathHash);
    }
}
