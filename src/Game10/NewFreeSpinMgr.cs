/*
 * Shows a free-spin count as a frame-driven sequence chosen by m_iType: 0 fills the title sprite
 * and fades in the background, 1 fades in the digit sprites, 2 slides the panel down, and -1 does
 * nothing. SetStart begins type 0, which hands over to SetNum and type 1 when its fade ends.
 * SetMoveDown begins type 2, which calls SetEnd on arrival to hide everything and return the panel
 * to (340, 0). Start must run first, because it creates the pooled digit objects and caches the
 * transform.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game10
{
    public class NewFreeSpinMgr : MonoBehaviour
    {
        public GameObject m_NumberPrefab;
        public string NumberName;
        int m_iWidth;
        int ii;
        public int NumberCount = 8;

        List<Number> m_NumberList = new List<Number>();

        int Timer;
        public int m_iType = -1;

        public UISprite m_FreeSpin;
        public UITexture m_BG;
        public GameObject m_Shine;
        
        float m_Alpha = 0;
        int m_Number = 0;

        void Start()
        {
            // Digit spacing equals the prefab sprite's width.
            m_iWidth = m_NumberPrefab.GetComponent<UISprite>().width;//數字間隔寬度

            // NumberCount digit objects are pooled once, so a shown value may have at most that
            // many characters.
            for (ii = 0; ii < NumberCount; ii++)
            {
                GameObject numberObject = GameObject.Instantiate(m_NumberPrefab);
                numberObject.transform.parent = this.transform;
                m_NumberList.Add(new Number(numberObject));
            }
            m_BG.alpha = 0;
            m_FreeSpin.fillAmount = 0;
            m_Transform = gameObject.transform;
        }

        int Tick;
        private bool m_bIsShine = false;
        void Update()
        {
            if (m_iType == -1)
                return;

            if (m_iType == 0)
            {
                Timer++;
                // Adds 1 / Tick per frame for Tick frames; frame Tick + 1 then sets both values to
                // exactly 1, so rounding leaves no gap.
                if (Timer <= Tick)
                {
                    m_FreeSpin.fillAmount += 1f / Tick;
                    m_BG.alpha += 1f / Tick;
                }
                else
                {
                    m_FreeSpin.fillAmount = 1;
                    m_BG.alpha = 1;
                    if (m_bIsShine)
                        m_Shine.SetActive(true);
                    // SetNum switches m_iType to 1, so this branch runs only once.
                    SetNum(m_Number);
                }
            }
            else if (m_iType == 1)
            {
                Timer++;
                if (Timer <= Tick)
                    m_Alpha += (1f / Tick);
                else
                {
                    m_Alpha = 1;
                    m_iType = -1;
                }
                // Only the digits of the current value fade in; the rest stay at the 0 alpha set
                // by Init.
                for (ii = 0; ii < NumString.Length; ii++)
                    m_NumberList[ii].SetAlpha(m_Alpha);
            }
            else if (m_iType == 2)
            {
                // Speed grows by half each frame: from 10, the steps are 15, 22.5 and 33.75, and
                // the panel reaches -350 on the seventh frame.
                speed *= 1.5f;
                m_Pos.y -= speed;
                if (m_Pos.y <= -350)
                    m_Pos.y = -350;
                m_Transform.localPosition = m_Pos;
                // The clamp assigns -350 exactly, so this equality holds on the arrival frame.
                if (m_Transform.localPosition.y == -350)
                {
                    SetEnd();

                }
            }
        }

        public void SetStart( int bonusTimes, bool shine = false)
        {
            m_Number = bonusTimes;
            Timer = 0;
            m_BG.alpha = 0;
            m_FreeSpin.fillAmount = 0;
            Tick = 10;
            m_iType = 0;
            m_bIsShine = shine;
            // Speed is reset only here, so a slide begins at 10 only if SetStart ran since the
            // previous slide.
            speed = 10;
        }
        
        public void SetNum(int bonusTimes)
        {
            Timer = 0;
            m_iType = 1;
            m_Alpha = 0;
            Tick = 10;

            for (ii = 0; ii < m_NumberList.Count; ++ii)
            {
                m_NumberList[ii].Init();
            }

            // Each character becomes one sprite named NumberName plus that character; a minus sign
            // takes a slot too.
            NumString = bonusTimes.ToString();
            for (ii = 0; ii < NumString.Length; ii++)
            {
                // Centers the digits on 0 with integer math: width 40 and "15" give -20 and 20,
                // while width 41 gives -20 and 21 because 41 / 2 rounds down.
                m_NumberList[ii].SetPos(ii * m_iWidth - (NumString.Length - 1) * m_iWidth / 2);
                m_NumberList[ii].SetNumber(NumberName, NumString.Substring(ii, 1));
                m_NumberList[ii].SetAlpha(m_Alpha);
            }
        }

        float speed = 10;
        string NumString = string.Empty;
        Vector2 m_Pos = new Vector2();
        Transform m_Transform;

        /// <summary>
        /// Snaps the panel to (340, 0), and Update then slides it down each frame.
        /// </summary>
        public void SetMoveDown()
        {
            Timer = 0;
            m_iType = 2;
            m_Pos.x = 340;
            m_Pos.y = 0;
            m_Transform.localPosition = m_Pos;
        }

        /// <summary>
        /// Hides only as many digits as the last value had.
        /// </summary>
        public void SetEnd()
        {
            Timer = 0;
            m_iType = -1;
            m_BG.alpha = 0;
            m_FreeSpin.fillAmount = 0;
            m_Alpha = 0;
            for (ii = 0; ii < NumString.Length; ii++)
                m_NumberList[ii].SetAlpha(m_Alpha);
            m_Pos.x = 340;
            m_Pos.y = 0;
            m_Transform.localPosition = m_Pos;

        }

        /// <summary>
        /// Wraps one pooled digit sprite so its position, alpha and sprite name can be set without
        /// repeated lookups.
        /// </summary>
        public class Number
        {
            GameObject m_Number;
            Transform m_Transform;
            Vector2 m_Pos = new Vector2();
            UISprite m_Sprite;

            public Number(GameObject numberObject)
            {
                m_Number = numberObject;
                m_Transform = numberObject.transform;
                m_Sprite = m_Number.GetComponent<UISprite>();
            }

            /// <summary>
            /// Changes only x and keeps the y and z that Init set.
            /// </summary>
            public void SetPos(int PosX)
            {
                m_Pos = m_Transform.localPosition;
                m_Pos.x = PosX;
                m_Transform.localPosition = m_Pos;
            }
            /// <summary>
            /// Hides the digit and resets it to unit scale at the parent's origin before a new
            /// value is laid out.
            /// </summary>
            public void Init()
            {
                m_Number.transform.localScale = Vector3.one;
                m_Sprite.alpha = 0;
                m_Number.transform.localPosition = Vector3.zero;
            }

            public void SetNumber(string name, string number)
            {
                m_Sprite.spriteName = name + number;
            }

            public void SetAlpha(float e_Alpha)
            { m_Sprite.alpha = e_Alpha; }

        }
    }

}
