/*
 * Runs frame-counted UI sequences that switch between the normal, bonus and free-game views and
 * that pop up combo, score and free-game counts. A public call (StartWordMgrAction or
 * Add_FreeGame_Num) primes widgets and sets m_AnimState. Update then advances one frame per call
 * through string-named states, and m_WordState tells the shared fade states which sequence they
 * belong to. A view switch runs fade-in, a fixed delay, a scale-and-cross-fade, then fade-out, and
 * most sequences end by passing m_WordState to GameMain. m_AnimTime_X is derived only in
 * ResetValue.
 */
namespace Lanririo
{
    using UnityEngine;

    public class WordMgr : MonoBehaviour
    {

        public UITexture m_Slot_Background;
        public Texture[] m_Bgs = new Texture[2];
        public SpriteAnim[] m_decoratios = new SpriteAnim[2];
        public Transform m_T_NormalGame;
        public UIWidget m_UI_NormalGame;
        public Transform m_T_BonusGame;
        public UIWidget m_UI_BonusGame;
        public Animator m_BonusGameAnim;
        public UIWidget m_UI_BonusGameAnim;
        public Animator m_FreeGameAnim;
        public UIWidget m_UI_FreeGameAnim;
        public UIWidget m_UI_ComboNum;
        public UISprite[] m_Center_ComboTextNum;
        public UIWidget m_UI_ScoreNum;
        public UISprite[] m_Center_ScoreTextNum;
        public CParticleEffect m_CoinEffect;
        public UIWidget m_UI_FG_Nums;
        public UISprite[] m_UI_FGTextNum;
        public UISprite[] m_Center_FGTextNum;
        public UISprite m_BlackBG;
        public GameObject m_3DCam_Fox;
        public SakuraCtrl m_SakuraCtrl;
        public UIWidget m_GameOver;
        /// <summary>
        /// Scale change per frame. With m_AnimTime_Bonus at 50, an incoming panel starts at 1 +
        /// 0.02 × 50 = 2.0 and shrinks to 1.0 over the 50 frames.
        /// </summary>
        private float m_ScaleValue = 0.02f;
        private int m_TotalFreeGameNum;
        /// <summary>
        /// Frame count of the fade-in and fade-out stages. Every stage ends on an exact == match
        /// with m_iTimer, so this and m_AnimTime_Bonus must be at least 1, or the stage never ends.
        /// </summary>
        public int m_AnimTime;
        public int m_AnimTime_Bonus;
        /// <summary>
        /// Half of m_AnimTime. It marks the fade-in frame where the third free-game centre sprite
        /// starts to appear.
        /// </summary>
        private int m_AnimTime_X;
        /// <summary>
        /// Per-frame alpha steps, reassigned at each start and stage change so a fade lasts its
        /// stage's frame count. For example, 0.6 / m_AnimTime brings the black layer to 0.6 on the
        /// last fade-in frame.
        /// </summary>
        private float m_AlphaSpeed_Panel;
        private float m_AlphaSpeed_Black;
        /// <summary>
        /// Frames elapsed in the current state; every state change resets it to 0.
        /// </summary>
        private int m_iTimer;
        /// <summary>
        /// Current Update state; "Idle" makes Update return at once.
        /// </summary>
        public string m_AnimState = "Idle";
        /// <summary>
        /// Names the running sequence. The shared fade states branch on it, and it is passed to
        /// GameMain when a sequence finishes.
        /// </summary>
        private string m_WordState = string.Empty;
        /// <summary>
        /// Scratch vectors reused across methods. Each writer sets the components it needs, because
        /// earlier calls leave other values in them.
        /// </summary>
        private Vector3 m_SetPos = new Vector3(0f,0f,0f);
        private Vector3 m_SetScale = new Vector3(1f,1f,1f);
        private Color m_SetColor = new Color(1f,1f,1f,1f);
        /// <summary>
        /// Loop counter for SetScoreNum, kept as a field.
        /// </summary>
        private int Index_X;

