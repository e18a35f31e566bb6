/*
 * Runs one lottery draw on a panel: a tween slides the panel, the slot bars spin, then they stop
 * on a target and the panel slides back. mIsStoped and mIsStarted form a two-flag state machine.
 * StartDrawing runs only while stopped and StopDrawing only once the start sequence has finished.
 * Each of them cancels any running coroutine before launching its own, and StartAndStopDrawing
 * caches a target so the start sequence stops on it as soon as it ends.
 */
using UnityEngine;
using System.Collections;

public class DrawLotteryPanel : MonoBehaviour
{
    [SerializeField]
    private UILabel Descreption;
    
    [SerializeField]
    private TweenPosition PositionTweener;

    [SerializeField]
    private CLottoBuffSlotMgr Number;

    private Coroutine mStartAction = null;
    private Coroutine mStopAction = null;
    private bool mIsStarted = false;
    /// <summary>
    /// Starts false, so StartDrawing is refused until ResetState has run, for example through
    /// OnDisable.
    /// </summary>
    private bool mIsStoped = false;
    private bool mEnabled = false;
    /// <summary>
    /// Holds the target waiting for the start sequence to end; -1 means none.
    /// </summary>
    private int mCachedTarget;
    
    public bool IsStarted
    {
        get
        {
            return mIsStarted;
        }
    }

    public bool IsStoped
    {
        get
        {
            return mIsStoped;
        }
    }

    void OnEnable()
    {
        mEnabled = true;
    }

    void OnDisable()
    {
        mEnabled = false;
        ResetState();
        Number.ResetIdle();
    }

    public void ResetState()
    {
        Descreption.text = string.Empty;
        SetToBeginningPosition();
        StopAllAction();
        mIsStarted = false;
        mIsStoped = true;
        mCachedTarget = -1;
    }

    public void SetDescreption(string value)
    {
        Descreption.text = value;
    }

    public void StartDrawing()
    {
        if (mIsStoped)
        {
            if (mEnabled)
            {
                mIsStoped = false;
                StopAllAction();
                mStartAction = StartCoroutine(DoStartDrawing());
            }
        }
    }

    IEnumerator DoStartDrawing()
    {
        Number.Reset();
        SetToBeginningPosition();

        PositionTweener.PlayForward();
        yield return new WaitForSeconds(0.3f);

        Number.Play();
        yield return new WaitForSeconds(0.6f);

        mIsStarted = true;
        
        // Consumes a target queued by StartAndStopDrawing; the call passes its check because
        // mIsStarted was just set.
        if (mCachedTarget >= 0)
        {
            StopDrawing(mCachedTarget);
            mCachedTarget = -1;
        }
    }

    public void StopDrawing(int target)
    {
        if (mIsStarted)
        {
            if (mEnabled)
            {
                mIsStarted = false;
                StopAllAction();
                mStopAction = StartCoroutine(DoStopDrawing(target));
            }
        }
    }

    IEnumerator DoStopDrawing(int target)
    {
        SetToEndingPostion();

        Number.Stop(target);
        // The panel holds for 8 s after the stop begins, then the reverse tween gets 0.3 s before
        // the draw counts as stopped.
        yield return new WaitForSeconds(8.0f);

        PositionTweener.PlayReverse();
        yield return new WaitForSeconds(0.3f);
        
        mIsStoped = true;
    }

    public void StartAndStopDrawing(int target)
    {
        if (mIsStoped)
        {
            mCachedTarget = target;
            StartDrawing();
        }
    }

    /// <summary>
    /// Setting the direction forward before ResetToBeginning snaps the tween to its start value,
    /// and disabling it keeps it from playing on.
    /// </summary>
    private void SetToBeginningPosition()
    {
        PositionTweener.PlayForward();
        PositionTweener.ResetToBeginning();
        PositionTweener.enabled = false;
    }

    private void SetToEndingPostion()
    {
        // With the direction reversed, ResetToBeginning snaps to the tween's end value instead, so
        // the panel sits at that end without animating.
        PositionTweener.PlayReverse();
        PositionTweener.ResetToBeginning();
        PositionTweener.enabled = false;
    }

    private void StopAllAction()
    {
        if (mStartAction != null)
        {
            StopCoroutine(mStartAction);
            mStartAction = null;
        }

        if (mStopAction != null)
        {
            StopCoroutine(mStopAction);
            mStopAction = null;
        }
    }
}
