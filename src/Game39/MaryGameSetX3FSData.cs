/*
 * Runs the board walk for a chain of missions. SetMaryGameData loads a mission result and picks
 * its landing event, then MaryGameStart computes the step count and launches the RunMary
 * coroutine. RunMary spins the number slot, walks the first walker that many cells through
 * path-animator triggers, and then makes a landing pass for each active walker. Each pass awards
 * free spins, score or energy changes and shows the event message. The coroutine then either loads
 * the next mission and restarts itself or plays game over. The animation-event methods clear the
 * wait flags that the coroutine polls, and energy is kept in the range 0 to 5 throughout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Game39
{
	public partial class MaryGame : MonoBehaviour {

		/// <summary>
		/// Energy runs from 0 to 5, and the displayed sprite name is the prefix plus the value, for
		/// example "blood3".
		/// </summary>
		private int energyTotal = 5;
		private string energySpriteName = "blood";

		/// <summary>
		/// This is a snapshot of layer 0 of the first walker's path animator. RunMary polls it to
		/// detect arrival at the result cell.
		/// </summary>
		private AnimatorStateInfo peterPathAniState = new AnimatorStateInfo();

		/// <summary>
		/// A value of -1 means no earlier round in the current chain. When RunMary chains a round
		/// it stores the previous result here, and it sets the value back to -1 at game over.
		/// </summary>
		private int peterBeforePos = -1;
		/// <summary>
		/// Holds the cell where the waiting princess stands, or -1 when there is none. The Icon9_1
		/// event sets it, and a rescue on cell 1 or 8 clears it.
		/// </summary>
		private int princessIndex = -1;

		/// <summary>
		/// These positions are saved when a trail is hidden, so that showing the trail again puts
		/// it back where it was.
		/// </summary>
		private Vector3 peterTrailPos = new Vector3(0f, 0f, 0f);
		private Vector3 geniusTrailPos = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// 設定類別
		/// </summary>
		public void Init()
		{				
			for(int iconID = 0; iconID < bonusIconAni.Length; iconID++)
			{
				bonusIconAni[iconID].Init();
			}
			
			msg.Init();
			// The fade controller sits on the slot's parent. RunMary uses it, so Init must run
			// before MaryGameStart.
			numSlotAlphaAni = maryGameSlot.transform.parent.GetComponent<ObjAlphaManager>();
			
			// Matches the starting energy of 5.
			energySprite.spriteName = energySpriteName + "5";
		}
		
		/// <summary>
		/// Hides the trail by moving it to y -2000 instead of deactivating it, and saves its
		/// position first. Showing the trail restores the position saved by the last hide, which is
		/// the origin if it was never hidden.
		/// </summary>
		public void PeterTrailTrailIsActive(bool isActive)
		{
			if(isActive)
			{
				peterTrail.transform.localPosition = peterTrailPos;
			}
			else
			{
				peterTrailPos = peterTrail.transform.localPosition;
				peterTrail.transform.localPosition = new Vector3(peterTrailPos.x, -2000f, peterTrailPos.z);
			}
		}
		
		public void GeniusTrailIsActive(bool isActive)
		{
			if(isActive)
			{
				geniusTrail.transform.localPosition = geniusTrailPos;
			}
			else
			{
				geniusTrailPos = geniusTrail.transform.localPosition;
				geniusTrail.transform.localPosition = new Vector3(geniusTrailPos.x, -2000f, geniusTrailPos.z);
			}
		}
		
		/// <summary>
		/// 小瑪利遊戲每偵執行訂是否執行座標
		/// </summary>
		public void MaryGameUpdate()
		{
			// Must be called every frame during the walk. Besides MaryGameStart, this is the only
			// place that refreshes peterPathAniState, so without it the arrival wait in RunMary
			// would never see the animator reach the target state.
			if(isCheckPath)
			{
				if(currentMaryGameMode == MaryGameMode.Peter)
				{
					peterPathAniState = peterPathAni.GetCurrentAnimatorStateInfo(0);
				}
			}
		}

		/// <summary>
		/// 設定小瑪利數值
		/// </summary>
		public void SetMaryGameData(MaryGameMission maryGameMission)
		{
			// The first round of a chain loads the icon values fresh. Chained rounds keep the
			// current values unless the walk wraps.
			if(peterBeforePos == -1)
			{
				roundIconNum = Game39Main.GetInstance.GetRoundIconNumData();
			}
			
			maryResult = maryGameMission.maryResult;
			addEnergy = maryGameMission.addEnergy;
			
			for(int roundIconIndex = 0; roundIconIndex < bonusIconAni.Length; roundIconIndex++)
			{
				bonusIconAni[roundIconIndex].SetRate(roundIconNum[roundIconIndex]);
			}
			
			// The default is no event. The result checks below override it.
			currentIconEventMode = IconEventMode.Non;

			// A previous cell beyond the new result means the walk passes cell 0. For example,
			// coming from cell 10 to result 4 wraps around, so the icon values reload for a new
			// lap. No reload happens on the first round, when peterBeforePos is -1. A result of
			// exactly 0 also selects the Icon0 event.
			if(maryResult != 0 && peterBeforePos > maryResult)
			{
				nextRoundIconNum = Game39Main.GetInstance.GetRoundIconNumData();
				for(int roundIconIndex = 0; roundIconIndex < nextRoundIconNum.Length; roundIconIndex++)
				{
					roundIconNum[roundIconIndex] = nextRoundIconNum[roundIconIndex];
					bonusIconAni[roundIconIndex].SetRate(nextRoundIconNum[roundIconIndex]);
					nextRoundIconNum[roundIconIndex] = 0;
				}
			}
			else if(maryResult == 0 && peterBeforePos > maryResult)
			{
				nextRoundIconNum = Game39Main.GetInstance.GetRoundIconNumData();
				currentIconEventMode = IconEventMode.Icon0;
				for(int roundIconIndex = 0; roundIconIndex < nextRoundIconNum.Length; roundIconIndex++)
				{
					roundIconNum[roundIconIndex] = nextRoundIconNum[roundIconIndex];
					bonusIconAni[roundIconIndex].SetRate(nextRoundIconNum[roundIconIndex]);
					nextRoundIconNum[roundIconIndex] = 0;
				}
			}

			// Cells 1 and 8 work the same way. With no princess, they only show a message. With a
			// princess standing on that cell and energy of at least 2 before the spin cost, they
			// fetch a free-spin count for the rescue. For example, energy 2 passes, since 2-1 is 1
			// and 1 is greater than 0. Energy 1 fails, and the mode stays Non.
			if(maryResult == 1 && !isPrincess)
			{
				currentIconEventMode = IconEventMode.Icon1_0;
			}
			else if(maryResult == 1 && isPrincess && maryResult == princessIndex && (energyTotal - 1) > 0)
			{
				addFS = Game39Main.GetInstance.GetFSValue();
				currentIconEventMode = IconEventMode.Icon1_1;
			}
			
			if(maryResult == 3)
			{
				currentIconEventMode = IconEventMode.Icon3;
			}			
			
			if(maryResult == 7)
			{
				currentIconEventMode = IconEventMode.Icon7;
			}			
			
			if(maryResult == 8 && !isPrincess)
			{
				currentIconEventMode = IconEventMode.Icon8_0;
			}
			else if(maryResult == 8 && isPrincess && maryResult == princessIndex && (energyTotal - 1) > 0)
			{
				addFS = Game39Main.GetInstance.GetFSValue();
				currentIconEventMode = IconEventMode.Icon8_1;
			}			
			
			// Cell 9 does the reverse: it spawns a princess when none exists (Icon9_1) and only
			// shows a message when one already does (Icon9_0).
			if(maryResult == 9 && !isPrincess)
			{
				currentIconEventMode = IconEventMode.Icon9_1;
			}
			else if(maryResult == 9 && isPrincess)
			{
				currentIconEventMode = IconEventMode.Icon9_0;
			}			
				
			// For cell 12, an energy gain of 0 only shows a message, and a positive gain also adds
			// the energy.
			if(maryResult == 12 && addEnergy == 0)
			{
				currentIconEventMode = IconEventMode.Icon12_0;
			}
			else if(maryResult == 12 && addEnergy > 0)
			{
				currentIconEventMode = IconEventMode.Icon12_1;
			}
		}
		
		/// <summary>
		/// Refills energy to 5 and shows the gauge.
		/// </summary>
		public void PeterBloodAniPlay()
		{
			peterBloodAni.gameObject.SetActive(true);
			SetEnergyTotal(5);
			
			peterBloodAni.enabled = true;
			peterBloodAni.Play("peter_blood_normal");
		}

		/// <summary>
		/// 小瑪利遊戲開始
		/// </summary>
		public void MaryGameStart()
		{
			// The step count must be ready before RunMary spins the slot with it.
			CheckSlotStep();
			peterPathAni.gameObject.SetActive(true);
			peterAni.gameObject.SetActive(true);
			peterAni.Play("peter_outpoint");
			// Set before the coroutine starts, so RunMary's first loop waits until
			// PeterOutFinished clears it at the end of the walk-out animation.
			isPeterOut = true;
			currentMaryGameMode = MaryGameMode.Peter;
			
			peterPathAni.Play("PdpMove_Base");
			peterPathAniState = peterPathAni.GetCurrentAnimatorStateInfo(0);
			
			CoroutineMgr.GetInstance.StartCoroutine(RunMary());
		}

		/// <summary>
		/// 檢查三步
		/// </summary>
		public void CheckSlotStep()
		{
			// Gives the forward distance around the 14-cell ring, always between 1 and 14. From
			// cell 2 to result 5 it is 3. From cell 10 to result 4 it is 14-10+4 = 8. When the
			// current cell equals the result, it is 14, a full lap.
			if(maryResult > peterCurrentPos)
			{
				step = maryResult - peterCurrentPos;
			}
			else
			{
				step = 14 - peterCurrentPos + maryResult;
			}
		}
		
		/// <summary>
		/// Returns the cell one behind the result, wrapping around the ring. For example, result 5
		/// gives 4, and result 0 gives 13. The second walker trails one cell behind the first.
		/// </summary>
		public int SetGeniusStopIndex(int maryResultValue)
		{
			int returnValue = 0;
			
			if(maryResultValue != 0)
			{
				returnValue = maryResultValue - 1;
			}
			else
			{
				returnValue = 13;
			}
		
			return returnValue;
		}
		
		/// <summary>
		/// 小瑪利遊戲主程式
		/// </summary>
		IEnumerator RunMary()
		{	
			int iconIndex = 0;	
			long scoreValue = 0;
			
			// Waits for the walk-out animation event before showing the number slot.
			while(isPeterOut)
			{
				yield return new WaitForSeconds(0.01f);
			}	
			
			yield return new WaitForSeconds(0.2f);
			numSlotAlphaAni.FadeInPlay();
			// Both this wait and the one after the fade-out poll GetFadeInIsPlay.
			while(!numSlotAlphaAni.GetFadeInIsPlay())
			{
				yield return new WaitForSeconds(0.01f);
			}
			
			SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(44), 5);//set
			// The slot spins through step positions, is told to stop after 0.5 s, and is then
			// polled until it stops.
			maryGameSlot.Spin(step);
			yield return new WaitForSeconds(0.5f);
			maryGameSlot.Stop();

			while(!maryGameSlot.CheckSlotStop())
			{
				yield return new WaitForSeconds(0.01f);
			}
			
			yield return new WaitForSeconds(0.2f);
			numSlotAlphaAni.FadeOutPlay();
			while(!numSlotAlphaAni.GetFadeInIsPlay())
			{
				yield return new WaitForSeconds(0.01f);
			}
			
			// Each slot run costs one energy.
			AddEnergyTotal(-1);
			
			// The first move happens before the loop so the path animator is enabled with its
			// first trigger set. The loop then sets every remaining trigger in the same frame,
			// which relies on each trigger staying set until a transition consumes it. For
			// example, with step 3 from cell 2: this line moves to cell 3 (step 2), then the loop
			// moves to 4 (step 1) and 5 (step 0).
			SetPeterNextPos();
			step--;
			
			peterPathAni.enabled = true;
			isCheckPath = true;
			peterPathAni.SetTrigger("tMovePos" + peterCurrentPos.ToString());
			SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(42), 4);
			while(step - 1 >= 0)
			{
				if(isGenius)
				{
					// Before the first walker moves, the second walker takes its old cell, so it
					// lands one cell behind.
					geniusCurrentPos = peterCurrentPos;
				}

				SetPeterNextPos();
				step--;

				peterPathAni.SetTrigger("tMovePos" + peterCurrentPos.ToString());
				
				if(isGenius)
				{
					geniusPathAni.SetTrigger("tMovePos" + geniusCurrentPos.ToString());
				}
			}
			
			if(currentMaryGameMode == MaryGameMode.Peter)
			{
				// Waits until the path animator is in state "PdpMove_<result>" and at least 80%
				// through it.
				while(!peterPathAniState.IsName("PdpMove_" + maryResult.ToString()) || (peterPathAniState.IsName("PdpMove_" + maryResult.ToString()) 
					&& peterPathAniState.normalizedTime < 0.8f))
				{
					yield return new WaitForSeconds(0.01f);
				}
			}
			
			SoundManager.GetInstance.PlayOnce(28);
			SoundManager.GetInstance.StopLoop(4);
			isCheckPath = false;
			
			// One pass runs per active walker. The first walker always goes first, an optional
			// second pass follows in Genius mode, and setting the mode to Non ends the loop.
			while(currentMaryGameMode != MaryGameMode.Non)
			{
				if(currentMaryGameMode == MaryGameMode.Peter)
				{
					peterCurrentPos = maryResult;
					iconIndex = maryResult;
					
					// BONUS cells skip the enter animation and get a 0.5 s pause further down
					// instead.
					if(bonusIconAni[iconIndex].iconType != BonusIconAni.ImgType.BONUS)
					{
						peterAni.SetTrigger("tIn");
						isPeterIn = true;
						
						while(isPeterIn) //1221
						{
							yield return new WaitForSeconds(0.01f);
						}
						
						SoundManager.GetInstance.PlayOnce(40);
					}
				}
				else if(currentMaryGameMode == MaryGameMode.Genius)
				{
					// On cells 0, 3, 9, 10, 12 and 13 the second walker plays no enter animation,
					// no icon animation and no sound. The reward block below still runs for it.
					iconIndex = SetGeniusStopIndex(maryResult);
						
					if(iconIndex != 0 && iconIndex != 3 && iconIndex != 9 && iconIndex != 10 && iconIndex != 12 && iconIndex != 13
						&& bonusIconAni[iconIndex].iconType != BonusIconAni.ImgType.BONUS)
					{
						geniusAni.SetTrigger("tIn");
						isGeniusIn = true;
						
						while(isGeniusIn) //1221
						{
							yield return new WaitForSeconds(0.01f);
						}
						
						SoundManager.GetInstance.PlayOnce(40);
					}
				}
				
				if(bonusIconAni[iconIndex].iconType == BonusIconAni.ImgType.BONUS)
				{
					yield return new WaitForSeconds(0.5f);
				}

				if(currentMaryGameMode == MaryGameMode.Peter || (currentMaryGameMode == MaryGameMode.Genius 
					&& iconIndex != 0 && iconIndex != 3 && iconIndex != 9 && iconIndex != 10 && iconIndex != 12 && iconIndex != 13))
				{
					// The icon widget stays hidden while its animation object plays, and is
					// restored once that animation ends.
					bonusIconAni[iconIndex].SetIconWidgetAlpha(0f);
					iconAni[iconIndex].gameObject.SetActive(true);
				
					switch(iconIndex)
					{
						case 0:
							if(currentMaryGameMode == MaryGameMode.Peter)
							{
								SoundManager.GetInstance.PlayOnce(39);
							}
						break;
						case 1:
							SoundManager.GetInstance.PlayOnce(38);
						break;
						case 3:
							if(currentMaryGameMode == MaryGameMode.Peter)
							{
								SoundManager.GetInstance.PlayOnce(66);
							}
						break;
						case 7:
							SoundManager.GetInstance.PlayOnce(35);
						break;
						case 8:
							SoundManager.GetInstance.PlayOnce(67);
						break;
						case 9:
							if(currentMaryGameMode == MaryGameMode.Peter)
							{
								SoundManager.GetInstance.PlayOnce(37);
							}							
						break;
						case 10:
							if(currentMaryGameMode == MaryGameMode.Peter)
							{
								SoundManager.GetInstance.PlayOnce(34);
							}							
						break;
						case 12:
							if(currentMaryGameMode == MaryGameMode.Peter)
							{
								SoundManager.GetInstance.PlayOnce(65);
							}							
						break;
						case 13:
							if(currentMaryGameMode == MaryGameMode.Peter)
							{
								SoundManager.GetInstance.PlayOnce(36);
							}							
						break;
						case 2:
						case 4:
						case 5:
						case 6:
						case 11:
							SoundManager.GetInstance.PlayOnce(72);
						break;
					}
					
					bonusIconAni[iconIndex].RateAlphaFadeInPlay();
					iconAni[iconIndex].Play();			
				}
				
				// The score resets on every pass, and cells 0 and 10 give no reward here. A SPIN
				// cell adds its value as free spins. A BONUS cell scores its value times the total
				// bet, for example 20 × 50 = 1000.
				scoreValue = 0;
				if(iconIndex != 0 && iconIndex != 10)
				{
					bonusIconAni[iconIndex].RateAniPlay(); //2017/01/04
					
					if(bonusIconAni[iconIndex].iconType == BonusIconAni.ImgType.SPIN)
					{
						game39BonusGame.SetAddFreeSpins(roundIconNum[iconIndex]);
					}
					else if(bonusIconAni[iconIndex].iconType == BonusIconAni.ImgType.BONUS)
					{
						scoreValue = roundIconNum[iconIndex] * Game39Main.GetInstance.GetTotalBetValue();
						
						if(scoreValue > 0)
						{
							game39BonusGame.runScoreManager.SetScore(roundIconNum[iconIndex] * Game39Main.GetInstance.GetTotalBetValue());
							game39BonusGame.runScoreManager.StartShow();
							game39BonusGame.particleEffect.PlayParticle(roundIconNum[iconIndex] * Game39Main.GetInstance.GetTotalBetValue());
							SoundManager.GetInstance.PlayOnce(62);
						}
					}
				}
				
				// The event for cell 13 is chosen only on landing. It is Icon13_1 only while
				// energy is above 0 and Game39Main reports the second walker.
				if(maryResult == 13) //1221
				{
					if(energyTotal > 0)
					{
						if(Game39Main.GetInstance.GetIsGenius())
						{
							currentIconEventMode = IconEventMode.Icon13_1;
						}
						else
						{
							currentIconEventMode = IconEventMode.Icon13_0;
						}	
					}
					else
					{
						currentIconEventMode = IconEventMode.Icon13_0;
					}	
				}
				
				if(currentMaryGameMode == MaryGameMode.Peter || (currentMaryGameMode == MaryGameMode.Genius 
					&& iconIndex != 0 && iconIndex != 3 && iconIndex != 9 && iconIndex != 10 && iconIndex != 12 && iconIndex != 13))
				{
					while(iconAni[iconIndex].isPlaying) //1221
					{
						yield return new WaitForSeconds(0.01f);
					}
					
					bonusIconAni[iconIndex].SetIconWidgetAlpha(1f);
					bonusIconAni[iconIndex].MaryIconFrame1IsActive(true);
					iconAni[iconIndex].gameObject.SetActive(false);
				}
				
				if(currentMaryGameMode == MaryGameMode.Peter && iconIndex == 10)
				{
					while(iconAni[iconIndex].isPlaying) //1221
					{
						yield return new WaitForSeconds(0.01f);
					}
					
					bonusIconAni[iconIndex].SetIconWidgetAlpha(1f);
					bonusIconAni[iconIndex].MaryIconFrame1IsActive(true);
					iconAni[iconIndex].gameObject.SetActive(false);
					// Cell 10 on the first walker starts the mini game, waits until it finishes,
					// then resets it.
					game39BonusGame.MiniGameStart(Game39Main.GetInstance.GetMiniGameData());
					
					while(game39BonusGame.GetWaitMiniGameActive()) //1221
					{
						yield return new WaitForSeconds(0.01f);
					}
					
					yield return new WaitForSeconds(0.2f);
					game39BonusGame.MiniGameReset();
				}
				else if(currentMaryGameMode == MaryGameMode.Peter && iconIndex == 0)
				{
					while(iconAni[iconIndex].isPlaying) //1221
					{
						yield return new WaitForSeconds(0.01f);
					}
					
					bonusIconAni[iconIndex].SetIconWidgetAlpha(1f);
					bonusIconAni[iconIndex].MaryIconFrame1IsActive(true);	
					iconAni[iconIndex].gameObject.SetActive(false);
				}
				
				// The score counts up first, is added to the total, and then moves to its target.
				// RunMary waits for the move to finish before fading the rate label and resetting
				// the counter.
				if(scoreValue > 0 && iconIndex != 0 && iconIndex != 10 && bonusIconAni[iconIndex].iconType == BonusIconAni.ImgType.BONUS)
				{
					while(!game39BonusGame.runScoreManager.IsRunOver_Add()) //1221
					{
						yield return new WaitForSeconds(0.01f);
					}
				
					yield return new WaitForSeconds(0.5f);
					game39BonusGame.runScoreManager.SetScoreMove();
					game39BonusGame.particleEffect.MoveToTarget();
					Game39Main.GetInstance.AddTotalScore(scoreValue);
					while(!game39BonusGame.runScoreManager.IsRunOver_Move()) //1221
					{
						yield return new WaitForSeconds(0.01f);
					}
					
					bonusIconAni[iconIndex].RateAlphaFadeOutPlay();
					game39BonusGame.runScoreManager.Reset();
					game39BonusGame.particleEffect.Reset();
				}

				// Landing events play only on the first walker's pass. Each one shows its message
				// for about 1.5 s, waits for the fade-out, then hides the message.
				if(currentMaryGameMode == MaryGameMode.Peter && currentIconEventMode != IconEventMode.Non)
				{
					switch(currentIconEventMode)
					{
						case IconEventMode.Icon0:
							msg.SetTextSprite(0, true, -1, -1);	
							peterBloodAni.SetTrigger("tAdd");
							SoundManager.GetInstance.PlayOnce(69);
							AddEnergyTotal(5);					
							yield return new WaitForSeconds(1.5f);
					
							msg.MsgAlphaFadeOutAni();
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							CloseIconEventMsg(iconIndex);
						break;
						case IconEventMode.Icon1_0:
							msg.SetTextSprite(1, true, 0, -1);
							yield return new WaitForSeconds(1.5f);
					
							msg.MsgAlphaFadeOutAni();
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							CloseIconEventMsg(iconIndex);
						break;
						// The rescue goes ahead only if the princess is still present; otherwise
						// the break leaves the switch at once. A rescue costs one energy, grants
						// addFS free spins, plays the princess leaving and clears princessIndex.
						case IconEventMode.Icon1_1:
							if(isPrincess)
							{
								isPrincess = false;
							}
							else
							{
								break;
							}
							msg.SetTextSprite(1, true, 1, addFS);	
							peterBloodAni.SetTrigger("tSubtract");
							SoundManager.GetInstance.PlayOnce(68);	
							AddEnergyTotal(-1);
							game39BonusGame.SetAddFreeSpins(addFS);
							PrincessAniOut();
							yield return new WaitForSeconds(1.5f);
					
							msg.MsgAlphaFadeOutAni();
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							CloseIconEventMsg(iconIndex);
							princessIndex = -1;
						break;
						case IconEventMode.Icon3:
							msg.SetTextSprite(3, true, -1, addEnergy);	
							peterBloodAni.SetTrigger("tAdd");
							SoundManager.GetInstance.PlayOnce(69);
							AddEnergyTotal(addEnergy);	
							yield return new WaitForSeconds(1.5f);
					
							msg.MsgAlphaFadeOutAni();
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							CloseIconEventMsg(iconIndex);
						break;
						case IconEventMode.Icon7:
							// The message shows the amount as positive, while the energy goes down
							// by it. For example, addEnergy 2 takes energy from 5 to 3.
							msg.SetTextSprite(7, true, -1, Mathf.Abs(addEnergy));	
							peterBloodAni.SetTrigger("tSubtract");
							SoundManager.GetInstance.PlayOnce(68);
							AddEnergyTotal(-addEnergy);
							yield return new WaitForSeconds(1.5f);
					
							msg.MsgAlphaFadeOutAni();
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							CloseIconEventMsg(iconIndex);
						break;
						case IconEventMode.Icon8_0:
							msg.SetTextSprite(8, true, 0, -1);
							yield return new WaitForSeconds(1.5f);
					
							msg.MsgAlphaFadeOutAni();
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							CloseIconEventMsg(iconIndex);
						break;
						case IconEventMode.Icon8_1:
							if(isPrincess)
							{
								isPrincess = false;
							}
							else
							{
								break;
							}
							msg.SetTextSprite(8, true, 1, addFS);	
							peterBloodAni.SetTrigger("tSubtract");
							SoundManager.GetInstance.PlayOnce(68);
							AddEnergyTotal(-1);
							game39BonusGame.SetAddFreeSpins(addFS);
							PrincessAniOut();
							yield return new WaitForSeconds(1.5f);
					
							msg.MsgAlphaFadeOutAni();
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							CloseIconEventMsg(iconIndex);
							princessIndex = -1;
						break;
						case IconEventMode.Icon9_0:
							msg.SetTextSprite(9, true, 0, -1);
							yield return new WaitForSeconds(1.5f);
					
							msg.MsgAlphaFadeOutAni();
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							CloseIconEventMsg(iconIndex);
						break;
						// Spawns a princess unless one already exists. The hook plays in and stay,
						// the message waits out its fade-in, then the hook plays out. Finally the
						// princess appears at the cell Game39Main gives, which later rescue checks
						// compare against.
						case IconEventMode.Icon9_1:
							if(isPrincess)
							{
								break;
							}
							
							isPrincess = true;

							hookAni.gameObject.SetActive(true);
							hookAni.Play("hook_in");
							hookAni.PlayQueued("hook_stay");
							yield return new WaitForSeconds(0.05f);
									
							msg.SetTextSprite(9, true, 1, -1);
					
							while(msg.GetMsgFadeInIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							while(hookAni.isPlaying)
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							hookAni.PlayQueued("hook_out");
							yield return new WaitForSeconds(0.3f);
							msg.MsgAlphaFadeOutAni();
									
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							while(hookAni.isPlaying)
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							SoundManager.GetInstance.PlayOnce(45);
							CloseIconEventMsg(iconIndex);
							princessStopIndex = Game39Main.GetInstance.GetPrincessStopIndex();
							PrincessAniIsplay(true, princessStopIndex);
							princessIndex = princessStopIndex;
							hookAni.gameObject.SetActive(false);
						break;
						case IconEventMode.Icon12_0:
							msg.SetTextSprite(12, true, 0, -1);	
							yield return new WaitForSeconds(1.5f);
					
							msg.MsgAlphaFadeOutAni();
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							CloseIconEventMsg(iconIndex);
						break;
						case IconEventMode.Icon12_1:
							msg.SetTextSprite(12, true, 1, addEnergy);	
							peterBloodAni.SetTrigger("tAdd");
							SoundManager.GetInstance.PlayOnce(69);
							AddEnergyTotal(addEnergy);	
							yield return new WaitForSeconds(1.5f);
							
							msg.MsgAlphaFadeOutAni();
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							CloseIconEventMsg(iconIndex);
						break;
						case IconEventMode.Icon13_0:
							msg.SetTextSprite(13, true, 0, -1);
							
							// The 1.5 s timer starts only after the message has faded in.
							while(msg.GetMsgFadeInIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
					
							yield return new WaitForSeconds(1.5f);
					
							msg.MsgAlphaFadeOutAni();
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							CloseIconEventMsg(iconIndex);
						break;
						case IconEventMode.Icon13_1:
							msg.SetTextSprite(13, true, 1, -1);
							
							while(msg.GetMsgFadeInIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
					
							yield return new WaitForSeconds(1.5f);
					
							msg.MsgAlphaFadeOutAni();
							while(msg.GetMsgFadeOutIsPlay())
							{
								yield return new WaitForSeconds(0.01f);
							}
							
							CloseIconEventMsg(iconIndex);
						break;
					}
				}

				if(currentMaryGameMode == MaryGameMode.Peter || (currentMaryGameMode == MaryGameMode.Genius 
					&& iconIndex != 0 && iconIndex != 3 && iconIndex != 9 && iconIndex != 10 && iconIndex != 12 && iconIndex != 13))
				{
					// The rate label fades out on every cell except 2, 4, 5, 6 and 11.
					if(iconIndex != 2 && iconIndex != 4 && iconIndex != 5 && iconIndex != 6 && iconIndex != 11)
					{
						bonusIconAni[iconIndex].RateAlphaFadeOutPlay(); //2016/12/27
					}
				}
				
				// While free spins remain, the walk pauses. Control passes to free spins, the
				// other walker's trail is hidden, and RunMary waits until the bonus game clears
				// the continue flag before restoring the trail.
				if(game39BonusGame.GetRemainFreeSpinsCount() > 0)
				{
					game39BonusGame.SetMaryGameContinue(true);	
					Game39Main.GetInstance.freeSpinsCount.SetNum(game39BonusGame.GetRemainFreeSpinsCount()); //2017/01/01
					Game39Main.GetInstance.FreeSpinsIsPlay(true);
					game39BonusGame.BonusGameStop();
					
					if(currentMaryGameMode == MaryGameMode.Peter)
					{
						GeniusTrailIsActive(false);
					}
					else if(currentMaryGameMode == MaryGameMode.Genius)
					{
						PeterTrailTrailIsActive(false);
					}
					
					while(game39BonusGame.GetIsMaryGameContinue())
					{
						yield return new WaitForSeconds(0.01f);	
					}
					
					if(currentMaryGameMode == MaryGameMode.Peter)
					{
						GeniusTrailIsActive(true);
					}
					else if(currentMaryGameMode == MaryGameMode.Genius)
					{
						PeterTrailTrailIsActive(true);
					}
				}
				
				if(currentMaryGameMode == MaryGameMode.Peter && bonusIconAni[iconIndex].iconType != BonusIconAni.ImgType.BONUS)
				{
					// A first walker that did not land on a BONUS cell walks out. On Icon13_1 the
					// second walker flies in at the same time.
					peterAni.SetTrigger("tOut");
					isPeterOut = true;
					if(currentIconEventMode == IconEventMode.Icon13_1)
					{
						geniusPathAni.gameObject.SetActive(true);
						geniusAni.gameObject.SetActive(true);
						SoundManager.GetInstance.PlayOnce(46);
						geniusPathAni.Play("ElfMove_Base");
						geniusPointArriveAni.Play("point_in");
						geniusAni.SetTrigger("tFly");
					}
					
					while(isPeterOut)
					{
						yield return new WaitForSeconds(0.01f);	
					}
				}
				else if(currentMaryGameMode == MaryGameMode.Genius)
				{
					// The second walker's pass ends by tearing it down completely and clearing
					// isGenius.
					if(iconIndex != 0 && iconIndex != 3 && iconIndex != 9 && iconIndex != 10 && iconIndex != 12 && iconIndex != 13
						&& bonusIconAni[iconIndex].iconType != BonusIconAni.ImgType.BONUS)
					{
						geniusAni.SetTrigger("tOut");
						isGeniusOut = true;

						while(isGeniusOut)
						{
							yield return new WaitForSeconds(0.01f);
						}
						
						//1227
						geniusAni.SetTrigger("tFly");
						yield return new WaitForSeconds(0.5f);
					}

					geniusAni.SetTrigger("tEnd");
				
					yield return new WaitForSeconds(0.5f);
					geniusPointArriveAni.SetTrigger("tOut");
					isGeniusEnd = true;
					while(isGeniusEnd)
					{
						yield return new WaitForSeconds(0.01f);
					}
					
					geniusPathAni.gameObject.SetActive(false);
					geniusAni.gameObject.SetActive(false);
						
					geniusPathAni.enabled = false;
					GeniusReset();
					isGenius = false;
				}

				//1227
				bonusIconAni[iconIndex].MaryIconFrame1IsActive(false);

				// isGenius is set from Icon13_1 only after this check. So a landing that summons
				// the second walker ends the current run, and the second walker walks along and
				// takes its own pass on the next chained round.
				if(isGenius && currentMaryGameMode == MaryGameMode.Peter)
				{	
					currentMaryGameMode = MaryGameMode.Genius;
				}
				else
				{	
					yield return new WaitForSeconds(0.2f);
					currentMaryGameMode = MaryGameMode.Non;
				}	
				
				if(currentIconEventMode == IconEventMode.Icon13_1)
				{
					isGenius = true;
				}
			}

			if(Game39Main.GetInstance.GetMaryGameDataTimes() > 0)
			{
				// Chains the next mission. The previous result drives the wrap check in
				// SetMaryGameData, the slot is reset, and a fresh RunMary starts while this
				// coroutine ends.
				peterBeforePos = maryResult;
				currentMaryGameMode = MaryGameMode.Non;
				currentMaryGameMode = MaryGameMode.Peter;	
				CheckSlotStep();
				maryGameSlot.Reset();
				
				SetMaryGameData(Game39Main.GetInstance.GetMaryGameData());
				// The step count is computed from the new result and the walker's current cell.
				CheckSlotStep();
				
				CoroutineMgr.GetInstance.StartCoroutine(RunMary());
			}
			else
			{
				// Ending the chain makes the next start reload icon values. Game over fades in,
				// and the bonus game stops after a 1 s hold.
				peterBeforePos = -1;
				yield return new WaitForSeconds(0.2f);
				gameOverAni.FadeInPlay();
				SoundManager.GetInstance.PlayOnce(33);
				while(gameOverAni.GetFadeInIsPlay())
				{
					yield return new WaitForSeconds(0.01f);
				}

				yield return new WaitForSeconds(1f);
				currentMaryGameMode = MaryGameMode.Non;
				game39BonusGame.BonusGameStop();
			}
		}
		
		//2016/12/26
		public void SetPeterNextPos()
		{	
			// Advances one cell, wrapping from 13 to 0.
			if((peterCurrentPos + 1) > 13)
			{
				peterCurrentPos = 0;	
			}
			else
			{
				peterCurrentPos += 1;
			}
		}

		//2016/12/27
		public void CloseIconEventMsg(int icon)
		{
			msg.SetTextSprite(icon, false, -1, -1);
		}
		
		//2016/12/26 Ani事件
		public void PeterInFinished()
		{
			// These handlers clear the wait flags RunMary polls. Nothing else here clears
			// isPeterIn, isPeterOut, isGeniusIn, isGeniusOut or isGeniusEnd.
			isPeterIn = false;
		}
		
		public void PeterOutFinished()
		{
			isPeterOut = false;
		}
		
		public void PeterSizePlus()
		{
			peterAni.transform.parent.parent.localScale = new Vector3(1f, 1f, 1f);
		}
		
		public void PeterSizeMinus()
		{
			// A negative x scale mirrors the walker so it faces the other way.
			peterAni.transform.parent.parent.localScale = new Vector3(-1f, 1f, 1f);
		}
		
		public void GeniusAniStart()
		{
			if(isGenius)
			{
				// The second walker's path animator runs only while that walker is active.
				geniusPathAni.enabled = true;
			}
		}
		
		public void GeniusInFinished()
		{
			isGeniusIn = false;
		}
		
		public void GeniusOutFinished()
		{
			isGeniusOut = false;
		}
		
		public void GeniusEndFinished()
		{
			isGeniusEnd = false;
		}
		
		public void GeniusSizePlus()
		{
			geniusAni.transform.parent.localScale = new Vector3(1f, 1f, 1f);
		}
		
		public void GeniusSizeMinus()
		{
			geniusAni.transform.parent.localScale = new Vector3(-1f, 1f, 1f);
		}
		
		public void PrincessAniIsplay(bool isplay, int index = -1)
		{
			princessAni.gameObject.SetActive(isplay);
			if(isplay)
			{
				princessAni.Play("miniprincess_helpin");
				princessAni.PlayQueued("miniprincess_help");
				
				// Only cells 1 and 8 have princess positions, matching the two rescue events. Any
				// other index keeps the previous position.
				if(index == 1)
				{
					princessAni.gameObject.transform.localPosition = new Vector3(300f, 170f, 0f);
				}
				else if(index == 8)
				{
					princessAni.gameObject.transform.localPosition = new Vector3(-135f, -127f, 0f);
				}
			}
		}
		
		public void PrincessAniOut()
		{
			princessAni.Play("miniprincess_helpout");
		}
		
		private void AddEnergyTotal(int addValue)
		{
			// Energy is clamped to 0 to 5. Reaching 0 fires tBlood0, any other decrease fires
			// tNormal, and increases fire nothing here because callers fire tAdd. For example, 2 +
			// (-3) clamps to 0, which fires tBlood0 and hides the sprite.
			energyTotal = Mathf.Clamp(energyTotal + addValue, 0, 5);
			if(energyTotal <= 0)
			{
				peterBloodAni.SetTrigger("tBlood0");
			}
			else
			{
				if(addValue < 0)
				{
					peterBloodAni.SetTrigger("tNormal");
				}
			}	
			SetEnergySprite();
		}
		
		private void SetEnergyTotal(int energyValue)
		{
			// Sets the energy without firing any gauge trigger.
			energyTotal = Mathf.Clamp(energyValue, 0, 5);
			SetEnergySprite();
		}
		
		/// <summary>
		/// 依血量設定Sprite
		/// </summary>
		private void SetEnergySprite()
		{
			// Zero energy hides the sprite. Otherwise the sprite named after the value, for
			// example "blood4", is shown at its native size.
			if(energyTotal <= 0)
			{
				energySprite.alpha = 0f;
			}
			else
			{
				energySprite.spriteName = energySpriteName + energyTotal.ToString();
				energySprite.MakePixelPerfect();
				energySprite.alpha = 1f;
			}
		}

		/// <summary>
		/// 模式重置
		/// </summary>
		public void Reset()
		{
			// Restores the board, slot, walker start position (115, 162), princess, step and cell
			// positions between games. Energy is handled separately by PeterBloodAniPlay and
			// PeterBloodAniReset.
			for(int i = 0; i < bonusIconAni.Length; i++)
			{
				bonusIconAni[i].Reset();
			}
			
			for(int i = 0; i < nextRoundIconNum.Length; i++)
			{
				nextRoundIconNum[i] = 0;
			}				

			maryGameSlot.AllReset();
	
			for(int i = 0; i < bonusIconAni.Length; i++)
			{
				bonusIconAni[i].MaryIconFrame1IsActive(false);
			}

			// Forces both path animators to evaluate their current state once before the objects
			// are deactivated.
			peterPathAni.Update(0f); //20170605
			geniusPathAni.Update(0f);
			
			peterAni.transform.parent.parent.localPosition = new Vector3(115f, 162f, 0f);
			peterAni.transform.parent.parent.localScale = new Vector3(1f, 1f, 1f);

			// Runs the second walker's teardown only when its path object is still active.
			if(geniusPathAni.gameObject.activeSelf)
			{
				GeniusReset();
			}
			
			PrincessAniIsplay(false);
			isPrincess = false;

			peterPathAni.gameObject.SetActive(false);
			peterAni.gameObject.SetActive(false);
			
			peterPathAni.enabled = false;
			
			step = 0;
			peterCurrentPos = 0;
			geniusCurrentPos = 0;
			
			gameOverAni.Reset();
		}
		
		public void PeterBloodAniReset()
		{	
			peterBloodAni.enabled = false;
			peterBloodAni.gameObject.SetActive(false);
		}
		
		private void GeniusReset()
		{
			// Puts the second walker back at its start (-94, 96), mirrored, with both animators on
			// their base states. The objects are then deactivated and the path animator disabled
			// until GeniusAniStart enables it.
			geniusAni.transform.parent.localPosition = new Vector3(-94f, 96f, 0f);
			geniusAni.transform.parent.localScale = new Vector3(-1f, 1f, 1f);
			
			geniusPathAni.Play("ElfMove_Base");
		    geniusAni.Play("start");
			
			geniusPathAni.gameObject.SetActive(false);
			geniusAni.gameObject.SetActive(false);
			
			geniusPathAni.enabled = false;
		}		
	}
}
