/*
 * Shows a rate as a centred row of character sprites under this object, using one pooled
 * BonusRateNum per character. SetNum builds the text, grows the pool as needed and places the
 * characters widthSpace apart. Reset and SetGreyColor recolour every pooled entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game39
{
    /// <summary> 倍率ICON移動動畫 </summary>
    public class RateAni : MonoBehaviour
    {
        /// <summary> 創好的數字預置物 </summary>
        public GameObject NumPrefab;
        /// <summary> 目前圖示代表什麼 </summary>
        public RateType iconType;

        /// <summary> 圖片間距 </summary>
        public float widthSpace = 25f;
        /// <summary> 圖片前綴 </summary>
        public string spriteNameFront = "rate_";

        private bool isPlayAni;

        /// <summary> 目前數字 </summary>
        private List<BonusRateNum> currentRateNum = new List<BonusRateNum>();

        public RateAni()
        {

        }

        /// <summary> 初始化 </summary>
        public void Init()
        {

        }

        /// <summary> 表演完成 </summary>
        public void FinishPlay()
        {
            isPlayAni = false;
            Reset();
        }

        /// <summary> 是否正在表演 </summary>
        public bool GetIsPlayAni()
        {
            return isPlayAni;
        }

        /// <summary> 重新 </summary>
        public void Reset()
        {
            MultupleNumReset();
        }

        /// <summary> 數字重播 </summary>
        public void MultupleNumReset()
        {
            for (int i = 0; i < currentRateNum.Count; i++)
            {
                currentRateNum[i].ReSet();
                currentRateNum[i].SetAlpha(1f);
                currentRateNum[i].SetColor(255);
            }
        }

        /// <summary> 設置數字 </summary>
        public void SetNum(long rate)
        {
            // An iconType outside the two handled cases leaves the text empty, so no character is
            // placed or replayed.
            string rateText = string.Empty;
            switch (iconType)
            {
                case RateType.NON:
                    rateText = rate.ToString();
                    break;
                case RateType.MULTIPLICATION: // 乘法
                    rateText = "X"+rate.ToString();
                    break;
            }

            for (int i = 0; i < currentRateNum.Count; i++)
            {
                currentRateNum[i].ReSet();
            }

            // The pool only grows. Entries beyond the current text length were reset above but are
            // not replayed.
            while (currentRateNum.Count < rateText.Length)
            {
                currentRateNum.Add(new BonusRateNum(NGUITools.AddChild(gameObject, NumPrefab), NumPrefab));
            }

            // Centres the row on x = 0: for "X12" with the default spacing of 25, the start is
            // -25, giving positions -25, 0 and 25.
            float leftStart = -(rateText.Length - 1) / 2f * widthSpace;

            for (int i = 0; i < rateText.Length; i++)
            {
                currentRateNum[i].SetPosX(leftStart);
                leftStart += widthSpace;
                // Each character selects the sprite named by the prefix plus that character, e.g.
                // rate_X, then rate_1.
                currentRateNum[i].SetText(spriteNameFront + rateText.Substring(i, 1));
                currentRateNum[i].RePlay();
            }
        }

        public void SetGreyColor()
        {
            for (int i = 0; i < currentRateNum.Count; i++)
            {
                // Grey uses 140, where MultupleNumReset restores 255.
                currentRateNum[i].SetColor(140);
            }
        }


        /// <summary> 倍率種類 </summary>
        public enum RateType
        {
            NON = 0,
            MULTIPLICATION = 1
        }
    }
}
