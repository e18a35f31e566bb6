/*
 * Drives the bonus-round presentation around a character transformation: it plays transformation
 * animations with their sounds, fades the game area and fire bar in, and reports progress through
 * two delegates. Start subscribes to the light manager's and the animation event's end callbacks,
 * and AwakeInit must supply the BonusMgr before SetChangeAnim(1) or a SwitchChar animation event
 * reaches NowBonusState. One path runs from SetGameStart through the light manager's
 * m_ShowLightEnd callback into a per-frame fade driven by Update, ending in m_GameReadyEnd. The
 * other runs from animation events, which update NowBonusState, swap the character and end in
 * m_ChangeEnd.
 */
using UnityEngine;
using AssetBundles;

namespace Game54
{
    public class BonusChageState : MonoBehaviour
    {
        public delegate void m_delegateReady();
        public delegate void m_delegate( string _state );
        /// <summary>
        /// Invoked once at the end of the area fade-in, after the spot light is closed; when null
        /// nobody is notified.
        /// </summary>
        public m_delegateReady m_GameReadyEnd = null;
        /// <summary>
        /// Receives "CloseCrystalBall" or "Change" from onChangeEnd, depending on which animation
        /// event ended.
        /// </summary>
        public m_delegate m_ChangeEnd = null;

        public enum enuAreaStep
        {
            Idle,
            AreaFadeIn,
        };
        /// <summary>
        /// Only AreaFadeIn does work in Update; Idle does nothing each frame.
        /// </summary>
        public enuAreaStep m_eAreaStep = enuAreaStep.Idle;


        // m_Bonus 相關
        private BonusMgr m_BonusMgr = null;

        // 場景光效物件
        public LightGroupMgr m_LightGroupMgr;

        // 遊戲主畫面
        public UIWidget m_GameArea;
        public UITexture m_FireBar_RenTexture;
        public UISprite m_FireBar_BG;

        // 角色控制物件
        public CharacterMgr m_CharacterMgr;
        public StateAnimEvent m_StateAnimEvent = null;

        // Timer
        private int m_Timer = 0;

        void Start ()
        {
            // Callbacks are registered in Start, so these end events reach this component only
            // after Start has run.
            m_LightGroupMgr.m_ShowLightEnd = new LightGroupMgr.m_delegate( onShowLightEnd );
            m_StateAnimEvent.m_StateAnimEnd = new StateAnimEvent.m_delegate( onStateAnimEnd );
        }
	
	    // Update is called once per frame
	    void Update ()
        {
            switch( m_eAreaStep )
            {
                case enuAreaStep.AreaFadeIn: AreaFadeIn(); break;
            }
        }

        #region AwakeInit and Init------------------------------------------------------------
        public void AwakeInit( BonusMgr _BonusMgr )
        {
            m_BonusMgr = _BonusMgr;
        }
        /// <summary>
        /// Resets to the wizard in its "Init" pose with a fully transparent game area, ready for
        /// the fade-in that onShowLightEnd starts later.
        /// </summary>
        public void Init() 
        {
            m_eAreaStep = enuAreaStep.Idle;

            // 人物動畫初始化
            SwichChar("Wizard");
            // -1 selects the "Init" branch, which does not read m_BonusMgr.
            SetChangeAnim( -1 );

            m_GameArea.alpha = 0.0f;
            m_FireBar_RenTexture.alpha = 0.0f;
            m_FireBar_BG.alpha = 0.0f;

            m_LightGroupMgr.ResetLight();
        }
        #endregion

        #region Take/Back------------------------------------------------------------
        public void ResetBonusBackground()
        {
            m_LightGroupMgr.ResetLight();
        }

        public void SetGameStart()
        {
            m_LightGroupMgr.StartBonusLight();
        }

        public void SetSpotLightFadeOut()
        {
            m_LightGroupMgr.FadeOutSpotLight();
        }
        #endregion

        #region 動畫控制---------------------------------------------------
        /// <summary>
        /// _changeState is the target form, using the codes onStateAnimEnd writes into
        /// NowBonusState (0 mouse, 1 wizard, 2 lion), plus -1 for the initial pose. Going to wizard
        /// picks the animation from the current NowBonusState; e.g. from 0 it first stops the mouse
        /// music, then plays "Mouse_to_Wizard". Any other value plays nothing.
        /// </summary>
        public void SetChangeAnim( int _changeState )
        {
            if( _changeState == 1 )
            {
                if( m_BonusMgr.NowBonusState == 2 )
                    m_StateAnimEvent.PlayStateAnim("Lion_to_Wizard"); 
                else if( m_BonusMgr.NowBonusState == 0 )
                {
                    GameMain.GetInstance.m_SoundMgr.StopMusic( SoundMgr.MUSIC_E.SOUND_BONUS_MOUSE_MART, true );
                    m_StateAnimEvent.PlayStateAnim("Mouse_to_Wizard"); 
                }

                // Played for every request with 1, even when NowBonusState is neither 2 nor 0 and
                // no animation starts.
                GameMain.GetInstance.m_SoundMgr.PlaySound( SoundMgr.SOUND_E.SOUND_CHANGEWIZARD );
            }
            else if( _changeState == 2 )
            { 
                m_StateAnimEvent.PlayStateAnim("Wizard_to_Lion"); 
                GameMain.GetInstance.m_SoundMgr.PlaySound( SoundMgr.SOUND_E.SOUND_WIZARDCHANGE );
            }
            else if( _changeState == 0 )
            { 
                m_StateAnimEvent.PlayStateAnim("Wizard_to_Mouse"); 
                GameMain.GetInstance.m_SoundMgr.PlaySound( SoundMgr.SOUND_E.SOUND_WIZARDCHANGE );
            }
            else if( _changeState == -1 )
                m_StateAnimEvent.PlayStateAnim("Init");
        }

