/*
 * Animates one reel cell as three stacked sprites: frame0 is the main icon, frame1 rides one item
 * height above it, and frame2 sits one height below while it is visible. The SetFrame*Init methods
 * seed the icons from initIcon, random draws or neighbour cells, which are reached through
 * mother.mother. Spin starts the state machine, Stop asks it to stop, and each SlotUpdate call
 * advances GridStatus one frame: 1 spin, 2 feed result icons, 3 land on the final icon, 4 shake,
 * then 0, with the finish reported to mother. The reel scrolls downward; each time frame0 passes
 * one item height it wraps back and the icons shift by one.
 */
using System;
using UnityEngine;
namespace Game39
{
	public class RunSlotUnit : MonoBehaviour
	{
		/// <summary>
		/// Chooses the icon pool: NO_BONUS_ICON draws icons 0–8, and HANE_BONUS_ICON draws 0–9 and
		/// turns a drawn 9 into 10 (in SetFrame0Init, SetFrame1Init and SetReSpinFrame0 only in
		/// offline mode).
		/// </summary>
		public enum SlotType
		{
			NO_BONUS_ICON,
			HANE_BONUS_ICON,
		};
		
		/// <summary>
		/// How frame1 gets a new icon on a wrap: RELATIONAL copies the upper neighbour's
		/// frame0Icon. Only RELATIONAL is tested, so RANDOM and FINISH both take the random or
		/// result branches.
		/// </summary>
		public enum ChangeUpSlot
		{
			RANDOM,
			RELATIONAL,
			FINISH,
		};
		
		/// <summary>
		/// RELATIONAL copies from the lower neighbour in SetFrame2Init and SetReSpinFrame0. RANDOM
		/// lets SetReSpinFrame0 redraw frame0. FINISH leaves frame0 unchanged there and, like
		/// RANDOM, draws randomly in SetFrame2Init.
		/// </summary>
		public enum ChangeDownSlot
		{
			RANDOM,
			RELATIONAL,
			FINISH,
		};

		/// <summary>Steps of SlotMachine's reel animation (its animateType; IDLE is the zero it starts at).</summary>
		public enum AnimateType
		{
			IDLE,
			START,
			PREPARE_STOP,
			STOP,
			SINGLE_LINE_STOP,
			STOP_AFTER,
		};
		
		/// <summary>
		/// Only y changes. frame1 is kept exactly one m_ItemSize above frame0, and frame2 one
		/// m_ItemSize below it.
		/// </summary>
		Vector3 mainItemPosition = Vector3.zero;
		Vector3 subItemPosition = Vector3.zero;
		Vector3 helpItemPosition = Vector3.zero;
		
		public int slotIndex;
		public int row;
		public int column;
		public SlotUnit mother;
		public ChangeUpSlot changeUpSlot = ChangeUpSlot.RELATIONAL;
		public ChangeDownSlot changeDownSlot = ChangeDownSlot.RELATIONAL;
		/// <summary>
		/// Modes captured by Init and restored by Reset, so changes made through SetUpIconRunState
		/// and SetDownIconRunState last until the next full Reset; ReSpinReset keeps them.
		/// </summary>
		ChangeUpSlot resetUpSlot = ChangeUpSlot.RELATIONAL;
		ChangeDownSlot resetDownSlot = ChangeDownSlot.RELATIONAL;
		
		public SlotType currentSlotType;
		
		/// <summary>
		/// Pixel height of one icon; a wrap happens when frame0 has moved this far down.
		/// Accelerator is added to m_Speed each frame while spinning.
		/// </summary>
		int m_ItemSize = 102;
		float Accelerator = 10;
		
		public UISprite frame0;
		public UISprite frame1;
		public UISprite frame2;
		
		public RunSlotUnit upRelationalSlotUnit;
		public RunSlotUnit downRelationalSlotUnit;
		string iconHead = "icon_";
		/// <summary>
		/// Per-frame speed cap in pixels while spinning; IsSpeedUp switches it between 70 and 85.
		/// </summary>
		float maxSpeed = 70;
		
