/*
 * Counts won balls up on screen: SetScore lights the win, records the start and target counts and
 * starts RunScore as a coroutine. RunScore adds balls in steps of 10 every 0.03 seconds and
 * updates the panel score as balls times the current rate. CheckRunScore reports when the count
 * has reached the target.
 */
using UnityEngine;
using System.Collections;

namespace Game16
{
	public class ScoreManager : MonoBehaviour
    {

        private GameM gameM;
        private float fWaitTime = 0.03f;
        private int currentBall = 0;
        private int targetBall = 0;
        private int addBall = 0;
        private bool isRunScoreSuccess = false;
        public BonusMachina bonusMachina;
        int scoreStep;
        // Use this for initialization
        void Start()
        {
			// Expects GameM on the same GameObject.
			gameM = this.gameObject.GetComponent<GameM>();      
        }

        public void SetScore(int balls)
        {
            gameM.samurai.lightScenario.SingleLineWin();
            currentBall = gameM.samurai.GetBallNum();
            addBall = balls;
            targetBall = currentBall + addBall;
            isRunScoreSuccess = false;
            PlayBonusScoreAni();
        }

        public void PlayBonusScoreAni()
        {
            scoreStep = 10;
            Coroutine coRun = CoroutineMgr.GetInstance.StartCoroutine(RunScore());
        }

        /// <summary>
        /// Example: 100 balls plus 25 goes to 110, then 120, then 125, because a full step would
        /// pass the target; the last step sets the ball count directly.
        /// </summary>
        public IEnumerator RunScore()
        {
            while (addBall > 0)
            {
                if (currentBall >= targetBall)
                {
                    currentBall = targetBall;
					gameM.controlPanel.scoreValue = currentBall * gameM.GetCurrentRentetiaMoney();
                }
                else
                {
                    if (currentBall + scoreStep <= targetBall)
                    {
                        currentBall = currentBall + scoreStep;
                        addBall -= scoreStep;
						gameM.samurai.AddBallNum(scoreStep);
                    }
                    else
                    {
                        currentBall = targetBall;
                        addBall = 0;
                        gameM.samurai.SetBallNum(targetBall);
                    }
					gameM.controlPanel.scoreValue = currentBall * gameM.GetCurrentRentetiaMoney();
                }
                yield return new WaitForSeconds(fWaitTime);
            }
            // A call with balls of 0 or less skips the loop and reports success at once.
            if (addBall <= 0)
            {
                isRunScoreSuccess = true;
            }
        }

        public bool CheckRunScore()
        {
            return isRunScoreSuccess;
        }

    }
}
