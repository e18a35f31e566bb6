/*
 * Renders a non-negative integer as a row of digit sprites cloned from a prefab, one per
 * configured digit, with index 0 holding the ones digit. Init builds the sprites and must run
 * before anything else. SetShowValue writes sprite names of the form head plus digit and hides or
 * zero-fills unused high digits. It repositions the row through ResetPivot only when the visible
 * digit count changes. The last shown value is kept so AddValue can step from it.
 */
using System;
using UnityEngine;

namespace Game60.BonusGame
{
    public class NumTable : MonoBehaviour
    {
        [SerializeField]
        private String m_sSpriteNameHead = String.Empty;
        [SerializeField]
        private UISprite m_uiSpritePrefab;
        [SerializeField]
        private UIAtlas m_uiAtla;

        [SerializeField]
        private int m_iDigitCount = 1;
        [SerializeField]
        private float m_fSpriteLength;

        [SerializeField]
        private bool m_bShowZero = false;

        [SerializeField]
        private EPivot m_ePivot;

        public enum EPivot
        {
            LEFT, RIGHT, CENTER
        }

        private UISprite[] m_uiArrDigitTable;
        private int m_iMaxValue;

        /// <summary>
        /// Starts at 0 so the first SetShowValue, called from Init, always lays the row out.
        /// </summary>
        private int m_iLastDigitCount = 0;

        private Vector3 m_vOffset = Vector3.zero;

        int m_iLastNum = 0;
        static int DECIMAL = 10;

        public void Init()
        {
            // init private value
            m_uiArrDigitTable = new UISprite[m_iDigitCount];
            // Largest displayable value: 4 digits give 10^4 - 1 = 9999.
            m_iMaxValue = (int)Math.Pow(DECIMAL, m_iDigitCount) - 1;
            // Clones are laid out relative to the prefab's own local position.
            m_vOffset = m_uiSpritePrefab.transform.localPosition;

            // init sprite
            for (int index = 0; index < m_iDigitCount; ++index)
            {
                UISprite uiSprite = GameObject.Instantiate(m_uiSpritePrefab) as UISprite;
                uiSprite.name = this.name + "_Digit_" + (index + 1);
                uiSprite.atlas = m_uiAtla;
                uiSprite.spriteName = m_sSpriteNameHead + "0";
                // Passing false keeps the clone's local transform values under the new parent
                // instead of preserving its world position.
                uiSprite.gameObject.transform.SetParent(this.transform, false);

                m_uiArrDigitTable[index] = uiSprite;
            }

            // The prefab is hidden after cloning so that only the clones show.
            m_uiSpritePrefab.gameObject.SetActive(false);
            this.SetShowValue(0);
        }

        public float GetSpriteLength()
        {
            return m_fSpriteLength;
        }

        public void SetShowValue(int _iValue)
        {
            // Out-of-range values are ignored entirely, leaving the display and m_iLastNum
            // unchanged.
            if (_iValue < 0 || _iValue > m_iMaxValue) { return; }
            m_iLastNum = _iValue;

            int iTempValue = _iValue;
            int iDigitNum = 0;
            // Significant digit count: 305 gives floor(log10 305) + 1 = 3. Zero is special-cased
            // to 1 because Log10(0) is negative infinity.
            int oldDigitCount = (_iValue == 0) ? 1 : (int)Math.Log10(_iValue) + 1;
         
            for (int index = 0; index < m_iDigitCount; ++index)
            {
                if (index > oldDigitCount - 1)
                {
                    if (m_bShowZero)
                    {
                        m_uiArrDigitTable[index].spriteName = m_sSpriteNameHead + "0";
                    }
                    else
                    {
                        m_uiArrDigitTable[index].gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_uiArrDigitTable[index].gameObject.SetActive(true);
                    // Digits are peeled from the low end, so 305 writes 5, 0 and 3 into sprites 0,
                    // 1 and 2.
                    iDigitNum = iTempValue % 10;
                    m_uiArrDigitTable[index].spriteName = m_sSpriteNameHead + iDigitNum;
                    iTempValue /= 10;
                }
            }

            if (m_bShowZero)
            {
                // With zero fill every sprite is visible, so the layout uses the full width.
                oldDigitCount = m_iDigitCount;
            }

            if (m_iLastDigitCount != oldDigitCount)
            {
                ResetPivot(oldDigitCount);
            }
            this.m_iLastDigitCount = oldDigitCount;
        }

        public void SetShowValue(int _iValue, String _sSpriteNameHead, float _fSpriteLength = 0)
        {
            this.m_sSpriteNameHead = _sSpriteNameHead;
            // Only a positive length that differs from the current one triggers a relayout, using
            // the previous digit count. A length of 0 keeps the serialized one.
            if(_fSpriteLength > 0 && this.m_fSpriteLength != _fSpriteLength)
            {
                this.m_fSpriteLength = _fSpriteLength;
                ResetPivot(m_iLastDigitCount);
            }
            this.SetShowValue(_iValue);
        }

        public void AddValue(int _iAdd)
        {
            // A negative result is dropped here, and one above the maximum is dropped by
            // SetShowValue.
            int iValue = m_iLastNum + _iAdd;
            if (iValue < 0)
            {
                return;
            }
            this.SetShowValue(iValue);
        }

        public void SetDifferentDepth(bool _bIsDifferent)
        {
            for (int index = 0; index < m_uiArrDigitTable.Length; index++)
            {
                m_uiArrDigitTable[index].depth = m_uiSpritePrefab.depth;
                if (_bIsDifferent)
                {
                    // With 3 digits, sprites 0, 1 and 2 get +2, +1 and +0, so lower-order digits
                    // draw above higher ones.
                    m_uiArrDigitTable[index].depth += (m_iDigitCount - index - 1);
                }
            }
        }

        public int GetValue()
        {
            return m_iLastNum;
        }

        void ResetPivot(int _iValueDegit)
        {
            if (m_ePivot == EPivot.CENTER)
            {
                // CENTER example with 3 digits and length 20: the offset is 20, so sprites 0, 1
                // and 2 sit at x 20, 0 and -20. Only the first _iValueDegit sprites are moved.
                float fHalfOffset = ((_iValueDegit - 1) * m_fSpriteLength) * 0.5f;
                for (int index = 0; index < _iValueDegit; index++)
                {
                    m_uiArrDigitTable[index].transform.localPosition = new Vector3(index * m_fSpriteLength * (-1) + fHalfOffset, 0, 0) + m_vOffset;
                }
            }
            else if (m_ePivot == EPivot.LEFT)
            {
                for (int index = 0; index < _iValueDegit; index++)
                {
                    // The highest digit sits at the anchor and the ones digit is furthest right:
                    // with 3 digits and length 20, sprites 0, 1 and 2 go to x 40, 20 and 0.
                    m_uiArrDigitTable[index].transform.localPosition = new Vector3((_iValueDegit - index - 1) * m_fSpriteLength, 0, 0) + m_vOffset;
                }
            }
            else if (m_ePivot == EPivot.RIGHT)
            {
                for (int index = 0; index < _iValueDegit; index++)
                {
                    // The ones digit stays at the anchor, and each higher digit steps one length
                    // to the left.
                    m_uiArrDigitTable[index].transform.localPosition = new Vector3(index * m_fSpriteLength * (-1), 0, 0) + m_vOffset;
                }
            }
        }
    }
}
