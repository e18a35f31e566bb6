using UnityEngine;

namespace Elveria
{
  /// <summary>
  /// Tells GameOverAnim on the same object that the animator state has nearly finished.
  /// </summary>
  public class Game66GameOverStateMachine : StateMachineBehaviour
  {
    private GameOverAnim m_GameOverAnim;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      this.m_GameOverAnim = animator.gameObject.GetComponent<GameOverAnim>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      // Fires on each update from 98% onward; GameOverAnim passes on only the first call of a run.
      if (stateInfo.normalizedTime < 0.98f || this.m_GameOverAnim == null)
        return;
      this.m_GameOverAnim.onExitBonusGameFinished();
    }
  }
}
