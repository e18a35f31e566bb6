/*
 * Minimal score view that only logs each call and, in ShowScore, calls the win-score callback and
 * then the end callback at once, with no animation or delay.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class SampleScoreView : ShowScoreView
    {
        public override void Init()
        {
            TestDebug.Log("SampleScoreView Init");
        }

        public override void ResetView()
        {
            TestDebug.Log("SampleScoreView ResetView");
        }

        public override void ShowScore(int iScore, System.Action _onUpdateWinScore, System.Action _onPlayEnd)
        {
            TestDebug.Log("SampleScoreView ShowScore: " + iScore);
            if (_onUpdateWinScore != null)
            {
                _onUpdateWinScore();
            }
            if (_onPlayEnd != null)
            {
                _onPlayEnd();
            }
        }
    }
}