        /// <summary>
        /// Advances the active sequence by exactly one step per call, so each duration is a number
        /// of frames and its real length depends on frame rate.
        /// </summary>
        private void Update()
        {
            if (m_AnimState == "Idle")
            {
                return;
            }
            switch (m_AnimState)
            {
                // Darkens the black layer and, depending on the sequence, fades in its text over
                // m_AnimTime frames.
                case "TransSceneWord_FadeIn":
                    m_iTimer++;
                    if (m_WordState == "Normal_Into_Bonus")
                    {
                        m_BlackBG.alpha = (m_BlackBG.alpha + m_AlphaSpeed_Black);
                    }
                    else if (m_WordState == "Bonus_Into_Normal")
                    {
                        // Bonus_Into_Normal fades m_GameOver in at 1/m_AnimTime per frame, set in
                        // StartWordMgrAction.
                        m_BlackBG.alpha = (m_BlackBG.alpha + m_AlphaSpeed_Black);
                        m_GameOver.alpha = (m_GameOver.alpha + m_AlphaSpeed_Panel);
                    }
                    else if (m_WordState == "Bonus_Into_FreeGame")
                    {
                        m_BlackBG.alpha = (m_BlackBG.alpha + m_AlphaSpeed_Black);
                        // A count of 10 or more fades in both digit sprites; a single digit fades
                        // in only the first.
                        if (m_TotalFreeGameNum >= 10)
                        {
                            m_Center_FGTextNum[0].alpha = (m_Center_FGTextNum[0].alpha + m_AlphaSpeed_Panel);
                            m_Center_FGTextNum[1].alpha = (m_Center_FGTextNum[1].alpha + m_AlphaSpeed_Panel);
                        }
                        else
                        {
                            m_Center_FGTextNum[0].alpha = (m_Center_FGTextNum[0].alpha + m_AlphaSpeed_Panel);
                        }
                        // From halfway through, the third sprite rises at double speed so it also
                        // nears full at the end. For example, m_AnimTime 60 gives 31 steps of 2/60
                        // from frame 30 to 60.
                        if (m_iTimer >= m_AnimTime_X)
                        {
                            m_Center_FGTextNum[2].alpha = (m_Center_FGTextNum[2].alpha + m_AlphaSpeed_Panel * 2f);
                        }
                    }
                    else if (m_WordState == "FreeGame_Into_Bonus")
                    {
                        m_BlackBG.alpha = (m_BlackBG.alpha + m_AlphaSpeed_Black);
                    }
                    // The stage ends on the frame equal to m_AnimTime. End values are then snapped
                    // so float steps leave no drift.
                    if (m_iTimer != m_AnimTime)
                    {
                        break;
                    }
                    m_iTimer = 0;
                    // Each transition now pauses in its own delay state before the panel swap.
                    if (m_WordState == "Normal_Into_Bonus")
                    {
                        m_BlackBG.alpha = 0.6f;
                        m_AnimState = "Normal_Into_Bonus_Delay";
                    }
                    else if (m_WordState == "Bonus_Into_Normal")
                    {
                        m_BlackBG.alpha = 0.6f;
                        m_GameOver.alpha = 1f;
                        m_AnimState = "Bonus_Into_Normal_Delay";
                    }
                    else if (m_WordState == "Bonus_Into_FreeGame")
                    {
                        m_BlackBG.alpha = 0.6f;
                        if (m_TotalFreeGameNum >= 10)
                        {
                            m_Center_FGTextNum[0].alpha = 1f;
                            m_Center_FGTextNum[1].alpha = 1f;
                        }
                        else
                        {
                            m_Center_FGTextNum[0].alpha = 1f;
                        }
                        m_Center_FGTextNum[2].alpha = 1f;
                        m_AnimState = "Bonus_Into_FreeGame_Delay";
                    }
                    else if (m_WordState == "FreeGame_Into_Bonus")
                    {
                        m_BlackBG.alpha = 0.6f;
                        m_AnimState = "FreeGame_Into_Bonus_Delay";
                    }
                    break;

                case "TransSceneWord_FadeOut":
                    m_iTimer++;
                    // The black layer always fades out, whatever the sequence, reaching 0 after
                    // m_AnimTime frames.
                    m_BlackBG.alpha = (m_BlackBG.alpha - m_AlphaSpeed_Black);
                    if (m_WordState == "Normal_Into_Bonus")
                    {
                        m_UI_BonusGameAnim.alpha = (m_UI_BonusGameAnim.alpha - m_AlphaSpeed_Panel);
                    }
                    else if (m_WordState == "Bonus_Into_Normal")
                    {
                        m_GameOver.alpha = (m_GameOver.alpha - m_AlphaSpeed_Panel);
                    }
                    else if (m_WordState == "Bonus_Into_FreeGame")
                    {
                        m_UI_FreeGameAnim.alpha = (m_UI_FreeGameAnim.alpha - m_AlphaSpeed_Panel);
                    }
                    if (m_iTimer != m_AnimTime)
                    {
                        break;
                    }
                    // Final fade-out frame: cleanup for the sequence, then Idle and the completion
                    // report.
                    if (m_WordState == "Normal_Into_Bonus")
                    {
                        // Music starts and the bonus animation object is deactivated once its
                        // widget has faded to 0.
                        GameMain.GetInstance.m_SoundMgr.PlayMusic(9, 1, true);
                        m_UI_BonusGameAnim.alpha = 0f;
                        m_BonusGameAnim.gameObject.SetActive(false);
                    }
                    else if (m_WordState == "Bonus_Into_Normal")
                    {
                        SetCam_Fox_Active(false);
                        m_GameOver.alpha = 0f;
                    }
                    else if (m_WordState == "Bonus_Into_FreeGame")
                    {
                        SetCam_Fox_Active(false);
                        m_UI_FreeGameAnim.alpha = 0f;
                        m_FreeGameAnim.gameObject.SetActive(false);
                    }
                    else if (m_WordState == "FreeGame_Into_Bonus")
                    {
                        // The free-game-to-bonus sequence ends by calling the sakura control's
                        // close step.
                        m_SakuraCtrl.SetSakura_ReadyClose();
                    }
                    m_BlackBG.alpha = 0f;
                    m_iTimer = 0;
                    // m_AnimState is already Idle when SceneTransOver runs, so a
                    // StartWordMgrAction made during that report is not overwritten.
                    m_AnimState = "Idle";
                    SceneTransOver(m_WordState);
                    break;

                // Holds the darkened screen for 30 frames. Normal_Into_Bonus already set its
                // cross-fade speed at start, so this delay leaves it alone.
                case "Normal_Into_Bonus_Delay":
                    m_iTimer++;
                    if (m_iTimer == 30)
                    {
                        m_iTimer = 0;
                        m_AnimState = "Normal_Into_Bonus";
                    }
                    break;

                // Cross-fades normal out and bonus in over m_AnimTime_Bonus frames. The normal
                // panel grows from 1.02, and the bonus panel shrinks from its enlarged start
                // toward 1.
                case "Normal_Into_Bonus":
                    m_iTimer++;
                    m_UI_NormalGame.alpha = (m_UI_NormalGame.alpha - m_AlphaSpeed_Panel);
                    m_UI_BonusGame.alpha = (m_UI_BonusGame.alpha + m_AlphaSpeed_Panel);
                    m_SetScale.x = 1f + m_ScaleValue * m_iTimer;
                    m_SetScale.y = 1f + m_ScaleValue * m_iTimer;
                    m_T_NormalGame.localScale = m_SetScale;
                    m_SetScale.x = 1f + m_ScaleValue * m_AnimTime_Bonus - m_ScaleValue * m_iTimer;
                    m_SetScale.y = 1f + m_ScaleValue * m_AnimTime_Bonus - m_ScaleValue * m_iTimer;
                    m_T_BonusGame.localScale = m_SetScale;
                    // On the last frame, only the incoming transform is reset to scale 1; the
                    // outgoing one stays enlarged while invisible. The panel speed becomes
                    // 1/m_AnimTime for fading out the animation widget.
                    if (m_iTimer == m_AnimTime_Bonus)
                    {
                        m_UI_NormalGame.alpha = 0f;
                        m_UI_BonusGame.alpha = 1f;
                        m_SetScale.x = 1f;
                        m_SetScale.y = 1f;
                        m_T_BonusGame.localScale = m_SetScale;
                        m_AlphaSpeed_Panel = 1f / m_AnimTime;
                        m_iTimer = 0;
                        m_AnimState = "TransSceneWord_FadeOut";
                    }
                    break;

                // After 30 frames, switches the panel speed to the cross-fade rate and starts the
                // music for the normal game.
                case "Bonus_Into_Normal_Delay":
                    m_iTimer++;
                    if (m_iTimer == 30)
                    {
                        m_AlphaSpeed_Panel = 1f / m_AnimTime_Bonus;
                        m_iTimer = 0;
                        m_AnimState = "Bonus_Into_Normal";
                        GameMain.GetInstance.m_SoundMgr.PlayMusic(4, 0, true);
                    }
                    break;

                // Mirror of Normal_Into_Bonus: the bonus panel grows and fades out, while the
                // normal panel shrinks from its enlarged start and fades in.
                case "Bonus_Into_Normal":
                    m_iTimer++;
                    m_UI_NormalGame.alpha = (m_UI_NormalGame.alpha + m_AlphaSpeed_Panel);
                    m_UI_BonusGame.alpha = (m_UI_BonusGame.alpha - m_AlphaSpeed_Panel);
                    m_SetScale.x = 1f + m_ScaleValue * m_iTimer;
                    m_SetScale.y = 1f + m_ScaleValue * m_iTimer;
                    m_T_BonusGame.localScale = m_SetScale;
                    m_SetScale.x = 1f + m_ScaleValue * m_AnimTime_Bonus - m_ScaleValue * m_iTimer;
                    m_SetScale.y = 1f + m_ScaleValue * m_AnimTime_Bonus - m_ScaleValue * m_iTimer;
                    m_T_NormalGame.localScale = m_SetScale;
                    if (m_iTimer == m_AnimTime_Bonus)
                    {
                        m_UI_NormalGame.alpha = 1f;
                        m_UI_BonusGame.alpha = 0f;
                        m_SetScale.x = 1f;
                        m_SetScale.y = 1f;
                        m_T_NormalGame.localScale = m_SetScale;
                        m_AlphaSpeed_Panel = 1f / m_AnimTime;
                        m_iTimer = 0;
                        m_AnimState = "TransSceneWord_FadeOut";
                    }
                    break;

                // Same 30-frame hold and speed switch as Bonus_Into_Normal_Delay, with different
                // music.
                case "Bonus_Into_FreeGame_Delay":
                    m_iTimer++;
                    if (m_iTimer == 30)
                    {
                        m_AlphaSpeed_Panel = 1f / m_AnimTime_Bonus;
                        m_iTimer = 0;
                        m_AnimState = "Bonus_Into_FreeGame";
                        GameMain.GetInstance.m_SoundMgr.PlayMusic(17, 2, true);
                    }
                    break;

                // The free game reuses the normal panel, so this is the Bonus_Into_Normal
                // cross-fade with the background already switched to m_Bgs[1] at start.
                case "Bonus_Into_FreeGame":
                    m_iTimer++;
                    m_UI_NormalGame.alpha = (m_UI_NormalGame.alpha + m_AlphaSpeed_Panel);
                    m_UI_BonusGame.alpha = (m_UI_BonusGame.alpha - m_AlphaSpeed_Panel);
                    m_SetScale.x = 1f + m_ScaleValue * m_iTimer;
                    m_SetScale.y = 1f + m_ScaleValue * m_iTimer;
                    m_T_BonusGame.localScale = m_SetScale;
                    m_SetScale.x = 1f + m_ScaleValue * m_AnimTime_Bonus - m_ScaleValue * m_iTimer;
                    m_SetScale.y = 1f + m_ScaleValue * m_AnimTime_Bonus - m_ScaleValue * m_iTimer;
                    m_T_NormalGame.localScale = m_SetScale;
                    if (m_iTimer == m_AnimTime_Bonus)
                    {
                        m_UI_NormalGame.alpha = 1f;
                        m_UI_BonusGame.alpha = 0f;
                        m_SetScale.x = 1f;
                        m_SetScale.y = 1f;
                        m_T_NormalGame.localScale = m_SetScale;
                        m_AlphaSpeed_Panel = 1f / m_AnimTime;
                        m_iTimer = 0;
                        m_AnimState = "TransSceneWord_FadeOut";
                    }
                    break;

                // This delay lasts 60 frames, twice as long as the other transition delays.
                case "FreeGame_Into_Bonus_Delay":
                    m_iTimer++;
                    if (m_iTimer == 60)
                    {
                        m_AlphaSpeed_Panel = 1f / m_AnimTime_Bonus;
                        m_iTimer = 0;
                        m_AnimState = "FreeGame_Into_Bonus";
                        GameMain.GetInstance.m_SoundMgr.PlayMusic(9, 1, true);
                    }
                    break;

                // Same swap as Normal_Into_Bonus: from the normal panel, which showed the free
                // game, back to the bonus panel.
                case "FreeGame_Into_Bonus":
                    m_iTimer++;
                    m_UI_NormalGame.alpha = (m_UI_NormalGame.alpha - m_AlphaSpeed_Panel);
                    m_UI_BonusGame.alpha = (m_UI_BonusGame.alpha + m_AlphaSpeed_Panel);
                    m_SetScale.x = 1f + m_ScaleValue * m_iTimer;
                    m_SetScale.y = 1f + m_ScaleValue * m_iTimer;
                    m_T_NormalGame.localScale = m_SetScale;
                    m_SetScale.x = 1f + m_ScaleValue * m_AnimTime_Bonus - m_ScaleValue * m_iTimer;
                    m_SetScale.y = 1f + m_ScaleValue * m_AnimTime_Bonus - m_ScaleValue * m_iTimer;
                    m_T_BonusGame.localScale = m_SetScale;
                    if (m_iTimer == m_AnimTime_Bonus)
                    {
                        m_UI_NormalGame.alpha = 0f;
                        m_UI_BonusGame.alpha = 1f;
                        m_SetScale.x = 1f;
                        m_SetScale.y = 1f;
                        m_T_BonusGame.localScale = m_SetScale;
                        m_AlphaSpeed_Panel = 1f / m_AnimTime;
                        m_iTimer = 0;
                        m_AnimState = "TransSceneWord_FadeOut";
                    }
                    break;

                // Frames 1 to 5 raise combo and score to 1 in 0.2 steps, and frame 69 sends the
                // coin effect. Frames 71 to 74 lower them to 0.2, and frame 75 zeroes them, resets
                // the coins and reports completion. Frames 6 to 68 and frame 70 only count.
                case "Show_Combo_Score":
                    m_iTimer++;
                    if (m_iTimer <= 5)
                    {
                        m_UI_ComboNum.alpha = (m_UI_ComboNum.alpha + 0.2f);
                        m_UI_ScoreNum.alpha = (m_UI_ScoreNum.alpha + 0.2f);
                    }
                    else if (m_iTimer == 69)
                    {
                        m_CoinEffect.MoveToTarget();
                    }
                    else if (m_iTimer < 75 && m_iTimer > 70)
                    {
                        m_UI_ComboNum.alpha = (m_UI_ComboNum.alpha - 0.2f);
                        m_UI_ScoreNum.alpha = (m_UI_ScoreNum.alpha - 0.2f);
                    }
                    else if (m_iTimer == 75)
                    {
                        m_iTimer = 0;
                        m_AnimState = "Idle";
                        m_UI_ComboNum.alpha = 0f;
                        m_UI_ScoreNum.alpha = 0f;
                        m_CoinEffect.Reset();
                        SceneTransOver(m_WordState);
                    }
                    break;

                // Same pattern without score or coins: fade in over frames 1 to 5, fade out over
                // 46 to 49, finish at 50.
                case "Show_Combo_noScore":
                    m_iTimer++;
                    if (m_iTimer <= 5)
                    {
                        m_UI_ComboNum.alpha = (m_UI_ComboNum.alpha + 0.2f);
                    }
                    else if (m_iTimer < 50 && m_iTimer > 45)
                    {
                        m_UI_ComboNum.alpha = (m_UI_ComboNum.alpha - 0.2f);
                    }
                    else if (m_iTimer == 50)
                    {
                        m_iTimer = 0;
                        m_AnimState = "Idle";
                        m_UI_ComboNum.alpha = 0f;
                        SceneTransOver(m_WordState);
                    }
                    break;

                // Score-only form of Show_Combo_Score, on the same frame schedule.
                case "Show_Bonus_Score":
                    m_iTimer++;
                    if (m_iTimer <= 5)
                    {
                        m_UI_ScoreNum.alpha = (m_UI_ScoreNum.alpha + 0.2f);
                    }
                    else if (m_iTimer == 69)
                    {
                        m_CoinEffect.MoveToTarget();
                    }
                    else if (m_iTimer < 75 && m_iTimer > 70)
                    {
                        m_UI_ScoreNum.alpha = (m_UI_ScoreNum.alpha - 0.2f);
                    }
                    else if (m_iTimer == 75)
                    {
                        m_iTimer = 0;
                        m_AnimState = "Idle";
                        m_UI_ScoreNum.alpha = 0f;
                        m_CoinEffect.Reset();
                        SceneTransOver(m_WordState);
                    }
                    break;

                // Fades the added free-game count in over frames 1 to 5 and out over 65 to 69,
                // then goes Idle at 70 without calling SceneTransOver.
                case "Show_AddFreeGameNum":
                    m_iTimer++;
                    if (m_iTimer <= 5)
                    {
                        m_UI_FG_Nums.alpha = (m_UI_FG_Nums.alpha + 0.2f);
                    }
                    else if (m_iTimer >= 65 && m_iTimer < 70)
                    {
                        m_UI_FG_Nums.alpha = (m_UI_FG_Nums.alpha - 0.2f);
                    }
                    else if (m_iTimer >= 70)
                    {
                        m_iTimer = 0;
                        m_AnimState = "Idle";
                        m_UI_FG_Nums.alpha = 0f;
                    }
                    break;
            }
        }

