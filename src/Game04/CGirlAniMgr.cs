/*
 * Plays character animations by firing named triggers on the assigned Animator, so callers start
 * each clip with one method call.
 */
using UnityEngine;

namespace Game04
{
    public class CGirlAniMgr : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before any Play method runs, and its controller needs trigger
        /// parameters with these exact names.
        /// </summary>
        [ReadOnly ("动画控制器")]
        public Animator m_Animator;

        #region 方法
        //播放打扇动画
        public void PlayFan() {
            this.m_Animator.SetTrigger("Fan");
        }

        //播放飞吻动画
        public void PlayKiss()
        {
            this.m_Animator.SetTrigger("AirKiss");
        }

        public void PlayFanIn()
        {
            this.m_Animator.SetTrigger("Fan_in");
        }
        public void PlayFanOut()
        {
            this.m_Animator.SetTrigger("Fan_out");
        }
        #endregion
    }
}
