/*
 * Drives the screen transitions between game modes. Play shows the cloud animation together with
 * the transition object for a step, and the game-over screen has its own entry for a second stage.
 * Animation events from the cloud and from the game-over object come back through OnAniEvent. At
 * the Tra_Mid event the background and frame effect switch to the target mode while the screen is
 * covered, and Game61Main is told. Tra_End tells Game61Main again and hides everything by
 * returning to Idle.
 */
using UnityEngine;

namespace Game61
{
    public class CTransMgr : MonoBehaviour
    {
        public enum enuAniStep
        {
            Idle = -1,
            DiceGame,
            BonusGame,
            FreeGame,
            SuperWild,
            BG_GameOver,
            BG_Next,
        }

        public Game61Main m_Main;
        public Animator m_AniCloud;
        /// <summary>
        /// Indexed by enuAniStep values, so DiceGame uses slot 0 and BG_GameOver uses slot 4.
        /// </summary>
        public GameObject[] m_aryTrans;
        /// <summary>
        /// Only the entry chosen by SetBG is active: 0 for normal, 1 for free, 2 for super wild.
        /// </summary>
        public GameObject[] m_aryFrameEffect;
        public UISprite m_picBG;
        public UISprite m_picSlotFrame;

        /// <summary>
        /// The step currently shown; OnAniEvent uses it to decide what each event does.
        /// </summary>
        enuAniStep m_eAniStep = enuAniStep.Idle;

        public void Play(enuAniStep eStep)
        {
            switch (eStep)
            {
                case enuAniStep.Idle:
                    {
                        // Something is hidden only when a step is shown, so calling Idle while
                        // already Idle just records the step.
                        if (enuAniStep.Idle != m_eAniStep)
                        {
                            m_AniCloud.gameObject.SetActive(false);
                            m_aryTrans[(int)m_eAniStep].SetActive(false);
                        }
                        m_eAniStep = eStep;
                    }
                    return;
                case enuAniStep.BG_GameOver:
                    {
                        // Game over switches to music 0 at lowered volume, then falls through to
                        // show the cloud and the game-over object like the other steps.
                        CSoundMgr.GetInstance.PlayMusic(0);
                        CSoundMgr.GetInstance.SetMusicLowVolume(true);
                    }
                    break;
                case enuAniStep.BG_Next:
                    {
                        // The second game-over stage shows the game-over object again without the
                        // cloud, and it ends on the GameOver_Next event rather than on Tra_End.
                        m_aryTrans[(int)enuAniStep.BG_GameOver].SetActive(true);
                        CSoundMgr.GetInstance.SetMusicLowVolume(true);
                        m_eAniStep = eStep;
                    }
                    return;
            }

            m_AniCloud.gameObject.SetActive(true);
            m_aryTrans[(int)eStep].SetActive(true);
            m_eAniStep = eStep;
        }

        public void Reset()
        {
            SetBG(CGameData.enuGameType.Normal);
        }

        void Awake()
        {
            // Both the cloud and the game-over object report their animation events here. The
            // cloud starts hidden until Play needs it.
            m_AniCloud.GetComponent<CAniEventListener>().m_funAniEvent += OnAniEvent;
            m_AniCloud.gameObject.SetActive(false);
            m_aryTrans[(int)enuAniStep.BG_GameOver].GetComponent<CAniEventListener>().m_funAniEvent += OnAniEvent;
        }

        void OnAniEvent(string str)
        {
            switch (str)
            {
                case "Tra_Mid":
                    {
                        switch (m_eAniStep)
                        {
                            case enuAniStep.BG_GameOver:
                                // While the screen is covered, game over returns to the normal
                                // background, mode and game. Free and super wild switch
                                // backgrounds, and DiceGame and BonusGame change nothing here.
                                SetBG(CGameData.enuGameType.Normal);
                                m_Main.m_BarMachine.SetGameMode(CGameData.enuGameType.Normal);
                                m_Main.ResetNormal();
                                break;
                            case enuAniStep.FreeGame:
                                SetBG(CGameData.enuGameType.Free);
                                break;
                            case enuAniStep.SuperWild:
                                SetBG(CGameData.enuGameType.SuperWild);
                                if (m_Main.m_goNormalGame.activeSelf)
                                    m_Main.ResetNormal();
                                break;
                        }

                        m_Main.OnTransMid();
                    }
                    break;
                case "Tra_End":
                    {
                        m_Main.OnTransEnd();
                        // Returning to Idle hides the cloud and the current transition object
                        // after Game61Main has handled the end.
                        Play(enuAniStep.Idle);
                    }
                    break;
                case "GameOver_Next":
                    {
                        // Only the second game-over stage reacts. It hides the game-over object
                        // and finishes without passing through Idle, so m_eAniStep stays BG_Next.
                        if (m_eAniStep == enuAniStep.BG_Next)
                        {
                            m_aryTrans[(int)enuAniStep.BG_GameOver].gameObject.SetActive(false);
                            m_Main.OnTransEnd();
                        }
                    }
                    break;
                case "CloudIn":
                    {
                        if (m_eAniStep == enuAniStep.BG_GameOver)
                            CSoundMgr.GetInstance.PlaySound(15);
                    }
                    break;
            }
        }

        void SetBG(CGameData.enuGameType Type)
        {
            // Example: Free shows bg_04 and bg_05 and turns on only frame effect 1. A type outside
            // the three cases leaves the sprites unchanged and turns on effect 0.
            int iIndex = 0;
            switch (Type)
            {
                case CGameData.enuGameType.Normal:
                    m_picBG.spriteName = "bg_01";
                    m_picSlotFrame.spriteName = "bg_02";
                    iIndex = 0;
                    break;
                case CGameData.enuGameType.Free:
                    m_picBG.spriteName = "bg_04";
                    m_picSlotFrame.spriteName = "bg_05";
                    iIndex = 1;
                    break;
                case CGameData.enuGameType.SuperWild:
                    m_picBG.spriteName = "bg_01";
                    m_picSlotFrame.spriteName = "bg_02";
                    iIndex = 2;
                    break;
                default:
                    break;
            }

            for (int i = 0, iLen = m_aryFrameEffect.Length; i < iLen; i++)
            {
                if (iIndex == i)
                    m_aryFrameEffect[i].SetActive(true);
                else
                    m_aryFrameEffect[i].SetActive(false);
            }
        }
    }
}
