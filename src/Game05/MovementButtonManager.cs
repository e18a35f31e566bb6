/*
 * Coordinates the six movement buttons. Ani1Play grows the group and spreads the first movementNum
 * buttons out from the centre, each button reports back through Ani2Play, and once all have
 * reported the buttons are enabled. Ani3Play pulls them back in, starting from the pressed button.
 * movementNum, read from the bonus page, must be 6 or less, because the arrays and buttonPos hold
 * six entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game05
{
    public class MovementButtonManager : MonoBehaviour
    {
        /// <summary>
        /// Target positions for buttons 0 to 5, six points around the centre; the index matches the
        /// MovementN child found in Init.
        /// </summary>
        private List<Vector2> buttonPos = new List<Vector2>()
        {
            new Vector2( -188,  97),
            new Vector2( -188,  -68),
            new Vector2(    0,  -199),
            new Vector2(  188,  -68),
            new Vector2(  188,  97),
            new Vector2(    0,  202)
        };

        private UIWidget[] movementWidget = new UIWidget[6];
        private MovementButtonObj[] movementObj = new MovementButtonObj[6];

        public float alphaDuration = 20f;

        private float sizeTime, sizeClamp;

        private bool isAnimationPlay;

        private int currentAniState, buttonSpreadOutDone, triggerButtonIndex;

        public void Init()
        {
            for (int i = 0; i < 6; i++)
            {
                movementWidget[i] = gameObject.transform.Find(string.Format("Movement{0}", i)).GetComponent<UIWidget>();
                movementObj[i] = movementWidget[i].GetComponent<MovementButtonObj>();
                movementObj[i].Init(this, movementWidget[i].gameObject);
            }
        }
        private void Update()
        {
            if (isAnimationPlay)
            {
                switch (currentAniState)
                {
                    case 0:
                        break;
                    case 1:
                        // State 1 scales the group from 0 to 1 over 20 frames and state 2 from 1
                        // to 0 over 45 frames; both count frames, not seconds.
                        sizeTime++;
                        sizeClamp = Mathf.Clamp01(sizeTime / 20f);
                        gameObject.transform.localScale = new Vector3(Mathf.SmoothStep(0f, 1f, sizeClamp), Mathf.SmoothStep(0f, 1f, sizeClamp), 1f);
                        break;
                    case 2:
                        sizeTime++;
                        sizeClamp = Mathf.Clamp01(sizeTime / 45f);
                        gameObject.transform.localScale = new Vector3(Mathf.SmoothStep(1f, 0f, sizeClamp), Mathf.SmoothStep(1f, 0f, sizeClamp), 1f);
                        break;
                }
            }
        }

        public void Ani1Play()
        {
            sizeTime = 0f;
            sizeClamp = 0f;
            isAnimationPlay = true;
            currentAniState = 1;
            // The coroutine runs on the CoroutineMgr instance, not on this component, so disabling
            // this object does not stop it.
            Coroutine spreadOut = CoroutineMgr.GetInstance.StartCoroutine(MovementButtonSpreadOut());
        }

        public void Ani2Play()
        {
            buttonSpreadOutDone++;
            // The group counts finished buttons; the buttons light up only when every used button
            // has reported, and Reset must clear the count before a new spread.
            if (buttonSpreadOutDone == Game05Root.GetInstance.game05BonusPage.movementNum)
            {
                // Going idle here freezes the group scale wherever state 1 has reached.
                currentAniState = 0;
                isAnimationPlay = false;
                ButtonLight();
            }
        }

        public void Ani3Play(int buttonIndex)
        {
            triggerButtonIndex = buttonIndex;
            CoroutineMgr.GetInstance.StartCoroutine(MovementButtonConcentrate());
        }

        public void Reset()
        {
            currentAniState = 0;
            isAnimationPlay = false;
            sizeTime = 0f;
            sizeClamp = 0f;
            buttonSpreadOutDone = 0;
        }

        public IEnumerator MovementButtonSpreadOut()
        {
            // Launches the highest index first, one button every 0.05 s with a wait before each:
            // for movementNum 4, buttons 3, 2, 1 and 0 start at 0.05, 0.10, 0.15 and 0.20 s.
            for (int i = Game05Root.GetInstance.game05BonusPage.movementNum - 1; i >= 0; i--)
            {
                yield return new WaitForSeconds(0.05f);
                movementObj[i].Ani1Play(buttonPos[i]);
            }
        }

        public IEnumerator MovementButtonConcentrate()
        {
            // triggerButtonIndex is one-based. The pressed button starts on the next frame, the
            // later ones follow every 0.053 s, and the loop below wraps round to the earlier ones.
            // For movementNum 5 and index 3 the order is 2, 3, 4, 0, 1.
            for (int i = triggerButtonIndex - 1; i < Game05Root.GetInstance.game05BonusPage.movementNum; i++)
            {
                if (i != triggerButtonIndex - 1)
                {
                    yield return new WaitForSeconds(0.053f);
                }
                else
                {
                    yield return null;
                }
                movementObj[i].Ani2Play(buttonPos[i]);
            }
            for (int i = 0; i < triggerButtonIndex - 1; i++)
            {
                yield return new WaitForSeconds(0.053f);
                movementObj[i].Ani2Play(buttonPos[i]);
            }
        }

        private void ButtonLight()
        {
            for (int i = Game05Root.GetInstance.game05BonusPage.movementNum - 1; i >= 0; i--)
            {
                movementObj[i].SetButtonEnabled(true);
            }
        }

        /// <summary>
        /// Like ButtonLight, this touches only the first movementNum buttons.
        /// </summary>
        public void SetButtonEnabled(bool isEnabled)
        {
            for (int i = 0; i < Game05Root.GetInstance.game05BonusPage.movementNum; i++)
            {
                movementObj[i].SetButtonEnabled(isEnabled);
            }
        }
    }
}
