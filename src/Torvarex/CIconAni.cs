/*
 * Drives the frame animations of a 17-cell icon grid. Each cell has an icon animation and a border
 * animation, and alongside them run dragon head, body and loop, a transform effect, a transform
 * border, a bonus border and a large icon over the last cell. Awake builds the sprite-name
 * sequences and binds every CAnimate. Nothing advances by itself: an owner must call tick each
 * frame, and tick steps only the groups whose flag is set. m_bPlay gates every cell, dragon,
 * transform and bonus animation at once, so any method that clears it freezes them all. Cell
 * loop-finish callbacks play the win sounds once per play request, and finish callbacks are
 * forwarded to the game during the fire sequence.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Torvarex
{
    public class CIconAni : MonoBehaviour
    {
        public UIWidget m_IconWidget;
        /// <summary>
        /// Ten name sequences of 30 frames each, indexed by icon number. Every name is the prefix
        /// plus a two-digit frame, such as icon_03a_07. Cells 0 to 15 use this set.
        /// </summary>
        private List<string[]> m_listPicName;
        /// <summary>
        /// Same shape as m_listPicName, built from the b prefixes. Cell 16 uses this set.
        /// </summary>
        private List<string[]> m_listPicNameB;
        //断点动画序列
        private string[] m_listFrameName;
        private string[] m_listFrameNameB;
        private string[] m_listFrameNamelong;

        /// <summary>
        /// Two sequences of 15 names, chosen by PlayTransform's index.
        /// </summary>
        private List<string[]> m_listTransform;
        /// <summary>
        /// Two 30-frame sequences with four-digit frame numbers. PlayFrameTransform picks entry 0
        /// for type 1 and entry 1 for anything else.
        /// </summary>
        private List<string[]> m_listFrameTransform;
        //图标动画
        private CAnimate[] m_Ani;
        //边框动画
        private CAnimate[] m_AniFrame;
        private CAnimate m_aniDragonLoop;
        private CAnimate m_AniDragonHead;
        private CAnimate m_AniDragonBody;
        private CAnimate m_AniBonus;
        private CAnimate m_AniTransform;
        private CAnimate m_FrameTransform;
        private UISprite m_bigIcon;
        public float alphaDuration = 10;
        /// <summary>
        /// Cells that tick starts one per tick after setFireIndex, which always fills four entries.
        /// </summary>
        private List<int> m_fireIndex = new List<int>();
        private bool m_bLoop = false;
        private bool m_bAlpha = false;
        private bool m_bPlay = false;
        private bool m_bStopTime = false;
        /// <summary>
        /// Set during the fire sequence. It makes onFinish report to the game and keeps
        /// onLoopFinish from playing sounds.
        /// </summary>
        private bool m_bSpecialMode = false;
        /// <summary>
        /// Set while openBigIcon has the large icon showing. onLoopFinish returns at once while it
        /// is true.
        /// </summary>
        private bool bSprcialMode = false;
        private bool bBonusMode = false;
        private int m_iTime = 0;
        /// <summary>
        /// Next position in m_fireIndex to start.
        /// </summary>
        private int iindex = 0;
        /// <summary>
        /// Limits the win sounds to once per play request: the play methods clear it and the first
        /// loop finish sets it.
        /// </summary>
        private bool bSoundPlay = false;

        /// <summary>
        /// Set when cell 16's border is started by a frame-play call. Read and written through
        /// _BigframePlaying.
        /// </summary>
        private bool bFrame16Play = false;

        private float alphaTick;
        private float alphaClamp;
        private int iTick;
        /// <summary>
        /// Last flags and icons given to setIconSound, kept so onLoopFinish can repeat the sound
        /// check.
        /// </summary>
        List<bool> tempAryB;
        List<int> tempAry;
        /// <summary>
        /// State of the large-icon alpha fade run by tick; playBigSpriteAlpha fills it.
        /// </summary>
        private int m_iTick;
        private float m_fFrom;
        private float m_fTo;
        private int m_iAlphaD;
        private bool m_bTick;
        // Use this for initialization
        void Awake()
        {

            m_listPicName = new List<string[]>();
            m_listPicNameB = new List<string[]>();
            m_listTransform = new List<string[]>();
            m_listFrameTransform = new List<string[]>();
            string[] sFrameA = new string[30];
            string[] sFrameB = new string[30];
            string[] LoopA = new string[30];

            string[] sA = new string[10] { "icon_00a_", "icon_01a_", "icon_02a_", "icon_03a_", "icon_04a_", "icon_05a_", "icon_06a_", "icon_07a_", "icon_08a_", "icon_09a_" };
            string[] sB = new string[10] { "icon_00b_", "icon_01b_", "icon_02b_", "icon_03b_", "icon_04b_", "icon_05b_", "icon_06b_", "icon_07b_", "icon_08b_", "icon_09b_" };
            // Builds the per-icon sequences. The same inner loop also refills the shared border
            // and dragon-loop arrays, which receive the same 30 names on each of the ten passes.
            for (int i = 0; i < 10; i++)
            {
                string[] tempA = new string[30];
                string[] tempB = new string[30];
                for (int j = 0; j < tempA.Length; j++)
                {
                    string sTemp = sA[i] + j.ToString("00");
                    if (sTemp != null)
                    {
                        tempA[j] = sTemp;
                    }
                    string sTemp2 = sB[i] + j.ToString("00");
                    if (sTemp2 != null)
                    {
                        tempB[j] = sTemp2;
                    }
                    sFrameA[j] = "frame_translucent_dragon_big_2_" + j.ToString("00");
                    sFrameB[j] = "frame_translucent_dragon_big_1_" + j.ToString("00");
                    LoopA[j] = "icon_00_loop_" + j.ToString("00");
                }
                m_listPicName.Add(tempA);
                m_listPicNameB.Add(tempB);

            }


            // Cells are found by child name Sprite0 to Sprite16. Each starts stopped, showing icon
            // 0 of its set, and its finish callbacks feed onFinish and onLoopFinish.
            m_Ani = new CAnimate[17];
            for (int i = 0; i < 17; i++)
            {
                UISprite m_Pic = m_IconWidget.transform.Find("Sprite" + i).GetComponent<UISprite>();
                m_Ani[i] = m_Pic.GetComponent<CAnimate>();
                m_Ani[i].m_funFinish += onFinish;
                m_Ani[i].m_funLoopFinish += onLoopFinish;
                m_Ani[i].setInitAnimate(m_Pic, true, i, 2.0f, 30, false);
                if (i == 16)
                    m_Ani[i].setPicStr(m_listPicNameB[0], true, false, true);
                else
                    m_Ani[i].setPicStr(m_listPicName[0], true, false, true);

                m_Ani[i].stop();
            }
            UISprite m_PicHead = m_IconWidget.transform.Find("Body/SpriteHead").GetComponent<UISprite>();
            m_AniDragonHead = m_PicHead.GetComponent<CAnimate>();
            m_AniDragonHead.setInitAnimate(m_PicHead, false, 16, 2.0f, 30, false);
            m_AniDragonHead.setPicStr(sFrameA, true, false, true);
            m_AniDragonHead.stop();

            UISprite m_PicBody = m_IconWidget.transform.Find("Body").GetComponent<UISprite>();
            m_AniDragonBody = m_PicBody.GetComponent<CAnimate>();
            m_AniDragonBody.setInitAnimate(m_PicBody, false, 16, 2.0f, 30, false);
            m_AniDragonBody.setPicStr(sFrameB, true, false, true);
            m_AniDragonBody.stop();

            UISprite m_PicLoop = m_IconWidget.transform.Find("Sprite16Loop").GetComponent<UISprite>();
            m_aniDragonLoop = m_PicLoop.GetComponent<CAnimate>();
            m_aniDragonLoop.setInitAnimate(m_PicLoop, true, 16, 2.0f, 30, false);
            m_aniDragonLoop.setPicStr(LoopA, true, false, true);
            m_aniDragonLoop.stop();

            // Transform sequences have 15 frames with two-digit numbers, while the transform
            // border sequences have 30 frames with four digits.
            string[] sTransformA = new string[2] { "egg_transform_s_dragon", "small_d_transform_l_dragon" };
            string[] sFrameTransform = new string[2] { "grid_effect_open_", "grid_effect_close_" };
            for (int i = 0; i < 2; i++)
            {
                string[] tempA = new string[15];
                for (int j = 0; j < 15; j++)
                {
                    string sTemp = sTransformA[i] + j.ToString("00");
                    {
                        tempA[j] = sTemp;
                    }
                }
                m_listTransform.Add(tempA);

                string[] sFra = new string[30];
                for (int j = 0; j < 30; j++)
                {
                    string sTemp = sFrameTransform[i] + j.ToString("0000");
                    sFra[j] = sTemp;
                }
                m_listFrameTransform.Add(sFra);

            }

            UISprite m_PicTransform = m_IconWidget.transform.Find("Sprite16Transform").GetComponent<UISprite>();
            m_AniTransform = m_PicTransform.GetComponent<CAnimate>();
            m_AniTransform.setInitAnimate(m_PicTransform, false, 1, 2.0f, 15, false);
            m_AniTransform.setPicStr(m_listTransform[0], true, false, true);
            m_AniTransform.stop();

            m_bigIcon = m_IconWidget.transform.Find("Sprite16Big").GetComponent<UISprite>();
            m_bigIcon.gameObject.SetActive(false);

            // Border sequences: small for cells 0 to 15, large and very large for cell 16, plus
            // one for the bonus border.
            m_listFrameName = new string[30];
            m_listFrameNameB = new string[30];
            m_listFrameNamelong = new string[30];
            string[] bonusFrame = new string[30];
            for (int j = 0; j < 30; j++)
            {
                m_listFrameName[j] = "grid_effects_small_" + j.ToString("00");
                m_listFrameNameB[j] = "grid effect_large_" + j.ToString("00");
                m_listFrameNamelong[j] = "grid_effect_verylarge_" + j.ToString("00");
                bonusFrame[j] = "gird_effects_before_bonus_begin_" + j.ToString("00");
            }
            //断点动画
            m_AniFrame = new CAnimate[17];
            for (int i = 0; i < 17; i++)
            {
                UISprite sFrame = this.transform.Find("Frame" + i).GetComponent<UISprite>();
                m_AniFrame[i] = sFrame.GetComponent<CAnimate>();
                m_AniFrame[i].setInitAnimate(sFrame, true, i, 2.0f, 30, false);
                if (i == 16)
                    m_AniFrame[i].setPicStr(m_listFrameNameB, true, false, true);
                else
                    m_AniFrame[i].setPicStr(m_listFrameName, true, false, true);
                m_AniFrame[i].stop();
            }
            UISprite m_PicBonusFrame = this.transform.Find("BonusFrame").GetComponent<UISprite>();
            m_AniBonus = m_PicBonusFrame.GetComponent<CAnimate>();
            m_AniBonus.setInitAnimate(m_PicBonusFrame, true, 1, 2.0f, 30, false);
            m_AniBonus.setPicStr(bonusFrame, true, false, true);
            m_AniBonus.stop();

            UISprite m_FrameTransforma = this.transform.Find("TransformFrame").GetComponent<UISprite>();
            m_FrameTransform = m_FrameTransforma.GetComponent<CAnimate>();
            m_FrameTransform.setInitAnimate(m_FrameTransforma, false, 1, 2.0f, 30, false);
            m_FrameTransform.setPicStr(m_listFrameTransform[0], true, false, true);
            m_FrameTransform.stop();
        }

        /// <summary>
        /// Called by the owner once per frame. Each block runs independently, so the large-icon
        /// fade, dragon loop, grid animations and cell-16 fade can all run at once.
        /// </summary>
        public void tick()
        {
            if (m_bTick)
            {

                m_iTick++;
                // Linear fade by tick: going from 1 to 0 over 20 ticks gives alpha 0.5 at tick 10.
                // With iDTick 0 the fraction is infinite and Lerp clamps it, so the icon closes on
                // the first tick.
                m_bigIcon.alpha = Mathf.Lerp(m_fFrom, m_fTo, m_iTick / (float)m_iAlphaD);
                if (m_iTick >= m_iAlphaD)
                {
                    // The fade ends by hiding the large icon and stopping the dragon loop, rather
                    // than leaving the icon at its final alpha.
                    closeBigIcon();
                    Reset();
                }

            }
            if (m_bLoop)
            {
                m_aniDragonLoop.tick();
            }

            if (m_bPlay)
            {
                m_AniTransform.tick();
                m_FrameTransform.tick();
                m_AniDragonHead.tick();
                m_AniDragonBody.tick();
                // iTick is a field used here only as the loop counter.
                for (iTick = 0; iTick < 17; iTick++)
                {
                    m_Ani[iTick].tick();
                    m_AniFrame[iTick].tick();
                }
                m_AniBonus.tick();

                // Starts one fire cell per tick, so the four cells begin on four consecutive
                // ticks.
                if (m_bStopTime)
                {
                    m_iTime++;
                    if (m_iTime % 1 == 0)
                    {
                        m_Ani[m_fireIndex[iindex]].play();
                        iindex++;
                    }

                    // Checked after the start, so the last cell plays before the sequence ends.
                    // iindex is reset only by setFireIndex.
                    if (iindex >= m_fireIndex.Count)
                    {
                        m_bStopTime = false;
                    }
                }



            }
            if (m_bAlpha)
            {
                // Exact comparison works because SmoothStep returns exactly 1 once alphaClamp
                // reaches 1. The fade then stops on the following tick.
                if (m_AniFrame[16].m_Sprite.alpha == 1)
                {
                    m_bAlpha = false;
                }
                alphaTick++;
                alphaClamp = Mathf.Clamp01(alphaTick / alphaDuration);
                m_AniFrame[16].m_Sprite.alpha = Mathf.SmoothStep(0f, 1f, alphaClamp);
            }

        }
        public void setIconListB(int index, int icon)
        {
            // icon indexes m_listPicNameB, so it must be 0 to 9.
            m_Ani[index].setPicStr(m_listPicNameB[icon], true, false, true);
        }
        public void setIconList(int index, int icon, bool b)
        {
            // Same as setIconListB but from the a set, with b passed as setPicStr's second
            // argument.
            m_Ani[index].setPicStr(m_listPicName[icon], b, false, true);
        }
        public void setAniPlay(int index)
        {
            bSoundPlay = false;
            m_Ani[index].SetLoop(true);
            m_Ani[index].play();
            // Setting m_bPlay also resumes ticking for every other grid animation.
            m_bPlay = true;
        }
        public void setIconListB(List<int> ary)
        {
            // ary needs at least 17 entries, each an icon number from 0 to 9. Cell 16 reads the b
            // set and the rest read the a set.
            for (int i = 0; i < 17; i++)
            {
                if (i == 16)
                    m_Ani[i].setPicStr(m_listPicNameB[ary[i]], true, false, true);
                else
                    m_Ani[i].setPicStr(m_listPicName[ary[i]], true, false, true);
            }
        }

        public void setFramePicAniPlay(List<bool> ary, bool bSpecial = false)
        {
            // For each flagged cell, plays the icon looped along with its border. Cell 16 first
            // swaps its border to the very large sequence when bSpecial is true, or the large one
            // otherwise, then hides the large icon and marks bFrame16Play.
            bSoundPlay = false;
            for (int i = 0; i < 17; i++)
            {
                if (ary[i])
                {
                    if (i == 16)
                    {

                        if (bSpecial)
                            m_AniFrame[i].setPicStr(m_listFrameNamelong, true, false, true);
                        else
                            m_AniFrame[i].setPicStr(m_listFrameNameB, true, false, true);
                        closeBigIcon();
                        bFrame16Play = true;
                    }
                    m_Ani[i].SetLoop(true);
                    m_Ani[i].play();
                    m_AniFrame[i].play();
                }
            }
            m_bPlay = true;
        }

        public void setSpecialFramePicAniPlay(List<bool> ary, bool bSpecial = false)
        {
            // Like setFramePicAniPlay, but icons play once, are unhidden first, and the sound flag
            // is left alone.
            for (int i = 0; i < 17; i++)
            {
                if (ary[i])
                {
                    if (i == 16)
                    {

                        if (bSpecial)
                            m_AniFrame[i].setPicStr(m_listFrameNamelong, true, false, true);
                        else
                            m_AniFrame[i].setPicStr(m_listFrameNameB, true, false, true);
                        closeBigIcon();
                        bFrame16Play = true;
                    }
                    m_Ani[i].SetLoop(false);
                    m_Ani[i].setHide(false);
                    m_Ani[i].play();
                    m_AniFrame[i].play();
                }
            }
            m_bPlay = true;
        }



        public bool _BigframePlaying
        {
            get { return bFrame16Play; }
            set { bFrame16Play = value; }
        }
        public void setIconSound(List<bool> aryB, List<int> ary)
        {
            // Plays sound 5 at most once if any flagged cell shows icon_08 and sound 7 at most
            // once for icon_00, then always sound 2. Nothing plays and nothing is stored while the
            // game's bPlay is false.
            if (!GameRoot.instance.m_game.bPlay)
            {
                return;
            }
            bool bWild = false;
            bool bDragon = false;
            tempAryB = aryB;
            tempAry = ary;
            for (int i = 0; i < 17; i++)
            {
                if (aryB[i])
                {
                    if (m_Ani[i].sIconName == "icon_08" && !bWild)
                    {
                        SoundManager.GetInstance.PlayFxSound(5);
                        bWild = true;
                    }

                    if (m_Ani[i].sIconName == "icon_00" && !bDragon)
                    {
                        SoundManager.GetInstance.PlayFxSound(7);
                        bDragon = true;
                    }



                }
            }
            SoundManager.GetInstance.PlayFxSound(2);

        }
        public void setAniPlay(List<bool> ary)
        {
            // Loops and plays only the flagged icons and leaves the borders untouched. A flagged
            // cell 16 also closes the large icon.
            bSoundPlay = false;
            for (int i = 0; i < 17; i++)
            {
                if (ary[i])
                {
                    m_Ani[i].SetLoop(true);
                    m_Ani[i].play();
                    if (i == 16)
                        closeBigIcon();
                }
            }
            m_bPlay = true;
        }

        public void setBonusMode(bool b)
        {
            bBonusMode = b;

        }
        public void stopAni(bool b = false)
        {
            // With b true, m_bPlay stays set, so the bonus, transform and dragon animations keep
            // ticking while every cell is hidden and stopped.
            if (!b)
                m_bPlay = false;

            for (int i = 0; i < 17; i++)
            {
                m_Ani[i].setHide(true);
                m_Ani[i].stop();
                m_AniFrame[i].stop();
            }

        }

        public void stopAni(int index)
        {
            m_Ani[index].stop();
        }

        public void PlayBonusFrame()
        {
            m_AniBonus.play();
            m_bPlay = true;
        }


        public void StopBonusFrame()
        {
            // Clearing m_bPlay freezes every cell, dragon and transform animation, not only the
            // bonus border.
            m_bPlay = false;
            m_AniBonus.stop();
        }
        public void PlayFrameTransform(int iType)
        {
            // Type 1 plays the first transform border sequence; any other value plays the second.
            if (iType == 1)
            {
                m_FrameTransform.setPicStr(m_listFrameTransform[0], true, false, true);
            }
            else
            {
                m_FrameTransform.setPicStr(m_listFrameTransform[1], true, false, true);
            }

            m_FrameTransform.play();
            m_bPlay = true;
        }
        public void StopFrameTransform()
        {
            // Also ends any cell-16 fade started by Play16Frame.
            m_bAlpha = false;
            m_FrameTransform.stop();
        }
        public void Stop16Frame()
        {
            m_AniFrame[16].stop();
        }
        public void Stop16FrameTransform()
        {
            m_AniFrame[16].stop();
            // Restores the large sequence in case setFramePicAniPlay swapped in the very large
            // one.
            m_AniFrame[16].setPicStr(m_listFrameNameB, true, false, true);
        }
        public void Play16Frame()
        {

            // Starts cell 16's border nearly transparent and lets tick ease it to full alpha over
            // alphaDuration ticks. Its frames advance in tick only while m_bPlay is set.
            alphaTick = 0;
            alphaClamp = 0;
            m_bAlpha = true;
            m_AniFrame[16].m_Sprite.alpha = 0.01f;
            m_AniFrame[16].PlayFast();
        }

        public void PlayFireDragon()
        {
            closeBigIcon();
            m_AniDragonHead.play();
            m_AniDragonBody.play();
            // Clearing the sound flag lets the next cell loop finish play the win sounds again.
            bSoundPlay = false;
            m_bPlay = true;
        }
        public void OpenBigIcon()
        {
            m_bigIcon.gameObject.SetActive(true);
        }
        public void StopFireDragon()
        {
            m_AniDragonHead.stop();
            m_AniDragonBody.stop();
        }

        public void setFireIndex(List<int> ary)
        {
            // Takes the first four entries of ary, which must hold at least four. Each listed cell
            // switches to icon 8 of the a set, stops looping, and is started by tick one per tick.
            // Its finishes then reach the game through onFinish.
            m_fireIndex.Clear();
            for (int i = 0; i < 4; i++)
            {
                m_fireIndex.Add(ary[i]);

            }
            for (int i = 0; i < m_fireIndex.Count; i++)
            {
                setIconList(m_fireIndex[i], 8, false);
                m_Ani[m_fireIndex[i]].SetLoop(false);

            }
            m_iTime = 0;
            iindex = 0;
            m_bPlay = true;
            m_bStopTime = true;
            m_bSpecialMode = true;
            SoundManager.GetInstance.PlayFxSound(5);
        }

        public void ResetFire()
        {

            // Undoes setFireIndex and also clears m_bPlay, which freezes all grid animations.
            m_bSpecialMode = false;
            m_bStopTime = false;
            m_bPlay = false;
            for (int i = 0; i < m_fireIndex.Count; i++)
            {
                m_Ani[m_fireIndex[i]].SetLoop(true);
            }
        }

        public void OnEndReset()
        {
            // Ends the fire sequence without touching m_bPlay. It returns every cell to looping,
            // not only the fire cells.
            m_bSpecialMode = false;
            m_bStopTime = false;
            for (int i = 0; i < m_fireIndex.Count; i++)
            {
                if (!m_Ani[m_fireIndex[i]].getLoop())
                    m_Ani[m_fireIndex[i]].SetLoop(true);

            }
            ResetAniLoop();
        }

        public void ResetAniLoop()
        {
            for (int i = 0; i < 17; i++)
            {
                if (!m_Ani[i].getLoop())
                    m_Ani[i].SetLoop(true);

            }
        }

        public void ResetIconAni()
        {
            // stopAni(false) and StopBonusFrame both clear m_bPlay, so all grid animations stop.
            stopAni(false);
            StopBonusFrame();
            bSprcialMode = false;
            bFrame16Play = false;
        }
        // 游戏结束
        public void onGameEnd()
        {
            // Clears the large-icon mode that mutes onLoopFinish and the cell-16 border flag.
            bSprcialMode = false;
            bFrame16Play = false;
        }

        public void PlayTransform(int index)
        {
            // index selects one of the two transform sequences, so it must be 0 or 1.
            m_AniTransform.setPicStr(m_listTransform[index], true, false, true);
            m_AniTransform.play();

            m_bPlay = true;
            SoundManager.GetInstance.PlayFxSound(28);
        }

        public void StopTransform()
        {
            m_AniTransform.stop();
            m_bPlay = false;
        }
        public void openBigIcon(int index)
        {
            // Indices 1 and 2 pick their own sprites and every other index shows icon_00c; only
            // index 0 also starts the dragon loop. Setting bSprcialMode mutes onLoopFinish until
            // ResetIconAni or onGameEnd.
            string sIcon = "icon_00c";
            if (index == 2)
                sIcon = "icon_02c";
            else if (index == 1)
                sIcon = "icon_01c";
            m_bigIcon.spriteName = sIcon;
            m_bigIcon.alpha = 1;
            m_bigIcon.gameObject.SetActive(true);
            if (index == 0)
                playDragonLoop();

            bSprcialMode = true;
        }
        public void playDragonLoop()
        {
            if (!m_aniDragonLoop.m_bPlaying)
                m_aniDragonLoop.play();
            // m_bLoop lets tick step the loop even while m_bPlay is clear.
            m_bLoop = true;
        }
        public void closeBigIcon()
        {
            // The large icon sits over cell 16, so the list-based play methods call this when cell
            // 16 is flagged.
            m_bigIcon.gameObject.SetActive(false);
            closeDragonLoop();
        }
        public void closeDragonLoop()
        {
            if (m_aniDragonLoop.m_bPlaying)
            {
                m_aniDragonLoop.stop();
                m_bLoop = false;
            }
        }

        private void Reset()
        {
            m_bTick = false;
            m_iTick = 0;
        }
        /**
         * to:结束时的系数
         * dtick:从from 到 to 的系数
         */
        public void playBigSpriteAlpha(float from, float to, int iDTick)
        {


            // Only records the fade. tick applies it and closes the large icon after iDTick ticks,
            // so the icon should already be open.
            m_fFrom = from;
            m_fTo = to;
            m_iAlphaD = iDTick;

            m_iTick = 0;
            m_bTick = true;
        }

        void onFinish(int index)
        {
            // Finishes are passed on only during the fire sequence and are ignored otherwise.
            if (m_bSpecialMode)
            {
                GameRoot.instance.m_game.onIconAniFinish(index);

            }
        }
        void onLoopFinish(int index)
        {
            // Runs on every cell's loop finish but plays the sounds at most once per play request.
            // They are skipped while the large icon is up, before setIconSound has stored lists,
            // during the fire sequence, and in bonus mode; the flag is set even when a mode flag
            // blocked them.
            if (bSprcialMode)
                return;
            if (tempAryB == null || tempAry == null)
                return;

            if (!m_bSpecialMode && !bSoundPlay && !bBonusMode)
            {
                setIconSound(tempAryB, tempAry);
            }
            bSoundPlay = true;
        }
    }
}