		float m_Speed;
		int animateCounter;
		
		/// <summary>
		/// State read by SlotUpdate: 0 idle, 1 spinning, 2 feeding result icons, 3 landing, 4
		/// shaking.
		/// </summary>
		public int GridStatus;
		/// <summary>
		/// finalIcon is what frame1 receives on the landing wrap when not RELATIONAL; initIcon is
		/// the frame0 icon SetFrame0Init uses outside the offline Main case.
		/// </summary>
		public long finalIcon = 0;
		public long initIcon = 0;
		
		Transform iconRoot;
		
		/// <summary>
		/// finalChanged means the landing icon is placed and MoveRelative no longer wraps.
		/// toFinalSignal makes the next wrap place it. degree is the shake phase, reset to 0 on
		/// that wrap.
		/// </summary>
		bool finalChanged = false;
		bool toFinalSignal = false;
		double degree;

		/// <summary>
		/// Icon numbers currently shown by each frame; neighbour cells read these directly for
		/// RELATIONAL copying, so they must match the sprites.
		/// </summary>
		long frame0Icon;
		long frame1Icon;
		long frame2Icon;
		long tempr;
		
		/// <summary>
		/// Bounds for Random.Range in MoveRelative. The upper bound is exclusive, so 0..9 yields
		/// 0–8 and 0..10 yields 0–9.
		/// </summary>
		int maxIndex = 9;
		int minIndex = 0;
		
		/// <summary>
		/// Result rows already fed by ReadyToStop in this spin; cleared by BothReset.
		/// </summary>
		int finalSlotCount = 0;

		RateAni boneRateAni;
		ObjAlphaManager boneRateAlphaAni;
		
		public ObjAlphaManager iconRootAlphaManager;
		
		public ObjAlphaManager boneAlphaManager;
		public UISprite boneFrame;


		public string GetIconHead ()
		{
			return iconHead;
		}
		
		/// <summary>
		/// Must run before the frame, fade or update methods. It finds sprites and alpha managers
		/// by child path, so a missing child throws. It also records the inspector-set change modes
		/// as the reset values.
		/// </summary>
		public void Init ()
		{
			iconRoot = this.gameObject.transform.Find ("IconRoot");
			frame0 = this.iconRoot.Find ("PicIcon0").GetComponent<UISprite> ();
			frame1 = this.iconRoot.Find ("PicIcon1").GetComponent<UISprite> ();
			frame2 = this.iconRoot.Find ("PicIcon2").GetComponent<UISprite> ();

			boneAlphaManager = this.gameObject.transform.Find ("boneIcon/bone").GetComponent<ObjAlphaManager>();
			boneFrame = this.gameObject.transform.Find ("boneIcon/BoneRate/boneFrame").GetComponent<UISprite>();

			boneRateAni = this.gameObject.transform.Find ("boneIcon/BoneRate").GetComponent<RateAni>();
			boneRateAlphaAni = this.gameObject.transform.Find ("boneIcon/BoneRate").GetComponent<ObjAlphaManager>();
			
			iconRootAlphaManager = iconRoot.GetComponent<ObjAlphaManager>();
			
			resetUpSlot = changeUpSlot;
			resetDownSlot = changeDownSlot;
			boneRateAni.Init();
		}

		/// <summary>
		/// Casts without a range check; a value outside the enum matches no case and leaves
		/// minIndex and maxIndex unchanged.
		/// </summary>
		public void SetRunSlotType (int setcurrentSlotType)
		{
			currentSlotType = (SlotType)setcurrentSlotType;
			switch (currentSlotType) {
			case SlotType.NO_BONUS_ICON:
				minIndex = 0;
				maxIndex = 9;
				break;
			case SlotType.HANE_BONUS_ICON:
				minIndex = 0;
				maxIndex = 10;
				break;
			}
		}

