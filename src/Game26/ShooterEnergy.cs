/*
 * Shows a 0-to-1 force as a gauge: the power sprite fills by that fraction and the pin turns from
 * 84 degrees at 0 to -84 at 1.
 */
using UnityEngine;

namespace Game26
{
    public class ShooterEnergy : MonoBehaviour
    {
        public UISprite power;
        public UIWidget pin;
        Vector3 tempVector = new Vector3(0.0f, 0.0f, 0.0f);

        public void movePosition(float percentage)
        {
            power.fillAmount = percentage;
            tempVector.z = (84-percentage * 168);
            pin.transform.localEulerAngles =tempVector;
        }

    }

}
