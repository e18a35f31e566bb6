/*
 * Animates a win amount with eight digit sprites. Show lays the digits out around m_iCenterLine
 * and shrinks them to almost nothing. Each Tick then starts growing one more digit by doubling its
 * size ratio and bobs the digits with a sine offset; from count 53 every ratio shrinks by 0.7 per
 * tick until the digits are hidden at count 65. aTag holds each digit's ratio, aDisplayBase its
 * full-size x, aFlag its clamp count and aFloat its sine phase. initWinScore must run first,
 * because it builds the sprites and reads the full size from the first one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game30 {
    public class WinScore : MonoBehaviour {

        private List<UISprite> aWinScore = new List<UISprite>();
        private List<Single> aDisplayBase = new List<Single>() { 0, 0, 0, 0, 0, 0, 0, 0 };
        private List<Single> aTag = new List<float>() { 0, 0, 0, 0, 0, 0, 0, 0 };
        private List<int> aFlag = new List<int>() { 0, 0, 0, 0, 0, 0, 0, 0 };
        private List<Single> aFloat = new List<float>() { 0, 0, 0, 0, 0, 0, 0, 0 };
        public GameObject number2;

        private string sValue;

        private int m_iWidth;
        private int m_iHeight;
        private int m_iCenterLine;
        private int m_iElevation;

        private Vector2 VecRatio = new Vector2(0, 0);
        private Vector2 pos = new Vector2(0, 0);

        private int m_iCount;
        private bool m_bTick;
        private int i;

        /// <summary>
        /// The full width and height are taken from the first sprite, and every ratio in
        /// ShowByRatio and ShowByRatioH is relative to them.
        /// </summary>
        public void initWinScore(int centerLine, int elevation) {

            m_iCenterLine = centerLine;
            m_iElevation = elevation;

            for (int i = 0; i < 8; ++i) {
                GameObject oItem = GameObject.Instantiate(number2);
                oItem.transform.parent = gameObject.transform;
                oItem.transform.localScale = new Vector3(1, 1, 1);
                oItem.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                UISprite oObject = oItem.GetComponentInChildren<UISprite>();
                oObject.depth = 11;
                oObject.name = "aNumber2_" + i;
                aWinScore.Add(oObject);
            }

            m_iWidth = aWinScore[0].width;
            m_iHeight = aWinScore[0].height;

            Hide();
            m_bTick = false;
        }

        public void Show(long number) {
            sValue = number.ToString();
            int j;

            for (int i = 0; i <= (j = sValue.Length - 1); ++i) {
                aWinScore[j - i].spriteName = "Number2_" + sValue.Substring(i, 1);
                aWinScore[j - i].gameObject.SetActive(false);
            }

            for (int i = 0; i <= j; ++i) {
                aDisplayBase[j - i] = (i * m_iWidth  + (m_iCenterLine - ((j - 1) * m_iWidth / 2)));
                aWinScore[j - i].transform.localPosition = new Vector3(aDisplayBase[j - i], m_iElevation, 0);
                aWinScore[j - i].gameObject.SetActive(true);

                ShowByRatio(0.001f, i);
            }
            Initial();

            m_iCount = 0;
            m_bTick = true;
        }
        
        /// <summary>
        /// Sizes a sprite to ratio times the full size and shifts it so it stays centred in its
        /// cell: with width 40 and ratio 0.5, the sprite is 20 wide at base + 10. Convert.ToInt32
        /// rounds, so ratio 0.001 gives size 0 for any size under 500, and an overflow makes the
        /// catch return with nothing changed.
        /// </summary>
        public void ShowByRatio(float ratio, int index) {
            if (ratio < 0) {
                return;
            }

            int w, h;
            try {
                w = Convert.ToInt32(m_iWidth * ratio);
                h = Convert.ToInt32(m_iHeight * ratio);
            } catch {
                return;
            }

            aWinScore[index].width = w;
            aWinScore[index].height = h;

            VecRatio.x = aDisplayBase[index] + (m_iWidth / 2 - aWinScore[index].width / 2);
            VecRatio.y = m_iElevation + (m_iHeight / 2 - aWinScore[index].height / 2);
            aWinScore[index].transform.localPosition = VecRatio;
        }

        /// <summary>
        /// Uses the same centring as ShowByRatio, but the size is truncated by a cast instead of
        /// rounded.
        /// </summary>
        public void ShowByRatioH(float ratio, int index) {
            if (ratio < 0) {
                return;
            }

            aWinScore[index].width = (int)(m_iWidth * ratio);
            aWinScore[index].height = (int)(m_iHeight * ratio);
            aWinScore[index].transform.localPosition = new Vector3(aDisplayBase[index] + (m_iWidth / 2 - aWinScore[index].width / 2), m_iElevation + (m_iHeight / 2 - aWinScore[index].height / 2), 0);
        }

        public void Initial() {
            for (int i = 0; i < 8; ++i) {
                aTag[i] = 0.001f;
                aFlag[i] = 0;        
                ShowByRatio(0.001f, i);
                aFloat[i] = i * 0.2f;
            }
        }

        public void Hide() {
            for (int i = 0; i < 8; ++i) {
                aWinScore[i].gameObject.SetActive(false);
            }
        }

        public void Tick() {
            if (m_bTick == true) {

                if (m_iCount == 65) {
                    Hide();
                    m_bTick = false;

                } else if (m_iCount > 52) {
                    if (m_iCount == 53) { //.. 점수 숫자 중앙 정렬
                        m_iElevation = -250;
                    }

                    // Starting from 1 at count 53, the ratio falls to about 0.014 by count 64, the
                    // tick just before Hide.
                    for (i = 0; i < 8; ++i) {
                        aTag[i] = aTag[i] * 0.7f;
                        ShowByRatioH(aTag[i], i);
                    }
                } else {

                    // Digit k starts growing once m_iCount passes k + 1, so the digits start one
                    // tick apart, beginning with index 0, the last digit.
                    for (i = 1; i < 9; ++i) {
                        if (m_iCount > i) {
                            tickUpdate(i - 1);
                        }
                    }

                }

                if (m_iCount < 52) { 
                    for (i = 0; i < 8; ++i) {
                        aFloat[i] = aFloat[i] + 0.2f;
                        // Subtracting π keeps the phase in (0, π], so the sine is never negative
                        // and each tick lifts a digit by 0 to 20 units.
                        if (aFloat[i] > Math.PI) {
                            aFloat[i] = aFloat[i] - 3.141592654f;
                        }

                        pos.x = aWinScore[i].transform.localPosition.x;
                        pos.y = aWinScore[i].transform.localPosition.y + (float)(Math.Sin(aFloat[i]) * 20);
                        aWinScore[i].transform.localPosition = pos;
                    }
                }

                m_iCount++;
            }
        }

        /// <summary>
        /// Doubles the ratio each call from 0.001, so it passes 1 on the tenth call (1.024) and is
        /// clamped to 1. Every clamp branch sets it back to 1, so the digit then stays at full size
        /// while aFlag counts the clamps up to 4.
        /// </summary>
        public void tickUpdate(int index) {
            aTag[index] = aTag[index] * 2;

            if (aTag[index] > 1 && aFlag[index] == 0) {
                aFlag[index] = 1;
                aTag[index] = 1;
            } else if (aTag[index] > 1 && aFlag[index] == 1) {
                aFlag[index] = 2;
                aTag[index] = 1;
            } else if (aTag[index] > 1 && aFlag[index] == 2) {
                aFlag[index] = 3;
                aTag[index] = 1;
            } else if (aTag[index] > 1 && aFlag[index] == 3) {
                aFlag[index] = 4;
                aTag[index] = 1;
            } else if (aTag[index] > 1 && aFlag[index] == 4) {
                aTag[index] = 1;
            }
            ShowByRatio(aTag[index], index);
        }
    }
}
