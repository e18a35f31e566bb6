/*
 * Positions a blood-drop particle effect along an HP bar according to an HP percentage.
 * initDropBloodPos places the effect directly. play sets a new target and starts the particles,
 * and Update slides the effect left by m_fSpeed per frame until it reaches the target, then stops
 * the particles 10 frames later. Start moves the origin widget to the bar's left edge, so x
 * positions are measured from there.
 */
using UnityEngine;

namespace Dralano
{
    public class DropBloodEffect : MonoBehaviour
	{
        public UIWidget m_widRefHpBar;
        public UIWidget m_widOrigin;
        public GameObject m_goHitDropBlood;
        public ParticleSystem m_psHitDropBlood;
        public Transform m_transHitDropBlood;

        private bool m_bMove = false;    
        private float m_fSpeed = 1f;
        private float m_fCurrentPosX;
        private float m_fTargetPosX;  
        private int m_nStep = -1;
        private int m_nTimer = 0;
        private Vector3 m_vPos = Vector3.zero;

        void Start()
        {
            setOriginPos();
        }

        public void init()
		{
            stopHitDropBlood();
        }

        public void initDropBloodPos(int hpPercent)
		{
            setHitDropBloodPos(hpPercent);
        }

        private void Update()
		{
            if (m_bMove)
			{
                if (0 == m_nStep)
				{
                    // Moves only leftward. A target to the right of the current x is passed on the
                    // first frame and clamped to at once.
                    m_fCurrentPosX -= m_fSpeed;

                    if (m_fCurrentPosX <= m_fTargetPosX)
					{
                        m_fCurrentPosX = m_fTargetPosX;
                        m_nTimer = 0;
                        m_nStep = 1;
                    }
                    
                    m_vPos.x = m_fCurrentPosX;
					m_transHitDropBlood.localPosition = m_vPos;
                }
                else if (1 == m_nStep)
				{
                    m_nTimer++;
                    // Particles keep running for 10 frames after arrival before being stopped.
                    if (m_nTimer == 10)
					{
                        m_bMove = false;
                        stopHitDropBlood();
                    }

                }
            }
        }

        private void setOriginPos()
		{
            // Half the bar width to the left: with width 300 the origin sits at x = -150, 20 units
            // below.
            float hpBarPosX = - (m_widRefHpBar.width / 2);
            m_widOrigin.transform.localPosition = new Vector3(hpBarPosX, -20, 0);
        }

        public void play(int hpPercent)
		{
            m_bMove = true;
            m_nTimer = 0;
            m_nStep = 0;
            // A percentage of the bar width from the origin: width 300 at 40 gives x = 120.
            m_fTargetPosX = (m_widRefHpBar.width * hpPercent) * 0.01f;
            playHitDropBlood();

        }

        public void setVisible(bool isVisible)
		{
            m_goHitDropBlood.SetActive(isVisible);
        }

        private void playHitDropBlood()
		{
            m_psHitDropBlood.Play();
        }

        private void stopHitDropBlood()
		{
            m_psHitDropBlood.Stop();
        }

        private void setHitDropBloodPos(int hpPercent)
		{
            m_fTargetPosX = (m_widRefHpBar.width * hpPercent) * 0.01f;
            m_fCurrentPosX = m_fTargetPosX;

            m_transHitDropBlood.localPosition = new Vector3(m_fTargetPosX, 0, 0);
        }
	}
}
