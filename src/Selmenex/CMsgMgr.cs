/*
 * Plays the transition messages between game modes: the lucky-wheel intro, the game-over banner,
 * the free-game intro and the free-spin counter panel. Each Play method resets the tick counter,
 * picks a scene in iAniType and sets bPlay. tick, called once per frame from outside, then counts
 * ticks to show the cut-scene effect, play sounds, and either hide the banner or fade the message
 * out. bLoop separately keeps the man, woman and shark frame animations running until a stop
 * method clears it.
 */
using UnityEngine;


namespace Selmenex
{
    public class CMsgMgr : MonoBehaviour
    {
        UIWidget m_LuckyWheelMsg = null;
        UIWidget m_cutScene_effect = null;
        UIWidget m_MsgGameover = null;

        CAnimate m_ManAni = null;
        CAnimate m_WomanAni = null;

        /// <summary>
        /// bPlay gates the scene timeline in tick and bLoop gates the looping frame animations.
        /// iTick counts tick calls since the last Play method.
        /// </summary>
        bool bPlay = false;
        bool bLoop = false;
        int iTick = 0;

        /// <summary>
        /// Fade stepping: fTimer adds up frame time, each full fRate (about 1/30 s) adds one to
        /// fTime, and fTime / fDuration gives fade progress from 0 to 1. A full fade therefore
        /// takes 10 steps.
        /// </summary>
        float fUpdataClamp = 0.0f;
        float fTimer = 0.0f;
        float fTime = 0.0f;
        float fDuration = 10.0f;
        float fRate = 0.033333333f;
        /// <summary>
        /// Set to 1 while a fade is in progress; it starts at a fixed tick and is cleared when the
        /// faded alpha reaches 0.
        /// </summary>
        int iCurrentAniState = 0;

        int iAniType = 0; //1:LuckyWheel, 2:Gameover, 3:FreeGame, 4:FreeGame -> Gameover

        //FreeGame : Start
        UIWidget m_MsgFreeGame = null;
        /// <summary>
        /// The two shark sprites shown on the free-game message.
        /// </summary>
        CAnimate[] m_FreeMsgShark = new CAnimate[2];

        public Spine.Unity.SkeletonAnimation m_Skeleton;
        public Animator m_ani;

        int iIndex = 0;
        //FreeGame : End

        //FreeSpin
        UIWidget m_freeSpin = null;
        Animator m_freeSpinAni = null;
        NumberDisplayer m_freeSpinNum = null;

