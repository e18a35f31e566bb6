/*
 * Eases the barrel toward destinationDegree by covering a fifth of the remaining gap each frame,
 * snapping to the target once the step drops below 0.003. The current value is shown as the energy
 * bar fill and as a local Y offset of up to 226 units.
 */
using UnityEngine;

namespace Game16
{
/// <summary>
/// 炮身
/// </summary>
public class ForceMachinaBallru : MonoBehaviour
{
    public float destinationDegree;
    float currentDegree;
    float tracingEnergy;

    Vector3 fl = new Vector3(0, 0, 0);

    public UISprite energy;

    public SpriteLightEffect turnLight;
    
    public void Init()
    {
        turnLight.CrazyLight(10);
    }

    void Update()
    {
        if (currentDegree != destinationDegree)
        {
            // For example, moving from 0 to 1 gives steps of 0.2, 0.16, 0.128 and so on.
            tracingEnergy = (destinationDegree - currentDegree) / 5f;
            currentDegree += tracingEnergy;
            if (Mathf.Abs(tracingEnergy) < 0.003f)
                currentDegree = destinationDegree;
            else if (tc == 0)
                tc = 6;
            fixPosition();
        }

        if (tc > 0)
        {
            if (tc == 6 && currentDegree < 1)
                SoundManager.GetInstance.PlayOnce(EAudio.BCW_disin);

            tc--;
        }
    }

    int tc;

    void fixPosition()
    {
        energy.fillAmount = currentDegree;
        // A degree of 0.5 places the barrel 113 units up.
        fl.y = currentDegree * 226;
        transform.localPosition = fl;
    }

    public float GetForceMachinaDegree()
    {
        return currentDegree;
    }

    public void Reset()
    {
        tracingEnergy = 0;
        currentDegree = 0;
        destinationDegree = 0;
        fl = new Vector3(0, 0, 0);
        tc = 0;
    }
}
}
