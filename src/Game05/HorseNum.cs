/*
 * Shows a multiplier such as X6 as a row of character sprites and shrinks the object's scale
 * toward 1. SetNum lays out one HouseRateNum per character. Ani1Play starts the shrink from
 * textSize, and Update lowers x and y by 0.1 per frame until both reach 1. Init must run first to
 * save the starting scale, which Reset restores.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game05
{
    public class HorseNum : MonoBehaviour
    {
        /// <summary>
        /// Entries are created on demand and kept. A later, shorter number leaves the extra entries
        /// in place.
        /// </summary>
        private List<HouseRateNum> multupleNum = new List<HouseRateNum>();
        public GameObject NumPrefab;
        private UISprite NumUISprite;
        private int currentAniState;
        /// <summary>
        /// Horizontal distance between character centres.
        /// </summary>
        private float widthSpace = 100;
        private Vector3 textSize = new Vector3(0, 0, 0);
        private Vector3 resetSize = new Vector3(0, 0, 0);
        private float currentSizeX;
        private float currentSizeY;
        private bool isUpdate;
        private float speed = 0.1f;
        [HideInInspector]
        public bool isAnimationPlay;

        public void Init()
        {
            NumUISprite = NumPrefab.GetComponent<UISprite>();
            textSize = gameObject.transform.localScale;
            resetSize = textSize;
        }      

        //放大動畫，最後縮小
        void Update()
        {
            if (isAnimationPlay)
            {
                if (currentAniState == 0) return;
                if (currentAniState == 1)
                {
                    // Checked before stepping, so the stop comes one frame after the scale reaches
                    // 1. A starting scale at or below 1 stops on the first frame.
                    if (currentSizeX <= 1 && currentSizeY <= 1)
                    {
                        isUpdate = false;
                        Ani1Stop();
                    }

                    if (currentSizeX - speed > 1)
                        currentSizeX -= speed;
                    else
                        currentSizeX = 1;

                    if (currentSizeY - speed > 1)
                        currentSizeY -= speed;
                    else
                        currentSizeY = 1;

                    fixSize();
                }
            }
        }

        void fixSize()
        {
            if (isUpdate)
            {
                textSize.x = currentSizeX;
                textSize.y = currentSizeY;
                gameObject.transform.localScale = textSize;
            }
        }

        /// <summary>
        /// 1 : 乘號放大+數字會閃動後結束動畫
        /// </summary>
        public void Ani1Play(int num)
        {
            SetNum(num);
            isAnimationPlay = true;
            // Starts from textSize, which is left at 1 after a run. Reset must therefore restore
            // the saved scale before the next play, or nothing shrinks.
            currentSizeX = textSize.x;
            currentSizeY = textSize.y;
            currentAniState = 1;
            isUpdate = true;
        }

        public void Ani1Stop()
        {
            currentAniState = 0;
            isUpdate = false;
            isAnimationPlay = false;
        }

        public void MultupleNumReset()
        {
            for (int i = 0; i < multupleNum.Count; i++)
            {
                multupleNum[i].ReSet();
            }
        }

        public void SetNum(int _num)
        {
            string _numSrt;
            _numSrt = "X" + _num.ToString();
            while (multupleNum.Count < _numSrt.Length)
            {
                multupleNum.Add(new HouseRateNum(NGUITools.AddChild(gameObject, NumPrefab), NumPrefab));
            }

            float _widthPos;
            // Centres the row on x=0. Example: X6 has 2 characters, placed at -50 and 50, and X12
            // gives -100, 0 and 100.
            _widthPos = -(_numSrt.Length - 1f) / 2 * widthSpace;

            for (int i = 0; i < _numSrt.Length; i++)
            {
                multupleNum[i].SetPosX(_widthPos);
                multupleNum[i].SetSize(NumUISprite.width, NumUISprite.height);
                _widthPos += widthSpace;
                multupleNum[i].SetText(_numSrt.Substring(i, 1));

                multupleNum[i].RePlay();
            }
        }

        /// <summary>
        /// Restores the scale saved by Init and resets every character entry.
        /// </summary>
        public void Reset()
        {
            textSize = resetSize;
            gameObject.transform.localScale = textSize;
            MultupleNumReset();
        }
    }
}