        void Start()
        {
            m_LuckyWheelMsg = this.gameObject.transform.Find("SharkPanel/msg_luckywheel").GetComponent<UIWidget>();
            m_LuckyWheelMsg.gameObject.SetActive(false);

            // All three 30-frame sheets are built in one loop; the shark sprites reuse the
            // icon_11_idle_ frames.
            string[] sPicStrMan = new string[30];
            string[] sPicStrWoman = new string[30];
            string[] sPicStrFishMan = new string[30];
            for (int i = 0; i < sPicStrMan.Length; i++)
            {
                string t = "man_d_" + i.ToString("0000");
                sPicStrMan[i] = t;

                t = "woman_e_" + i.ToString("0000");
                sPicStrWoman[i] = t;


                t = "icon_11_idle_" + i.ToString("0000");
                sPicStrFishMan[i] = t;
            }

            m_ManAni = m_LuckyWheelMsg.transform.Find("msg_luckywheel/lwword_man/man_d").GetComponent<CAnimate>();
            UISprite manSprite = m_LuckyWheelMsg.transform.Find("msg_luckywheel/lwword_man/man_d").GetComponent<UISprite>();
            m_ManAni.setInitAnimate(manSprite, true, 0, 2.0f, 30);
            m_ManAni.setPicStr(sPicStrMan, true, false, true);
            m_ManAni.stop();

            m_WomanAni = m_LuckyWheelMsg.transform.Find("msg_luckywheel/lwword_woman/woman_e").GetComponent<CAnimate>();
            UISprite womanSprite = m_LuckyWheelMsg.transform.Find("msg_luckywheel/lwword_woman/woman_e").GetComponent<UISprite>();
            m_WomanAni.setInitAnimate(womanSprite, true, 0, 2.0f, 30);
            m_WomanAni.setPicStr(sPicStrWoman, true, false, true);
            m_WomanAni.stop();

            m_cutScene_effect = this.gameObject.transform.Find("SharkPanel/cutscene_effect").GetComponent<UIWidget>();
            m_cutScene_effect.gameObject.SetActive(false);

            m_MsgGameover = this.gameObject.transform.Find("SharkPanel/msg_GameoverAni").GetComponent<UIWidget>();
            m_MsgGameover.gameObject.SetActive(false);

            //FreeGame
            m_MsgFreeGame = this.gameObject.transform.Find("SharkPanel/msg_freegame").GetComponent<UIWidget>();
            m_MsgFreeGame.gameObject.SetActive(false);

            for (int i = 0; i < 2; i++)
            {
                UISprite sharkSprite = null;
                if (i == 0)
                {
                    m_FreeMsgShark[i] = m_MsgFreeGame.transform.Find("lw_shark_swim/shark_up").GetComponent<CAnimate>();
                    sharkSprite = m_MsgFreeGame.transform.Find("lw_shark_swim/shark_up").GetComponent<UISprite>();
                }
                else
                {
                    m_FreeMsgShark[i] = m_MsgFreeGame.transform.Find("lw_shark_swim/shark_down").GetComponent<CAnimate>();
                    sharkSprite = m_MsgFreeGame.transform.Find("lw_shark_swim/shark_down").GetComponent<UISprite>();
                }

                m_FreeMsgShark[i].setInitAnimate(sharkSprite, true, 0, 2.0f, 30);
                m_FreeMsgShark[i].setPicStr(sPicStrFishMan, true, false, true);
                m_FreeMsgShark[i].stop();
            }

            //FreeSpin
            m_freeSpin = this.gameObject.transform.Find("SharkPanel/msg_freespin").GetComponent<UIWidget>();
            m_freeSpinAni = this.gameObject.transform.Find("SharkPanel/msg_freespin").GetComponent<Animator>();
            m_freeSpinNum = this.gameObject.transform.Find("SharkPanel/msg_freespin/msg_freespins/Num").GetComponent<NumberDisplayer>();
            // The counter starts at 5. It sits inside the hidden free-spin panel, so it shows only
            // once playFreeSpinNum activates that panel.
            m_freeSpinNum.initNumberDisplayer(m_freeSpinNum.gameObject, GameRoot.instance.m_game.m_Game80Atlas,
                "Num", "num_freespins_", 2, 94, 68, 1, false);
            m_freeSpinNum.SetNumber(5);
            m_freeSpinNum.gameObject.SetActive(true);
            m_freeSpin.gameObject.SetActive(false);

            // Animation events on the free-spin animator reach OnAniEvent through the added
            // CAnimationEvent.
            m_freeSpinAni.gameObject.AddComponent<CAnimationEvent>();
            m_freeSpinAni.GetComponent<CAnimationEvent>().m_funEvent += new CAnimationEvent.FUNDEF_AniEvent(OnAniEvent);

            // The controller must contain msg_freespins_b; otherwise clip stays null and the check
            // below throws. If the clip already has events, its event was added earlier, so setup
            // stops here.
            AnimationClip[] animationClip = m_freeSpinAni.runtimeAnimatorController.animationClips;
            AnimationClip clip = null;
            for (int i = 0; i < animationClip.Length; i++)
            {
                if (animationClip[i].name == "msg_freespins_b")
                {
                    clip = animationClip[i];
                    break;
                }
            }

            if (clip.events.Length > 0)
                return;

            // At 0.5 s the clip calls onAniEvent by name with close, which ends in OnAniEvent
            // hiding the panel.
            AnimationEvent animationEvent = new AnimationEvent();
            animationEvent.time = 0.5f;
            animationEvent.functionName = "onAniEvent";
            animationEvent.stringParameter = "close";
            clip.AddEvent(animationEvent);
        }

