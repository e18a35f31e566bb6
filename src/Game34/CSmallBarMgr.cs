/*
 * Runs the small reels, their three number animators and the jackpot readout. Play spins reels and
 * numbers with no stop, and SetResult gives each reel an auto-stop tick of 30 and its animator's
 * target, while ResetAssign sets both at once. Update ticks the animators each frame and runs the
 * jackpot steps: PlayJP flashes the winning reel's panel, then credits the win and counts its
 * label down to zero, after which IsJPIdle returns true.
 */
using System;
using Public;
using UnityEngine;

namespace Game34
{
    public class CSmallBarMgr : CBarManager
    {
        private enum enuJPStep
        {
            Idle,
            Flash,
            Score
        }

        public Game34Main m_Main;
        public CAniNum[] m_aryAniNum;
        public UILabel[] m_aryTxtJP;
        private enuJPStep m_eJPStep;
        private int m_iJPType;
        private UIWidget m_widgetFlash;
        private int m_iTicks;

        protected override void Update()
        {
            base.Update();
            m_aryAniNum[0].tick();
            m_aryAniNum[1].tick();
            m_aryAniNum[2].tick();

            switch (m_eJPStep)
            {
                case enuJPStep.Flash:
                    Update_JPFlash();
                    break;
                case enuJPStep.Score:
                    Update_JPRunScore();
                    break;
            }
        }

        public void Play()
        {
            for (int i = 0; i < m_listBarUnit.Count; ++i)
            {
                m_listBarUnit[i].m_iAutoStopTick = -1;
                m_aryAniNum[i].Play();
            }

            play(1, null);
        }

        public void SetResult(int[] aryITarget, int[] aryINum)
        {
            play(1, aryITarget);
            for (int i = 0; i < m_listBarUnit.Count; ++i)
            {
                m_listBarUnit[i].m_iAutoStopTick = 30;
                m_aryAniNum[i].SetTarget(aryINum[i]);
            }
        }

        public void ResetAssign(int[] aryITarget, int[] aryINum)
        {
            // A one-element buffer per reel, so each bar unit gets only its own target from the
            // shared array.
            int[] aryTemp = new int[1];
            for (int i = 0; i < m_listBarUnit.Count; ++i)
            {
                Array.Copy(aryITarget, i, aryTemp, 0, 1);
                m_listBarUnit[i].ResetAssign(aryTemp);
                m_aryAniNum[i].SetNum(aryINum[i]);
            }
        }

        public void UpdateJP(ref int[] aryIJP, int iJPType = 0, int iJPMoney = 0, long iBaseBet = 50)
        {
            if(iJPType != 0)
            {
                for(int i=0; i<m_aryTxtJP.Length; i++)
                {
                    if(i == iJPType-1)
                    {
                        // For the winning jackpot the amount is scaled by 2000 over the base bet
                        // using integer division: money 10 with base bet 50 shows 400, and a base
                        // bet above 2000 shows 0.
                        m_aryTxtJP[i].text = (iJPMoney * (2000 / iBaseBet)) + string.Empty;
                    }
                    else
                    {
                        m_aryTxtJP[i].text = (aryIJP[i] + UnityEngine.Random.Range(5, 25)) + string.Empty;
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_aryTxtJP.Length; i++)
                {
                    m_aryTxtJP[i].text = aryIJP[i] + string.Empty;
                }
            }
        }

		private float fVelocity;
		private float m_fJPMoney;
        private int m_iJPMoney;
        public void PlayJP(int iJPType, int iJPMoney)
        {
            // Jackpot types are 1-based; the same index picks the label and the reel whose parent
            // widget flashes.
            m_iJPType = iJPType - 1;
            m_aryTxtJP[m_iJPType].text = iJPMoney + string.Empty;
            m_iJPMoney = iJPMoney;

            m_widgetFlash = m_listBarUnit[m_iJPType].transform.parent.GetComponent<UIWidget>();

            SetJPStep(enuJPStep.Flash);
        }

        public bool IsJPIdle()
        {
            return m_eJPStep == enuJPStep.Idle;
        }

        private void SetJPStep(enuJPStep eStep)
        {
            m_eJPStep = eStep;
            m_iTicks = 0;
            switch(m_eJPStep)
            {
                case enuJPStep.Flash:
                    break;
                case enuJPStep.Score:
					fVelocity = 0f;
					m_fJPMoney = m_iJPMoney;
                    // The whole win is credited once here, so the countdown that follows only
                    // changes the label.
                    m_Main.m_GameControl.AddScore(m_iJPMoney);
                    break;
            }
        }

        private void Update_JPFlash()
        {
            // Toggles the panel at ticks 0, 10 and so on up to 70, eight toggles in all, and at
            // tick 75 leaves it fully shown.
            if((m_iTicks % 10) == 0)
            {
                m_widgetFlash.alpha = m_widgetFlash.alpha == 1 ? 0.01f : 1;
            }

            if (m_iTicks >= 75)
            {
                m_widgetFlash.alpha = 1;
                SetJPStep(enuJPStep.Score);
            }
            else
            {
                ++m_iTicks;
            }
        }

        private void Update_JPRunScore()
        {
            // Eases the float toward zero with a 0.15 second smooth time; flooring makes the label
            // hit 0 and end the step before the float itself reaches zero.
            m_fJPMoney = Mathf.SmoothDamp(m_fJPMoney, 0, ref fVelocity, 0.15f);
            m_iJPMoney = Mathf.FloorToInt(m_fJPMoney);
            m_aryTxtJP[m_iJPType].text = m_iJPMoney + string.Empty;
            if(m_iJPMoney == 0)
            {
                SetJPStep(enuJPStep.Idle);
            }
        }
    }
}
