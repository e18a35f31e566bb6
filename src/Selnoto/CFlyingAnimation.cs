/*
 * Plays a bonus sequence as a chain of per-frame coroutines: the whole object drops in from y 800,
 * then the two side bodies slide down while the bonus sprite fades in, sparks flash, and after one
 * second the object flies out downward. The last step hides it, clears m_bPlay and raises
 * onEndFlying, so isRun reports true for the whole sequence. tick does no movement; it only
 * advances the three flame animations while playing. init must run before play, and reset hides
 * the object and parks it back at y 800.
 */
using System.Collections;
using UnityEngine;

namespace Selnoto
{
    public class CFlyingAnimation : DrawBase
    {
        public delegate void EventEndFlying();
        public CFlyingAnimation.EventEndFlying onEndFlying;

        public CGame37Main m_game37Main;

        private DrawBase bonusGame;

        private CFireAnimation bodyFire;

        private DrawBase rightBody;

        private CFireAnimation rightBodyFire;

        private DrawBase liftBody;

        private CFireAnimation liftBodyFire;

        /// <summary>
        /// Four spark sprites, two on each side body, animated together by startSpark.
        /// </summary>
        private DrawBase[] arySpark;
        private int m_iSprIdx;
        private int m_iTime;
        private bool m_bPlay;

        public void init(CGame37Main _mother)
        {
            m_game37Main = _mother;
            bonusGame = CRes._Res.createDraw<DrawBase>("bonusGame", CRes._Res.Atlas_4, "bonus_6", 94f, -56f, gameObject, depth + 1, UIWidget.Pivot.TopLeft);
            bodyFire = CRes._Res.createDraw<CFireAnimation>("bodyFire", null, string.Empty, 259f, 336f, gameObject, depth - 1, UIWidget.Pivot.TopLeft);
            bodyFire.init(1f);
            liftBody = CRes._Res.createDraw<DrawBase>("liftBody", CRes._Res.Atlas_4, "bonus_4", -138f, 108f, gameObject, depth - 1, UIWidget.Pivot.TopLeft);
            // The side flames and sparks are parented to their body objects, so they follow those
            // bodies as they slide.
            liftBodyFire = CRes._Res.createDraw<CFireAnimation>("bodyFire", null, string.Empty, 65f, 170f, liftBody.gameObject, liftBody.depth - 1, UIWidget.Pivot.TopLeft);
            liftBodyFire.init(0.6f);
            rightBody = CRes._Res.createDraw<DrawBase>("rightBody", CRes._Res.Atlas_4, "bonus_5", 530f, 108f, gameObject, depth - 1, UIWidget.Pivot.TopLeft);
            rightBodyFire = CRes._Res.createDraw<CFireAnimation>("bodyFire", null, string.Empty, 65f, 170f, rightBody.gameObject, rightBody.depth - 1, UIWidget.Pivot.TopLeft);
            rightBodyFire.init(0.6f);
            arySpark = new DrawBase[4];
            arySpark[0] = CRes._Res.createDraw<DrawBase>("rightBodySpark", CRes._Res.Atlas_4, "spark_1", 320f, 18f, rightBody.gameObject, rightBody.depth + 1, UIWidget.Pivot.TopLeft);
        // The right-side sparks are mirrored about Y to face the opposite way from the left ones.
        arySpark[0].rotationY = 180f;
            arySpark[1] = CRes._Res.createDraw<DrawBase>("rightBodySpark", CRes._Res.Atlas_4, "spark_1", 240f, 46f, rightBody.gameObject, rightBody.depth + 1, UIWidget.Pivot.TopLeft);
        arySpark[1].rotationY = 180f;
            arySpark[2] = CRes._Res.createDraw<DrawBase>("liftBodySpark", CRes._Res.Atlas_4, "spark_1", -80f, 18f, liftBody.gameObject, liftBody.depth + 1, UIWidget.Pivot.TopLeft);
            arySpark[3] = CRes._Res.createDraw<DrawBase>("liftBodySpark", CRes._Res.Atlas_4, "spark_1", 0f, 46f, liftBody.gameObject, liftBody.depth + 1, UIWidget.Pivot.TopLeft);
            reset();
        }