        public void PlayNgToLw()
        {
            // Scene 1: the figures animate through bLoop and the message shows at full alpha. tick
            // adds the cut-scene effect at tick 60 and starts the fade at 85. fTimer is not reset,
            // so time left over from an earlier fade carries over.
            iTick = 0;
            fTime = 0.0f;
            fUpdataClamp = 0.0f;
            bLoop = true;
            m_ManAni.play();
            m_WomanAni.play();

            m_LuckyWheelMsg.gameObject.SetActive(true);
            m_LuckyWheelMsg.alpha = 1.0f;

            bPlay = true;

            CSoundManager.GetInstance.PlayVoice(0);

            iAniType = 1;
        }

        public void stopScene_effect()
        {
            // Clearing bLoop also stops ticking the shark animations, not just the two figures.
            m_cutScene_effect.gameObject.SetActive(false);
            m_LuckyWheelMsg.gameObject.SetActive(false);

            bLoop = false;
            m_ManAni.stop();
            m_WomanAni.stop();
        }

        public void PlayLwToNg()
        {
            // Scene 2 shows the game-over banner; tick hides it at tick 95 and clears bPlay.
            iTick = 0;
            iAniType = 2;
            bPlay = true;
            m_MsgGameover.gameObject.SetActive(true);
            CSoundManager.GetInstance.PlayVoice(4);
        }

        ///FreeGame
        public void PlayLwToFreeGame()
        {
            // Scene 3: tick adds the cut-scene effect and free-game music at tick 50 and starts
            // the fade at tick 90.
            iTick = 0;
            fTime = 0f;
            iAniType = 3;
            fUpdataClamp = 0f;

            m_MsgFreeGame.gameObject.SetActive(true);
            m_MsgFreeGame.alpha = 1f;

            bLoop = true;
            for (iIndex = 0; iIndex < 2; iIndex++)
            {
                m_FreeMsgShark[iIndex].play();
            }
            //animation
            m_ani.Update(0f);
            m_Skeleton.Initialize(true);
            m_Skeleton.gameObject.SetActive(true);
            m_Skeleton.state.SetAnimation(0, "animation", false);


            CSoundManager.GetInstance.PlayVoice(1);
            bPlay = true;
        }

        public void PlayFgToNg()
        {
            // Scene 4 runs the same timeline as scene 2: sound and normal-game music at tick 30,
            // banner hidden at tick 95.
            iTick = 0;
            iAniType = 4;
            bPlay = true;
            m_MsgGameover.gameObject.SetActive(true);
            CSoundManager.GetInstance.PlayVoice(4);
        }

        public void stopMsg()
        {
            // Hides the free-game message, which the scene 3 fade leaves active at alpha 0.
            // Clearing bLoop also stops ticking the man and woman animations.
            m_MsgFreeGame.gameObject.SetActive(false);
            bLoop = false;
            for (iIndex = 0; iIndex < 2; iIndex++)
            {
                m_FreeMsgShark[iIndex].stop();
            }
        }

        public void stopScene_effect_FreeGame()
        {
            m_cutScene_effect.gameObject.SetActive(false);
        }

        public void playFreeSpinNum(int no)
        {
            // Sets the counter and shows the panel; setFreeSpinNum changes the number without
            // showing it.
            m_freeSpinNum.SetNumber(no);
            m_freeSpin.gameObject.SetActive(true);
        }

        public void setFreeSpinNum(int no)
        {
            m_freeSpinNum.SetNumber(no);
        }

        public void stopFreespin()
        {
            // The panel stays visible after this call. It is hidden only when the animation event
            // carrying close reaches OnAniEvent.
            m_freeSpinAni.SetTrigger("close");
        }

        private void OnAniEvent(string name)
        {
            // Only close is handled; any other name is ignored.
            switch (name)
            {
                case "close":
                    m_freeSpin.gameObject.SetActive(false);
                    break;
            }
        }

