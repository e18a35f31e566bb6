/*
 * Shows a character portrait with a speech sprite, fading it in or out over m_ShowTime frames and
 * optionally waiting a per-dialogue delay before reporting back through m_CharDialogueEnd. A
 * dialogue key selects both the sprites and the delay. ShowCharDialogue, CloseCharDialogue and
 * StartWaitDelayCharDialogue set the step, timer and speed, and Update then advances that step one
 * frame at a time until it returns to Idle. Fade_In chains into WaitDelay when a wait was
 * requested, and only WaitDelay fires the callback, passing the stored key.
 */
using UnityEngine;
using AssetBundles;

namespace Game54
{
    public class BonusCharDialogue : MonoBehaviour
    {
        public delegate void m_delegate( string _state );
        /// <summary>
        /// Receives the dialogue key once its wait delay has elapsed; plain fades do not call it.
        /// </summary>
        public m_delegate m_CharDialogueEnd = null;

        public enum enuCharDialogueStep
        {
            Idle,
            Fade_In,
            Fade_Out,
            WaitDelay,
        };
        public enuCharDialogueStep m_eCharDialogueStep = enuCharDialogueStep.Idle;

        public UIWidget m_CharDialogueWidget = null;
        public UISprite m_Char = null;
        public UISprite m_Dialogue = null;

        /// <summary>
        /// Frame count for a fade; alpha moves by 1/m_ShowTime per frame, e.g. 20 frames gives 0.05
        /// per frame.
        /// </summary>
        public int m_ShowTime = 0;

        /// <summary>
        /// Wait lengths in frames, one per speech sprite number; keys without an entry wait 30
        /// frames.
        /// </summary>
        public int m_DelayTime_Cat_01 = 0;
        public int m_DelayTime_Cat_03 = 0;
        public int m_DelayTime_Cat_04 = 0;
        public int m_DelayTime_Cat_05 = 0;
        public int m_DelayTime_Cat_07 = 0;
        public int m_DelayTime_Cat_08 = 0;

        private string m_CharDialogueState = string.Empty;
        private int m_DelayTime = 0;

        /// <summary>
        /// Set by ShowCharDialogue and cleared when the wait finishes or on reset; it decides
        /// whether a fade-in continues into WaitDelay.
        /// </summary>
        private bool m_isWaitDelay = false;

        private float m_ShowSpeed = 0f;

        /// <summary>
        /// Counts frames of the current step; each call that starts a step clears it first.
        /// </summary>
        private int m_Timer = 0;
  

        void Update ()
        {
            if( m_eCharDialogueStep == enuCharDialogueStep.Idle )
                return;

            // With m_ShowTime 20, frames 1 to 19 add 0.05 each and frame 20 sets alpha to exactly
            // 1.0, so float rounding cannot leave it short.
            if( m_eCharDialogueStep == enuCharDialogueStep.Fade_In )
            {
                m_Timer+=1;
                if( m_Timer < m_ShowTime )
                {
                    m_CharDialogueWidget.alpha += m_ShowSpeed;
                }
                else
                {
                    m_CharDialogueWidget.alpha = 1.0f;
                    m_eCharDialogueStep = enuCharDialogueStep.Idle;
                    m_Timer = 0;

                    if( m_isWaitDelay )
                    {
                        // The delay is looked up only now, from the key stored when the dialogue
                        // was shown.
                        m_DelayTime = GetDelayTime( m_CharDialogueState );
                        m_eCharDialogueStep = enuCharDialogueStep.WaitDelay;
                    }
                }
            }
            else if( m_eCharDialogueStep == enuCharDialogueStep.Fade_Out )
            {
                m_Timer+=1;
                if( m_Timer < m_ShowTime )
                {
                    m_CharDialogueWidget.alpha -= m_ShowSpeed;
                }
                else
                {
                    // Fade out ends at exactly 0 and goes Idle without calling m_CharDialogueEnd.
                    m_CharDialogueWidget.alpha = 0.0f;
                    m_eCharDialogueStep = enuCharDialogueStep.Idle;
                    m_Timer = 0;
                }
            }
            else if( m_eCharDialogueStep == enuCharDialogueStep.WaitDelay )
            {
                m_Timer+=1;
                // Compared for equality, so the callback fires on the frame the counter reaches
                // m_DelayTime, e.g. the 30th frame for a key with no configured delay.
                if( m_Timer == m_DelayTime )
                {
                    m_isWaitDelay = false;
                    m_eCharDialogueStep = enuCharDialogueStep.Idle;
                    m_Timer = 0;

                    if( m_CharDialogueEnd != null )
                        m_CharDialogueEnd(  m_CharDialogueState );
                }
            }
        }

        #region CharDialogue 管理---------------------------------------
        /// <summary>
        /// Sprites change at once, before any fade. With _isFade the widget starts transparent and
        /// fades in; without it the widget is shown fully at once and, if a wait was requested, the
        /// delay starts counting right away.
        /// </summary>
        public void ShowCharDialogue( bool _isFade, string _dialogueState, bool _isWaitDelay )
        {
            SetCharAndDialogue( _dialogueState );

            m_CharDialogueState = _dialogueState;
            m_isWaitDelay = _isWaitDelay;
            m_Timer = 0;

            if( _isFade )
            {
                m_eCharDialogueStep = enuCharDialogueStep.Fade_In;
                m_CharDialogueWidget.alpha = 0f;
                m_ShowSpeed = ( 1.0f/(float)m_ShowTime ) ;
            }
            else
            {
                // The delay is set on both non-fading paths but is only used when the step becomes
                // WaitDelay.
                m_DelayTime = GetDelayTime( _dialogueState );
                if( m_isWaitDelay )
                    m_eCharDialogueStep = enuCharDialogueStep.WaitDelay;
                else
                    m_eCharDialogueStep = enuCharDialogueStep.Idle;

                m_CharDialogueWidget.alpha = 1.0f;
            }
        }

