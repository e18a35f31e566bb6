/*
 * Animates one movement button. Ani1Play fades it in while sliding it from a fixed centre point to
 * its ring position, and Ani2Play fades and shrinks it while sliding it back. Update runs the
 * active phase each frame. The end of the spread-out phase is reported to the owning
 * MovementButtonManager; the end of the return phase is not. Init must run before either play.
 */
using UnityEngine;

namespace Game05
{
    public class MovementButtonObj : MonoBehaviour
    {
        private float alphaDuration = 15f;
        private float alphaTime, alphaClamp;

        private UIWidget movementWidget;
        private GameObject obj;
        private UISprite buttonBG;
        public UIButton btnMovement;

        private MovementButtonManager mother;

        private bool isAnimationPlay;

        private float time, moveSpeed = 20f;
        private int currentAniState;

        private Vector2 targetPos = Vector2.zero;
        /// <summary>
        /// Fixed start of the spread and end of the return, in local coordinates.
        /// </summary>
        private Vector2 centrePos = new Vector2(0, 22.5f);

        public void Init(MovementButtonManager movementButtonObj, GameObject movementObj)
        {
            mother = movementButtonObj;
            obj = movementObj;
            buttonBG = obj.transform.Find("ButtonBG").GetComponent<UISprite>();
            movementWidget = gameObject.GetComponent<UIWidget>();
        }

        private void Update()
        {
            if (isAnimationPlay == true)
            {
                switch (currentAniState)
                {
                    case 0:
                        time = 0;
                        break;

                    case 1:
                        alphaTime++;
                        alphaClamp = Mathf.Clamp01(alphaTime / alphaDuration);
                        time++;
                        movementWidget.alpha = Mathf.SmoothStep(0f, 1f, alphaClamp);
                        // The end checks run only on frames after the button is in place; then
                        // alpha must be exactly 1, reached at 15 frames, and scale must be 1, as
                        // set by Ani1Play.
                        if (gameObject.transform.localPosition.x != targetPos.x || gameObject.transform.localPosition.y != targetPos.y)
                        {
                            // MoveTowards always measures from the centre, with a limit that grows
                            // by 20 units per frame, so the button lands exactly on the target
                            // without overshoot. A target at (-188, 97), about 202 units away, is
                            // reached on frame 11.
                            Vector2 newPos = Vector2.MoveTowards(centrePos, targetPos, time * moveSpeed);
                            gameObject.transform.localPosition = newPos;
                        }
                        else if (movementWidget.alpha == 1f)
                        {
                            if (gameObject.transform.localScale.x == 1f)
                            {
                                if (gameObject.transform.localScale.y == 1f)
                                {
                                    Ani1Stop();
                                }
                            }
                        }
                        break;

                    case 2:
                        alphaTime++;
                        // Fade and shrink take 5 frames while the button slides back at 40 units
                        // per frame, measured from targetPos.
                        alphaClamp = Mathf.Clamp01(alphaTime / 5f);
                        time++;
                        movementWidget.alpha = Mathf.SmoothStep(1, 0, alphaClamp);
                        movementWidget.gameObject.transform.localScale = new Vector2(Mathf.SmoothStep(1, 0, alphaClamp), Mathf.SmoothStep(1, 0, alphaClamp));
                        if (gameObject.transform.localPosition.x != centrePos.x || gameObject.transform.localPosition.y != centrePos.y)
                        {
                            Vector2 newPos = Vector2.MoveTowards(targetPos, centrePos, time * 40f);
                            gameObject.transform.localPosition = newPos;
                        }
                        else if (movementWidget.alpha == 0f)
                        {
                            if (gameObject.transform.localScale.x == 0f)
                            {
                                if (gameObject.transform.localScale.y == 0f)
                                {
                                    Ani2Stop();
                                }
                            }
                        }
                        break;
                }
            }
        }

        public void Ani1Play(Vector2 vec)
        {
            movementWidget.gameObject.transform.localScale = new Vector3(1, 1, 1);
            alphaTime = 0f;
            alphaClamp = 0f;
            time = 0;
            targetPos = vec;
            isAnimationPlay = true;
            currentAniState = 1;
        }

        public void Ani1Stop()
        {
            currentAniState = 0;
            isAnimationPlay = false;
            // Reports this button's arrival so the manager can count finished buttons.
            mother.Ani2Play();
        }

        /// <summary>
        /// vec becomes the start of the return slide, so passing the same point given to Ani1Play
        /// keeps the button from jumping.
        /// </summary>
        public void Ani2Play(Vector2 vec)
        {
            isAnimationPlay = true;
            currentAniState = 2;
            alphaTime = 0f;
            alphaClamp = 0f;
            time = 0;
            targetPos = vec;
        }

        private void Ani2Stop()
        {
            currentAniState = 0;
            isAnimationPlay = false;
        }

        public void SetSize(int x, int y)
        {
            buttonBG.transform.localScale = Vector3.zero;
            btnMovement.transform.localScale = Vector3.zero;
        }

        /// <summary>
        /// btnMovement is not set in Init, so it must already be assigned before this method or
        /// SetSize runs.
        /// </summary>
        public void SetButtonEnabled(bool isEnabled)
        {
            btnMovement.isEnabled = isEnabled;
        }
    }
}
