/*
 * Shows five lamp sprites: one for the first level and two each for the second and third, each set
 * by an on or off sprite name. setLightByBet maps a bet of 0 to 3 onto the lamps, and Awake caches
 * the children and then turns all lamps off. startFlashLight stores the current sprite names and
 * stopAllAnimate writes them back, so a save must come before a restore.
 */
using UnityEngine;


namespace Game24
{
    public class Game24NumberMachine : MonoBehaviour
    {

        UISprite n11;
        UISprite n21;
        UISprite n22;
        UISprite n31;
        UISprite n32;

        /// <summary>
        /// Sprite names captured by startFlashLight, for stopAllAnimate to put back.
        /// </summary>
        string saved1 = string.Empty;
        string saved21 = string.Empty;
        string saved22 = string.Empty;
        string saved31 = string.Empty;
        string saved32 = string.Empty;

        static string picName;

        void Awake()
        {
            this.n11 = this.gameObject.transform.Find("Light00").GetComponent<UISprite>();
            this.n21 = this.gameObject.transform.Find("Light10").GetComponent<UISprite>();
            this.n22 = this.gameObject.transform.Find("Light11").GetComponent<UISprite>();
            this.n31 = this.gameObject.transform.Find("Light20").GetComponent<UISprite>();
            this.n32 = this.gameObject.transform.Find("Light21").GetComponent<UISprite>();
            this.Reset();
        }

        public void setLightByBet(long bet)
        {
            // Each bet level adds whole lamp groups: 1 lights the first lamp, 2 adds both
            // second-level lamps, and 3 lights all five. Any other value, including negative
            // values or values above 3, leaves the lamps unchanged.
            if (bet == 0)
                this.setLight(false, false, false, false, false);
            else if (bet == 1)
                this.setLight(true, false, false, false, false);
            else if (bet == 2)
                this.setLight(true, true, true, false, false);
            else if (bet == 3)
                this.setLight(true, true, true, true, true);
        }


        public void setLight(bool light1, bool light21, bool light22, bool light31, bool light32)
        {
            // Each name ends in _1 when the lamp is lit and _0 when it is dark.
            this.n11.spriteName = light1 ? "NumLight1_1" : "NumLight1_0";
            this.n21.spriteName = light21 ? "NumLightT2_1" : "NumLightT2_0";
            this.n22.spriteName = light22 ? "NumLightB2_1" : "NumLightB2_0";
            this.n31.spriteName = light31 ? "NumLightT3_1" : "NumLightT3_0";
            this.n32.spriteName = light32 ? "NumLightB3_1" : "NumLightB3_0";
        }



        public void startFlashLight(bool light1, bool light21, bool light22, bool light31, bool light32)
        {
            // Captures the names so that a later stopAllAnimate can restore exactly this display.
            this.saved1 = this.n11.spriteName;
            this.saved21 = this.n21.spriteName;
            this.saved22 = this.n22.spriteName;
            this.saved31 = this.n31.spriteName;
            this.saved32 = this.n32.spriteName;
        }

        public void stopAllAnimate()
        {
            this.n11.spriteName = this.saved1;
            this.n21.spriteName = this.saved21;
            this.n22.spriteName = this.saved22;
            this.n31.spriteName = this.saved31;
            this.n32.spriteName = this.saved32;
        }

        public void Reset()
        {
            // Reset reuses the bet-0 mapping, which darkens all five lamps.
            setLightByBet(0);
        }

        public void setLine(bool line0, bool line1, bool line2, bool line3, bool line4)
        {
            startFlashLight(line1, line0, line2, line3, line4);
        }
    }


}
