/*
 * Maps game phases onto light presets. Each public method forwards to EnvirmentLightControl and to
 * the circle light reached through the GameSamurai component, which Awake fetches from the same
 * GameObject. Two flags make the Quiet and Bet presets run once per phase. BetState clears
 * isFirstBet and rearms isFirstQuietState. QuietState clears isFirstQuietState and rearms
 * isFirstBet through Reset. Alternating calls therefore replay each preset once, and repeated
 * calls in the same phase do nothing.
 */
using UnityEngine;

namespace Game16 {
	public class EnvirmentLightScenario : MonoBehaviour  {
		 
		 
		
		private GameSamurai samurai;
		 
		public EnvirmentLightControl envirmentLightControl;
		
		private bool isFirstBet = true;
		 
		private bool isFirstQuietState = true;
		 
		void Awake (){
			 
			// Most methods here go through samurai, so a GameSamurai component must sit on this
			// GameObject.
			samurai = this.gameObject.GetComponent<GameSamurai>();
		}
		
		 
		public void QuietState ()
		{
			 
			if (isFirstQuietState) {
				
				 
				// Rearming isFirstBet here lets the next BetState run its preset again.
				Reset();
				
				 
				samurai.barMachina.bonusMachina.cercleLight.disableNormal();
				
				 
				envirmentLightControl.WhiteHornLightQuiet();
				 
				envirmentLightControl.PipeLightQuiet();
				
				envirmentLightControl.EyeLightQuiet(true);
				 
				envirmentLightControl.SlotFrameGreenLightQuiet(true);
				 
				isFirstQuietState=false;
			}
		}
		
		
		public void IsFirstQuietStateReset () 
		{
			 
			isFirstQuietState=true;
			 
		}
		
		 
		public void BetState (GameM.BetType currentBetType, bool isRedEyePlay)
		{
			 
			if (isFirstBet) {
				
				 
				samurai.barMachina.bonusMachina.cercleLight.AllkeepLight();
				 
				envirmentLightControl.WhiteHornLightBet();
				
				 
				envirmentLightControl.PipeLightBet();
				 
				envirmentLightControl.EyeLightBet();
				
				 
				// The red-eye effect is added only when the caller asks for it, and only on the
				// first BetState of a bet phase.
				if( isRedEyePlay )
				{
					 
					samurai.mother.samuriaEffect.SingleRedEyeLightBet();
				}
				
				 
				envirmentLightControl.SlotFrameGreenLightBet();
				
				 
				isFirstBet = false;
				
				 
				// Rearms the quiet preset so it plays once when the game next returns to the quiet
				// phase.
				isFirstQuietState = true;
			}
		}
		
		 
		public void ResetFirstBet ()
		{
			 
			isFirstBet=true;

			 
			// If isFirstQuietState is already false this call changes no lights, but the bet flag
			// is rearmed either way.
			QuietState();
		}
		
		 
		public void Playing ()
		{
			 
			// Playing has no once-per-phase guard, so every call reapplies all of its presets.
			samurai.mother.samuriaEffect.SamuriaAnimatorIsActive(true);
			 
			samurai.barMachina.bonusMachina.cercleLight.turnOff();
			 
			samurai.barMachina.bonusMachina.cercleLight.enableNormal(false);
			
			envirmentLightControl.WhiteHornLightPlaying();
			 
			envirmentLightControl.PipeLightPlaying();
			 
			envirmentLightControl.HornLightPlaying(true);
			
			envirmentLightControl.EyeLightPlaying();
			
			 
			envirmentLightControl.SlotFrameGreenLightPlaying();
			
			 
		}

		 
		public void NoWin()
		{
			 
			samurai.barMachina.bonusMachina.cercleLight.enableNormal(true);
			 
			envirmentLightControl.EyeLightSlot();
		}

		 
		public void SingleLineWin()
		{
			 
			samurai.barMachina.bonusMachina.cercleLight.cercleLight();
			
			envirmentLightControl.WhiteHornLightSlot();
			
			 
			envirmentLightControl.EyeLightSlot();
		}
 
		public void PrevisionBonus()
		{
			 
			samurai.barMachina.bonusMachina.cercleLight.Prevision();
			
			envirmentLightControl.WhiteHornLightSlot();
			
			 
			envirmentLightControl.EyeLightSlot();
		}
		
		 
		public void BigBonus (bool isPlay)
		{
			 
			if (isPlay) {
				 
			 
				samurai.BackFireLPlay(true);
			} else {
				 
				 
				samurai.BackFireLPlay(false);
			}
		}
		
		 
		public void SlotTimesNoEnd (bool isEnd)
		{
			 
			// isEnd is inverted, so the middle blue light stays lit while slot times remain and is
			// turned off when they end.
			envirmentLightControl.blueLightMIsPlay(!isEnd);
		} 
		
		 
		public void Reset (){
			isFirstBet = true;
		}
		
		private enum ScenarioState
		{
			 
			Quiet,
			Bet,
			 
			Playing,
			NoWin,
			 
			SingleLineWin,
			 
			PrevisionBonus
		}
	}
}
