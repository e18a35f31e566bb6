/*
 * Shows a number as a row of digit sprites and fades it in while it grows. Init creates two digit
 * objects from NumPrefab. FadeInPlay lays out the digits and starts the fade, which
 * ClockNumAniUpdate advances one step per call until the widget is opaque. Reset returns alpha,
 * scale and the fade clock to zero and hides the digits, so it is needed before a fade can play
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game39
{
    public class ClockNumAni : MonoBehaviour
    {
        float alphaTime = 0f;
        //這數字越大越慢
        float alphaDuration = 15;
        float alphaClamp = 0f;
        int currentAniState = 0;
        UIWidget clockNum;
        [HideInInspector]public bool isAnimationPlay;
        Vector3 sizeTemp = new Vector3(0, 0, 0);
        float currentSize;
        public GameObject NumPrefab;
        public float widthSpace = 25;
        /// <summary>
        /// One entry per digit place.
        /// </summary>
        List<BonusRateNum> currentRateNum = new List<BonusRateNum>();
        public string spriteNameFront = "rate_";

        public void Init()
        {
            clockNum = gameObject.GetComponent<UIWidget>();
            for (int j = 0; j < 2; j++)//Slot有兩種獎或三種獎
            {
                currentRateNum.Add(new BonusRateNum(NGUITools.AddChild(this.gameObject, NumPrefab), NumPrefab));
                currentRateNum[j].ReSet();
                currentRateNum[j].SetName(j);
            }
        }

        public void ClockNumAniUpdate()
        {
            if (!isAnimationPlay)
            {
                return;
            }
            if (currentAniState == 0)
            {
                return;
            }
            else if (currentAniState == 1)
            {
                // This check runs before the step, so the fade stops on the call after alpha
                // reaches 1, leaving the scale at 1.2.
                if (clockNum.alpha == 1 && currentSize <= 1.2f)//FadeIn有放大到某一定的程度,需要在兩個狀態下關閉這個Animation
                {
                    FadeInStop();
                }
                alphaTime += 1;
                // alphaTime counts calls, so a duration of 15 means 15 calls. At call 5 the clamp
                // is 0.33 and smoothstep gives about 0.26 alpha.
                alphaClamp = Mathf.Clamp01(alphaTime / alphaDuration);
                clockNum.alpha = Mathf.SmoothStep(0f, 1f, alphaClamp);
                //currentSize差值到1.2f,再設定寬高
                currentSize = Mathf.SmoothStep(0f, 1.2f, alphaClamp);
                fixSize();
                return;
            }
        }

        void fixSize()
        {
            sizeTemp.x = currentSize;
            sizeTemp.y = currentSize;
            clockNum.transform.localScale = sizeTemp;
        }

        public void FadeInPlay(long num)
        {
            SetNum(num);
            isAnimationPlay = true;
            currentAniState = 1;
        }

        public void FadeInStop()
        {
            isAnimationPlay = false;
            currentAniState = 0;
        }

        public void NumIsActive(bool isShow)
        {
            clockNum.alpha = isShow ? 1 : 0;
        }

        public bool GetFadeInIsPlay()
        {
            return isAnimationPlay;
        }

        void MultupleNumReset()
        {
            for (int i = 0; i < currentRateNum.Count; i++)
            {
                currentRateNum[i].ReSet();
            }
        }

        /// <summary>
        /// Centres the digits on x = 0, widthSpace apart. For 12 the two digits sit at -12.5 and
        /// 12.5 with the default spacing of 25. Places past the digit count are not hidden here;
        /// Reset does that.
        /// </summary>
        public void SetNum(long num)
        {
            string numString = num.ToString();

            float positionX = -(numString.Length - 1f) / 2f * widthSpace;
            for (int i = 0; i < numString.Length; i++)
            {
                currentRateNum[i].SetPosX(positionX);
                positionX += widthSpace;
                currentRateNum[i].SetText(spriteNameFront + numString.Substring(i, 1));
                currentRateNum[i].RePlay();
            }
        }

        public void Reset()
        {
            alphaTime = 0f;
            alphaClamp = 0f;
            currentSize = 0;
            clockNum.alpha = 0;
            fixSize();
            MultupleNumReset();
        }
    }
}
