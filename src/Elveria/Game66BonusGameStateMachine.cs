/*
 * Animator state behaviour that finds the BonusGameAnim on the animator's object and reports it
 * finished on every update once the state is at least 98% played; BonusGameAnim passes on only the
 * first of those consecutive reports.
 */
using UnityEngine;

namespace Elveria
{
  public class Game66BonusGameStateMachine : StateMachineBehaviour
  {
    private BonusGameAnim m_BonusGameAnim;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      this.m_BonusGameAnim = animator.gameObject.GetComponent<BonusGameAnim>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      if (stateInfo.normalizedTime < 0.98f || this.m_BonusGameAnim == null)
        return;
      this.m_BonusGameAnim.onEnterBonusGameFinished();
    }
  }
}
