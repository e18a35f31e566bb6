/*
 * Controls the normal-game scene effects: the scene and free-game shake animators, the free-game
 * window animator, dragon and icon fire effects, a bonus flash and a dimming mask. Start caches 16
 * icon fire widgets and the free-game message, attaches listeners to the animators, adds animation
 * events to their clips and prepares the mask tween. The clip events come back as strings. The
 * shake events switch their animator off. "ui_red" hides the message and fades the mask out.
 * "openStart" and "openEnd" play window sounds and set m_bWindows. The close event clears
 * m_bWindows and raises m_FUNFinish. The fire timing uses a counter that a caller advances with
 * tick, with the stop count set by setRoundFire.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Torvarex
{
    public class CNormalAni : MonoBehaviour
    {
        public delegate void FUNDEF_Finish();
        /// <summary>
        /// Raised by onCloseFinish after the close clip's event at 0.7333 seconds, once the window
        /// has been marked closed.
        /// </summary>
        public event FUNDEF_Finish m_FUNFinish;
        public GameObject m_NorSceneAni;
        public List<GameObject> fx_bdg_fire_wild;
        public List<GameObject> m_Floorfire;
        public UIWidget IconFire;

        public Animator m_ScenAni;
        public Animator m_FreeScenAni;
        public Animator m_FreeAni;
        public GameObject m_BonusFlash;
        UIWidget m_Msg_FreeGame;

        List<UIWidget> m_aryIconFire = new List<UIWidget>();
        bool m_bTick;

        /// <summary>
        /// True between the "openEnd" event and the close event; only the window animator's events
        /// change it.
        /// </summary>
        public bool m_bWindows;
        int m_iTick;
        int m_iRoundeFire;
        int m_iStopTime;
        public TweenAlpha MaskTweenAlpha;
        bool m_bAlpha;
        // Start is called before the first frame update
        void Start()
        {
            // Expects children named fx_fire_1f_2f_wild0 to fx_fire_1f_2f_wild15 under IconFire.
            // List position i matches name suffix i, and both setIconFire overloads rely on that.
            for(int i =0; i<16;i++)
                m_aryIconFire.Add(IconFire.transform.Find("fx_fire_1f_2f_wild" + i).GetComponent<UIWidget>());
            UIPanel panel = transform.root.Find("Root/Main/AniPanel").GetComponent<UIPanel>();
            m_Msg_FreeGame = panel.transform.Find("Windows_Frame/msg_freegame").GetComponent<UIWidget>();
            m_Msg_FreeGame.gameObject.SetActive(false);

            /// shake end////
            m_ScenAni.gameObject.AddComponent<CAniEventListener>();
            // Subscribes to the listener just added, so the shake clip events arrive in OnAniEvent
            // with their string parameter.
            m_ScenAni.GetComponent<CAniEventListener>().m_funAniEvent += OnAniEvent;
            AnimationClip[] animationclip_BG = m_ScenAni.runtimeAnimatorController.animationClips;
            AnimationClip clip = null;
            // Only the first clip of the controller gets the shake-end event; 1 second into it,
            // "norShakeEnd" turns the scene animator off.
            clip = animationclip_BG[0];
            // The clip asset is shared and keeps events added at runtime, so events already
            // present mean setup was done before and the clip events are not added again.
            bool bEventsAdded = clip.events.Length > 0;
            AnimationEvent _anievent = new AnimationEvent();
            _anievent.time = 1f;
            _anievent.functionName = "onAniEvent";
            _anievent.stringParameter = "norShakeEnd";
            if (!bEventsAdded)
                clip.AddEvent(_anievent);

            m_FreeScenAni.gameObject.AddComponent<CAniEventListener>();
            m_FreeScenAni.GetComponent<CAniEventListener>().m_funAniEvent += OnAniEvent;
            AnimationClip[] freeBg = m_FreeScenAni.runtimeAnimatorController.animationClips;
            AnimationClip freeclip = null;
            freeclip = freeBg[0];
            // Like the check above, existing events here mean the clip and window events are
            // already present.
            bool bFreeEventsAdded = bEventsAdded || freeclip.events.Length > 0;
            _anievent = new AnimationEvent();
            // The free shake ends 2 seconds into its own first clip with "FreeShakeEnd", handled
            // by the same OnAniEvent.
            _anievent.time = 2f;
            _anievent.functionName = "onAniEvent";
            _anievent.stringParameter = "FreeShakeEnd";
            if (!bFreeEventsAdded)
                freeclip.AddEvent(_anievent);



            CEvent _FreeAni = m_FreeAni.gameObject.AddComponent<CEvent>();
            // OnFreeAniEvent and onOpenFinish are both attached to this string event. Each
            // receives every string and acts only on its own values.
            _FreeAni.m_FUNFinishStr += OnFreeAniEvent;
            AnimationClip[] aniClip = m_FreeAni.runtimeAnimatorController.animationClips;
            _anievent = new AnimationEvent();
            _anievent.time = 0.001f;
            _anievent.functionName = "onEventFinishStr";
            _anievent.stringParameter = "ui_red";
            if (!bFreeEventsAdded)
                aniClip[2].AddEvent(_anievent);

            _FreeAni.m_FUNFinishStr += onOpenFinish;
            AnimationEvent _anievent1 = new AnimationEvent();
            _anievent1.time = 1.333f;
            _anievent1.stringParameter = "openEnd";
            _anievent1.functionName = "onEventFinishStr";
            if (!bFreeEventsAdded)
                aniClip[3].AddEvent(_anievent1);
            _anievent1 = new AnimationEvent();
            _anievent1.time = 0.001f;
            _anievent1.functionName = "onEventFinishStr";
            _anievent1.stringParameter = "openStart";
            if (!bFreeEventsAdded)
                aniClip[3].AddEvent(_anievent1);

            // The close event carries no string, so its handler is attached to the parameterless
            // event.
            _FreeAni.m_FUNFinish += onCloseFinish;
            AnimationEvent _anievent2 = new AnimationEvent();
            _anievent2.time = 0.7333f;
            _anievent2.functionName = "onEventFinish";
            if (!bFreeEventsAdded)
                aniClip[4].AddEvent(_anievent2);

            // Gives the mask tween its 0 to 0.7 shape but leaves it disabled. OnFinish is
            // registered once here and runs after each later mask fade.
            MaskTweenAlpha.from = 0;
            MaskTweenAlpha.to = 0.7f;
            MaskTweenAlpha.duration = 1.0f;
            MaskTweenAlpha.enabled = false;
            MaskTweenAlpha.style = UITweener.Style.Once;
            MaskTweenAlpha.method = UITweener.Method.Linear;
            MaskTweenAlpha.ResetToBeginning();
            MaskTweenAlpha.SetOnFinished(OnFinish);
        }

        public void GoNorGame()
        {
            m_NorSceneAni.gameObject.SetActive(true);
            LeaveBonusGame();
        }
        public void LeaveGame()
        {
            // The first UIWidget under the normal scene is set to local (3, -2, 0) before hiding,
            // so it starts from that position the next time the scene is shown.
            m_NorSceneAni.GetComponentInChildren<UIWidget>().gameObject.transform.localPosition = new Vector3(3,-2,0);
            m_NorSceneAni.gameObject.SetActive(false);
        }
        public void playFreeAni(int iType)
        {
            switch (iType)
            {
                case 1:
                {
                    m_FreeAni.SetTrigger("gem_light");
                    SoundManager.GetInstance.PlayFxSound(33);
                    break;
                }
                case 2:
                {
                    m_FreeAni.SetTrigger("ui_red");
                    break;
                }
                case 3:
                {
                    m_FreeAni.SetTrigger("close windows");
                    break;
                }
            }
        }

        public void PlayMsgFreeGame()
        {
            SoundManager.GetInstance.StopSound_BG();
            m_Msg_FreeGame.gameObject.SetActive(true);
            SoundManager.GetInstance.PlayFxSound(16);
            SoundManager.GetInstance.PlayFxSound(37);
            // The mask fades in here and fades out when the "ui_red" clip event reaches
            // OnFreeAniEvent, which also hides the message.
            PlayMaskAlpha1();
        }

        public  void inBonusAni(bool b)
        {
            // b only enables or disables the animator; the "goBonus" trigger and sound 9 follow
            // either way.
            m_ScenAni.enabled = b;
            if (!m_ScenAni.isInitialized)
                m_ScenAni.Rebind();
            m_ScenAni.SetTrigger("goBonus");
            SoundManager.GetInstance.PlayFxSound(9);
        }

        public void setShakeScen(bool b)
        {
            m_ScenAni.enabled = b;
            // Turning the shake on plays sound 9 and starts the animator. The "norShakeEnd" clip
            // event later calls this with false, which only disables the animator.
            if (b)
            {
                SoundManager.GetInstance.PlayFxSound(9);
                m_ScenAni.Play(0);

            }
        }

        public void setFreeShakeScen(bool b)
        {
            m_FreeScenAni.enabled = b;
            if (b)
            {
                SoundManager.GetInstance.PlayFxSound(9);
                m_FreeScenAni.Play(0);
            }
        }

        public void onBoxDrop()
        {
            m_ScenAni.enabled = false;
        }

        public void GoBonusGame()
        {
            LeaveGame();
        }
        public void BonusShine()
        {
            m_BonusFlash.SetActive(true);
        }

        public void LeaveBonusGame()
        {
            m_BonusFlash.SetActive(false);
        }

        public void setFloorFire(int index,bool b)
        {
            SoundManager.GetInstance.PlayFxSound(12);
        }

        public void setDragonFire(bool b,int index)
        {
            fx_bdg_fire_wild[index].SetActive(b);
            // Restarts the floor fire countdown, so tick counts from 0 after each call.
            m_iTick = 0;
            m_bTick = true;
        }
        /// <summary>
        /// ary is matched to icon positions, so a true entry at index 16 or above throws. False
        /// entries leave their icon as it was.
        /// </summary>
        public void setIconFire(List<bool> ary, bool b)
        {
            for (int i = 0; i < ary.Count; i++)
            {
                if(ary[i])
                    m_aryIconFire[i].gameObject.SetActive(b);
            }
        }

        public void setIconFire(int index, bool b)
        {
            m_aryIconFire[index].gameObject.SetActive(b);
        }

        public void closeIconFire()
        {
            for (int i = 0; i < m_aryIconFire.Count; i++)
            {
                m_aryIconFire[i].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Turns the round index into the tick count at which tick plays the floor fire. Round 0
        /// waits 18 ticks and round 3 only 8. Indexes outside 0 to 3 keep the previous stop count.
        /// </summary>
        public void setRoundFire(int index)
        {
            m_iRoundeFire = index;
            switch (m_iRoundeFire)
            {
                case 0:
                    m_iStopTime = 18;
                    break;
                case 1:
                    m_iStopTime = 16;
                    break;
                case 2:
                    m_iStopTime = 10;
                    break;
                case 3:
                    m_iStopTime = 8;
                    break;
            }
        }

        public void ResetFire()
        {
            for (int i = 0; i < fx_bdg_fire_wild.Count; i++)
            {
                fx_bdg_fire_wild[i].SetActive(false);
            }
            // Stops tick from counting until the next setDragonFire.
            m_bTick = false;
            for (int i = 0; i < m_Floorfire.Count; i++)
            {
                m_Floorfire[i].SetActive(false);
            }

        }
        public void OpenWindows()
        {
        }

        public void CloseWindows()
        {
            playFreeAni(3);
            SoundManager.GetInstance.PlayFxSound(29);
        }
        void onOpenFinish(string str)
        {
            // Both strings come from clip 3: "openStart" at 0.001 seconds and "openEnd" at 1.333
            // seconds.
            if (str== "openEnd")
            {

                m_bWindows = true;
            }
            else if (str == "openStart")
            {
                SoundManager.GetInstance.PlayFxSound(10);
                SoundManager.GetInstance.PlaySound_BG(26,false);

            }
        }

        void onCloseFinish()
        {
            m_bWindows = false;
            if (m_FUNFinish != null)
                m_FUNFinish();
        }

        void OnAniEvent(string str)
        {
            if(str== "norShakeEnd")
            {
                setShakeScen(false);
            }
            else if (str == "FreeShakeEnd")
            {
                setFreeShakeScen(false);
            }
        }

        void OnFreeAniEvent(string str)
        {
            if (str == "ui_red")
            {
                // "ui_red" is placed at 0.001 seconds into its clip, so the message hides and the
                // mask starts fading as that animation begins.
                m_Msg_FreeGame.gameObject.SetActive(false);
                PlayMaskAlpha0();
            }
        }

        public void PlayMaskAlpha1()
        {
            MaskTweenAlpha.gameObject.SetActive(true);
            MaskTweenAlpha.from = 0;
            MaskTweenAlpha.to = 0.7f;
            MaskTweenAlpha.duration = 0.5f;
            MaskTweenAlpha.enabled = true;
            MaskTweenAlpha.style = UITweener.Style.Once;
            MaskTweenAlpha.method = UITweener.Method.Linear;
            MaskTweenAlpha.ResetToBeginning();
        }

        public void PlayMaskAlpha0()
        {
            MaskTweenAlpha.from = 0.7f;
            // Fades to 0.001 instead of 0. The m_bAlpha flag then has OnFinish hide the mask
            // object once this fade completes.
            MaskTweenAlpha.to = 0.001f;
            MaskTweenAlpha.duration = 0.5f;
            MaskTweenAlpha.enabled = true;
            MaskTweenAlpha.style = UITweener.Style.Once;
            MaskTweenAlpha.method = UITweener.Method.Linear;
            MaskTweenAlpha.ResetToBeginning();
            m_bAlpha = true;
        }

        void OnFinish()
        {
            // Makes the tween's start value equal the value it ended on, for example 0.7 after a
            // fade in. Both mask play methods set from again before playing.
            MaskTweenAlpha.SetStartToCurrentValue();

            // Only the fade out sets m_bAlpha, so after a fade in the mask stays visible at 0.7.
            if(m_bAlpha)
            {
                MaskTweenAlpha.gameObject.SetActive(false);
                m_bAlpha = false;
            }
        }
        public void tick()
        {
            if (!m_bTick)
                return;
            m_iTick++;
            // The equality test makes the floor fire play once per setDragonFire. With
            // setRoundFire(2), the tenth tick calls setFloorFire, and later ticks keep counting
            // without playing it again.
            if(m_iTick == m_iStopTime)
            {
                setFloorFire(m_iRoundeFire, true);
            }
        }
    }
}