        public void reset()
        {
            m_bPlay = false;
            visible = false;
            y = 800f;
        }

        public void tick()
        {
            if (!m_bPlay)
            {
                return;
            }

            bodyFire.tick();
            liftBodyFire.tick();
            rightBodyFire.tick();
        }

        public void play()
        {
            m_bPlay = true;
            visible = true;
            Coroutine coroutine = StartCoroutine(startPlaneDisplay());
        }

        public bool isRun()
        {
            return m_bPlay;
        }

        private IEnumerator startPlaneDisplay()
        {
            bonusGame.visible = false;
            y = 800f;
            liftBody.y = 600f;
            rightBody.y = 600f;
            // Steps of 43 from 800 overshoot 150: after 16 frames y is 112, which is where the
            // fly-out later begins.
            while (y > 150f)
            {
                y -= 43f;
                yield return new WaitForEndOfFrame();
            }

            Coroutine coroutine = StartCoroutine(startSamllBodyDiskplay());
            Coroutine coroutine2 = StartCoroutine(startShowBonusGame());
            yield break;
        }

        private IEnumerator startShowBonusGame()
        {
            bonusGame.visible = true;
            bonusGame.alpha = 0f;
            // Alpha rises by 0.05 per frame, so the fade takes about 20 frames.
            while (bonusGame.alpha < 1f)
            {
                bonusGame.alpha += 0.05f;
                yield return new WaitForEndOfFrame();
            }

            yield break;
        }

        private IEnumerator startSamllBodyDiskplay()
        {
            // Side bodies start at 600 and fall 61 per frame; the ninth step would reach 51, so it
            // is clamped to the resting height 108.
            while (liftBody.y > 108f)
            {
                liftBody.y -= 61f;
                rightBody.y -= 61f;
                if (liftBody.y < 108f)
                {
                    liftBody.y = 108f;
                    rightBody.y = 108f;
                }

                yield return new WaitForEndOfFrame();
            }

            Coroutine coroutine = StartCoroutine(startSpark());
            // Sparks run in their own coroutine while this one waits a second before starting the
            // fly-out.
            yield return new WaitForSeconds(1f);
            Coroutine coroutine2 = StartCoroutine(startPlaneFlyOut());
            yield break;
        }

        private IEnumerator startSpark()
        {
            for (int i = 0; i < 4; i++)
            {
                arySpark[i].visible = true;
                arySpark[i].spriteName = "spark_1";
            }

            yield return new WaitForEndOfFrame();
            m_iSprIdx = 0;
            m_iTime = 0;
            while (m_iSprIdx < 8)
            {
                // The frame advances on odd counts only, so each spark image holds two frames and
                // spark_8 is reached after 16 frames, shown for one frame before all sparks are
                // hidden.
                if (m_iTime % 2 == 1)
                {
                    m_iSprIdx++;
                    for (int j = 0; j < 4; j++)
                    {
                        arySpark[j].spriteName = "spark_" + m_iSprIdx.ToString("0");
                    }
                }

                m_iTime++;
                yield return new WaitForEndOfFrame();
            }

            for (int k = 0; k < 4; k++)
            {
                arySpark[k].visible = false;
            }

            yield break;
        }

        private IEnumerator startPlaneFlyOut()
        {
            // From y 112 in steps of 25, it takes 29 frames to pass -600, ending at -613.
            while (y > -600f)
            {
                y -= 25f;
                yield return new WaitForEndOfFrame();
            }

            visible = false;
            m_bPlay = false;
            // The callback fires only after the object is hidden and m_bPlay is false, so a
            // listener sees isRun return false.
            if (onEndFlying != null)
            {
                onEndFlying();
            }

            yield break;
        }
    }
}
