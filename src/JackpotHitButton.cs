/*
 * Turns a section of a CinemaDirector cutscene into a press-to-repeat loop. The LoopStartPoint
 * event pauses the cutscene, enables the button and opens a window of TimeLimit seconds; presses
 * in that window bank replays, and Update or the LoopEndPoint event spends one to play from the
 * loop point. Once the window has closed with nothing banked, the cutscene jumps to AfterGoTo and
 * plays on, and the button is disabled. mTriggered is raised around each SetRunningTime so
 * FireEvent ignores events raised during the jump.
 */
using CinemaDirector;
using CinemaDirector.Extends;
using System;
using UnityEngine;

public class JackpotHitButton : MonoBehaviour, GeneralEventHandler
{
    public UIButton JackpotButton;
    public float TimeLimit;
    public float AfterGoTo;

    private CinemaDirector.Cutscene mCutscene;
    private float mLoopPoint = 0f;
    private float mActiveElapsed = 0f;
    private bool mHitActive = false;
    private bool mTriggered = false;
    private int mHitTimes = 0;
    private ParticleSystem[] mParticles;

    private enum State
    {
        PAUSED_IN_START,
        PAUSED_IN_END,
        LOOPING,
        AFTER_GO,
    }
    /// <summary>
    /// PAUSED_IN_START and PAUSED_IN_END wait in Update for a press or the timeout; LOOPING waits
    /// for the LoopEndPoint event; AFTER_GO lasts until the next LoopStartPoint.
    /// </summary>
    private State mState;

    public void Awake()
    {
        this.mParticles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
        this.JackpotButton.isEnabled = false;
        UIEventListener.Get(JackpotButton.gameObject).onPress += this.HandleOnPressed;
    }

    public void OnDestroy()
    {
        UIEventListener.Get(this.JackpotButton.gameObject).onPress -= this.HandleOnPressed;
    }

    private void HandleOnPressed(GameObject go, bool pressDown)
    {
        if (pressDown && mHitActive)
        {
            // Each press adds one pending replay.
            this.mHitTimes = this.mHitTimes + 1;
        }

        // Particles play on every press, even outside the window when no replay is banked.
        if (pressDown)
        {
            EmitParticle();
        }
    }

    private void EmitParticle()
    {
        for (int i = 0; i < mParticles.Length; i++)
        {
            var particle = mParticles[i];
            var emission = particle.emission;
            if (emission.enabled)
            {
                int count;
                if (emission.burstCount > 0)
                {
                    var bursts = new ParticleSystem.Burst[emission.burstCount];
                    emission.GetBursts(bursts);
                    // The int overload of Random.Range excludes its upper bound: a burst of 5 to
                    // 10 emits 5 to 9, and equal bounds emit exactly that count.
                    count = UnityEngine.Random.Range((int)bursts[0].minCount, (int)bursts[0].maxCount);
                }
                else
                {
                    count = (int)UnityEngine.Random.Range(emission.rateOverTime.constantMin, emission.rateOverTime.constantMax);
                }
                particle.Emit(count);
            }
        }
    }

    public void Update()
    {
        if (this.mHitActive)
        {
            this.mActiveElapsed += Time.deltaTime;

            if (this.mTriggered)
            {
                // avoid handle event cutscenes trigger Update
                return;
            }

            // Expiry drops any banked presses, and because it runs before the state checks, a
            // paused cutscene moves on to AfterGoTo in the same frame.
            if (this.mActiveElapsed > this.TimeLimit)
            {
                this.mHitActive = false;
                this.mHitTimes = 0;
            }

            // The first press in the start pause just resumes playback, since the cutscene already
            // sits at the loop point.
            if (this.mState == State.PAUSED_IN_START && this.mHitTimes > 0)
            {
                this.mState = State.LOOPING;
                this.mHitTimes--;

                // start
                this.mCutscene.Play();
            }
            else if (this.mState == State.PAUSED_IN_START && !this.mHitActive)
            {
                this.mState = State.AFTER_GO;
                this.mTriggered = true;
                this.mCutscene.SetRunningTime(this.AfterGoTo);
                this.mTriggered = false;
                this.mCutscene.Play();
                // mHitActive is false at this point, so Update does not touch mCutscene again
                // until a new LoopStartPoint assigns it.
                this.mCutscene = null;

                this.JackpotButton.isEnabled = false;
            }
            else if (this.mState == State.PAUSED_IN_END && this.mHitTimes > 0)
            {
                this.mState = State.LOOPING;
                this.mHitTimes--;

                this.mTriggered = true;
                this.mCutscene.SetRunningTime(this.mLoopPoint);
                this.mTriggered = false;
                this.mCutscene.Play();
            }
            else if (this.mState == State.PAUSED_IN_END && !this.mHitActive)
            {
                this.mState = State.AFTER_GO;
                this.mTriggered = true;
                this.mCutscene.SetRunningTime(this.AfterGoTo);
                this.mTriggered = false;
                this.mCutscene.Play();
                this.mCutscene = null;

                this.JackpotButton.isEnabled = false;
            }
        }
    }

    public void FireEvent(object sender, GeneralEventArgs args)
    {
        if (this.mTriggered)
        {
            // avoid handle event cutscenes trigger IndendentUpdate
            return;
        }

        switch (args.EventName)
        {
            case "LoopStartPoint":
                this.JackpotButton.isEnabled = true;

                this.mHitActive = true;
                this.mActiveElapsed = 0f;
                this.mHitTimes = 0;
                this.mCutscene = args.Cutscene;
                // The loop point is the time this start event fires, so each replay jumps back to
                // the start marker.
                this.mLoopPoint = (sender as CinemaActorEvent).Firetime;

                // suspend the cutscene at here
                this.mCutscene.Pause();
                
                this.mState = State.PAUSED_IN_START;
                break;

            case "LoopEndPoint":
                // already hit it, jump back to loop point, else pause here
                if (this.mHitActive)
                {
                    // A press banked during the loop is spent here at once, so the loop repeats
                    // without pausing.
                    if (this.mHitTimes > 0)
                    {
                        this.mState = State.LOOPING;
                        this.mHitTimes--;

                        this.mTriggered = true;
                        this.mCutscene.SetRunningTime(this.mLoopPoint);
                        this.mTriggered = false;
                        this.mCutscene.Play();
                    }
                    else
                    {
                        this.mState = State.PAUSED_IN_END;
                        this.mCutscene.Pause();
                    }
                }
                else
                {
                    this.mState = State.AFTER_GO;
                    this.mTriggered = true;
                    this.mCutscene.SetRunningTime(this.AfterGoTo);
                    this.mTriggered = false;
                    this.mCutscene.Play();
                    this.mCutscene = null;

                    this.JackpotButton.isEnabled = false;
                }
                break;
        }
    }
    public void FireReverseEvent(object sender, GeneralEventArgs args)
    {
    }
}