        /// <summary>
        /// Starts the sequence named by _State. Every call resets the timer and replaces whatever
        /// sequence was running. Transition cases prime the fade speeds, enlarge the incoming panel
        /// to its start scale and zero the black layer. The Show cases replace m_AnimState with
        /// their own state.
        /// </summary>
        public void StartWordMgrAction(string _State, int _ComboNum = -1, long _ScoreNum = -1, bool _isBonusGame = false)
        {
            m_iTimer = 0;
            m_AnimState = "TransSceneWord_FadeIn";
            switch (_State)
            {
                case "Normal_Into_Bonus":
                    m_WordState = "Normal_Into_Bonus";
                    // Set to the cross-fade rate here, because this path goes from its delay
                    // straight into the cross-fade without resetting it.
                    m_AlphaSpeed_Panel = 1f / m_AnimTime_Bonus;
                    m_AlphaSpeed_Black = 0.6f / m_AnimTime;
                    // The incoming bonus panel starts enlarged at 1 + m_ScaleValue ×
                    // m_AnimTime_Bonus and shrinks back to 1 during the cross-fade.
                    m_SetScale.x = 1f + m_ScaleValue * m_AnimTime_Bonus;
                    m_SetScale.y = 1f + m_ScaleValue * m_AnimTime_Bonus;
                    m_T_BonusGame.localScale = m_SetScale;
                    m_BlackBG.alpha = 0f;
                    m_UI_BonusGameAnim.alpha = 1f;
                    m_BonusGameAnim.gameObject.SetActive(true);
                    GameMain.GetInstance.m_SoundMgr.PlaySound(8);
                    break;

                case "Bonus_Into_Normal":
                    m_WordState = "Bonus_Into_Normal";
                    // The background returns to m_Bgs[0] before the fade starts. Panel speed is
                    // 1/m_AnimTime because m_GameOver fades in during the fade-in.
                    m_Slot_Background.mainTexture = this.m_Bgs[0];
                    m_AlphaSpeed_Panel = 1f / m_AnimTime;
                    m_AlphaSpeed_Black = 0.6f / m_AnimTime;
                    m_SetScale.x = 1f + m_ScaleValue * m_AnimTime_Bonus;
                    m_SetScale.y = 1f + m_ScaleValue * m_AnimTime_Bonus;
                    m_T_NormalGame.localScale = m_SetScale;
                    m_BlackBG.alpha = 0f;
                    m_GameOver.alpha = 0f;
                    break;

                case "Bonus_Into_FreeGame":
                    m_WordState = "Bonus_Into_FreeGame";
                    // Free games use the normal panel with the second background. The starting
                    // count of 5 is drawn in the centre and becomes the base that Add_FreeGame_Num
                    // adds to.
                    m_Slot_Background.mainTexture = this.m_Bgs[1];
                    m_AlphaSpeed_Panel = 1f / m_AnimTime;
                    m_AlphaSpeed_Black = 0.6f / m_AnimTime;
                    m_SetScale.x = 1f + m_ScaleValue * m_AnimTime_Bonus;
                    m_SetScale.y = 1f + m_ScaleValue * m_AnimTime_Bonus;
                    m_T_NormalGame.localScale = m_SetScale;
                    m_BlackBG.alpha = 0f;
                    m_UI_FreeGameAnim.alpha = 1f;
                    m_FreeGameAnim.gameObject.SetActive(true);
                    m_TotalFreeGameNum = 5;
                    SetCenter_FreeGame_Num(m_TotalFreeGameNum);
                    // Turns the sakura effect on, looping, with a start colour of full alpha.
                    m_SakuraCtrl.SetSakuraEffect_Active(true);
                    m_SakuraCtrl.SetSakuraEffect_Loop(true);
                    m_SetColor.a = 1f;
                    m_SakuraCtrl.SetSakuraEffect_StartColor(m_SetColor);
                    GameMain.GetInstance.m_SoundMgr.StopMusic(1, true);
                    GameMain.GetInstance.m_SoundMgr.PlaySound(18);
                    break;

                case "FreeGame_Into_Bonus":
                    m_WordState = "FreeGame_Into_Bonus";
                    m_AlphaSpeed_Panel = 1f / m_AnimTime;
                    m_AlphaSpeed_Black = 0.6f / m_AnimTime;
                    m_SetScale.x = 1f + m_ScaleValue * m_AnimTime_Bonus;
                    m_SetScale.y = 1f + m_ScaleValue * m_AnimTime_Bonus;
                    m_T_BonusGame.localScale = m_SetScale;
                    m_BlackBG.alpha = 0f;
                    // Stops sakura looping and sets its start colour alpha to 0. The fox camera
                    // turns on here and is turned off again at the fade-out of Bonus_Into_Normal
                    // or Bonus_Into_FreeGame.
                    m_SakuraCtrl.SetSakuraEffect_Loop(false);
                    m_SetColor.a = 0f;
                    m_SakuraCtrl.SetSakuraEffect_StartColor(m_SetColor);
                    SetCam_Fox_Active(true);
                    m_TotalFreeGameNum = 0;
                    GameMain.GetInstance.m_SoundMgr.StopMusic(2, true);
                    GameMain.GetInstance.m_SoundMgr.PlaySound(19);
                    break;

                // With a positive score, the combo is placed above the score and both fade in with
                // coins. Otherwise only the combo shows, on the shorter no-score schedule, and the
                // default score of -1 takes that path.
                case "Show_Combo_Score":
                    m_WordState = "Show_Combo_Score";
                    m_UI_ComboNum.alpha = 0f;
                    if (_ScoreNum > 0L)
                    {
                        m_AnimState = "Show_Combo_Score";
                        m_UI_ScoreNum.alpha = 0f;
                        SetComboNum(_ComboNum, true);
                        SetScoreNum(_ScoreNum, _isBonusGame);
                        m_CoinEffect.PlayParticle(_ScoreNum, true);
                    }
                    else
                    {
                        SetComboNum(_ComboNum, false);
                        m_AnimState = "Show_Combo_noScore";
                    }
                    GameMain.GetInstance.m_SoundMgr.PlaySound(3);
                    break;

                // Shows only the score; its widget is zeroed so the schedule fades it in from
                // nothing.
                case "Show_Bonus_Score":
                    m_AnimState = "Show_Bonus_Score";
                    m_WordState = "Show_Bonus_Score";
                    m_UI_ScoreNum.alpha = 0f;
                    SetScoreNum(_ScoreNum, _isBonusGame);
                    m_CoinEffect.PlayParticle(_ScoreNum, false);
                    GameMain.GetInstance.m_SoundMgr.PlaySound(13);
                    break;

                case "Show_FreeGameNum":
                    m_AnimState = "Show_FreeGameNum";
                    m_WordState = "Show_FreeGameNum";
                    break;
            }
        }