		/// <summary>
		/// Only offline with the Main machine type does frame0 start on a random icon; every other
		/// case uses initIcon. For HANE offline, a drawn 9 is shown as icon_10.
		/// </summary>
		public void SetFrame0Init ()
		{
			switch (currentSlotType) {
			case SlotType.NO_BONUS_ICON:
				if (Game39Main.GetInstance.OfflineMode()) {
					if (mother.mother.currentRunSlotUnitType == SlotMachine.RunSlotUnitType.Main) {
						frame0Icon = UnityEngine.Random.Range (0, 9);
					} else {
						frame0Icon = initIcon;
					}
				} else {
					frame0Icon = initIcon;
				}
				break;
			case SlotType.HANE_BONUS_ICON:
				if (Game39Main.GetInstance.OfflineMode()) {
					if (mother.mother.currentRunSlotUnitType == SlotMachine.RunSlotUnitType.Main) {
						frame0Icon = UnityEngine.Random.Range (0, 10);
					} else {
						frame0Icon = initIcon;
					}
				} else {
					frame0Icon = initIcon;
				}
				if (Game39Main.GetInstance.OfflineMode() && frame0Icon == 9)
				{
					frame0Icon = 10;
				}
				break;
			}
			
			frame0.spriteName = iconHead + frame0Icon.ToString ();
			frame0.MakePixelPerfect ();
		}
		
		/// <summary>
		/// Rebuilds frame0 for a re-spin. RELATIONAL copies the lower neighbour's frame1Icon.
		/// RANDOM redraws only when the caller allows it and GetBeforeIsRandom is false for this
		/// cell; otherwise frame0 keeps its icon. The upper neighbour reference is refreshed for
		/// later wraps.
		/// </summary>
		public void SetReSpinFrame0 (bool isSetDownSlotRandom)
		{
			switch (currentSlotType) {
			case SlotType.NO_BONUS_ICON:
				if (changeDownSlot == ChangeDownSlot.RELATIONAL) {
					downRelationalSlotUnit = mother.mother.GetDownRelationalSlotUnit (mother.row, mother.column);
					frame0Icon = downRelationalSlotUnit.frame1Icon;
				} else if (changeDownSlot == ChangeDownSlot.RANDOM && isSetDownSlotRandom) {
					if (!mother.mother.GetBeforeIsRandom(mother.row, mother.column)) {
						frame0Icon = UnityEngine.Random.Range (0, 9);
					}
				}
				
				if (changeUpSlot == ChangeUpSlot.RELATIONAL) {
					upRelationalSlotUnit = mother.mother.GetUpRelationalSlotUnit (mother.row, mother.column);
				}
				break;
			case SlotType.HANE_BONUS_ICON:
				if (changeDownSlot == ChangeDownSlot.RELATIONAL) {
					downRelationalSlotUnit = mother.mother.GetDownRelationalSlotUnit (mother.row, mother.column);
					frame0Icon = downRelationalSlotUnit.frame1Icon;
				} else if (changeDownSlot == ChangeDownSlot.RANDOM && isSetDownSlotRandom) {
					if (!mother.mother.GetBeforeIsRandom(mother.row, mother.column)) {
						frame0Icon = UnityEngine.Random.Range (0, 10);
					}
				}
				
				if (changeUpSlot == ChangeUpSlot.RELATIONAL) {
					upRelationalSlotUnit = mother.mother.GetUpRelationalSlotUnit (mother.row, mother.column);
				}
				if (Game39Main.GetInstance.OfflineMode() && frame0Icon == 9)
				{
					frame0Icon = 10;
				}
				break;
			}
			
			frame0.spriteName = iconHead + frame0Icon.ToString ();
			frame0.MakePixelPerfect ();
		}
		
