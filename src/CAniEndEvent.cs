/*
 * When its animator state is entered, hides the animator's game object, then invokes every handler
 * subscribed to m_funEnd.
 */
using UnityEngine;

public class CAniEndEvent : StateMachineBehaviour
{
    public delegate void VoidDelegate();
    public event VoidDelegate m_funEnd = null;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(false);
        if (m_funEnd != null)
        {
            m_funEnd();
        }
    }
}