        /// <summary>
        /// Picks one, two or three digit sprites by the size of _Num and positions them. Digits sit
        /// at x 205, 270 and 335 inside m_UI_ComboNum. The group's x moves left as digits are added
        /// (-10, -45, -80), and its y is 35 when a score shows below, else 0. Example: 123 gives
        /// sprites 1, 2 and 3 with the group at x -80.
        /// </summary>
        private void SetComboNum(int _Num, bool _isScore)
        {
            // z is cleared because SetScoreNum leaves -500 in the shared m_SetPos.
            m_SetPos.z = 0f;
            if (_Num >= 100)
            {
                m_Center_ComboTextNum[0].alpha = 1f;
                m_Center_ComboTextNum[1].alpha = 1f;
                m_Center_ComboTextNum[2].alpha = 1f;
                m_Center_ComboTextNum[0].spriteName = "num_combo_round_" + (_Num / 100).ToString();
                // Middle digit: 123 % 100 / 10 = 2.
                m_Center_ComboTextNum[1].spriteName = "num_combo_round_" + (_Num % 100 / 10).ToString();
                m_Center_ComboTextNum[2].spriteName = "num_combo_round_" + (_Num % 10).ToString();
                m_SetPos.x = -80f;
                if (_isScore)
                {
                    m_SetPos.y = 35f;
                }
                else
                {
                    m_SetPos.y = 0f;
                }
                m_UI_ComboNum.transform.localPosition = m_SetPos;
                // Digit positions are relative to the group, so y returns to 0.
                m_SetPos.y = 0f;
                m_SetPos.x = 205f;
                m_Center_ComboTextNum[0].transform.localPosition = m_SetPos;
                m_SetPos.x = 270f;
                m_Center_ComboTextNum[1].transform.localPosition = m_SetPos;
                m_SetPos.x = 335f;
                m_Center_ComboTextNum[2].transform.localPosition = m_SetPos;
                return;
            }
            if (_Num >= 10 && _Num < 100)
            {
                m_Center_ComboTextNum[0].alpha = 1f;
                m_Center_ComboTextNum[1].alpha = 1f;
                m_Center_ComboTextNum[2].alpha = 0f;
                m_Center_ComboTextNum[0].spriteName = "num_combo_round_" + (_Num / 10).ToString();
                m_Center_ComboTextNum[1].spriteName = "num_combo_round_" + (_Num % 10).ToString();
                m_SetPos.x = -45f;
                if (_isScore)
                {
                    m_SetPos.y = 35f;
                }
                else
                {
                    m_SetPos.y = 0f;
                }
                m_UI_ComboNum.transform.localPosition = m_SetPos;
                m_SetPos.y = 0f;
                m_SetPos.x = 205f;
                m_Center_ComboTextNum[0].transform.localPosition = m_SetPos;
                m_SetPos.x = 270f;
                m_Center_ComboTextNum[1].transform.localPosition = m_SetPos;
                return;
            }
            // Below 10, only the first sprite shows the digit and the other two are hidden.
            m_Center_ComboTextNum[0].alpha = 1f;
            m_Center_ComboTextNum[1].alpha = 0f;
            m_Center_ComboTextNum[2].alpha = 0f;
            m_Center_ComboTextNum[0].spriteName = "num_combo_round_" + _Num.ToString();
            m_SetPos.x = -10f;
            if (_isScore)
            {
                m_SetPos.y = 35f;
            }
            else
            {
                m_SetPos.y = 0f;
            }
            m_UI_ComboNum.transform.localPosition = m_SetPos;
            m_SetPos.y = 0f;
            m_SetPos.x = 205f;
            m_Center_ComboTextNum[0].transform.localPosition = m_SetPos;
        }

