/*
 * Runs the win presentation panel. FadeIn tweens the container in and, for large wins, starts the
 * coin effect; it then hands the score count-up to m_Number, which calls OnWinShowEnd when the
 * count finishes. While the count runs, the control manager's play button is rewired so a press
 * calls TapToEndRunScore, which jumps the count to its end; turbo mode does this as soon as the
 * fade-in ends. When ScoreMulti is above 49, Update counts 45 frames before firing the end
 * callback; smaller wins fire it at once. InitNewWinShow must run before FadeIn, because
 * SetTapTriggerState reads m_ControlMgr.
 */
using UnityEngine;
using Public;

public class NewWinShowMgr : MonoBehaviour
{
    public enum enumWinShowStep
    {
        Standby,
        WinShowEnd_Delay
    }

    /// <summary>
    /// Update acts only in WinShowEnd_Delay. Only OnWinShowEnd enters that step, and only for
    /// multipliers above 49.
    /// </summary>
    private enumWinShowStep m_eWinShowStep;

    private CGameControlMgr m_ControlMgr;

    public UIWidget m_container;
    public NewWinShowNumber m_Number;
    public NewWinShowAnimEffect m_WinShowAnimEffect;
    public GameObject m_TapTrigger;

    /// <summary>
    /// Set on each FadeIn and may be null. It is invoked once per show, either directly from
    /// OnWinShowEnd or after the frame delay in Update.
    /// </summary>
    private NewWinShowNumber.m_delegate m_CallBackEvent;

    private UIWidget m_CtrlScore = null;
    private UIButton m_Playbtn = null;


    private bool m_bScreenshot = false;

    private bool m_isTurbo = false;
    public bool isTurbo
    {
        get { return m_isTurbo; }
    }

    /// <summary>
    /// Built once in Awake, so the same instance is passed to both onClick.Add and onClick.Remove.
    /// </summary>
    private EventDelegate m_StopEvent;
    private bool m_isTapTrigger = false;

    private int m_iTick = 0;

    public void InitNewWinShow(CGameControlMgr _ControlMgr)
    {
        m_ControlMgr = _ControlMgr;
        SetVisible(false);
    }

    public void SetCoinTexture(bool _isGoldCoin)
    {
        m_WinShowAnimEffect.SetCoinTexture(_isGoldCoin);
    }

    //此function會於Reel股靈時被調用
    public void CheckWinShowBGM(float _Scoremulti)
    {
        // Every branch in FadeIn, FadeOut and SetTapTriggerState reads this value, so it must be
        // set before each FadeIn. Otherwise the previous win's multiplier applies. It is a float,
        // so 49.5 counts as a large win.
        m_Number.ScoreMulti = _Scoremulti;
        if (_Scoremulti > 49)
        {
            m_Number.StartWinShowBGM();
        }
    }

    //淡入winshow
    //iDurationTick = 顯示動畫停留時間
    public void FadeIn(bool _isTurbo, int iDurationTick, int iScore, int iBet, NewWinShowNumber.m_delegate _WinShowEnd = null)
    {
        m_isTurbo = _isTurbo;
        m_isTapTrigger = false;
        m_CallBackEvent = _WinShowEnd;
        m_bScreenshot = false;

        if (m_Number.ScoreMulti > 49)      //超過50倍的winshow
        {
            // StartGrowUp is attached only to this alpha tween, so the tap-to-stop button is
            // enabled only for large wins, and only after the fade-in completes.
            NewCWidgetTween.PlayScale(m_container, 0, 1.0f, 1);     //移到最大再進行動畫，就不會有溢位的問題
            NewCWidgetTween.PlayAlpha(m_container, 0, 1.0f, iDurationTick, StartGrowUp);

            // The cast happens before the division, so a score of 150 on a bet of 100 passes 1.5
            // rather than 1.
            m_WinShowAnimEffect.ActiveAnim(true, m_isTurbo, (float)iScore / iBet);
            gameObject.SetActive(false);
            gameObject.SetActive(true);        // 因為有ngui的 UISpriteAnimation , 從winshow面板關閉時是將面板一起關閉、造成animation timer停止，所以每次要顯示時必須refresh下setactive來重新啟動animation
            if (iScore >= 100000)
            {
                m_bScreenshot = true;
            }
        }
        else                             //小於50倍的winshow
        {
            // Small wins get no StartGrowUp, so no tap trigger is enabled. OnWinShowEnd still
            // disables it, because m_isTapTrigger stays false.
            NewCWidgetTween.PlayScale(m_container, 0, 1.0f, iDurationTick);
            NewCWidgetTween.PlayAlpha(m_container, 0, 1.0f, iDurationTick);
        }


        m_Number.ShowScoreAnim(_isTurbo, iScore, iBet, OnWinShowEnd);
    }

    public void FadeOut(int iDurationTick)
    {
        // The effect is stopped before the alpha check, so it also stops when the panel is not
        // fully visible.
        m_WinShowAnimEffect.ActiveAnim(false, false, 0);

        // When the container is partly faded or hidden, no fade-out tween starts, because it would
        // jump from full alpha.
        if (m_container.alpha != 1)
            return;

        if (m_Number.ScoreMulti <= 49)
            NewCWidgetTween.PlayScale(m_container, 1.0f, 0, iDurationTick);
        else
            NewCWidgetTween.PlayScale(m_container, 1.0f, iDurationTick);

        NewCWidgetTween.PlayAlpha(m_container, 1.0f, 0, iDurationTick);
        m_Number.StopSound(false);
    }



