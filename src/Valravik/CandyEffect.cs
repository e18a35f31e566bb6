/*
 * Drives a two-stage blast animation over a grid of slot cells, plus a separate bonus-icon blast.
 * Start builds three effect objects per cell and hooks each one's finish callback back into this
 * class. playBoom staggers the first-stage blasts along diagonals; each finished first stage
 * starts that cell's second stage, and when every second stage has reported back, BoomStatus turns
 * true and m_FUNFinish2 fires. PlayBonusBoom shows bonus blasts whose finishes are counted the
 * same way before m_FUNFinish3 fires. An external caller must call tick each frame, since the two
 * animator arrays only advance through it while a run is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Valravik {
    /// <summary>
    /// Candy effect.
    /// </summary>
    public class CandyEffect : MonoBehaviour {

        /// <summary>
        /// Raised with the cell index each time a cell's second-stage blast starts.
        /// </summary>
        public event FUNDEF_Finish m_FUNFinish;

        /// <summary>
        /// Raised once, when the number of finished second-stage blasts equals the number started.
        /// </summary>
        public event FUNDEF_Finish2 m_FUNFinish2;

        /// <summary>
        /// Raised once, after every shown bonus blast has finished and all bonus objects are
        /// hidden.
        /// </summary>
        public event FUNDEF_Finish3 m_FUNFinish3;

        private UISprite[] vboomEffect;
        private UISprite[] vboom2Effect;

        private CAnimate[] boomGSpriteAniCtrl;
        private CAnimate[] boom2GSpriteAniCtrl;
        private UIWidget[] boom3AniCtrl;

        /// <summary>
        /// Play order for the first-stage blasts. Reading each entry as slot*5+item, the same
        /// layout as the object names, entries are grouped by slot+item: 0, then 1 and 5, then 2, 6
        /// and 10, and so on. Cells therefore light up diagonal by diagonal from one corner to the
        /// other.
        /// </summary>
        private List<int> AniOrder = new List<int> { 0, 1, 5, 2, 6, 10, 3, 7, 11, 15, 4, 8, 12, 16, 20, 9, 13, 17, 21, 14, 18, 22, 19, 23, 24 };

        private string[] sBoomName = new string[17];
        private string[] sBoom2Name = new string[17];

        public GameObject boom;
        public GameObject boom2;
        public GameObject boom3;

        /// <summary>
        /// Blasts started in the current run. FinishBoom2 and FinishBoom3 compare icount against it
        /// to detect the last finish.
        /// </summary>
        private int iBoomCount;

        private int icount;

        private bool bStop = false;

        private bool bBonus = false;

        /// <summary>
        /// Gates tick. It is set when a run starts and cleared when the last finish is counted.
        /// </summary>
        private bool bTick = false;

        public delegate void FUNDEF_Finish(int index);

        public delegate void FUNDEF_Finish2();

        public delegate void FUNDEF_Finish3();



        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
		{
            // i runs 1..17, filling indices 0..16 of both 17-slot name arrays.
            for(int i=1;i<18;i ++)
            {
                sBoomName[i - 1] = "conA_" + i;
                sBoom2Name[i - 1] = "conC_" + i;
            }

            string[] boom2Name = new string[10];
            for (int k = 1; k < 11; k++)
            {
                boom2Name[k - 1] = "conB_" + k;
            }

            vboomEffect = new UISprite[GameData.CELLS];
            vboom2Effect = new UISprite[GameData.CELLS];

            boomGSpriteAniCtrl = new CAnimate[GameData.CELLS];
            boom2GSpriteAniCtrl = new CAnimate[GameData.CELLS];
            boom3AniCtrl = new UIWidget[GameData.CELLS];

            Transform slot;
            int index = 0;

            // index advances once per created cell, so cell (i, j) is stored at i*ITEM_NUM + j.
            // The other methods index the arrays on that basis.
            for (int i = 0; i < Game42MainGame.GetInstance.SLOT_NUM; i++)
            {

                slot = this.gameObject.transform.Find(string.Format("Slot{0}", i));

                for (int j = 0; j < Game42MainGame.GetInstance.ITEM_NUM; ++j)
                {
                    GameObject boomObj = null;

                    boomObj = Instantiate(boom) as GameObject;
                    boomObj.transform.parent = slot.transform;
                    boomObj.transform.localScale = new Vector3(1, 1, 1);
                    // Cells stack down the slot in 96-unit steps: item 0 sits at y=170, item 1 at
                    // 74, item 2 at -22.
                    boomObj.transform.localPosition = new Vector3(0, 170 - j * 96, 0);
                    boomObj.name = "BoomA_" + (i * 5 + j).ToString();
                    vboomEffect[index] = boomObj.GetComponent<UISprite>();
                    vboomEffect[index].spriteName = "conA_1";
                    vboomEffect[index].depth = 3;

                    boomGSpriteAniCtrl[index] = boomObj.GetComponent<CAnimate>();
                    // The 17 passed here equals the length of the conA_/conC_ name arrays that
                    // SetIconIndex assigns to these animators.
                    boomGSpriteAniCtrl[index].setInitAnimate(vboomEffect[index], false, index, 2f, 17, false);
                    boomGSpriteAniCtrl[index].stop();
                    // When a first-stage blast ends, FinishBoom starts the second stage for the
                    // same cell.
                    boomGSpriteAniCtrl[index].m_funFinish += FinishBoom;


                    GameObject boom2Obj = null;

                    boom2Obj = Instantiate(boom2) as GameObject;
                    boom2Obj.transform.parent = slot.transform;
                    boom2Obj.transform.localScale = new Vector3(1, 1, 1);
                    boom2Obj.transform.localPosition = new Vector3(0, 170 - j * 96, 0);
                    boom2Obj.name = "BoomB_" + (i * 5 + j);
                    vboom2Effect[index] = boom2Obj.GetComponent<UISprite>();
                    vboom2Effect[index].spriteName = "conB_1";
                    
                    boom2GSpriteAniCtrl[index] = boom2Obj.GetComponent<CAnimate>();
                    // The 10 here matches the ten conB_ names set on this animator just below.
                    boom2GSpriteAniCtrl[index].setInitAnimate(vboom2Effect[index], false, index, 2f, 10, false);
                    boom2GSpriteAniCtrl[index].stop();

                    boom2GSpriteAniCtrl[index].m_funFinish += FinishBoom2;
                    boom2GSpriteAniCtrl[index].setPicStr(boom2Name);


                    //Boom
                    GameObject boom3Obj = null;

                    boom3Obj = Instantiate(boom3) as GameObject;
                    boom3Obj.transform.parent = slot.transform;
                    boom3Obj.transform.localScale = new Vector3(1, 1, 1);
                    boom3Obj.transform.localPosition = new Vector3(0, 170 - j * 96, 0);
                    boom3Obj.name = "BoomD_" + (i*5+j);
                    boom3AniCtrl[index] = boom3Obj.GetComponent<UIWidget>();
                    CBonusIconBoom boomComp = boom3AniCtrl[index].GetComponentInChildren<CBonusIconBoom>();
                    boomComp.setIconBoom(boom3AniCtrl[index]);
                    boomComp.m_FUNFinish += FinishBoom3;
                    // Bonus blasts stay hidden until PlayBonusBoom activates them.
                    boom3AniCtrl[index].gameObject.SetActive(false);

                    index += 1;
                }
            }
        }

        /// <summary>
        /// Chooses the first-stage frame set for each cell. A value of 6 gets the conC_ frames and
        /// any other value gets the conA_ frames. The outer list is indexed as columns and the cell
        /// is found at column*ROWS + row.
        /// </summary>
        public void SetIconIndex(List<List<int>> ary)
        {

            for (int j = 0; j < ary.Count; j++)
            {

                List<int> column = ary[j];

                for (int i = 0; i < column.Count; i++)
                {
                    if (column[i] != 6)
                    {
                        boomGSpriteAniCtrl[j * GameData.ROWS + i].setPicStr(sBoomName);
                    }
                    else
                    {
                        boomGSpriteAniCtrl[j * GameData.ROWS + i].setPicStr(sBoom2Name);
                    }
                    
                }
            }
        }



        /// <summary>
        /// Resets the counters and completion flag before the coroutine starts. It runs on
        /// CoroutineMgr rather than on this component.
        /// </summary>
        public void  playBoom(List<int>  indexList)
        {
            iBoomCount = 0;
            icount = 0;
            bStop = false;
            bTick = true;
            CoroutineMgr.GetInstance.StartCoroutine(ShowBoom(indexList));
        }


        /// <summary>
        /// Shows the boom.
        /// </summary>
        /// <returns>The boom.</returns>
        IEnumerator ShowBoom(List<int> indexList)
        {          
            int i = 0;
            int index;

            yield return new WaitForSeconds(0.1f);

            AudioSource au = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(3), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);

            // Walks the cells in AniOrder and starts only those whose indexList entry is at least
            // 1. It waits 0.02s after each started cell, so iBoomCount keeps rising while earlier
            // blasts may already be finishing.
            for (i =0; i< AniOrder.Count;i++)
            {
                index = AniOrder[i];
                if(indexList[index] >= 1)
                {
                    boomGSpriteAniCtrl[index].gameObject.SetActive(true);
                    boomGSpriteAniCtrl[index].play();
                    iBoomCount += 1;


                    yield return new WaitForSeconds(0.02f);
                }
            }
        }

        /// <summary>
        /// Activates the bonus blast for each listed cell whose lineAry entry is not 1. Both
        /// counters are reset first so FinishBoom3 counts only this run. If no cell qualifies, no
        /// flags are set and m_FUNFinish3 is never raised.
        /// </summary>
        public void PlayBonusBoom(List<int> ary,List<int> lineAry)
        {
            icount = 0;
            iBoomCount = 0;
            for (int i = 0; i< ary.Count; i++)
            {
                if(lineAry[ary[i]] != 1)
                {
                    boom3AniCtrl[ary[i]].gameObject.SetActive(true);
                    iBoomCount += 1;
                }
            }

            if(iBoomCount>0)
            {
                bBonus = true;
                bTick = true;
            }
        }

        /// <summary>
        /// Stops only the first-stage animators. Second-stage and bonus blasts are left as they
        /// are.
        /// </summary>
        public void StopEffect()
        {
            for(int i=0;i<vboomEffect.Length;i++)
            {
                boomGSpriteAniCtrl[i].stop();
                
            }
        }

        /// <summary>
        /// Sets the effect.
        /// </summary>
        /// <param name="effectSet">Effect set.</param>
        /// <param name="index">Index.</param>
        /// <param name="isReverse">If set to <c>true</c> is reverse.</param>
        private void setEffect(int[] effectSet, int index, bool isReverse)
        {
            if (effectSet[index] != 0)
            {
                effectSet[index] = 0;
            }
            else
            {
                if (!isReverse)
                {
                    effectSet[index] = 1;
                }
                else
                {
                    effectSet[index] = -1;
                }
            }
        }




        private void FinishBoom(int index)
        {
            Coroutine coroutine = CoroutineMgr.GetInstance.StartCoroutine( ShowBoom2(index) );

        }


        /// <summary>
        /// Shows and plays the cell's second stage, then raises m_FUNFinish with that cell's index.
        /// </summary>
        IEnumerator ShowBoom2(int index)
        {

            boom2GSpriteAniCtrl[index].gameObject.SetActive(true);
            boom2GSpriteAniCtrl[index].play();
            if (m_FUNFinish != null)
                m_FUNFinish(index);

            yield return new WaitForSeconds(0.03f);
        }



        private void FinishBoom2(int index)
        {
            icount += 1;
            // Uses an equality test, so it triggers once, on the finish that brings icount up to
            // the number of blasts started.
            if(icount == iBoomCount)
            {
                bStop = true;
                bTick = false;
                if (m_FUNFinish2 != null)
                    m_FUNFinish2();
            }
        }

        private void FinishBoom3()
        {
            icount += 1;
            if(icount == iBoomCount)
            {
                bBonus = false;

                bTick = false;

                // Hides every bonus object, not just the ones this run showed.
                for(int i=0;i<boom3AniCtrl.Length;i++)
                {
                    boom3AniCtrl[i].gameObject.SetActive(false);
                }

                if (m_FUNFinish3 != null)
                    m_FUNFinish3();
            }
        }

        public bool BoomStatus { get { return bStop; } }

        public bool BonusBoomStatus { get { return bBonus; } }


        /// <summary>
        /// Returns x*5 + index for x from 0 to 4. Any other x returns 0; for example, x=2 with
        /// index=3 gives 13.
        /// </summary>
        private int getIndex(int x,int index)
        {
            int result = 0;

            switch(x)
            {
                case 0:
                    result = index;
                    break;
                case 1:
                    result = index + 5;
                    break;
                case 2 :
                    result = index + 10;
                    break;
                case 3:
                    result = index + 15;
                    break;
                case 4:
                    result = index + 20;
                    break;
            }


            return result;

        }

        /// <summary>
        /// Hides all bonus blasts without touching counters or flags.
        /// </summary>
        public void ResetBoom()
        {
            for (int i = 0; i < boom3AniCtrl.Length; i++)
            {
                boom3AniCtrl[i].gameObject.SetActive(false);
            }
        }
        public void tick()
        {
            // Advances the first- and second-stage animators of every cell while a run is active.
            // Bonus blasts are not driven here.
            if(bTick) {
                for (int i = 0; i < vboomEffect.Length; i++)
                    {
                        boomGSpriteAniCtrl[i].tick();
                        boom2GSpriteAniCtrl[i].tick();
                    }
            }

        }

    }

}
