/*
 * Animator state behaviour that calls BonusLightAnim.onStartAtkFinished on every update once the
 * state is at least 98% played; that method forwards each call, so the callback can run on several
 * frames.
 */
using UnityEngine;

namespace Elveria
{
  public class Game66BonusStartAtkStateMachine : StateMachineBehaviour
  {
    private BonusLightAnim m_BonusLightAnim;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      this.m_BonusLightAnim = animator.gameObject.GetComponent<BonusLightAnim>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      if (stateInfo.normalizedTime < 0.98f || this.m_BonusLightAnim == null)
        return;
      this.m_BonusLightAnim.onStartAtkFinished();
    }
  }
}