    //設定顯示與否
    public void SetVisible(bool bShow)
    {
        m_container.alpha = bShow ? 1 : 0;

        if (!bShow)
        {
            m_WinShowAnimEffect.ResetWinShowAnimEffet();
            m_TapTrigger.SetActive(false);
            m_Number.StopSound(false);
            m_eWinShowStep = enumWinShowStep.Standby;
        }
    }

    private void Awake()
    {
        // The delegate is bound by the method name string, so renaming TapToEndRunScore silently
        // breaks the button hook.
        m_StopEvent = new EventDelegate(this, "TapToEndRunScore");
        m_Number.Init(this);
        SetVisible(false);
    }

    /// <summary>
    /// 按下tap to stop行為
    /// </summary>
    public void TapToEndRunScore()
    {
        // The flag must be set before SetTapTriggerState(false), which reads it to choose the
        // tap-specific shrink branch.
        m_isTapTrigger = true;
        SetTapTriggerState(false);
        m_Number.GotoScoreRunEnd();
    }

    private void Update()
    {
        switch (m_eWinShowStep)
        {
            case enumWinShowStep.WinShowEnd_Delay:
                // The delay counts frames, not seconds, so its length depends on frame rate.
                m_iTick++;
                // tick 不可以改
                if (m_iTick == 40)
                {
                    if (m_bScreenshot)
                    {
                        m_bScreenshot = false;
                    }
                }
                else if (m_iTick >= 45)
                {
                    // The step returns to Standby before the callback runs, so a callback that
                    // starts a new show is not overwritten on this frame.
                    m_iTick = 0;
                    m_eWinShowStep = enumWinShowStep.Standby;

                    if (m_CallBackEvent != null)
                        m_CallBackEvent();
                }
                break;
        }
    }

    /// <summary>
    /// 啟動放大與中間結束後的放大表現
    /// </summary>
    /// <param name="_obj"></param>
    private void StartGrowUp(GameObject _obj)
    {
        SetTapTriggerState(true);

        if (m_isTurbo)
        {
            // In turbo mode the button is enabled and immediately disabled again, and the count
            // jumps straight to its end.
            TapToEndRunScore();
        }
        else
        {
            NewCWidgetTween.PlayScale(m_container, 1.0f, 1.15f, 240);
        }
    }

    private void SetTapTriggerState(bool _active)
    {
        // The lookup is cached after the first success. It finds a child named BtnPlay under the
        // control manager.
        if (m_Playbtn == null)
        {
            m_Playbtn = m_ControlMgr.transform.Find("BtnPlay").GetComponent<UIButton>();
        }

        if (m_Playbtn != null)
        {
            m_ControlMgr.setBtnPlayEnabled(_active);

            if (_active)
            {
                m_Playbtn.onClick.Add(m_StopEvent);
                m_ControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);
            }
            else
            {
                m_Playbtn.onClick.Remove(m_StopEvent);
            }
        }

        //Tap結束，縮小機制
        if (!_active)
        {
            if (m_isTapTrigger)     //tap to stop
            {
                // For example, a ScoreMulti of 150 takes the middle branch, which checks
                // WinShowState against 2; above 999 the check is against 3.
                if (m_Number.ScoreMulti <= 99)                                              //3~99
                {
                    NewCWidgetTween.StopPlayScale(m_container, 0, 0);
                }
                else if (m_Number.ScoreMulti > 99 && m_Number.ScoreMulti <= 999)            //100~999
                {
                    //sm turbo播到Tap與正常播到tap的狀況不同，正常播到tap會在大的情境下轉變、turbo則是直接進入小的狀況
                    //數值直接做控或許不太好，但是這個表現是在特殊狀況下才會有的
                    if (m_Number.WinShowState == 2)
                    {
                        NewCWidgetTween.StopPlayScale(m_container, 0, 0);
                    }
                    else
                    {
                        NewCWidgetTween.StopPlayScale(m_container, 1.1f, 1);
                    }
                }
                else if (m_Number.ScoreMulti > 999)                                         //1000~inf
                {
                    //sm turbo播到Tap與正常播到tap的狀況不同，正常播到tap會在大的情境下轉變、turbo則是直接進入小的狀況
                    //數值直接做控或許不太好，但是這個表現是在特殊狀況下才會有的
                    if (m_Number.WinShowState == 3)
                    {
                        NewCWidgetTween.StopPlayScale(m_container, 0, 0);
                    }
                    else
                    {
                        NewCWidgetTween.StopPlayScale(m_container, 1.15f, 1);
                    }
                }
            }
            else
            {
                // This is the natural end of the count, with no tap.
                if (m_Number.ScoreMulti > 49)   //跑完的winshow如果是50^以上…，要先回到原始尺寸，才有縮小表現
                {
                    NewCWidgetTween.StopPlayScale(m_container, 0, 0);
                }

            }
        }

        m_TapTrigger.SetActive(_active);
    }

    private void OnWinShowEnd()
    {
        //没有tap的状况下，需要去关闭tap
        if (!m_isTapTrigger)
        {
            // After a tap, TapToEndRunScore has already disabled the trigger. Skipping the call
            // here avoids running the shrink logic twice.
            SetTapTriggerState(false);
        }

        //将数值存回host端
        m_ControlMgr.scoreValue = m_Number.value;

        //大於50倍的winshow才會執行結束關閉動作
        if (m_Number.ScoreMulti > 49)
        {
            // The delayed path resets the tick count here, so the 40 and 45 frame checks in Update
            // start from zero.
            m_eWinShowStep = enumWinShowStep.WinShowEnd_Delay;
            m_iTick = 0;
        }
        else    //小於50的winshow，會由top結束關閉動作，所以這裡不作其他處理
        {
            if (m_CallBackEvent != null)
                m_CallBackEvent();
        }
    }
}
