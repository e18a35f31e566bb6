/*
 * Shows a long number as a row of digit sprites, centred on this object. init makes a fixed pool
 * of iMax sprites from a prefab and picks a sprite-name prefix from the kind. setNumber names,
 * places and shows one sprite per character and hides the rest. setFadeIn starts the object at
 * near-zero alpha, and each later tick call raises it until it is fully opaque.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Game08
{
    public class CTextureNumber : MonoBehaviour
    {
        public GameObject m_prefabSprite;

        private List<UISprite> m_listSprite = new List<UISprite>();
        private List<Transform> m_listTM = new List<Transform>();
        private int m_iKind;
        private int m_iMax;
        private long m_iNumber;
        /// <summary>
        /// A negative spacing makes neighbouring digits overlap by 10 pixels.
        /// </summary>
        private int m_iSpcae = -10;
        private UIWidget m_widget;
        private bool m_bPlay;
        /// <summary>
        /// Kind 1 uses "number_"; every other kind keeps "win_".
        /// </summary>
        private string m_sKind = "win_";

        public long _text
        {
            set { setNumber(value); }
            get { return m_iNumber; }
        }


        public bool isEnabled
        {
            set { gameObject.SetActive(value); }
            get { return gameObject.activeSelf; }
        }

        /// <summary>
        /// Must run before setNumber or setFadeIn. Each call adds iMax more sprites to the lists.
        /// </summary>
        public void init(int iKind, int iMax)
        {
            m_iKind = iKind;
            m_iMax = iMax;

            if (m_iKind == 1)
            {
                m_sKind = "number_";
            }

            for (int i = 0; i < m_iMax; i++)
            {
                var go = UnityEngine.Object.Instantiate<GameObject>(m_prefabSprite);
                var tm = go.transform;
                tm.parent = transform;
                tm.localPosition = Vector3.one;

                var sprite = go.GetComponent<UISprite>();
                sprite.spriteName = m_sKind + "0";
                sprite.MakePixelPerfect();
                m_listSprite.Add(sprite);
                m_listTM.Add(tm);
            }

            m_widget = GetComponent<UIWidget>();
        }


        public void setNumber(long iNumber)
        {
            m_iNumber = iNumber;

            string sNumber = iNumber.ToString();

            // Every slot uses the first sprite's width. For example, width 40 gives a slot of 30,
            // and "123" gives iX = -(90 + 10) / 2 = -50, so the digits sit at -50, -20 and 10.
            int iSlotWidth = (int)m_listSprite[0].localSize.x + m_iSpcae;
            int iX = -(sNumber.Length * iSlotWidth - m_iSpcae) / 2;

            // The string must be no longer than iMax. A negative number also produces a sprite
            // name ending in "-".
            for (int i = 0; i < sNumber.Length; i++)
            {
                m_listSprite[i].spriteName = m_sKind + sNumber.Substring(i, 1);

                Vector2 v2 = m_listTM[i].localPosition;
                v2.x = iX + iSlotWidth * i;
                m_listTM[i].localPosition = v2;
                m_listSprite[i].enabled = true;
            }

            for (int i = sNumber.Length; i < m_iMax; i++)
                m_listSprite[i].enabled = false;

        }


        public void setFadeIn()
        {
            isEnabled = true;
            m_bPlay = true;
            // Starts at 0.01 instead of 0, and tick adds 0.05 per call, so about 20 ticks reach
            // full opacity.
            m_widget.alpha = 0.01f;
        }

        public void tick()
        {
            if (!m_bPlay)
                return;

            m_widget.alpha += 0.05f;
            if (m_widget.alpha >= 1)
            {
                m_bPlay = false;
            }
        }
    }

}
