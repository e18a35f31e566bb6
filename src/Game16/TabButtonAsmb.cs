/*
 * Keeps the left and right buttons exclusive: pressed first disables both and turns off their
 * lights. Code 0 or 1 then enables one side with its light and energy sequence, and sets the shot
 * side on BallControlCenter. Any other code leaves both off.
 */
using UnityEngine;

namespace Game16
{
	public class TabButtonAsmb : MonoBehaviour {
		public BallControlCenter ballControlCenter;
		
		public TabButton left;
		public TabButton right;
		 
		public LightEffect leftLight;
		public LightEffect rightLight;
		public LightEffect upLight;
		public LightEffect upLight2;
		
		public void pressed(int buttonCode){
			left.setDisabled();
			right.setDisabled();
			leftLight.turnOff();
			rightLight.turnOff();
			if(buttonCode == 0){
				leftLight.slowLightOn();
				left.setEnabled();
				ballControlCenter.setLeft();
                left.TabButtonEnergyLightIsPlay(true);
                right.TabButtonEnergyLightIsPlay(false);
			}else if(buttonCode == 1){
				rightLight.slowLightOn();
				right.setEnabled();
				ballControlCenter.setRight();
                right.TabButtonEnergyLightIsPlay(true);
                left.TabButtonEnergyLightIsPlay(false);
			}
		}
	}
}
