/*
 * One direction button: pressing it plays a sound and passes its buttonCode to TabButtonAsmb,
 * which switches this button on or off. When it is switched on, its three energy lights turn on
 * one per frame.
 */
using UnityEngine;

namespace Game16
{
	public class TabButton : MonoBehaviour {		
		public enum TabButtonState{LEFT, RIGHT}
		
		public TabButtonState tabButtonState;
		
		public TabButtonAsmb mother;
		
		public GameObject enablePic;
		
		public int buttonCode;
        
        public GameSamurai gameSamurai;

        public UISprite[] tabButtonEnergyLight = new UISprite[3]; //確定方向後 3個Light依序顯示
        public int animateType = 0;
        private int counter = 0;
        
		public void setEnabled(){
			enablePic.SetActive(true);
			this.enabled = true;
		}
		
		// Update is called once per frame
		void Update () {
            // Update runs only while the component is enabled, so setDisabled also pauses the
            // light sequence.
            if (animateType == 0)
				return;
            if (animateType == 1)
            {
                if (counter < 3)
                {
                    // Lights 0, 1 and 2 come on over three frames, and the fourth frame ends the
                    // mode.
                    tabButtonEnergyLight[counter].alpha = 1f;
                    counter++;
                }
                else
                {
                    animateType = 0;
                }
            }
		}
		
		public void setDisabled(){
			enablePic.SetActive(false);
            this.enabled = false;
		}


		public void buttonPressed(){
            AudioSource btn = SoundManager.GetInstance.PlayOnce(2);

            mother.pressed(buttonCode);
		}

        /// <summary>
        /// 依序顯示 tabButtonEnergyLight
        /// </summary>
        /// <param name="isPlay"></param>
        public void TabButtonEnergyLightIsPlay(bool isPlay)
        {
            if (isPlay) {
                animateType = 1;
                counter = 0;
            }
            else
            {
                // Turning off clears all lights but leaves animateType unchanged.
                for (int i = 0; i < tabButtonEnergyLight.Length; i++)
                {
                    tabButtonEnergyLight[i].alpha = 0f;
                }
            }
        }
	}
}