		/// <summary>
		/// Call after the upper neighbour's frame0 is set, since RELATIONAL copies it. It also
		/// resets the scroll: speed 5, frame0 at y 0, and MoveRelative places the frames.
		/// </summary>
		public void SetFrame1Init ()
		{
			switch (currentSlotType) {
			case SlotType.NO_BONUS_ICON:
				if (changeUpSlot == ChangeUpSlot.RELATIONAL) {
					upRelationalSlotUnit = mother.mother.GetUpRelationalSlotUnit (mother.row, mother.column);
					frame1Icon = upRelationalSlotUnit.frame0Icon;
				} else {
					frame1Icon = UnityEngine.Random.Range (0, 9);
				}
				break;
			case SlotType.HANE_BONUS_ICON:
				if (changeUpSlot == ChangeUpSlot.RELATIONAL) {
					upRelationalSlotUnit = mother.mother.GetUpRelationalSlotUnit (mother.row, mother.column);
					frame1Icon = upRelationalSlotUnit.frame0Icon;
				} else {
					frame1Icon = UnityEngine.Random.Range (0, 10);
				}
				if (Game39Main.GetInstance.OfflineMode() && frame1Icon == 9)
				{
					frame1Icon = 10;
				}
				break;
			}
			
			frame1.spriteName = iconHead + frame1Icon.ToString ();
			frame1.MakePixelPerfect ();
			m_Speed = 5;
			mainItemPosition = Vector3.zero;
			MoveRelative ();
		}
		
		/// <summary>
		/// RELATIONAL copies the lower neighbour's frame0Icon, so that neighbour must be
		/// initialised first. Here a HANE 9 becomes 10 regardless of offline mode.
		/// </summary>
		public void SetFrame2Init ()
		{
			switch (currentSlotType) {
			case SlotType.NO_BONUS_ICON:
				if (changeDownSlot == ChangeDownSlot.RELATIONAL) {
					downRelationalSlotUnit = mother.mother.GetDownRelationalSlotUnit (mother.row, mother.column);
					frame2Icon = downRelationalSlotUnit.frame0Icon;
				} else {
					frame2Icon = UnityEngine.Random.Range (0, 9);
				}
				break;
			case SlotType.HANE_BONUS_ICON:
				if (changeDownSlot == ChangeDownSlot.RELATIONAL) {
					downRelationalSlotUnit = mother.mother.GetDownRelationalSlotUnit (mother.row, mother.column);
					frame2Icon = downRelationalSlotUnit.frame0Icon;
				} else {
					frame2Icon = UnityEngine.Random.Range (0, 10);
				}
				if (frame2Icon == 9)
				{
					frame2Icon = 10;
				}
				break;
			}
			
			
			frame2.spriteName = iconHead + frame2Icon.ToString ();
			frame2.MakePixelPerfect ();
		}
		
		public void IsSpeedUp (bool isAdd)
		{
			maxSpeed = isAdd ? 85 : 70;
		}
		
