/*
 * Displays a number as a row of digit sprites, one SingleNumber per character, each named
 * spriteNameFront plus that character. The setters format the value and either draw it at once
 * through ShowText or flag a count-up. Update hands that count-up to RunNumPlay as a coroutine
 * hosted on CoroutineMgr. RunNumPlay steps the shown value toward the stored total and, on
 * arrival, stops the bonus game's yellow-frame animation and clears the flag read by
 * GetRunNumIsPlay. Init applies the pivot chosen by m_eNumPicType to the container and the digit
 * prefab, and clones made afterwards inherit the prefab's pivot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dalnetro
{
    public class NumberPicMgr : MonoBehaviour {
        public enum eNumPicType
        {
            Center,
            Left,
            Right
        }
        public eNumPicType m_eNumPicType = eNumPicType.Left;

        private UIWidget m_widget = null;
        public GameObject m_numPrefab;
        private UISprite m_numSprite;

        /// <summary>
        /// Pool of digit slots that grows to the longest text shown and never shrinks; unused slots
        /// stay hidden.
        /// </summary>
        private List<SingleNumber> m_listSingleNumber = new List<SingleNumber>();

        /// <summary>
        /// Amount still to count up, set by SetNum as the new total minus the previous one.
        /// </summary>
        private int m_iGetScore;
        private int m_iCurrentTotal = 0;
        private float m_fCurrentTotal = 0;

        private string m_sStrScroe = string.Empty;

        private bool m_Play = false;
        private bool m_bRunNum = false;

        private int m_iSaveScore = 0;
        /// <summary>
        /// Value currently on screen during a count-up. It starts from the previous total, or from
        /// 0 after Reset.
        /// </summary>
        private int m_iRunScore = 0;

        public float m_deltaX = 25f;
        public string spriteNameFront = "rate_";

        private float x = 0;

        private Vector3 m_txtSizeVec3 = Vector3.zero;

        public void Init()
        {
            m_widget = this.gameObject.GetComponent<UIWidget>();

            m_numSprite = m_numPrefab.GetComponent<UISprite>();
            switch (m_eNumPicType)
            {
                case eNumPicType.Center:
                    m_widget.pivot = UIWidget.Pivot.Center;
                    m_numSprite.pivot = UIWidget.Pivot.Center;
                    break;

                case eNumPicType.Left:
                    m_widget.pivot = UIWidget.Pivot.Left;
                    m_numSprite.pivot = UIWidget.Pivot.Left;
                    break;

                case eNumPicType.Right:
                    m_widget.pivot = UIWidget.Pivot.Right;
                    m_numSprite.pivot = UIWidget.Pivot.Right;
                    break;
            }
        }
        void Update()
        {
            if (m_bRunNum)
            {
                // Hosting the coroutine on CoroutineMgr ties its lifetime to that object instead
                // of this one.
                CoroutineMgr.GetInstance.StartCoroutine(RunNumPlay());
                m_bRunNum = false;
            }
        }
        public void SetNum(int total, bool isRunNum = false)
        {
            m_sStrScroe = string.Empty;
            m_iSaveScore = 0;

            // Example: a previous total of 100 and a new total of 350 give a count-up of 250,
            // starting from the displayed 100.
            m_iGetScore = total - m_iCurrentTotal;
            m_iCurrentTotal = total;

            m_bRunNum = isRunNum;
            if (!m_bRunNum)
            {
                // Keeps the running value in step, so a later count-up starts from what is shown.
                m_iRunScore = m_iCurrentTotal;
                string strScore = m_iCurrentTotal.ToString();
                ShowText(strScore);
            }
            else
            {
                m_Play = true;
            }
        }
        public void SetFloatNum(float total, bool isRunNum = false)
        {
            m_sStrScroe = string.Empty;
            m_iSaveScore = 0;

            m_fCurrentTotal = total;

            m_bRunNum = false;
            if (!m_bRunNum)
            {
                string strScore = m_fCurrentTotal.ToString("0.0");
                // Longer text is shrunk: "12.5" (length 4) scales to 1.4, "123.4" to 1.2 and
                // "1234.5" to 1.0; other lengths keep the previous scale.
                if (strScore.Length == 3 || strScore.Length == 4)
                {
                    m_txtSizeVec3.x = 1.4f;
                    m_txtSizeVec3.y = 1.4f;
                }
                else if (strScore.Length == 5)
                {
                    m_txtSizeVec3.x = 1.2f;
                    m_txtSizeVec3.y = 1.2f;
                }
                else if (strScore.Length == 6)
                {
                    m_txtSizeVec3.x = 1f;
                    m_txtSizeVec3.y = 1f;
                }
                this.gameObject.transform.localScale = m_txtSizeVec3;
                ShowText(strScore);
            }
            else
            {
                m_Play = true;
            }
        }
        public void SetFloatNumForTotal(float total, bool isRunNum = false)
        {
            m_sStrScroe = string.Empty;
            m_iSaveScore = 0;

            m_fCurrentTotal = total;

            m_bRunNum = isRunNum;
            if (!m_bRunNum)
            {
                string strScore = m_fCurrentTotal.ToString("0.0");
                m_txtSizeVec3.x = 1f;
                m_txtSizeVec3.y = 1f;

                this.gameObject.transform.localScale = m_txtSizeVec3;

                ShowText(strScore);
            }
            else
            {
                m_Play = true;
            }
        }
        public void ShowText(string txt)
        {
            for (int i = 0; i < m_listSingleNumber.Count; i++)
            {
                m_listSingleNumber[i].Reset();
            }
            // New slots are created only when the text is longer than the pool. The loop above has
            // already hidden every slot, so shorter text leaves no stale digits.
            while (m_listSingleNumber.Count < txt.Length)
            {
                m_listSingleNumber.Add(new SingleNumber(NGUITools.AddChild(this.gameObject, m_numPrefab), m_numPrefab));
            }

            switch (m_eNumPicType)
            {
                case eNumPicType.Center:
                    // Example with m_deltaX 25 and 3 characters: Center starts at -25 and places
                    // -25, 0, 25, while Right starts at -50 so the last character sits at 0.
                    x = -(txt.ToString().Length - 1f) / 2f * m_deltaX;
                    break;

                case eNumPicType.Left:
                    x = 0f;
                    break;

                case eNumPicType.Right:
                    x = -(txt.ToString().Length - 1f) * m_deltaX;
                    break;
            }
            for (int i = 0; i < txt.ToString().Length; i++)
            {
                m_listSingleNumber[i].SetPosX(x);
                switch (m_eNumPicType)
                {
                    case eNumPicType.Center:
                        x += m_deltaX;
                        break;

                    case eNumPicType.Left:
                        x += m_deltaX;
                        break;

                    case eNumPicType.Right:
                        x += m_deltaX;
                        break;
                }
                // Every character, including a decimal point, is appended to spriteNameFront to
                // form a sprite name.
                m_listSingleNumber[i].SetText(spriteNameFront + txt.Substring(i, 1));
                m_listSingleNumber[i].Show();
            }
        }
        public IEnumerator RunNumPlay()
        {
            // If the gain is zero or negative the loop never runs, so the display is unchanged and
            // m_Play keeps the value SetNum gave it.
            while (m_iGetScore > 0)
            {
                if (m_iGetScore > 10)
                {
                    // Each step is a tenth of what remains (integer division), or 1 once 10 or
                    // fewer remain. Example: 250 left steps by 25, then 22, then 20, ending with
                    // single steps 0.05 s apart.
                    m_iSaveScore = m_iGetScore / 10;
                }
                else
                {
                    m_iSaveScore = 1;
                }

                m_iGetScore -= m_iSaveScore;
                m_iRunScore += m_iSaveScore;

                m_sStrScroe = m_iRunScore.ToString();
                ShowText(m_sStrScroe);
                yield return new WaitForSeconds(0.05f);
                // The arrival check runs after the wait, once the final value has been on screen
                // for 0.05 s.
                if (m_iRunScore == m_iCurrentTotal)
                {
                    Game59Main.instance.m_bonusGame.YellowFrameAniStop();
                    m_Play = false;
                }
            }
        }
        public void SetGreyColor()
        {
            for (int i = 0; i < m_listSingleNumber.Count; i++)
            {
                // 140 on the 0–255 scale gives a uniform grey tint.
                m_listSingleNumber[i].SetColor(140f);
            }
        }
        public bool GetRunNumIsPlay()
        {
            return m_Play;
        }
        public void Reset()
        {
            // Clearing both totals makes the next SetNum count from 0.
            m_iCurrentTotal = 0;
            m_iRunScore = 0;
            for(int i=0;i< m_listSingleNumber.Count; i++)
            {
                m_listSingleNumber[i].Reset();
                m_listSingleNumber[i].SetAlpha(1f);
                m_listSingleNumber[i].SetColor(255f);
            }
        }
    }
}