        public void tick()
        {
            if (bPlay == true)
            {
                iTick++;

                if (iAniType == 1) //LuckyWheel
                {
                    // The tick checks use equality, so each cue fires on exactly one tick. A new
                    // Play call resets iTick, and the cues fire again.
                    if (iTick == 60)
                    {
                        m_cutScene_effect.gameObject.SetActive(true);
                        CSoundManager.GetInstance.PlayFxSound(14);
                    }
                    else if (iTick == 85)
                    {
                        iCurrentAniState = 1;
                    }

                    if (iCurrentAniState == 1)
                    {
                        fTimer += Time.deltaTime;

                        // At most one fade step happens per tick, even if several fRate periods
                        // have built up. For example, fTime 5 gives progress 0.5 and alpha 0.5,
                        // while fTime 10 gives progress 1 and alpha exactly 0.
                        if (fTimer > fRate)
                        {
                            fTimer = fRate > 0.0f ? fTimer - fRate : 0.0f;
                            fTime++;
                            fUpdataClamp = Mathf.Clamp01(fTime / fDuration);
                            m_LuckyWheelMsg.alpha = Mathf.SmoothStep(1f, 0.0f, fUpdataClamp);
                        }

                        // Hides the message once it is fully faded and resets the fade so the next
                        // one starts from 0. bPlay stays set and iTick keeps counting past every
                        // cue.
                        if (m_LuckyWheelMsg.alpha == 0.0f)
                        {
                            m_LuckyWheelMsg.gameObject.SetActive(false);
                            fTime = 0.0f;
                            fUpdataClamp = 0.0f;
                            iCurrentAniState = 0;
                        }
                    }
                }
                else if (iAniType == 2) //Msg Gameover
                {
                    if (iTick == 30)
                    {
                        CSoundManager.GetInstance.PlayFxSound(14);
                        CSoundManager.GetInstance.PlaySound_BG(0, true);
                    }
                    else if (iTick == 95)
                    {
                        m_MsgGameover.gameObject.SetActive(false);
                        bPlay = false;
                    }
                }
                //FreeGame
                else if (iAniType == 3)
                {
                    if (iTick == 50)
                    {
                        m_cutScene_effect.gameObject.SetActive(true);
                        CSoundManager.GetInstance.PlayFxSound(14);
                        CSoundManager.GetInstance.PlaySound_BG(2, true);
                    }
                    else if (iTick == 90)
                    {
                        iCurrentAniState = 1;
                    }

                    if (iCurrentAniState == 1)
                    {
                        fTimer += Time.deltaTime;

                        if (fTimer > fRate)
                        {
                            fTimer = fRate > 0.0f ? fTimer - fRate : 0.0f;
                            fTime++;
                            fUpdataClamp = Mathf.Clamp01(fTime / fDuration);
                            m_MsgFreeGame.alpha = Mathf.SmoothStep(1f, 0.0f, fUpdataClamp);
                        }

                        // Unlike scene 1, the free-game message stays active here; stopMsg hides
                        // it.
                        if (m_MsgFreeGame.alpha == 0.0f)
                        {
                            fTime = 0.0f;
                            fUpdataClamp = 0.0f;
                            iCurrentAniState = 0;
                        }
                    }
                }
                else if (iAniType == 4) //Free Game -> GameOver
                {
                    if (iTick == 30)
                    {
                        CSoundManager.GetInstance.PlayFxSound(14);
                        CSoundManager.GetInstance.PlaySound_BG(0, true);
                    }
                    else if (iTick == 95)
                    {
                        m_MsgGameover.gameObject.SetActive(false);
                        bPlay = false;
                    }
                }
            }

            // Runs regardless of bPlay, so the figures and sharks keep animating after a scene's
            // timeline ends. All four animations tick together, whichever scene started the loop.
            if (bLoop == true)
            {
                m_ManAni.tick();
                m_WomanAni.tick();

                for (iIndex = 0; iIndex < 2; iIndex++)
                {
                    m_FreeMsgShark[iIndex].tick();
                }
            }
        }
    }
}
