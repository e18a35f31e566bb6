/*
 * Swaps two panels at game end with a slide. A click on the button named ViewChangeBtn slides the
 * visible panel up, switches which panel is active, then slides the other panel down into place,
 * while a pull button dips from y 200 to 150 and back. OnButtonClick only sets the target state
 * and starting positions. Update moves everything one step per frame and, when the second slide
 * ends, returns to IDLE and re-enables the button. Reset puts both panels at their starting
 * positions with PreView shown.
 */
using UnityEngine;

namespace Game06
{
    //遊戲結束時，界面切換動畫
    //將算式展示面板與算式結果分數面板切換
    public class Game06ViewAnim : MonoBehaviour
    {
        /// <summary>
        /// PreViewAnim ends with PreView showing and FormulaViewAnim ends with FormulaView showing.
        /// In IDLE, Update does nothing.
        /// </summary>
        public enum GAME_STATE
        {
            IDLE,
            PreViewAnim,
            FormulaViewAnim,
        }
        public GAME_STATE m_GameState = GAME_STATE.IDLE;

        public Transform PreView;
        public Transform FormulaView;
        public Transform PullBotton;
        public UIButton btnPullBotton;

        /// <summary>
        /// Distance moved per frame for each animation. Each must be positive or the matching stop
        /// test is never reached.
        /// </summary>
        public float Speed_PreviewPanel;
        public float Speed_FormulaViewPanel;
        public float Speed_Btn;

        /// <summary>
        /// Frames since the current slide or button leg began. Positions are computed as start plus
        /// count times speed, not added to step by step, so each leg restarts its count at zero.
        /// </summary>
        private int TimeCount_Panel;
        private int TimeCount_Btn;
        /// <summary>
        /// State_Panel is 1 while the visible panel slides out, 2 while the other slides in, and 0
        /// when done. State_Btn is 1 while the button moves down, 2 while it moves back up, and 0
        /// when done.
        /// </summary>
        private int State_Panel;
        private int State_Btn;
        /// <summary>
        /// Scratch vector reused for every position write. Vector3 is a struct, so each assignment
        /// copies it, and z is never changed from 0.
        /// </summary>
        private Vector3 SetPos = new Vector3( 0.0F,0.0F,0.0F );

        #region Function
        //重設
        public void Reset()
        {
            // FormulaView waits hidden at (-30, 575) and PreView is shown at (0, 200). These are
            // the points where the slides start and stop.
            this.SetPos.x = -30.0F;
            this.SetPos.y = 575.0F;
            this.FormulaView.localPosition = this.SetPos;
            this.FormulaView.gameObject.SetActive( false );
            this.SetPos.x = 0.0F;
            this.SetPos.y = 200.0F;
            this.PreView.localPosition = this.SetPos;
            this.PreView.gameObject.SetActive( true );

        }

        //按鈕
        public void OnButtonClick( GameObject obj )
        {
            // Only the button named ViewChangeBtn is handled; other names fall through.
            switch( obj.name )
            {
                case "ViewChangeBtn":
                    // The active panel decides the direction. If neither panel is active, nothing
                    // happens.
                    if( this.PreView.gameObject.activeSelf == true )
                    {
                        // The pull button's component stays disabled until Update finishes the
                        // second slide.
                        this.btnPullBotton.enabled = false;
                        this.SetPos.x = -30.0F;
                        this.SetPos.y = 575.0F;
                        // FormulaView is placed at 575 now, so its slide-in starts from the same
                        // height used by the 575 - count*speed formula.
                        this.FormulaView.localPosition = this.SetPos;
                        this.m_GameState = GAME_STATE.FormulaViewAnim;
                        this.State_Panel = 1;
                        this.State_Btn = 1;
                    }
                    else if( this.FormulaView.gameObject.activeSelf == true )
                    {
                        this.btnPullBotton.enabled = false;
                        this.SetPos.x = 0.0F;
                        this.SetPos.y = 500.0F;
                        // PreView starts its slide-in at 500, matching the 500 - count*speed
                        // formula.
                        this.PreView.localPosition = this.SetPos;
                        this.m_GameState = GAME_STATE.PreViewAnim;
                        this.State_Panel = 1;
                        this.State_Btn = 1;
                    }
                break;
            }
        }
        #endregion