		/// <summary>
		/// Called once per frame; case 0 does nothing while idle.
		/// </summary>
		public void SlotUpdate ()
		{

			switch (GridStatus) {
			case 0:
				
				break;
			// Spin sets m_Speed to -35, so the first frames move by -25, -15 and -5. The reel
			// nudges upward, then moves down, gaining 10 per frame up to maxSpeed.
			case 1:
				this.m_Speed = this.m_Speed + this.Accelerator;
				if (this.m_Speed > maxSpeed)
				{
					this.m_Speed = maxSpeed;
				}
				// frame2 is hidden once frame0 drops below its rest position; MoveRelative stops
				// moving frame2 while its alpha is not 1.
				if (mainItemPosition.y < 0)
				{
					if (frame2.alpha != 0)
					{
						frame2.alpha = 0;
					}
				}
				mainItemPosition.y -= this.m_Speed;
				MoveRelative ();
				break;
			// ReadyToStop moves the reel itself and switches to state 3 once enough result icons
			// are fed.
			case 2:
				ReadyToStop ();
				break;
			case 3:
				// Until the landing icon is placed, the reel slows by 10% per frame, never below
				// 5. Because toFinalSignal is set, the next wrap in MoveRelative places the final
				// icon.
				if (finalChanged) {
					mainItemPosition.y -= this.m_Speed;
					MoveRelative ();

					// At rest, frame0 sits at -m_ItemSize and frame1, the final icon, sits at y 0.
					// Reaching that point starts the shake and plays sound 19; in turbo only row 0
					// plays it and also stops loop 0.
					if (mainItemPosition.y <= -this.m_ItemSize) {
						GridStatus = 4;
						Shaking ();
						
						if(Game39Main.GetInstance.GetIsTurbo())
						{
							if(row == 0)
							{
								SoundManager.GetInstance.PlayOnce(19);
								SoundManager.GetInstance.StopLoop(0);
							}
						}
						else
						{
							SoundManager.GetInstance.PlayOnce(19);
						}
					}
				} else {
					toFinalSignal = true;
					
					m_Speed = m_Speed*0.9f;
					if (m_Speed < 5)
					{
						m_Speed = 5;
					}
					mainItemPosition.y -= m_Speed;
					MoveRelative ();
				}
				break;
			// Each Shaking call multiplies speed by 0.3. If speed is 5 at landing, it becomes 1.5
			// in state 3 and then 0.45, below 1.5, so the cell finishes on the first state-4
			// frame.
			case 4:
				Shaking ();
				
				if(m_Speed < 1.5f)
				{
					RunSlotUnitFinish();
					
					GridStatus = 0;
				}

				break;
			}
		}
		
		public void RunSlotUnitFinish ()
		{
			mother.RunSlotUnitFinish ();
		}


		/// <summary>
		/// Clears the landing flags and starts state 1 with a negative speed for the upward nudge;
		/// positions and icons carry over from the last stop.
		/// </summary>
		public void Spin ()
		{
			toFinalSignal = false;
			finalChanged = false;
			m_Speed = -35;
			GridStatus = 1;
		}
		
		/// <summary>
		/// Ignored unless spinning, so early or repeated calls do nothing.
		/// </summary>
		public void Stop ()
		{
			if (GridStatus != 1) {
				return;
			}
			
			GridStatus = 2;
		}

		/// <summary>
		/// Damped oscillation around the rest position -m_ItemSize: the amplitude drops to 30% per
		/// call and the phase advances one radian.
		/// </summary>
		void Shaking ()
		{
			m_Speed *= 0.3f;
			mainItemPosition.y = (float)(-m_ItemSize + m_Speed * System.Math.Sin (degree));
			
			degree = degree + 1;
			
			MoveRelative ();
		}
		
		/// <summary>
		/// Each time frame0 passes one item height, frame0 takes frame1's icon and frame1 takes the
		/// next result. With 3 rows, lastCount goes 2 then 1, finalSlotCount reaches 2, and the
		/// state becomes 3. frame2 is not moved here.
		/// </summary>
		public void ReadyToStop ()
		{
			int numOfRow = mother.mother.GetRowData (mother.row);
			mainItemPosition.y -= this.m_Speed;
			if (mainItemPosition.y <= -this.m_ItemSize) {
				mainItemPosition.y += this.m_ItemSize;
				frame0Icon = frame1Icon;
				if (finalSlotCount < numOfRow - 1) {
					if (changeUpSlot == ChangeUpSlot.RELATIONAL) {
						tempr = upRelationalSlotUnit.frame0Icon;
					} else {
						int lastCount = (numOfRow - 1) - finalSlotCount;
						// Re-spins read from the re-spin result table instead of the normal one.
						if(mother.mother.GetIsCurrentReSpin())
						{
							tempr = mother.mother.GetIconResltReSpin (mother.row, lastCount);
						}
						else
						{
							tempr = mother.mother.GetIconReslt (mother.row, lastCount);
						}
					}
					frame1Icon = tempr;
					
					frame0.spriteName = iconHead + frame0Icon.ToString ();
					frame0.alpha = 1f;
					frame0.MakePixelPerfect ();
					
					frame1.spriteName = iconHead + frame1Icon.ToString ();
					frame1.MakePixelPerfect ();
					
					finalSlotCount++;
				}
			}
			
			subItemPosition.y = mainItemPosition.y + m_ItemSize;
			frame0.transform.localPosition = mainItemPosition;
			frame1.transform.localPosition = subItemPosition;
			
			if (finalSlotCount >= numOfRow - 1) {
				GridStatus = 3;
			}
		}
		