        public void SwichChar( string _CharState )
        {
            m_CharacterMgr.SwitchChar( _CharState );
        }
        #endregion
        #region 動態效果------------------------------------------------------------
        /// <summary>
        /// Runs once per frame while in AreaFadeIn: alpha = frame count × 0.05, so frame 1 gives
        /// 0.05, frame 10 gives 0.5 and frame 20 reaches exactly 1.0, where the step ends.
        /// </summary>
        private void AreaFadeIn()
        {
            m_Timer++;
            if( m_Timer <= 20 )
            {
                m_GameArea.alpha = m_Timer*0.05f;
                m_FireBar_RenTexture.alpha = m_Timer*0.05f;
                m_FireBar_BG.alpha = m_Timer*0.05f;

                // On the last frame the counter is cleared and the step returns to Idle before
                // m_GameReadyEnd runs, so a handler may start another step.
                if( m_Timer == 20 )
                {
                    m_Timer = 0;
                    m_eAreaStep = enuAreaStep.Idle;
                    m_LightGroupMgr.CloseSpotLight();

                    if( m_GameReadyEnd != null )
                        m_GameReadyEnd();
                }
            }
        }
        #endregion
        #region CallBack與Delegate------------------------------------------------------------
        /// <summary>
        /// Starts the fade from zero; m_Timer is shared with onChangeEnd and AreaFadeIn, so it is
        /// cleared here.
        /// </summary>
        private void onShowLightEnd()
        {
            m_Timer = 0;
            m_eAreaStep = enuAreaStep.AreaFadeIn;
        }

        /// <summary>
        /// Dispatches animation event names. SwitchChar events record the new form in NowBonusState
        /// (wizard 1, lion 2, mouse 0), show or close the matching dialogue and swap the character
        /// model. Unknown names are ignored.
        /// </summary>
        private void onStateAnimEnd( string _state )
        {
            if( _state == "CloseCharacter" )
            {
                m_CharacterMgr.ResetChar();
            }
            else if( _state == "CloseCrystalBall" )
            {
                onChangeEnd("CloseCrystalBall");
            }
            else if( _state == "SwitchChar_Wizard")
            {
                m_BonusMgr.NowBonusState = 1;
                GameMain.GetInstance.m_BonusMgr.CloseCharDialogue( false, "Wizard_ChangeBack" );
                m_CharacterMgr.SwitchChar( "Wizard" );
            }
            else if( _state == "SwitchChar_Lion")
            {
                GameMain.GetInstance.m_BonusMgr.ShowCharDialogue( true, "Lion_ChangeShow", false );
                m_BonusMgr.NowBonusState = 2;
                m_CharacterMgr.SwitchChar( "Lion" );
            }
            else if( _state == "SwitchChar_Mouse")
            {
                GameMain.GetInstance.m_BonusMgr.ShowCharDialogue( true, "Mouse_ChangeShow", false );
                // Sets the sound manager's fade count before changing music for the mouse form;
                // SetChangeAnim stops the mouse music when changing back to the wizard.
                GameMain.GetInstance.m_SoundMgr.SetFadeCount( 10 );
                GameMain.GetInstance.m_SoundMgr.PlayMusic( SoundMgr.MUSIC_E.SOUND_BONUS_CAT_BGM,SoundMgr.MUSIC_E.SOUND_BONUS_MOUSE_MART,true );
                m_BonusMgr.NowBonusState = 0;
                m_CharacterMgr.SwitchChar( "Mouse" );
            }
            else if( _state == "ChangeStateEnd" )
            {
                onChangeEnd("Change");
            }
        }

        /// <summary>
        /// Shared end path for the crystal-ball and change animations; it also returns the step to
        /// Idle, which stops a fade-in that is still running.
        /// </summary>
        private void onChangeEnd( string _state )
        {
            m_Timer = 0;
            m_eAreaStep = enuAreaStep.Idle;

            if( m_ChangeEnd != null )
                m_ChangeEnd( _state );
        }
        #endregion
    }
}
