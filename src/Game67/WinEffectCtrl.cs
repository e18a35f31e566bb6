/*
 * Starts and stops a win effect. StartAnim rewinds and plays every TweenAlpha forward, starts
 * every SpriteAnim with its default looping settings, then activates m_WinEffectObj. StopAnim
 * deactivates it and stops the sprites with alpha 0, leaving the tweens where they are.
 */
using UnityEngine;

namespace Game67
{
    public class WinEffectCtrl : MonoBehaviour
    {
        public GameObject m_WinEffectObj;

        public TweenAlpha[] m_WinEffectUnit;
        public SpriteAnim[] m_SpriteUnit;
        private int index;
        public void StartAnim()
        {
            for (index = 0; index < m_WinEffectUnit.Length; index++)
            {
                m_WinEffectUnit[index].ResetToBeginning();
                m_WinEffectUnit[index].PlayForward();
            }

            for (index = 0; index < m_SpriteUnit.Length; index++)
            {
                m_SpriteUnit[index].StartAnim();
            }

            m_WinEffectObj.SetActive(true);
        }

        public void StopAnim()
        {
            m_WinEffectObj.SetActive(false);
            for (index = 0; index < m_SpriteUnit.Length; index++)
            {
               m_SpriteUnit[index].StopAnim();
            }
        }
    }
}
