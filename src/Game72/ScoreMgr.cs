/*
 * Runs a win-line score sequence over several frames. runLineScore starts the digit count, the
 * particles and a coin sound, and Update then steps m_iCountingStep from 1 to 3 using the frame
 * counter Timer. Step 1 waits for at least 75 frames and a finished count; step 2 starts the digit
 * move and the particle flight; step 3 waits for the move, resets both and calls the finish
 * callback. init must run first, because it supplies SoundMgr.
 */
using Public;
using UnityEngine;

namespace Game72
{
  public class ScoreMgr : MonoBehaviour
  {
    public delegate void RunScoreAniFinish();

    [SerializeField]
    private CWinShowMgr WinShowMgr;

    [SerializeField]
    private GameRunScore GameRunScore;

    [SerializeField]
    private CParticleEffect ParticleEffect;

    private SoundMgr SoundMgr;

    private RunScoreAniFinish Callback;

    private bool isRunScore = false;
    /// <summary>
    /// Frames since the last step change; it is zeroed on each change.
    /// </summary>
    private int Timer = 0;

    private int m_iCountingStep = 0;

    public bool IsRunScore
    {
      get { return isRunScore; }
    }

    public void init(Transform GameControlTransform , SoundMgr SoundMgr)
    {
      WinShowMgr.Init(GameControlTransform);
      this.SoundMgr = SoundMgr;
      ParticleEffect.init(SoundMgr);
    }

    public void setScoreAniFinishCallBack(RunScoreAniFinish callback)
    {
      this.Callback = callback;
    }

    public void showWinScore(long Score , BigWinType type)
    {
      WinShowMgr.FadeIn(5, Score , type);
    }

    public void closeWinScore()
    {
      WinShowMgr.FadeOut(5);
    }

    public void closeRightNow()
    {
      WinShowMgr.SetVisible(false);
    }

    public void runLineScore(long Score)
    {
      GameRunScore.SetScore(Score);
      GameRunScore.StartShow();
      ParticleEffect.PlayParticle(Score);

      SoundMgr.PlaySound(SoundMgr.SoundType.COIN_COLLECT);
      isRunScore = true;
      m_iCountingStep = 1;
    }

    void Update()
    {
      if (!isRunScore) return;

      Timer++;
      if (m_iCountingStep == 1)
      {
        checkRunScoreFinishToNextStep();
      }
      else if (m_iCountingStep == 2)
      {
        checkMoveTargetToNextStep();
      }
      else if (m_iCountingStep == 3)
      {
        checkMoveFinishToEnd();
      }
    }

    private void checkRunScoreFinishToNextStep()
    {
      if (Timer >= 75)
      {
        if (GameRunScore.IsRunOver_Add())
        {
          GameRunScore.SetScoreMove();
          m_iCountingStep = 2;
          Timer = 0;
        }
      }
    }

    private void checkMoveTargetToNextStep()
    {
      // Timer is at least 1 here after the increment in Update, so this always fires on the first
      // frame of step 2.
      if (Timer >= 0)
      {
        SoundMgr.PlaySound(SoundMgr.SoundType.COIN_COUNT);
        ParticleEffect.MoveToTarget();
        m_iCountingStep = 3;
        Timer = 0;
      }
    }

    private void checkMoveFinishToEnd()
    {
      // The move takes 15 frames of GameRunScore, longer than this 10-frame minimum, so the move
      // flag decides when the sequence ends.
      if (Timer >= 10)
      {
        if (GameRunScore.IsRunOver_Move())
        {
          // All state is cleared before the callback, so the callback can start a new runLineScore
          // at once.
          resetScore();
          Timer = 0;
          m_iCountingStep = 0;
          isRunScore = false;
          if (Callback != null)
          {
            Callback();
          }
        }
      }
    }


    private void resetScore()
    {
      ParticleEffect.Reset();
      GameRunScore.Reset();
    }
  }
}
