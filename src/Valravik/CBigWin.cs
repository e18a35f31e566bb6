/*
 * Plays a big-win sequence: an intro animation, a looping stay animation while a CBigWinRunScore
 * counts up the win, then an outro. setScore must store the amount before the intro ends, because
 * onBigWinInEnd shows m_iWinScore half a second later. The score component's two callbacks, hooked
 * in Start, drive the rest: the end of the count-up waits one second and then moves the score, and
 * the end of the move resets it and plays the outro. Listeners receive index 4 when the intro ends
 * and again when the outro ends.
 */
using System.Collections;
using UnityEngine;

namespace Valravik
{
    public class CBigWin : MonoBehaviour
    {
        public delegate void FUNDEF_BigWin(int index);

        public event FUNDEF_BigWin m_funBigWinOver;
        public event FUNDEF_BigWin m_funBigWinInOver;

        public Animation m_Ani;

        public CBigWinRunScore m_Score;
        private int m_iWinScore;

        private void Start()
        {
            // Subscribing in Start means callbacks raised before this object's first frame are not
            // received.
            this.m_Score.m_fuRunOver_Add += new CBigWinRunScore.FUNDEF_CallBackOverMove(this.onAddOver);
            this.m_Score.m_funOverMove += new CBigWinRunScore.FUNDEF_CallBackOverMove(this.onMoveOver);
        }

        public void reSet()
        {
            this.m_Ani.Play("bigwin");
        }

        private void onBigWinInEnd()
        {
            this.m_Ani.Play("bigwin_stay");
            if (this.m_funBigWinInOver != null)
            {
                this.m_funBigWinInOver(4);
            }

            CoroutineMgr.GetInstance.StartCoroutine(this.PlayScore());
        }

        private IEnumerator PlayScore()
        {
            yield return new WaitForSeconds(0.5f);
            this.showScore(this.m_iWinScore, 4);
            yield break;
        }

        private void PlayBigWinOut()
        {
            this.m_Ani.Play("bigwin_end");
        }

        private void onBigWinOutEnd()
        {
            if (this.m_funBigWinOver != null)
            {
                this.m_funBigWinOver(4);
            }

        }

        private void onAddOver(int index)
        {
            this.m_Score.BigWinSound(false);
            CoroutineMgr.GetInstance.StartCoroutine(this.goMoveScore(index));
        }

        private IEnumerator goMoveScore(int index)
        {
            yield return new WaitForSeconds(1f);
            this.m_Score.SetScoreMove(index);
            yield return new WaitForSeconds(0.4f);
            yield break;
        }

        private void onMoveOver(int index)
        {
            this.m_Score.Reset();
            this.PlayBigWinOut();
        }

        public void setScore(int iScore)
        {
            this.m_iWinScore = iScore;
        }

        public void showScore(int iScore, int index = 1)
        {
            this.m_Score.SetScore(iScore, index);
            this.m_Score.StartShow();
        }

        /// <summary>
        /// The score animation only advances when the owner calls this each frame.
        /// </summary>
        public void tick()
        {
            this.m_Score.tick();
        }
    }
}