		/// <summary>
		/// Handles wraps during spinning and landing, then positions the frames. Outside landing
		/// the new frame1 icon comes from the upper neighbour or a random draw. On the landing wrap
		/// it gets finalIcon or the neighbour's icon, and finalChanged stops further wraps so the
		/// reel can rest at -m_ItemSize.
		/// </summary>
		void MoveRelative ()
		{
			if (mainItemPosition.y <= -this.m_ItemSize) {
				if (!finalChanged) {
					mainItemPosition.y += this.m_ItemSize;
					// frame0 takes frame1's icon before frame1 changes, so the strip appears to
					// move down by exactly one icon.
					frame0Icon = frame1Icon;
					
					if (!toFinalSignal) {
						switch (currentSlotType) {
						case SlotType.NO_BONUS_ICON:
							if (changeUpSlot == ChangeUpSlot.RELATIONAL) {
								tempr = upRelationalSlotUnit.frame0Icon;
							} else {
								tempr = UnityEngine.Random.Range (minIndex, maxIndex);
							}
							break;
							
						case SlotType.HANE_BONUS_ICON:
							if (changeUpSlot == ChangeUpSlot.RELATIONAL) {
								tempr = upRelationalSlotUnit.frame0Icon;
							} else {
								tempr = UnityEngine.Random.Range (minIndex, maxIndex);
								if (tempr == 9)
								{
									tempr = 10;
								}
							}
							break;
						}
					} else {
						degree = 0;
						if (changeUpSlot == ChangeUpSlot.RELATIONAL) {
							tempr = upRelationalSlotUnit.frame0Icon;
						} else {
							tempr = finalIcon;
						}
						finalChanged = true;
					}
					frame1Icon = tempr;
					
					frame0.spriteName = iconHead + frame0Icon.ToString ();
					frame0.alpha = 1f;
					frame0.MakePixelPerfect ();
					frame1.spriteName = iconHead + frame1Icon.ToString ();
					frame1.MakePixelPerfect ();
				}
			}
			
			subItemPosition.y = mainItemPosition.y + m_ItemSize;
			frame0.transform.localPosition = mainItemPosition;
			frame1.transform.localPosition = subItemPosition;
			// frame2 follows frame0 only while fully visible.
			if (frame2.alpha == 1) {
				helpItemPosition.y = mainItemPosition.y - m_ItemSize;
				frame2.transform.localPosition = helpItemPosition;
			}
		}
		
		public void IconSetAlpha (float alpheValue)
		{
			iconRootAlphaManager.SetAlpha(alpheValue);
		}
		
		/// <summary>
		/// Sets frame1 directly. Indices 91 and 92 keep their own sprite but record finalIcon 9;
		/// any other index is copied as is.
		/// </summary>
		public void SetFrame1Icon(int iconIndex)
		{
			frame1.spriteName = this.iconHead + iconIndex;
			frame1.MakePixelPerfect();
			
			frame1Icon = iconIndex;

			switch(iconIndex)
			{
			case 91:case 92:
				finalIcon = 9;
				break;
			default:
				finalIcon = frame1Icon;
				break;
			}
		}
		
		public string GetFrame0Icon()
		{
			return frame0.spriteName;
		}
		
		public void SetFrame2Icon(string iconSpriteName)
		{
			frame2.spriteName = iconSpriteName;
			frame2.MakePixelPerfect();
		}
		