        /// <summary>
        /// Writes _Num's decimal digits into consecutive sprites spaced 60 apart and centred on x
        /// 0. It first hides every sprite so leftovers from a longer earlier number vanish. The
        /// digit count must not exceed m_Center_ScoreTextNum.Length.
        /// </summary>
        private void SetScoreNum(long _Num, bool _isBonusGame)
        {
            m_SetPos.z = 0f;
            m_SetPos.y = 0f;
            string text = _Num.ToString();
            this.Index_X = 0;
            while (this.Index_X < this.m_Center_ScoreTextNum.Length)
            {
                m_Center_ScoreTextNum[this.Index_X].alpha = 0f;
                this.Index_X++;
            }
            this.Index_X = 0;
            while (this.Index_X < text.Length)
            {
                m_Center_ScoreTextNum[this.Index_X].alpha = 1f;
                m_Center_ScoreTextNum[this.Index_X].spriteName = "num_score_" + text.Substring(this.Index_X, 1);
                // Even count 4: x = -30 × 3 + 60i gives -90, -30, 30, 90. Odd count 5: -60 × 2 +
                // 60i gives -120 to 120, with the middle digit at 0.
                if (text.Length % 2 == 0)
                {
                    m_SetPos.x = -30 * (text.Length - 1) + 60 * this.Index_X;
                    m_Center_ScoreTextNum[this.Index_X].transform.localPosition = m_SetPos;
                }
                else
                {
                    m_SetPos.x = -60 * ((text.Length - 1) / 2) + 60 * this.Index_X;
                    m_Center_ScoreTextNum[this.Index_X].transform.localPosition = m_SetPos;
                }
                this.Index_X++;
            }
            // The group goes to y 25 in the bonus game and y -65 otherwise, with z set to -500
            // last.
            if (_isBonusGame)
            {
                m_SetPos.x = 0f;
                m_SetPos.y = 25f;
            }
            else
            {
                m_SetPos.x = 0f;
                m_SetPos.y = -65f;
            }
            m_SetPos.z = -500f;
            m_UI_ScoreNum.transform.localPosition = m_SetPos;
        }

