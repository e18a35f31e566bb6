/*
 * Exposes a GameManager's hammer and button-lock actions as parameterless public methods, and each
 * forwards only when the GameManager field is set. Unity's overloaded null check treats a
 * destroyed manager as missing, so calls made after teardown do nothing.
 */
using UnityEngine;

namespace Evdevia
{
    public class GameManagerBridge : MonoBehaviour
    {
        public GameManager GameManager;

        public void AddHammer()
        {
            // Unity's implicit bool test is false for both null and destroyed objects, matching
            // the != null checks used further down.
            if (GameManager)
            {
                GameManager.AddHammer();
            }
        }

        public void SubHammer()
        {
            if (GameManager)
            {
                GameManager.SubHammer();
            }
        }

        public void PlayHammerEffectIfSmallerMaxValue()
        {
            if (GameManager)
            {
                GameManager.PlayHammerEffectIfSmallerMaxValue();
            }
        }

        public void PlayHammerEffectIfBiggerMinValue()
        {
            if (GameManager)
            {
                GameManager.PlayHammerEffectIfBiggerMinValue();
            }
        }

        public void PlayHammerEffect()
        {
            if (GameManager)
            {
                GameManager.PlayHammerEffect();
            }
        }

        public void StopHammerEffect()
        {
            if (GameManager)
            {
                GameManager.StopHammerEffect();
            }
        }

        public void LockButton()
        {
            if (GameManager != null)
            {
                GameManager.LockButton();
            }
        }

        public void UnlockButton()
        {
            if (GameManager != null)
            {
                GameManager.UnlockButton();
            }
        }
    }
}