        #region Update
        void Update()
        {
            // Each slide ends on the first frame its position passes the limit, without snapping
            // back to it. With Speed_PreviewPanel 40, PreView rises 240, 280 … 520, and phase 1 of
            // FormulaViewAnim ends at 520.
            switch( this.m_GameState )
            {
                //算式面板切換至結果面板
                case GAME_STATE.PreViewAnim:
                    if( this.State_Panel == 1 )
                    {
                        // FormulaView rises from -25 until it reaches 545 or more.
                        if( this.FormulaView.localPosition.y < 545.0F )
                        {
                            this.TimeCount_Panel++;
                            this.SetPos.x = -30.0F;
                            this.SetPos.y = -25.0F + ( this.TimeCount_Panel*this.Speed_FormulaViewPanel );
                            this.FormulaView.localPosition = this.SetPos;
                            // The button legs advance only during phase 1 frames. Each leg is
                            // snapped to 150 or 200 when it passes that height, and TimeCount_Btn
                            // is reset for the next leg.
                            if( this.PullBotton.localPosition.y > 150.0F && this.State_Btn == 1 )
                            {
                                this.TimeCount_Btn++;
                                this.SetPos.x = 480.0F;
                                this.SetPos.y = 200.0F - ( this.TimeCount_Btn*this.Speed_Btn );
                                this.PullBotton.localPosition = this.SetPos;
                            }
                            else if( this.PullBotton.localPosition.y <= 150.0F && this.State_Btn == 1 )
                            {
                                this.SetPos.x = 480.0F;
                                this.SetPos.y = 150.0F;
                                this.PullBotton.localPosition = this.SetPos;
                                this.State_Btn = 2;
                                this.TimeCount_Btn = 0;
                            }
                            else if( this.PullBotton.localPosition.y < 200.0F && this.State_Btn == 2 )
                            {
                                this.TimeCount_Btn++;
                                this.SetPos.x = 480.0F;
                                this.SetPos.y = 150.0F + ( this.TimeCount_Btn*this.Speed_Btn );
                                this.PullBotton.localPosition = this.SetPos;
                            }
                            else if( this.PullBotton.localPosition.y >= 200.0F && this.State_Btn == 2 )
                            {
                                this.SetPos.x = 480.0F;
                                this.SetPos.y = 200.0F;
                                this.PullBotton.localPosition = this.SetPos;
                                this.State_Btn = 0;
                                this.TimeCount_Btn = 0;
                            }
                        }
                        else
                        {
                            // The panels switch active state at the top of the motion, between the
                            // two slides.
                            this.TimeCount_Panel = 0;
                            this.State_Panel = 2;
                            this.FormulaView.gameObject.SetActive( false );
                            this.PreView.gameObject.SetActive( true );
                        }
                    }
                    else if( this.State_Panel == 2 )
                    {
                        // PreView descends from 500, and the slide ends once y is 200 or less.
                        if( this.PreView.localPosition.y > 200.0F )
                        {
                            this.TimeCount_Panel++;
                            this.SetPos.x = 0.0F;
                            this.SetPos.y = 500.0F - ( this.TimeCount_Panel*this.Speed_PreviewPanel );
                            this.PreView.localPosition = this.SetPos;
                        }
                        else
                        {
                            // Zeroing State_Panel and re-enabling the button ends the swap.
                            // OnButtonClick sets State_Panel and State_Btn again on the next
                            // click.
                            this.m_GameState = GAME_STATE.IDLE;
                            this.TimeCount_Panel = 0;
                            this.State_Panel = 0;
                            this.btnPullBotton.enabled = true;
                        }
                    }
                break;

                //結果面板切換至算式面板
                case GAME_STATE.FormulaViewAnim:
                    if( this.State_Panel == 1 )
                    {
                        // Mirror of PreViewAnim: PreView rises from 200 to 500, then FormulaView
                        // drops from 575 to -25.
                        if( this.PreView.localPosition.y < 500.0F )
                        {
                            this.TimeCount_Panel++;
                            this.SetPos.x = 0.0F;
                            this.SetPos.y = 200.0F + ( this.TimeCount_Panel*this.Speed_PreviewPanel );
                            this.PreView.localPosition = this.SetPos;
                            if( this.PullBotton.localPosition.y > 150.0F && this.State_Btn == 1 )
                            {
                                this.TimeCount_Btn++;
                                this.SetPos.x = 480.0F;
                                this.SetPos.y = 200.0F - ( this.TimeCount_Btn*this.Speed_Btn );
                                this.PullBotton.localPosition = this.SetPos;
                            }
                            else if( this.PullBotton.localPosition.y <= 150.0F && this.State_Btn == 1 )
                            {
                                this.SetPos.x = 480.0F;
                                this.SetPos.y = 150.0F;
                                this.PullBotton.localPosition = this.SetPos;
                                this.State_Btn = 2;
                                this.TimeCount_Btn = 0;
                            }
                            else if( this.PullBotton.localPosition.y < 200.0F && this.State_Btn == 2 )
                            {
                                this.TimeCount_Btn++;
                                this.SetPos.x = 480.0F;
                                this.SetPos.y = 150.0F + ( this.TimeCount_Btn*this.Speed_Btn );
                                this.PullBotton.localPosition = this.SetPos;
                            }
                            else if( this.PullBotton.localPosition.y >= 200.0F && this.State_Btn == 2 )
                            {
                                this.SetPos.x = 480.0F;
                                this.SetPos.y = 200.0F;
                                this.PullBotton.localPosition = this.SetPos;
                                this.State_Btn = 0;
                                this.TimeCount_Btn = 0;
                            }
                        }
                        else
                        {
                            this.TimeCount_Panel = 0;
                            this.State_Panel = 2;
                            this.PreView.gameObject.SetActive( false );
                            this.FormulaView.gameObject.SetActive( true );
                        }
                    }
                    else if( this.State_Panel == 2 )
                    {
                        // The slide stops once y is -25 or less, the same height the PreViewAnim
                        // slide starts from.
                        if( this.FormulaView.localPosition.y > -25.0F )
                        {
                            this.TimeCount_Panel++;
                            this.SetPos.x = -30.0F;
                            this.SetPos.y = 575.0F - ( this.TimeCount_Panel*this.Speed_FormulaViewPanel );
                            this.FormulaView.localPosition = this.SetPos;
                        }
                        else
                        {
                            this.m_GameState = GAME_STATE.IDLE;
                            this.TimeCount_Panel = 0;
                            this.State_Panel = 0;
                            this.btnPullBotton.enabled = true;
                        }
                    }
                break;
            }
        }
        #endregion
    }
}