        /// <summary>
        /// Hides all three centre free-game sprites and names one or two digit sprites, whose alpha
        /// the fade-in raises later. Index 2 is only hidden here, never renamed. The
        /// m_UI_FreeGameAnim group shifts to x -35 for two digits and -10 for one.
        /// </summary>
        private void SetCenter_FreeGame_Num(int _Num)
        {
            m_Center_FGTextNum[0].alpha = 0f;
            m_Center_FGTextNum[1].alpha = 0f;
            m_Center_FGTextNum[2].alpha = 0f;
            m_SetPos.y = 0f;
            m_SetPos.z = 0f;
            if (_Num >= 10)
            {
                m_Center_FGTextNum[0].spriteName = "num_freegame_" + (_Num / 10).ToString();
                m_Center_FGTextNum[1].spriteName = "num_freegame_" + (_Num % 10).ToString();
                m_SetPos.x = -35f;
            }
            else
            {
                m_Center_FGTextNum[0].spriteName = "num_freegame_" + _Num.ToString();
                m_SetPos.x = -10f;
            }
            m_UI_FreeGameAnim.transform.localPosition = m_SetPos;
        }

        /// <summary>
        /// Adds _Num, which may be negative, to the running free-game total, floors it at 0 and
        /// draws it with one or two digit sprites. It then starts the Show_AddFreeGameNum fade,
        /// replacing any sequence in progress. Example: 5 + 10 = 15 shows sprites 1 and 5 with the
        /// group at x 0, and 5 - 8 clamps to 0.
        /// </summary>
        public void Add_FreeGame_Num(int _Num)
        {
            m_iTimer = 0;
            m_AnimState = "Show_AddFreeGameNum";
            m_UI_FG_Nums.alpha = 0f;
            m_TotalFreeGameNum += _Num;
            if (m_TotalFreeGameNum <= 0)
            {
                m_TotalFreeGameNum = 0;
            }
            if (m_TotalFreeGameNum >= 10)
            {
                m_SetPos.x = 0f;
                m_UI_FGTextNum[0].alpha = 1f;
                m_UI_FGTextNum[1].alpha = 1f;
                m_UI_FGTextNum[0].spriteName = "num_freegame_" + (m_TotalFreeGameNum / 10).ToString();
                m_UI_FGTextNum[1].spriteName = "num_freegame_" + (m_TotalFreeGameNum % 10).ToString();
            }
            else
            {
                m_SetPos.x = 25f;
                m_UI_FGTextNum[0].alpha = 1f;
                m_UI_FGTextNum[1].alpha = 0f;
                m_UI_FGTextNum[0].spriteName = "num_freegame_" + m_TotalFreeGameNum.ToString();
            }
            m_SetPos.y = -20f;
            m_SetPos.z = 0f;
            m_UI_FG_Nums.transform.localPosition = m_SetPos;
        }

