/*
 * Shows a background effect, then fades it out by lowering the alpha of the material's _TintColor
 * linearly over a given number of frames, and finally deactivates it. The colour read in Awake is
 * the reference: BkgFx_Show restores it, and each close starts from it.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Game54
{
    public class FreeGame_BkgFX : MonoBehaviour
    {

        public GameObject m_Fx;
        public UIUnityRenderer m_Fx_Mat;
        bool m_isClosing = false;
        Color m_SaveColor;
        Color m_SetColor;
        int m_AnimTime;
        float m_ClosingSpeed;
        int m_Timer;


        void Awake()
        {
            m_SaveColor = m_Fx_Mat.material.GetColor("_TintColor");
        }


        void Update()
        {
            if (!m_isClosing)
            {
                return;
            }

            m_Timer++;



            if (m_Timer < m_AnimTime)
            {
                m_SetColor.a -= m_ClosingSpeed;
                m_Fx_Mat.material.SetColor("_TintColor", m_SetColor);
            }
            else
            {
                m_isClosing = false;
                m_SetColor.a = 0;
                m_Fx_Mat.material.SetColor("_TintColor", m_SetColor);
                m_Fx.SetActive(false);
            }
        }





        public void BkgFx_Show()
        {
            m_Fx_Mat.material.SetColor("_TintColor", m_SaveColor);
            m_Fx.SetActive(true);
        }

        public void BkgFx_Close(int _animTime)
        {
            m_isClosing = true;
            m_SetColor = m_SaveColor;
            m_AnimTime = _animTime;
            // Example: a saved alpha of 0.5 over 10 frames gives 0.05 per frame. Frames 1 to 9
            // leave 0.05, and frame 10 sets 0 and deactivates the effect.
            m_ClosingSpeed = m_SetColor.a / m_AnimTime;
            m_Timer = 0;
        }

        public void ResetFG_BkgFx()
        {
            m_isClosing = false;
            m_Fx.SetActive(false);
        }

    }

}