        /// <summary>
        /// Leaves m_isWaitDelay and the stored key untouched; switching the step replaces any
        /// pending wait, so that dialogue's callback is not sent.
        /// </summary>
        public void CloseCharDialogue( bool _isFade )
        {
            if( _isFade )
            {
                m_eCharDialogueStep = enuCharDialogueStep.Fade_Out;
                m_CharDialogueWidget.alpha =1f;
                m_ShowSpeed = ( 1.0f/(float)m_ShowTime ) ;
                m_Timer = 0;
            }
            else
            {
                m_eCharDialogueStep = enuCharDialogueStep.Idle;
                m_CharDialogueWidget.alpha = 0f;
            }
        }

        /// <summary>
        /// Starts only the wait and callback for a key, leaving sprites and alpha as they are; this
        /// key is what m_CharDialogueEnd will receive.
        /// </summary>
        public void StartWaitDelayCharDialogue( string _dialogueState )
        {
            m_CharDialogueState = _dialogueState;
            m_DelayTime = GetDelayTime( _dialogueState );
            m_Timer = 0;
            m_eCharDialogueStep = enuCharDialogueStep.WaitDelay;
        }

        /// <summary>
        /// Hides the widget and drops any pending wait without calling back; m_Timer is left for
        /// the next starting call to clear.
        /// </summary>
        public void ResetCharDialogue()
        {
            m_CharDialogueWidget.alpha = 0f;
            m_eCharDialogueStep = enuCharDialogueStep.Idle; 
            m_CharDialogueState = string.Empty;
            m_isWaitDelay = false;
        }

        /// <summary>
        /// Maps a key to portrait and speech sprite names; both sword keys share one speech sprite,
        /// and an unknown key leaves the current sprites in place. A null key throws, since Equals
        /// is called on it.
        /// </summary>
        private void SetCharAndDialogue( string _dialogueState )
        {
            if( _dialogueState.Equals("Mouse_ChangeShow") )
            {
                m_Char.spriteName = "mouse";
                m_Dialogue.spriteName = "chat_cat_04";
            }
            else if( _dialogueState.Equals("Wizard_BonusStart") )
            {
                m_Char.spriteName = "wizard";
                m_Dialogue.spriteName = "chat_cat_01";
            }
            else if( _dialogueState.Equals("Wizard_Crystalball") )
            {
                m_Char.spriteName = "wizard";
                m_Dialogue.spriteName = "chat_cat_02";
            }
            else if( _dialogueState.Equals("Wizard_ChangeBack") )
            {
                m_Char.spriteName = "wizard";
                m_Dialogue.spriteName = "chat_cat_06";
            }
            else if( _dialogueState.Equals("Wizard_MagicMax") )
            {
                m_Char.spriteName = "wizard";
                m_Dialogue.spriteName = "chat_cat_07";
            }
            else if( _dialogueState.Equals("Lion_ChangeShow") )
            {
                m_Char.spriteName = "lion";
                m_Dialogue.spriteName = "chat_cat_03";
            }
            else if( _dialogueState.Equals("Cat_L_SwordFirstShow") )
            {
                m_Char.spriteName = "cat";
                m_Dialogue.spriteName = "chat_cat_05";
            }
            else if( _dialogueState.Equals("Cat_M_SwordFirstShow") )
            {
                m_Char.spriteName = "cat";
                m_Dialogue.spriteName = "chat_cat_05";
            }            
            else if( _dialogueState.Equals("Cat_GoldSword") )
            {
                m_Char.spriteName = "cat";
                m_Dialogue.spriteName = "chat_cat_08";
            }          
        }

        /// <summary>
        /// Keys reuse the sprite numbers' delay fields, e.g. "Lion_ChangeShow" uses
        /// m_DelayTime_Cat_03; keys with no field, such as "Wizard_Crystalball" and
        /// "Wizard_ChangeBack", fall through to 30 frames.
        /// </summary>
        private int GetDelayTime( string _state )
        {
            if( _state == "Wizard_BonusStart")
                return m_DelayTime_Cat_01;
            else if( _state == "Lion_ChangeShow" )
                return m_DelayTime_Cat_03;
            else if( _state == "Mouse_ChangeShow" )
                return m_DelayTime_Cat_04;
            else if( _state == "Cat_L_SwordFirstShow" )
                return m_DelayTime_Cat_05;
            else if( _state == "Cat_M_SwordFirstShow" )
                return m_DelayTime_Cat_05;
            else if( _state == "Wizard_MagicMax" )
                return m_DelayTime_Cat_07;
            else if( _state == "Cat_GoldSword" )
                return m_DelayTime_Cat_08;

            return 30;
        }
        #endregion
    }
}
