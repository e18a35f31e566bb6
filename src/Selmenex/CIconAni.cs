/*
 * Drives the per-cell sprite animations of a 20-cell icon grid: win, idle, boom overlay, fish-boom
 * and swirl effects, plus a timed alpha fade of the icon layer. Start builds frame-name tables and
 * binds a CAnimate to each child sprite of the assigned widgets. The set*List methods then pick
 * each cell's frame sheet from per-cell symbol codes, and the play methods start cells and set
 * m_bPlay. Nothing animates by itself: a caller must invoke tick every frame. List arguments are
 * indexed 0 to 19 and need at least 20 entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Selmenex
{
    public class CIconAni : MonoBehaviour
    {
        public UIWidget m_IconWidget = null;
        public UIWidget m_IdleWidget = null;
        public UIWidget m_BoomWidget = null;

        /// <summary>
        /// Win frame sheets indexed by symbol code: 11 arrays of 30 names each, with entry 10
        /// holding the icon_12_ sequence.
        /// </summary>
        List<string[]> m_listPicName = null;
        /// <summary>
        /// Idle frame sheets, 10 arrays of 30 names, indexed by symbol code with the remapping done
        /// in setIconList.
        /// </summary>
        List<string[]> m_listPicNameIdle = null;
        string[] m_listPicNameBoom = null;

        /// <summary>
        /// One animation per grid cell, in the order of the children Ani0 to Ani19 under each
        /// widget.
        /// </summary>
        CAnimate[] m_Ani = null;
        CAnimate[] m_AniIdle = null;
        CAnimate[] m_AniBoom = null;

        /// <summary>
        /// Fish-boom animations; each one reports its finish to OnBoomToScale0 with its cell index.
        /// </summary>
        CAnimate[] m_AniFishBoom = null;

        public UIWidget m_SwirlWidget = null;
        UIWidget[] m_SwirlAni = null;
        CAnimate[] m_SWirl = null;

        /// <summary>
        /// Gate for the animation loops in tick; each method that starts an animation sets it.
        /// </summary>
        bool m_bPlay = false;

        /// <summary>
        /// Shared loop counter reused by every loop in tick.
        /// </summary>
        private int iTick = 0;

        /// <summary>
        /// Fade state for playIconSpriteAlpha: ticks elapsed, start and end alpha, total ticks, and
        /// whether the fade is running.
        /// </summary>
        private int m_iTick = 0;
        private float m_fFrom;
        private float m_fTo;
        private int m_iAlphaD = 0;
        private bool m_bTick = false;

        void Start()
        {
            m_listPicName = new List<string[]>();
            m_listPicNameIdle = new List<string[]>();
            m_listPicNameBoom = new string[60];

            string[] sPicStr = new string[11]
            {
            "icon_01_win_", "icon_02_win_", "icon_03_win_", "icon_04_win_", "icon_05_win_", "icon_06_win_", "icon_07_win_", "icon_08_win_", "icon_09_win_", "icon_10_win_", "icon_12_"
            };

            string[] sPicStrIdle = new string[10]
            {
            "icon_01_idle_", "icon_02_idle_", "icon_03_idle_", "icon_04_idle_", "icon_05_idle_", "icon_06_idle_", "icon_07_idle_", "icon_08_idle_", "icon_10_idle_", "icon_11_idle_"
            };

            // k runs 1 to 11, so sPicStr[k - 1] covers all 11 win prefixes. Each name is the
            // prefix plus a four-digit frame number; for example, k = 3 and j = 7 give
            // icon_03_win_0007, stored in list entry 2.
            for (int k = 1; k < 12; k++)
            {
                string[] aryStr = new string[30];
                string[] aryStrIdle = new string[30];

                for (int j = 0; j < aryStr.Length; j++)
                {
                    string picName = null;
                    picName = sPicStr[k - 1] + j.ToString("0000");
                    if (picName != null)
                    {
                        aryStr[j] = picName;
                    }
                }

                // No idle entry is added for k == 11, so the idle table ends with 10 entries
                // against the win table's 11.
                if (k != 11)
                {
                    for (int j = 0; j < aryStrIdle.Length; j++)
                    {
                        string picName = null;

                        // For k == 10 the loop exits before writing any name, so entry 9 of the
                        // idle table keeps 30 null names and the icon_11_idle_ prefix goes unused.
                        if (k == 10) //Coin_G
                        {
                            break;
                        }

                        picName = sPicStrIdle[k - 1] + j.ToString("0000");
                        if (picName != null)
                        {
                            aryStrIdle[j] = picName;
                        }
                    }
                    m_listPicNameIdle.Add(aryStrIdle);
                }

                m_listPicName.Add(aryStr);
            }

            // Every cell shares one 60-frame boom sheet, conA_0000 to conA_0059.
            for (int j = 0; j < 60; j++)
            {
                m_listPicNameBoom[j] = "conA_" + j.ToString("0000");
            }

            // The last setInitAnimate argument matches the sheet length each group uses (30, 30,
            // 60, 30, 15). Every animation is stopped after setup, so nothing shows until a play
            // call.
            m_Ani = new CAnimate[20];
            for (int i = 0; i < 20; i++)
            {
                UISprite sprite = m_IconWidget.transform.Find("Ani" + i).GetComponent<UISprite>();

                m_Ani[i] = sprite.GetComponent<CAnimate>();
                m_Ani[i].setInitAnimate(sprite, false, i, 1.0f, 30);
                m_Ani[i].setPicStr(m_listPicName[0], true, false, true);
                m_Ani[i].stop();
            }


            //Idle
            m_AniIdle = new CAnimate[20];
            for (int i = 0; i < 20; i++)
            {
                UISprite sprite = m_IdleWidget.transform.Find("Ani" + i).GetComponent<UISprite>();

                m_AniIdle[i] = sprite.GetComponent<CAnimate>();
                m_AniIdle[i].setInitAnimate(sprite, true, i, 2.0f, 30);
                m_AniIdle[i].setPicStr(m_listPicNameIdle[0], true, false, true);
                m_AniIdle[i].stop();
            }

            //Boom
            m_AniBoom = new CAnimate[20];
            for (int i = 0; i < 20; i++)
            {
                UISprite sprite = m_BoomWidget.transform.Find("Ani" + i).GetComponent<UISprite>();

                m_AniBoom[i] = sprite.GetComponent<CAnimate>();
                m_AniBoom[i].setInitAnimate(sprite, false, i, 1.0f, 60);
                m_AniBoom[i].setPicStr(m_listPicNameBoom, true, false, true);
                m_AniBoom[i].stop();
            }


            UIWidget uiFishBoom = this.gameObject.transform.Find("FishBoomAni").GetComponent<UIWidget>();
            string[] sFishBoomPicStr = new string[20]
            {
            "fg_boom_fish_effect_0000", "fg_boom_fish_effect_0001", "fg_boom_fish_effect_0002",
            "fg_boom_fish_effect_0003", "fg_boom_fish_effect_0004", "fg_boom_fish_effect_0005",
            "fg_boom_fish_effect_0006", "fg_boom_fish_effect_0007", "fg_boom_fish_effect_0008",
            "fg_boom_fish_effect_0009", "fg_boom_fish_effect_0010", "fg_boom_fish_effect_0011",
            "fg_boom_fish_effect_0012", "fg_boom_fish_effect_0013", "fg_boom_fish_effect_0014",
            "fg_boom_fish_effect_0015", "fg_boom_fish_effect_0016", "fg_boom_fish_effect_0017",
            "fg_boom_fish_effect_0018", "fg_boom_fish_effect_0019"
            };
            m_AniFishBoom = new CAnimate[20];
            for (int i = 0; i < 20; i++)
            {
                UISprite sprite = uiFishBoom.transform.Find("Ani" + i).GetComponent<UISprite>();

                m_AniFishBoom[i] = sprite.GetComponent<CAnimate>();
                m_AniFishBoom[i].m_funBoom += new CAnimate.FUNDEF_FunFinish(OnBoomToScale0);
                m_AniFishBoom[i].setInitAnimate(sprite, false, i, 2.0f, 30, true);
                m_AniFishBoom[i].setPicStr(sFishBoomPicStr, true, false, true);
                m_AniFishBoom[i].stop();
            }


            //Free Game : Swirl

            m_SwirlAni = new UIWidget[20];
            for (int i = 0; i < 20; i++)
            {
                // These names have no underscore, so these are different children from the
                // animated sprites found below as fg_swirlattack_effect_{i}.
                m_SwirlAni[i] = m_SwirlWidget.gameObject.transform.Find("fg_swirlattack_effect" + i.ToString()).GetComponent<UIWidget>();
                m_SwirlAni[i].gameObject.SetActive(false);
            }
            string[] sSwirlStr = new string[15]
            {
            "fg_swirlattack_effect_0000", "fg_swirlattack_effect_0001", "fg_swirlattack_effect_0002",
            "fg_swirlattack_effect_0003", "fg_swirlattack_effect_0004", "fg_swirlattack_effect_0005",
            "fg_swirlattack_effect_0006", "fg_swirlattack_effect_0007", "fg_swirlattack_effect_0008",
            "fg_swirlattack_effect_0009", "fg_swirlattack_effect_0010", "fg_swirlattack_effect_0011",
            "fg_swirlattack_effect_0012", "fg_swirlattack_effect_0013", "fg_swirlattack_effect_0014"
            };
            m_SWirl = new CAnimate[20];
            for (int i = 0; i < 20; i++)
            {
                UISprite sprite = m_SwirlWidget.gameObject.transform.Find("fg_swirlattack_effect_" + i.ToString()).GetComponent<UISprite>();

                m_SWirl[i] = sprite.GetComponent<CAnimate>();
                m_SWirl[i].PlayLoopTimeCount();
                m_SWirl[i].setInitAnimate(sprite, false, i, 2.0f, 15, true);
                m_SWirl[i].setPicStr(sSwirlStr, false, false, false);
                m_SWirl[i].stop();

                // Each swirl object gets a CAnimationEvent tagged with its cell index, and its
                // integer event is routed to OnAniEvent so the swirl can hide and reset itself.
                Animator ani = m_SWirl[i].gameObject.GetComponent<Animator>();
                ani.gameObject.AddComponent<CAnimationEvent>();

                ani.GetComponent<CAnimationEvent>().m_funEventInt += new CAnimationEvent.FUNDEF_AniEventINT(OnAniEvent);
                ani.GetComponent<CAnimationEvent>().iNo = i;

            }

            // The clip is read from the first swirl's controller, so an event added to it reaches
            // every swirl sharing that controller. The controller must contain a clip named
            // fg_swirlattack; otherwise clip stays null and the check below throws.
            AnimationClip[] animationClip = m_SWirl[0].GetComponent<Animator>().runtimeAnimatorController.animationClips;
            AnimationClip clip = null;
            for (int i = 0; i < animationClip.Length; i++)
            {
                if (animationClip[i].name == "fg_swirlattack")
                {
                    clip = animationClip[i];
                    break;
                }
            }

            // A clip that already has events is left alone, so repeated Start calls do not stack
            // duplicate events on the shared clip asset.
            if (clip.events.Length > 0)
                return;

            // At 1.2 s into the clip, Unity calls onAniEventInt by name on the components of the
            // swirl's object.
            AnimationEvent animationEvent = new AnimationEvent();
            animationEvent.time = 1.2f;
            animationEvent.functionName = "onAniEventInt";
            clip.AddEvent(animationEvent);
        }

        //Event : 걍 리셋용
        void OnAniEvent(int index)
        {
            // Hides the swirl, restores unit scale and rebinds the Animator, so the next play
            // starts from its default state.
            m_SWirl[index].gameObject.SetActive(false);
            m_SWirl[index].transform.localScale = new Vector3(1, 1, 1);
            m_SWirl[index].gameObject.GetComponent<Animator>().Rebind();
        }


        public void tick()
        {
            // Every group is ticked in full on each call; whether a stopped animation changes is
            // left to CAnimate.
            if (m_bPlay == true)
            {
                for (iTick = 0; iTick < m_Ani.Length; iTick++)
                {
                    m_Ani[iTick].tick();
                }

                for (iTick = 0; iTick < m_AniIdle.Length; iTick++)
                {
                    m_AniIdle[iTick].tick();
                }

                for (iTick = 0; iTick < m_AniBoom.Length; iTick++)
                {
                    m_AniBoom[iTick].tick();
                }

                for (iTick = 0; iTick < m_AniBoom.Length; iTick++)
                {
                    m_AniFishBoom[iTick].tick();
                }

                for (iTick = 0; iTick < m_SWirl.Length; iTick++)
                {
                    m_SWirl[iTick].tick();
                }
            }


            // The fade runs regardless of m_bPlay. Example with from 1, to 0 and iDTick 30: tick
            // 15 gives alpha 0.5, tick 30 gives 0, then Reset immediately restores 1. With iDTick
            // 0, the first tick divides by zero to infinity, Lerp clamps that to m_fTo, and Reset
            // follows at once.
            if(m_bTick == true)
            {
                m_iTick++;
                m_IconWidget.alpha = Mathf.Lerp(m_fFrom, m_fTo, (float)m_iTick / (float)m_iAlphaD);
                if (m_iTick >= m_iAlphaD)
                {
                    Reset();
                }
            }
        }

        /// <summary>
        /// Stops every cell's win animation, then picks a sheet per code. Flagged cells stop idle
        /// and load a win sheet: codes 0 to 9 use entry code, code 11 uses entry 10, and code 10
        /// keeps its previous sheet. Unflagged cells load an idle sheet: codes 8 and 11 are
        /// skipped, codes 9 and 10 use idle entry code - 1, and the rest use entry code. For
        /// example, an unflagged code 9 loads idle entry 8, the icon_10_idle_ frames.
        /// </summary>
        public void setIconList(List<int> ary, List<bool> aryb)
        {
            for (int i = 0; i < 20; i++)
            {
                if (m_Ani[i].m_bPlaying == true)
                {
                    m_Ani[i].stop();
                }

                if (aryb[i] == true) //Boom!!
                {
                    if (m_AniIdle[i].m_bPlaying == true)
                        m_AniIdle[i].stop();

                    if (ary[i] != 10 && ary[i] != 11)
                        m_Ani[i].setPicStr(m_listPicName[ary[i]], true, false, true);
                    else
                    {
                        if (ary[i] == 11) //Coin_G
                            m_Ani[i].setPicStr(m_listPicName[ary[i] - 1], true, false, true);
                    }
                }
                else
                {
                    if (ary[i] == 8 || ary[i] == 11) //shark or coin_R
                        continue;

                    if (ary[i] == 9 || ary[i] == 10)
                    {
                        m_AniIdle[i].setPicStr(m_listPicNameIdle[ary[i] - 1], true, false, true);
                    }
                    else m_AniIdle[i].setPicStr(m_listPicNameIdle[ary[i]], true, false, true);
                }
            }
        }

        /// <summary>
        /// Starts the win animation on flagged cells except codes 8, 10 and 11, and enables
        /// ticking; unflagged cells are left as they are.
        /// </summary>
        public void setFramePicAniPlay(List<int> ary, List<bool> aryb)
        {
            for (int i = 0; i < 20; i++)
            {
                if (ary[i] == 8)
                    continue;
                if (ary[i] == 10)
                    continue;
                if (ary[i] == 11) //Coin_G
                    continue;
                if (aryb[i] == true)
                {
                    m_Ani[i].play();
                    continue;
                }
            }

            m_bPlay = true;
        }

        //FreeGame
        public void setFreeIconList(List<int> ary)
        {
            // Stops win and idle animation on all 20 cells. Only code 11 cells get a new sheet
            // (win entry 10); the rest keep the sheet they last had.
            for (int i = 0; i < 20; i++)
            {
                if (m_Ani[i].m_bPlaying == true)
                {
                    m_Ani[i].stop();
                }

                if (m_AniIdle[i].m_bPlaying == true)
                {
                    m_AniIdle[i].stop();
                }

                if (ary[i] == 11)
                {
                    m_Ani[i].setPicStr(m_listPicName[ary[i] - 1], true, false, true);
                }
            }
        }

        /// <summary>
        /// Entries are cell indices, not flags: {3, 17} starts cells 3 and 17. Each entry must be 0
        /// to 19.
        /// </summary>
        public void setFreePicAniPlay(List<int> aryb)
        {
            for (int i = 0; i < aryb.Count; i++)
            {
                m_Ani[aryb[i]].play();
            }

            m_bPlay = true;
        }

        public void setAniIdle(List<int> ary, List<bool> aryb)
        {
        }


        /// <summary>
        /// Uses the same filter as setFramePicAniPlay but starts boom overlays. bPlay limits sound
        /// effect 6 to one play per call, however many cells explode.
        /// </summary>
        public void setFrameAniPlay(List<int> ary, List<bool> aryb)
        {
            bool bPlay = false;
            for (int i = 0; i < 20; i++)
            {
                if (ary[i] == 8)
                    continue;
                if (ary[i] == 10)
                    continue;
                if (ary[i] == 11) //Coin_G
                    continue;
                if (aryb[i] == true)
                {
                    m_AniBoom[i].play();
                    if (bPlay == false)
                    {
                        bPlay = true;
                        CSoundManager.GetInstance.PlayFxSound(6);
                    }

                }
            }

            m_bPlay = true;
        }

        /// <summary>
        /// Starts one cell's boom overlay with no code filter and no sound.
        /// </summary>
        public void setFrameAniSharkPlay(int index)
        {
            m_AniBoom[index].play();
            m_bPlay = true;
        }

        //Free Game : LuckWheel
        public void setLuckyWheelList(List<int> ary, List<bool> aryb)
        {
            // Only code 8 cells change: both animations stop, and flagged ones load win entry 8.
            for (int i = 0; i < 20; i++)
            {
                if (ary[i] == 8) // shark
                {
                    if (m_Ani[i].m_bPlaying == true)
                    {
                        m_Ani[i].stop();
                    }

                    if (m_AniIdle[i].m_bPlaying == true)
                    {
                        m_AniIdle[i].stop();
                    }

                    if (aryb[i] == true)
                        m_Ani[i].setPicStr(m_listPicName[ary[i]], true, false, true);
                }
            }
        }

        /// <summary>
        /// Flagged cells start their win animation. With bBoom they also start the boom overlay,
        /// and sound 6 plays once per call.
        /// </summary>
        public void setLuckyWheel(List<bool> aryb, bool bBoom = false)
        {
            bool bPlay = false;
            for (int i = 0; i < 20; i++)
            {
                if (aryb[i] == true)
                {
                    m_Ani[i].play();

                    if (bBoom == false)
                        continue;

                    m_AniBoom[i].play();
                    if (bPlay == false)
                    {
                        bPlay = true;
                        CSoundManager.GetInstance.PlayFxSound(6);
                    }
                }
            }
            m_bPlay = true;
        }

        //FreeGame
        public void playSwirl(List<int> ary)
        {

            // Entries are cell indices. m_bPlay is set first, so the next tick advances the
            // started swirls.
            m_bPlay = true;
            for (int i = 0; i < ary.Count; i++)
            {
                m_SWirl[ary[i]].play();
            }
        }

        /// <summary>
        /// After the swirls start, index 0 launches one free-game coroutine and any other value
        /// launches the other. The coroutine runs on this component, so it stops if this object is
        /// disabled.
        /// </summary>
        public void playSwirl(List<int> ary, int index)
        {
            playSwirl(ary);
            if (index == 0)
                StartCoroutine(GameRoot.instance.m_game.m_FreeGame.PlaySwirIconIndex0());
            else
                StartCoroutine(GameRoot.instance.m_game.m_FreeGame.PlaySwirIconIndex1());
        }

        /// <summary>
        /// Stops the swirls only; stopAllAni does not stop them.
        /// </summary>
        public void CloseSwirl()
        {
            for (int i = 0; i < m_SWirl.Length; i++)
            {
                m_SWirl[i].stop();
            }
        }

        int[] getGridAry(int index)
        {
            // Returns the four cell indices of one column in a grid 5 wide and 4 high; index 2
            // gives 2, 7, 12, 17. An index outside 0 to 4 returns the initial array of four zeros.
            int[] tempAry = new int[4];
            if (index == 0)
            {
                tempAry = new int[] { 0, 5, 10, 15 };
            }
            else if (index == 1)
            {
                tempAry = new int[] { 1, 6, 11, 16 };
            }
            else if (index == 2)
            {
                tempAry = new int[] { 2, 7, 12, 17 };
            }
            else if (index == 3)
            {
                tempAry = new int[] { 3, 8, 13, 18 };
            }
            else if (index == 4)
            {
                tempAry = new int[] { 4, 9, 14, 19 };
            }

            return tempAry;
        }


        /// <summary>
        /// Stops four groups on all 20 cells. Swirls, the alpha fade and m_bPlay are left as they
        /// are.
        /// </summary>
        public void stopAllAni()
        {
            for (int i = 0; i < 20; i++)
            {
                m_Ani[i].stop();
                m_AniIdle[i].stop();
                m_AniBoom[i].stop();
                m_AniFishBoom[i].stop();
            }
        }

        /// <summary>
        /// Restarts the win animation of the given cell.
        /// </summary>
        private void onFinish(int index)
        {
            m_Ani[index].play();
        }

        private void OnBoomToScale0(int index)
        {
            // Reached through m_funBoom of each fish-boom animation; passes the cell index on to
            // the free game.
            GameRoot.instance.m_game.m_FreeGame.OnFishBoomScale0(index);
        }

        public void playFishBoom(int index)
        {
            // Sound 24 plays once per call.
            CSoundManager.GetInstance.PlayFxSound(24);
            m_AniFishBoom[index].play();

            m_bPlay = true;
        }

        /// <summary>
        /// Ends the fade and restores the icon layer to full alpha, whatever the fade's target was.
        /// Unity also calls a method named Reset in the editor when the component is reset.
        /// </summary>
        private void Reset()
        {
            m_bTick = false;
            m_iTick = 0;
            m_IconWidget.alpha = 1;
        }

        /// <summary>
        /// Fades the icon layer from 'from' to 'to' over iDTick tick calls. A new call restarts the
        /// count and replaces any fade in progress.
        /// </summary>
        public void playIconSpriteAlpha(float from, float to, int iDTick)
        {
            m_fFrom = from;
            m_fTo = to;
            m_iAlphaD = iDTick;
            m_iTick = 0;
            m_bTick = true;
        }
    }
}
