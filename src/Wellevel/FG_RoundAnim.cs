/*
 * Shows the free-round banner with two numbers, the new round count and the one before it, and
 * holds the banner animation for a set time. StartFG_NewRound activates the Animator and writes
 * the digits. FG_Round_Show_In freezes the Animator, and Update counts m_ShowDeleyTime frames
 * before Round_ShowOut resumes it. FG_Round_AnimEnd reports the end through m_FG_RoundEnd and
 * hides the banner.
 */
using UnityEngine;

namespace Wellevel
{
    public class FG_RoundAnim : MonoBehaviour
    {
        public delegate void m_delegate();

        public m_delegate m_FG_RoundEnd;

        public Animator m_FG_Round;
        public UISprite[] m_FG_RoundNum_A;
        public UISprite[] m_FG_RoundNum_B;
        /// <summary>
        /// Number of frames, not seconds, that the banner stays frozen; counted once per Update.
        /// </summary>
        public int m_ShowDeleyTime = 30;

        private bool m_isPlay;
        private int m_Tick;
        /// <summary>
        /// Reused for each digit's local position; only x changes, so y and z stay 0.
        /// </summary>
        private Vector3 m_SetPos = Vector3.zero;

        private void Update()
        {
            if (this.m_isPlay)
            {
                this.m_Tick++;
                if (this.m_Tick >= this.m_ShowDeleyTime)
                {
                    this.m_Tick = 0;
                    this.m_isPlay = false;
                    this.Round_ShowOut();
                }
            }
        }

        public void StartFG_NewRound(int _FGRound)
        {
            Debug.Log("StartFG_NewRound _FGRound: " + _FGRound);
            this.m_FG_Round.gameObject.SetActive(true);
            GameMain.GetInstance.m_SoundMgr.PlaySound(14);
            // Numbers of 10 or more use two digit sprites at x 0 and 89; smaller ones hide the
            // tens sprite and centre the units sprite at x 45. For _FGRound 10, A shows 1 and 0,
            // while B shows 9 in the one-digit layout. The split covers values up to 99.
            if (_FGRound >= 10)
            {
                this.m_FG_RoundNum_A[0].spriteName = "FreeGame_FreeSpin_" + (_FGRound / 10);
                this.m_FG_RoundNum_A[1].spriteName = "FreeGame_FreeSpin_" + (_FGRound % 10);
                this.m_FG_RoundNum_A[0].enabled = true;
                this.m_FG_RoundNum_A[1].enabled = true;
                this.m_SetPos.x = 0f;
                this.m_FG_RoundNum_A[0].transform.localPosition = this.m_SetPos;
                this.m_SetPos.x = 89f;
                this.m_FG_RoundNum_A[1].transform.localPosition = this.m_SetPos;
            }
            else
            {
                this.m_FG_RoundNum_A[1].spriteName = "FreeGame_FreeSpin_" + _FGRound;
                this.m_FG_RoundNum_A[0].enabled = false;
                this.m_FG_RoundNum_A[1].enabled = true;
                this.m_SetPos.x = 45f;
                this.m_FG_RoundNum_A[1].transform.localPosition = this.m_SetPos;
            }
            if ((_FGRound - 1) >= 10)
            {
                this.m_FG_RoundNum_B[0].spriteName = "FreeGame_FreeSpin_" + ((_FGRound - 1) / 10);
                this.m_FG_RoundNum_B[1].spriteName = "FreeGame_FreeSpin_" + ((_FGRound - 1) % 10);
                this.m_FG_RoundNum_B[0].enabled = true;
                this.m_FG_RoundNum_B[1].enabled = true;
                this.m_SetPos.x = 0f;
                this.m_FG_RoundNum_B[0].transform.localPosition = this.m_SetPos;
                this.m_SetPos.x = 89f;
                this.m_FG_RoundNum_B[1].transform.localPosition = this.m_SetPos;
            }
            else
            {
                this.m_FG_RoundNum_B[1].spriteName = "FreeGame_FreeSpin_" + (_FGRound - 1);
                this.m_FG_RoundNum_B[0].enabled = false;
                this.m_FG_RoundNum_B[1].enabled = true;
                this.m_SetPos.x = 45f;
                this.m_FG_RoundNum_B[1].transform.localPosition = this.m_SetPos;
            }
        }

        private void Round_ShowOut()
        {
            this.m_FG_Round.speed = 1f;
            GameMain.GetInstance.m_SlotMgr.SlotFG_Owl_ResetDepth();
        }

        /// <summary>
        /// Pausing by speed instead of disabling keeps the Animator's current pose on screen while
        /// Update counts.
        /// </summary>
        public void FG_Round_Show_In()
        {
            this.m_FG_Round.speed = 0f;
            this.m_Tick = 0;
            this.m_isPlay = true;
        }

        public void FG_Round_AnimEnd()
        {
            if (this.m_FG_RoundEnd != null)
            {
                // The callback runs before deactivation, so the listener still sees the banner
                // active.
                this.m_FG_RoundEnd();
            }
            this.m_FG_Round.gameObject.SetActive(false);
        }

        public void ResetFG_Round()
        {
            this.m_FG_Round.gameObject.SetActive(false);
        }
    }
}
