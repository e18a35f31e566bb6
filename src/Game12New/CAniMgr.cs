/*
 * Drives the character display and the word animations on the table. Init picks one of three
 * characters at random and shows only that character's object. When Game12Main.m_bGreen is set,
 * Init also starts a background sound that depends on the character. Update then runs a per-frame
 * face cycle on two counters: m_iClock counts idle frames and at 120 calls PlayFace, then
 * m_iTickTime counts to 10 before SetFace(0) restores face 0 and restarts the idle count.
 * SetFace(2) or SetFace(3) parks m_iClock at -1, which holds that face until another SetFace call
 * or Init.
 */
using Game12;
using UnityEngine;
using Utility;

namespace Game12New
{
    /// <summary>
    /// 動畫播放器
    /// </summary>
    public class CAniMgr : MonoBehaviour
    {
        #region Var Set
        public Game12Main m_Main;
        public GameObject m_objSister;
        public GameObject m_objCourtesan;
        public GameObject m_objGenki;
        public GameObject m_objBig;
        public CWinAni m_aniGoalCom;
        public CWinAni m_aniGoalSelf;
        public CWinAni m_aniShuffle;
        public UISprite m_spSisterHead;
        public UISprite m_spCourtesanHead;
        public UISprite m_spGenkiHead;
        /// <summary>
        /// Index of the character chosen by Init, 0 to 2; SetFace uses it to pick which head sprite
        /// to rename, and it stays 0 until Init runs.
        /// </summary>
        private int m_iGirl;
        #endregion
        /// <summary>
        /// -1 while no face is playing; otherwise the number of frames since PlayFace started the
        /// face.
        /// </summary>
        private int m_iTickTime = -1;
        /// <summary>
        /// Idle frame counter that Update advances only while m_iTickTime is -1; a value of -1
        /// stops counting.
        /// </summary>
        private int m_iClock = -1;

        /// <summary>
        /// true plays the background part of the animation, while false stops only its m_WordAni.
        /// </summary>
        public void SetGoalSelf(bool b)
        {
            if (b)
            {
                m_aniGoalSelf.PlayBg();
            }
            else
            {
                m_aniGoalSelf.m_WordAni.Stop();
            }
        }

        public void SetRubbingAni(bool b)
        {
            if (b)
            {
                m_aniShuffle.PlayBg();
            }
            else
            {
                m_aniShuffle.m_WordAni.Stop();
            }
        }

        public void SetBig(bool b)
        {
            m_objBig.SetActive(b);

        }

        public void Init()
        {
            // Random.Range with int arguments excludes the upper bound, so the result is 0, 1 or 2
            // and one switch case always matches.
            m_iGirl = UnityEngine.Random.Range(0, 3);
            switch (m_iGirl)
            {
                case 0:
                    m_objSister.SetActive(true);
                    m_objCourtesan.SetActive(false);
                    m_objGenki.SetActive(false);
                    if (Game12Main.m_bGreen)
                    {
                        m_Main.PlaySound_BG(43);
                    }
                    break;
                case 1:
                    m_objSister.SetActive(false);
                    m_objCourtesan.SetActive(true);
                    m_objGenki.SetActive(false);
                    if (Game12Main.m_bGreen)
                    m_Main.PlaySound_BG(33);
                    break;
                case 2:
                    m_objSister.SetActive(false);
                    m_objCourtesan.SetActive(false);
                    m_objGenki.SetActive(true);
                    if (Game12Main.m_bGreen)
                    {
                        m_Main.PlaySound_BG(42);
                    }
                    break;
            }
            // Resets the face and counters so the idle count starts from 0 for the new character.
            SetFace(0);
            m_iTickTime = -1;
            m_iClock = 0;
        }

        /// <summary>
        /// 0:用眼動畫 1:Surprised 2:Smile
        /// </summary>
        /// <param name="iType"></param>
        public void SetFace(int iType)
        {

            if (iType == 3 || iType ==2)
            {
                m_iClock = -1;
            }
            else
            {
                m_iClock = 0;
            }
            // Face indices are shifted by one for sprite names, so SetFace(1) on character 1 sets
            // "NPC_B02".
            iType = iType + 1;
            switch (m_iGirl)
            {
                case 0:
                    m_spSisterHead.spriteName = "NPC_A0" + iType.ToString();
                    break;
                case 1:
                    m_spCourtesanHead.spriteName = "NPC_B0" + iType.ToString();
                    break;
                case 2:
                    m_spGenkiHead.spriteName = "NPC_C0" + iType.ToString();
                    break;
            }
        }

        public void PlayFace()
        {
            SetFace(1);
            m_iTickTime = 0;
        }

        public void SetGoal_Com(bool b)
        {
            if (b)
            {
                m_aniGoalCom.PlayBg();
            }
            else
            {
                m_aniGoalCom.m_WordAni.Stop();
            }
        }

        private void Update()
        {
            if (m_iTickTime < 0)
            {
                if (m_iClock != -1)
                {
                    m_iClock++;
                }
                // PlayFace resets the clock to 0 through SetFace(1), so this fires once per idle
                // period of 120 frames.
                if (m_iClock == 120)
                {
                    PlayFace();
                }
            }
            else
            {
                // After PlayFace sets 0, this branch counts 1 to 10, and the Update that sees 10
                // restores face 0, so face 1 stays for eleven Update calls.
                if (m_iTickTime == 10)
                {
                    SetFace(0);
                    m_iTickTime = -1;
                }
                else
                {
                    m_iTickTime++;
                }
            }
        }
    }
}