        /// <summary>
        /// Maps a combo count to a free-game award: 4 gives 5, 5 gives 10, 6 gives 15, 7 or more
        /// gives 20, and anything below 4 gives 0.
        /// </summary>
        private int GetFreeGameNun(int _combo)
        {
            if (_combo == 4)
            {
                return 5;
            }
            if (_combo == 5)
            {
                return 10;
            }
            if (_combo == 6)
            {
                return 15;
            }
            if (_combo < 7)
            {
                return 0;
            }
            return 20;
        }

        /// <summary>
        /// Hands the finished sequence's name to GameMain.
        /// </summary>
        private void SceneTransOver(string _State)
        {
            GameMain.GetInstance.WordMgrActionOver(_State);
        }

        public void SetCam_Fox_Active(bool _Active)
        {
            m_3DCam_Fox.SetActive(_Active);
        }

        /// <summary>
        /// Returns the views to the normal-game start: normal panel visible, overlays and animation
        /// objects hidden, fox camera and sakura off. It also derives m_AnimTime_X, which the
        /// free-game fade-in needs. Both decoration sprite animations restart looping, with start
        /// arguments 0 and 7.
        /// </summary>
        public void ResetValue()
        {
            m_Slot_Background.mainTexture = this.m_Bgs[0];
            m_UI_NormalGame.alpha = 1f;
            m_UI_BonusGame.alpha = 0f;
            m_UI_BonusGameAnim.alpha = 0f;
            m_UI_FreeGameAnim.alpha = 0f;
            m_GameOver.alpha = 0f;
            m_BonusGameAnim.gameObject.SetActive(false);
            m_FreeGameAnim.gameObject.SetActive(false);
            m_UI_ComboNum.alpha = 0f;
            m_UI_ScoreNum.alpha = 0f;
            m_UI_FG_Nums.alpha = 0f;
            m_AnimTime_X = m_AnimTime / 2;
            m_3DCam_Fox.SetActive(false);
            m_SakuraCtrl.SetSakuraEffect_Active(false);
            this.m_decoratios[0].gameObject.SetActive(true);
            this.m_decoratios[0].StartSpriteAnim(0);
            this.m_decoratios[0].SetAnimLoop(true);
            this.m_decoratios[1].gameObject.SetActive(true);
            this.m_decoratios[1].StartSpriteAnim(7);
            this.m_decoratios[1].SetAnimLoop(true);
        }

    }
}
