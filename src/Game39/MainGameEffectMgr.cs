/*
 * Forwards effect-finished notifications to the game: two methods clear Game39Main's forecast and
 * water playing flags, and one deactivates this object.
 */
using UnityEngine;

namespace Game39
{
    public class MainGameEffectMgr : MonoBehaviour
    {
        public void CheckForecastAniStop()
        {
            Game39Main.GetInstance.ForecastAni1IsPlay(false);
        }
        
        
        public void WaterAniStopFinished()
        {
            Game39Main.GetInstance.WaterAniIsPlay(false);
        }

        public void FxBlastFinished()
        {
            gameObject.SetActive(false);
        }
    }
}