		public void SetUpIconRunState(ChangeUpSlot state)
		{
			changeUpSlot = state;
		}
		
		public void SetDownIconRunState(ChangeDownSlot state)
		{
			changeDownSlot = state;
		}
		
		public ChangeDownSlot GetChangeDownSlotState()
		{
			return changeDownSlot;
		}
		
		public void BoneFadeInPlay()
		{
			boneAlphaManager.FadeInPlay(BoneFinishedFadeIn);
		}
		
		public void BoneFinishedFadeIn()
		{
			mother.BoneFinishedFadeIn();
		}
		
		public void BoneSetAlpha0()
		{
			boneAlphaManager.SetAlpha(0f);
		}
		
		/// <summary>
		/// Fades the bone icon out and at once shows the non-winning frame; completion reaches
		/// mother through BoneFinishedFadeOut.
		/// </summary>
		public void BoneFadeOutPlay()
		{
			boneAlphaManager.FadeOutPlay(BoneFinishedFadeOut);
			
			ShowBoneFrame(false);
		}
		
		public void BoneFinishedFadeOut()
		{
			mother.BoneFinishedFadeOut();
		}
		
		/// <summary>
		/// Winning uses the first sprite and anything else the second; either way the frame is made
		/// fully visible.
		/// </summary>
		public void ShowBoneFrame(bool isWin)
		{
			if(isWin)
			{
				boneFrame.spriteName = "pd_000";
			}
			else
			{
				boneFrame.spriteName = "pd_001";
			}
			boneFrame.MakePixelPerfect();
			boneFrame.alpha = 1f;
		}
		
		public void IconRootFadeOutPlay()
		{
			iconRootAlphaManager.FadeOutPlay(IconRootFinishedFadeOut);
		}
		
		public void IconRootFinishedFadeOut()
		{
			mother.IconRootFinishedFadeOut();
		}
		
		public void SetIconRootAlpha(float alphaValue)
		{
			iconRootAlphaManager.SetAlpha(alphaValue);
		}
		
		public void IconRootFadeInPlay()
		{
			iconRootAlphaManager.FadeInPlay(IconRootFinishedFadeIn);
		}

		public void IconRootFinishedFadeIn()
		{
			mother.IconRootFinishedFadeIn();
		}
		
		

		/// <summary>
		/// The grey colour is only applied here, never removed; BonePageReaet resets the rate
		/// animation.
		/// </summary>
		public void SetBoneIconRate(long rate, bool isGreyAlpha)
		{
			boneRateAni.SetNum(rate);
			if(isGreyAlpha)
			{
				boneRateAni.SetGreyColor();
			}
		}
		
		public void BoneRateFadeOutPlay()
		{
			boneRateAlphaAni.FadeOutPlay(BoneRateFadeOutFinished);
		}

		public void BoneRateFadeOutFinished()
		{
			mother.BoneRateFadeOutFinished();
		}
		
		/// <summary>
		/// Hides the bone frame, resets the rate animation and restores the rate alpha for the next
		/// display.
		/// </summary>
		public void BonePageReaet()
		{
			boneFrame.alpha = 0f;
			boneRateAni.Reset();
			boneRateAlphaAni.SetAlpha(1f);
		}


		#region Reset
		/// <summary>
		/// Full reset: also restores the change modes recorded in Init.
		/// </summary>
		public void Reset ()
		{
			BothReset ();
			
			changeUpSlot = resetUpSlot;
			changeDownSlot = resetDownSlot;
		}
		
		public void ReSpinReset ()
		{
			BothReset ();
		}
		
		/// <summary>
		/// Shared by both resets. It clears the feed counter so ReadyToStop feeds every row again,
		/// and shows frame2, which spinning hid.
		/// </summary>
		void BothReset ()
		{
			finalSlotCount = 0;
			
			frame2.alpha = 1f;
		}
		#endregion
	}
}//namespace
