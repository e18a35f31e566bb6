/*
 * Drives one vertical column of a slot-machine reel built from NGUI sprites. OnStartInit builds a
 * strip of icon slots, startRun starts a state machine that the owner advances by calling
 * RunUpdate repeatedly, and stop asks for a halt that lands on the preset target icons. Scrolling
 * moves every slot down by m_fCurrentHead; each time the head drops to zero or below, it jumps
 * back one icon height, every slot's data shifts down one place, and slot 0 gets a new icon. Each
 * state feeds slot 0 from a different SingleRoller: next-target icons while starting, random icons
 * while running, then pre-target and final-target icons while stopping. Callbacks report the end
 * of the random sequence, readiness to stop, the end of the start phase and the full stop.
 */
using UnityEngine;

namespace Elveria
{
	public class SlotBar : MonoBehaviour
	{
		public int m_nID;
		public delegate void onBarDoSomeEnd(int barID);
		public delegate void onFinished();
		public int m_nHeight = 120;
		public GameObject m_prefabIcon;
		/// <summary>
		/// Overwritten by displayIconNum in OnStartInit.
		/// </summary>
		private int m_nVisibleIconNum = 4;
		private Vector2 m_vPos = Vector2.zero;
		public int m_nAddSpeed = 5;
		public int m_nMaxSpeed = 100;
		public float m_fStopSpeedReduce = 0.5f;
		/// <summary>
		/// Sources of the icons fed into slot 0 in each state; m_FinalTarget and m_RandomIcon are
		/// created in OnStartInit, the other two only by their setters.
		/// </summary>
		private SingleRoller m_PreTarget;
		private SingleRoller m_NextTarget;
		private SingleRoller m_FinalTarget;
		private SingleRoller m_RandomIcon;
		private SlotBar.SingleIcon[] m_arrSlotIcons;
		/// <summary>
		/// Pending stop request, set by stop and acted on in updateRun when the random sequence
		/// next ends.
		/// </summary>
		private bool m_bReadyStopIcon;
		public SlotBar.onBarDoSomeEnd m_onRandomEnd;
		public SlotBar.onBarDoSomeEnd m_onCompleteStop;
		public SlotBar.onBarDoSomeEnd m_onReadyStop;
		public SlotBar.onFinished m_onCompleteReadyRunIcon;
		/// <summary>
		/// Loop counters shared by several methods; each loop resets its counter, and no loop body
		/// calls a method that reuses the same counter.
		/// </summary>
		private int i;
		private int j;
		private int k;
		public SlotBar.eState m_eState;
		/// <summary>
		/// Vertical offset of the whole strip from its rest layout; after a wrap it lies in (0,
		/// m_nHeight].
		/// </summary>
		private float m_fCurrentHead;
		private float m_fCurrentSpeed;
		/// <summary>
		/// Angle in radians fed to Mathf.Cos during the shake.
		/// </summary>
		private float m_fStopDegree;
		private int m_nInitMaxSpeed;
		public bool m_bIsStartEffect;
		public bool m_bIsStopEffect;
		private bool m_bPlayStopSound;
		private int m_nStopSoundType;
		private float m_fPosY;
		/// <summary>
		/// Creates two more slots than displayIconNum and stacks them top to bottom at y = 3h -
		/// i*h, so with 4 visible icons and h = 120 they sit at 360, 240, 120, 0, -120 and -240.
		/// Must run before any other method, because the slot array, m_FinalTarget and m_RandomIcon
		/// are built only here. It also saves the m_nMaxSpeed value that reset restores.
		/// </summary>
		public void OnStartInit(int id, int displayIconNum, int sizeType)
		{
			this.m_nID = id;
			this.m_nVisibleIconNum = displayIconNum;
			this.m_arrSlotIcons = new SlotBar.SingleIcon[this.m_nVisibleIconNum + 2];
			GameObject iconObject = null;
			float iconY = 0f;
			this.i = 0;
			while (this.i < this.m_arrSlotIcons.Length)
			{
				iconObject = NGUITools.AddChild(base.gameObject, this.m_prefabIcon);
				iconObject.transform.localScale = new Vector3(1f, 1f, 1f);
				// Depths step by 2 per slot, so each slot's overlay at depth + 1 never shares a
				// depth with the next slot's icon.
				this.m_arrSlotIcons[this.i] = new SlotBar.SingleIcon(iconObject, sizeType, this.i * 2);
				iconY = -(float)this.i * this.m_nHeight + this.m_nHeight * 3;
				this.m_vPos.x = 0f;
				this.m_vPos.y = iconY;
				this.m_arrSlotIcons[this.i].m_Trans.localPosition = this.m_vPos;
				this.i++;
			}
			this.m_FinalTarget = new SingleRoller(this.m_nVisibleIconNum);
			this.m_RandomIcon = new SingleRoller(this.m_nVisibleIconNum);
			this.m_nInitMaxSpeed = this.m_nMaxSpeed;
		}
		private void OnDestroy()
		{
			this.m_onRandomEnd = null;
			this.m_onCompleteReadyRunIcon = null;
			this.m_onReadyStop = null;
			this.m_onCompleteStop = null;
		}
		/// <summary>
		/// addRunSpeed still caps the raised limit at m_nHeight, and reset undoes it, so the
		/// increase only lasts if this is called after startRun.
		/// </summary>
		public void AddMaxSpeed()
		{
			this.m_nMaxSpeed += 10;
		}
		/// <summary>
		/// Starts a spin from rest; the next-target counter is not cleared here but when the
		/// eReadyRunIcon phase finishes.
		/// </summary>
		public void startRun()
		{
			this.doStateRunUpEffect();
			this.reset();
		}
		/// <summary>
		/// Clears the final, pre-target and random counters and any pending stop; m_NextTarget's
		/// counter and m_eState are left as they are.
		/// </summary>
		public void reset()
		{
			this.m_nMaxSpeed = this.m_nInitMaxSpeed;
			this.m_fCurrentHead = 0f;
			this.m_fCurrentSpeed = 0f;
			this.setFinalTargetShowEndCount(0);
			this.setPreTargetShowEndCount(0);
			this.setRandomIconShowEndCount(0);
			this.m_bReadyStopIcon = false;
		}
		private void playStopSound()
		{
			// The stop sound always plays; types 1 to 3 each add one more sound, and any other
			// value adds none.
			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngStop);
			if (this.m_nStopSoundType == 1)
			{
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngBgDown1);
			}
			if (this.m_nStopSoundType == 2)
			{
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngBgDown2);
			}
			if (this.m_nStopSoundType == 3)
			{
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngBgDown3);
			}
		}
		/// <summary>
		/// Only records the request, and the bar keeps spinning until the random sequence next runs
		/// out in updateRun. In any other state, including a stop already under way, the call is
		/// ignored and the sound settings stay unchanged.
		/// </summary>
		public void stop(bool bPlayStopSound, int stopSoundType)
		{
			if (this.m_eState == SlotBar.eState.eRunUpEffect || this.m_eState == SlotBar.eState.eReadyRunIcon || this.m_eState == SlotBar.eState.eRun)
			{
				this.m_bPlayStopSound = bPlayStopSound;
				this.m_nStopSoundType = stopSoundType;
				this.m_bReadyStopIcon = true;
			}
		}
		/// <summary>
		/// Element k goes to slot k + 1, so slot 0 is untouched; setSlotShowIcon skips null
		/// entries, negative icons and elements beyond the last slot.
		/// </summary>
		public void setIcon(SingleRoller.IconData[] iconData)
		{
			this.k = 0;
			while (this.k < iconData.Length)
			{
				this.setSlotShowIcon(this.k + 1, iconData[this.k]);
				this.k++;
			}
		}
		public void setTarget(SingleRoller.IconData[] target)
		{
			this.m_FinalTarget.setAllIconData(target);
		}
		public void setRandom(SingleRoller.IconData[] ran)
		{
			this.m_RandomIcon.setAllIconData(ran);
		}
		/// <summary>
		/// A null argument is ignored and keeps the previous pre-target roller; with none set, the
		/// stop goes straight from random icons to final targets.
		/// </summary>
		public void setPreTarget(SingleRoller.IconData[] preTarget)
		{
			if (preTarget == null)
			{
				return;
			}
			this.m_PreTarget = new SingleRoller(preTarget.Length);
			this.m_PreTarget.setAllIconData(preTarget);
		}
		/// <summary>
		/// Unlike setPreTarget there is no null check, and updateReadyRunIcon and updateReadyStop
		/// use m_NextTarget unguarded, so this must be called before the bar reaches eReadyRunIcon.
		/// </summary>
		public void setNextTarget(SingleRoller.IconData[] nextTarget)
		{
			this.m_NextTarget = new SingleRoller(nextTarget.Length);
			this.m_NextTarget.setAllIconData(nextTarget);
		}
		/// <summary>
		/// Feeds one next-target icon into slot 0 and advances that counter; updateReadyStop waits
		/// for exactly one such icon after the finals.
		/// </summary>
		public void setSlotShowNextOneIcon()
		{
			this.setSlotShowIcon(0, this.getNextTargetShowIconData());
			this.addNextTargetShowEndCount();
		}
		/// <summary>
		/// Puts the first pre-target icon into the last slot without advancing the pre-target
		/// counter; does nothing when no pre-target is set.
		/// </summary>
		public void setSlotShowPreOneIcon()
		{
			this.setSlotShowIcon(this.m_arrSlotIcons.Length - 1, this.getPreTargetOneIcon(0));
		}
		public void SetIconAlpha(int index, float alpha)
		{
			this.m_arrSlotIcons[index].SetAlpha(alpha);
		}
		public void SetAllIconAlpha(float alpha)
		{
			this.j = 0;
			while (this.j < this.m_arrSlotIcons.Length)
			{
				this.m_arrSlotIcons[this.j].SetAlpha(alpha);
				this.j++;
			}
		}
		public void SetIconDark(int index, bool dark, bool changeColor = false)
		{
			this.m_arrSlotIcons[index].SetDark(dark, changeColor);
		}
		public void SetAllIconDark(bool dark, bool changeColor = false)
		{
			this.j = 0;
			while (this.j < this.m_arrSlotIcons.Length)
			{
				this.m_arrSlotIcons[this.j].SetDark(dark, changeColor);
				this.j++;
			}
		}
		/// <summary>
		/// Not a Unity message, so the owner must call it on each tick. A state change made here
		/// only takes effect on the next call, except in eRunUpEffect without m_bIsStartEffect,
		/// which only switches to eReadyRunIcon and does not move the strip on this call.
		/// </summary>
		public void RunUpdate()
		{
			if (this.m_eState == SlotBar.eState.eIdle)
			{
				return;
			}
			if (this.m_eState == SlotBar.eState.eRunUpEffect)
			{
				if (this.m_bIsStartEffect)
				{
					this.updateRunUpEffect();
				}
				else
				{
					this.doStateReadyRunIcon();
				}
			}
			else
			{
				if (this.m_eState == SlotBar.eState.eReadyRunIcon)
				{
					this.updateReadyRunIcon();
				}
				else
				{
					if (this.m_eState == SlotBar.eState.eRun)
					{
						this.updateRun();
					}
					else
					{
						if (this.m_eState == SlotBar.eState.eReadyStopIcon)
						{
							this.updateReadyStopIcon();
						}
						else
						{
							if (this.m_eState == SlotBar.eState.eReadyStop)
							{
								this.updateReadyStop();
							}
							else
							{
								if (this.m_eState == SlotBar.eState.eStop)
								{
									this.updateStop();
								}
								else
								{
									if (this.m_eState == SlotBar.eState.eShake)
									{
										this.updateShake();
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Optional bounce: the strip moves up until the head reaches half a height (integer
		/// division, so 60 for h = 120), and the speed gained carries over into the downward phase.
		/// </summary>
		private void updateRunUpEffect()
		{
			this.addRunSpeed();
			this.moveUp();
			if (this.isReachMoveUpLimit())
			{
				this.doStateReadyRunIcon();
			}
			this.fixPosition();
		}
		private void updateReadyRunIcon()
		{
			this.addRunSpeed();
			this.moveDown();
			if (this.isReachBottom())
			{
				this.moveToOriginal();
				// Checked before the shift so that a next-target sequence already at its end
				// switches to eRun at once; changeIcon, which reads m_eState, then feeds a random
				// icon instead.
				if (this.isNextIconShowEnd())
				{
					this.setNextTargetShowEndCount(0);
					this.doCompleteReadyRunIcon();
					this.doStateRun();
				}
				// Checked again after feeding, so the phase ends on the same wrap that delivers
				// the last next-target icon.
				this.changeIcon();
				if (this.isNextIconShowEnd())
				{
					this.setNextTargetShowEndCount(0);
					this.doCompleteReadyRunIcon();
					this.doStateRun();
				}
			}
			this.fixPosition();
		}
		private void updateRun()
		{
			this.addRunSpeed();
			this.moveDown();
			if (this.isReachBottom())
			{
				this.moveToOriginal();
				this.changeIcon();
				// When the random sequence runs out, a pending stop begins with the random counter
				// left at its end, so changeOnReadyStopIcon moves on to pre-target icons.
				// Otherwise the counter restarts at 0 and m_onRandomEnd reports the wrap.
				if (this.isRandomIconShowEnd())
				{
					if (this.m_bReadyStopIcon)
					{
						this.doStateReadyStopIcon();
					}
					else
					{
						this.setRandomIconShowEndCount(0);
						if (this.m_onRandomEnd != null)
						{
							this.m_onRandomEnd(this.m_nID);
						}
					}
				}
			}
			this.fixPosition();
		}
		/// <summary>
		/// From here on there is no acceleration; the strip keeps the speed it had when the stop
		/// began.
		/// </summary>
		private void updateReadyStopIcon()
		{
			this.moveDown();
			if (this.isReachBottom())
			{
				this.moveToOriginal();
				this.changeIcon();
				// With no pre-target this is true on the first wrap.
				if (this.isPreIconShowEnd())
				{
					this.doStateReadyStop();
				}
			}
			this.fixPosition();
		}
		private void updateReadyStop()
		{
			this.moveDown();
			if (this.isReachBottom())
			{
				this.moveToOriginal();
				this.changeIcon();
				// Passes only after every final-target icon and then exactly one next-target icon
				// have gone into slot 0.
				if (this.isTargetIconShowEndAndNextIconShowOne())
				{
					this.doStateStop();
				}
			}
			this.fixPosition();
		}
		/// <summary>
		/// No wrap and no icon change here: the strip finishes its last partial step, leaving the
		/// head at or just below zero before completing or shaking.
		/// </summary>
		private void updateStop()
		{
			this.moveDown();
			if (this.isReachBottom())
			{
				this.m_fStopDegree = 0f;
				if (this.m_bIsStopEffect)
				{
					this.doStateShake();
				}
				else
				{
					this.doCompleteStop();
				}
			}
			this.fixPosition();
		}
		/// <summary>
		/// Example with speed 100 and a factor of 0.5: 50 gives a head of -100 at angle 0, and 25
		/// gives (int)(-50 * cos 0.5) = -43. The offsets shrink until the seventh call brings the
		/// speed to 0.78, and the bar completes.
		/// </summary>
		private void updateShake()
		{
			this.m_fCurrentSpeed *= this.m_fStopSpeedReduce;
			if (this.m_fCurrentSpeed < 1f)
			{
				this.doCompleteStop();
			}
			else
			{
				// The head is set, not added: an offset that swings with cosine and scales with
				// the shrinking speed.
				this.m_fCurrentHead = (int)(-this.m_fCurrentSpeed * Mathf.Cos(this.m_fStopDegree) * 2f);
				this.m_fStopDegree += 0.5f;
				this.fixPosition();
			}
		}
		/// <summary>
		/// Speed grows by m_nAddSpeed per call up to m_nMaxSpeed, and the cap itself is lowered to
		/// m_nHeight until reset. This keeps each step at most one height: a wrap adds back only
		/// one height and shifts icons only one slot, so a faster step would leave the head still
		/// below zero after the wrap.
		/// </summary>
		private void addRunSpeed()
		{
			this.m_fCurrentSpeed += this.m_nAddSpeed;
			if (this.m_nMaxSpeed >= this.m_nHeight)
			{
				this.m_nMaxSpeed = this.m_nHeight;
			}
			if (this.m_fCurrentSpeed >= this.m_nMaxSpeed)
			{
				this.m_fCurrentSpeed = this.m_nMaxSpeed;
			}
		}
		private void moveUp()
		{
			this.m_fCurrentHead += this.m_fCurrentSpeed;
		}
		private void moveDown()
		{
			this.m_fCurrentHead -= this.m_fCurrentSpeed;
		}
		/// <summary>
		/// Undoes one height of travel right after the icons shift one slot, so the picture stays
		/// continuous.
		/// </summary>
		private void moveToOriginal()
		{
			this.m_fCurrentHead += this.m_nHeight;
		}
		private bool isReachMoveUpLimit()
		{
			return this.m_fCurrentHead >= this.m_nHeight / 2;
		}
		private bool isReachBottom()
		{
			return this.m_fCurrentHead <= 0f;
		}
		private void doStateIdle()
		{
			this.m_eState = SlotBar.eState.eIdle;
		}
		private void doStateRunUpEffect()
		{
			this.m_eState = SlotBar.eState.eRunUpEffect;
		}
		private void doStateReadyRunIcon()
		{
			this.m_eState = SlotBar.eState.eReadyRunIcon;
		}
		private void doStateRun()
		{
			this.m_eState = SlotBar.eState.eRun;
		}
		/// <summary>
		/// Entering this state also fires m_onReadyStop.
		/// </summary>
		private void doStateReadyStopIcon()
		{
			this.m_eState = SlotBar.eState.eReadyStopIcon;
			this.doReadyStop();
		}
		private void doStateReadyStop()
		{
			this.m_eState = SlotBar.eState.eReadyStop;
		}
		private void doStateStop()
		{
			this.m_eState = SlotBar.eState.eStop;
		}
		private void doStateShake()
		{
			// The stop sound plays only on the shake path; a stop without m_bIsStopEffect is
			// silent.
			if (this.m_bPlayStopSound)
			{
				this.playStopSound();
			}
			this.m_eState = SlotBar.eState.eShake;
		}
		private void doCompleteReadyRunIcon()
		{
			if (this.m_onCompleteReadyRunIcon != null)
			{
				this.m_onCompleteReadyRunIcon();
			}
		}
		private void doReadyStop()
		{
			if (this.m_onReadyStop != null)
			{
				this.m_onReadyStop(this.m_nID);
			}
		}
		/// <summary>
		/// Snaps the strip to rest and reports before idling, so the callback runs while m_eState
		/// is still eStop or eShake.
		/// </summary>
		private void doCompleteStop()
		{
			this.m_fCurrentHead = 0f;
			this.fixPosition();
			if (this.m_onCompleteStop != null)
			{
				this.m_onCompleteStop(this.m_nID);
			}
			this.doStateIdle();
		}
		/// <summary>
		/// Repeats OnStartInit's layout offset by the head, so a positive head draws every slot
		/// above its rest position by up to one height.
		/// </summary>
		private void fixPosition()
		{
			this.i = 0;
			while (this.i < this.m_arrSlotIcons.Length)
			{
				this.m_fPosY = this.m_fCurrentHead + (-(float)this.i * this.m_nHeight + this.m_nHeight * 3);
				this.m_vPos.x = 0f;
				this.m_vPos.y = this.m_fPosY;
				this.m_arrSlotIcons[this.i].m_Trans.localPosition = this.m_vPos;
				this.i++;
			}
		}
		/// <summary>
		/// Out-of-range slots, null data and negative icons are ignored, so a slot fed from a
		/// missing roller keeps its old icon.
		/// </summary>
		private void setSlotShowIcon(int arrSlotIconsIndex, SingleRoller.IconData iconData)
		{
			if (arrSlotIconsIndex < 0 || arrSlotIconsIndex >= this.m_arrSlotIcons.Length || iconData == null || iconData.m_Icon < 0)
			{
				return;
			}
			this.m_arrSlotIcons[arrSlotIconsIndex].setIcon(iconData);
		}
		private bool isPreIconShowEnd()
		{
			// No pre-target counts as already finished.
			if (this.m_PreTarget == null)
			{
				return true;
			}
			return this.m_PreTarget.isShowToEnd();
		}
		private bool isNextIconShowEnd()
		{
			return this.m_NextTarget.isShowToEnd();
		}
		private bool isTargetIconShowEnd()
		{
			return this.m_FinalTarget.isShowToEnd();
		}
		private bool isTargetIconShowEndAndNextIconShowOne()
		{
			return this.m_FinalTarget.isShowToEnd() && this.m_NextTarget.getShowEndCount() == 1;
		}
		private bool isRandomIconShowEnd()
		{
			return this.m_RandomIcon.isShowToEnd();
		}
		private void setPreTargetShowEndCount(int count)
		{
			if (this.m_PreTarget == null)
			{
				return;
			}
			this.m_PreTarget.setShowEndCount(count);
		}
		private void addPreTargetShowEndCount()
		{
			if (this.m_PreTarget == null)
			{
				return;
			}
			this.m_PreTarget.addShowEndCount();
		}
		private void setNextTargetShowEndCount(int count)
		{
			this.m_NextTarget.setShowEndCount(count);
		}
		private void addNextTargetShowEndCount()
		{
			this.m_NextTarget.addShowEndCount();
		}
		private void setFinalTargetShowEndCount(int count)
		{
			this.m_FinalTarget.setShowEndCount(count);
		}
		private void addFinalTargetShowEndCount()
		{
			this.m_FinalTarget.addShowEndCount();
		}
		private void setRandomIconShowEndCount(int count)
		{
			this.m_RandomIcon.setShowEndCount(count);
		}
		private void addRandomIconShowEndCount()
		{
			this.m_RandomIcon.addShowEndCount();
		}
		private SingleRoller.IconData getPreTargetOneIcon(int arrayIndex)
		{
			if (this.m_PreTarget == null)
			{
				return null;
			}
			return this.m_PreTarget.getOneIconData(arrayIndex);
		}
		private int getPreTargetNextIconArrayIndex()
		{
			if (this.m_PreTarget == null)
			{
				// Returns -1 with no pre-target; getPreTargetOneIcon then returns null anyway.
				return -1;
			}
			return this.m_PreTarget.getNextIconArrayIndex();
		}
		private SingleRoller.IconData getPreTargetShowIconIndex()
		{
			int preTargetNextIconArrayIndex = this.getPreTargetNextIconArrayIndex();
			SingleRoller.IconData preTargetOneIcon = this.getPreTargetOneIcon(preTargetNextIconArrayIndex);
			return preTargetOneIcon;
		}
		private void setSlotShowPreIcon(int arrSlotIconsIndex)
		{
			this.setSlotShowIcon(arrSlotIconsIndex, this.getPreTargetShowIconIndex());
			this.addPreTargetShowEndCount();
		}
		private SingleRoller.IconData getNextTargetOneIcon(int arrayIndex)
		{
			if (this.m_NextTarget == null)
			{
				return null;
			}
			return this.m_NextTarget.getOneIconData(arrayIndex);
		}
		private int getNextTargetNextIconArrayIndex()
		{
			if (this.m_NextTarget == null)
			{
				return 0;
			}
			return this.m_NextTarget.getNextIconArrayIndex();
		}
		private SingleRoller.IconData getNextTargetShowIconData()
		{
			int nextTargetNextIconArrayIndex = this.getNextTargetNextIconArrayIndex();
			SingleRoller.IconData nextTargetOneIcon = this.getNextTargetOneIcon(nextTargetNextIconArrayIndex);
			return nextTargetOneIcon;
		}
		private void setSlotShowNextIcon(int arrSlotIconsIndex)
		{
			this.setSlotShowIcon(arrSlotIconsIndex, this.getNextTargetShowIconData());
			this.addNextTargetShowEndCount();
		}
		private SingleRoller.IconData getFinalTargetOneIcon(int arrayIndex)
		{
			if (this.m_FinalTarget == null)
			{
				return null;
			}
			return this.m_FinalTarget.getOneIconData(arrayIndex);
		}
		private int getFinalTargetNextIconArrayIndex()
		{
			if (this.m_FinalTarget == null)
			{
				return 0;
			}
			return this.m_FinalTarget.getNextIconArrayIndex();
		}
		private SingleRoller.IconData getFinalTargetShowIconData()
		{
			int finalTargetNextIconArrayIndex = this.getFinalTargetNextIconArrayIndex();
			SingleRoller.IconData finalTargetOneIcon = this.getFinalTargetOneIcon(finalTargetNextIconArrayIndex);
			return finalTargetOneIcon;
		}
		private void setSlotShowFinalTargetIcon(int arrSlotIconsIndex)
		{
			this.setSlotShowIcon(arrSlotIconsIndex, this.getFinalTargetShowIconData());
			this.addFinalTargetShowEndCount();
		}
		private SingleRoller.IconData getRandomOneIcon(int arrayIndex)
		{
			if (this.m_RandomIcon == null)
			{
				return null;
			}
			return this.m_RandomIcon.getOneIconData(arrayIndex);
		}
		private int getRandomNextIconArrayIndex()
		{
			if (this.m_RandomIcon == null)
			{
				return 0;
			}
			return this.m_RandomIcon.getNextIconArrayIndex();
		}
		private SingleRoller.IconData getRandomShowIconData()
		{
			int randomNextIconArrayIndex = this.getRandomNextIconArrayIndex();
			SingleRoller.IconData randomOneIcon = this.getRandomOneIcon(randomNextIconArrayIndex);
			return randomOneIcon;
		}
		private void setSlotShowRandomIcon(int arrSlotIconsIndex)
		{
			this.setSlotShowIcon(arrSlotIconsIndex, this.getRandomShowIconData());
			this.addRandomIconShowEndCount();
		}
		/// <summary>
		/// Copies the icon data of the slot above. SingleIcon.setIcon copies the fields into its
		/// own object, so slots never share an IconData instance.
		/// </summary>
		private void setSlotShowContinuityIcon(int arrSlotIconsIndex)
		{
			if (arrSlotIconsIndex - 1 < 0 || arrSlotIconsIndex - 1 >= this.m_arrSlotIcons.Length)
			{
				return;
			}
			SingleRoller.IconData iconData = this.m_arrSlotIcons[arrSlotIconsIndex - 1].getIconData();
			this.setSlotShowIcon(arrSlotIconsIndex, iconData);
		}
		private void changeIcon()
		{
			// This test sits outside the else-if chain; the chain checks other states, so at most
			// one branch runs.
			if (this.m_eState == SlotBar.eState.eReadyRunIcon)
			{
				this.changeOnReadyRunIcon();
			}
			if (this.m_eState == SlotBar.eState.eRun)
			{
				this.changeOnRun();
			}
			else
			{
				if (this.m_eState == SlotBar.eState.eReadyStopIcon)
				{
					this.changeOnReadyStopIcon();
				}
				else
				{
					if (this.m_eState == SlotBar.eState.eReadyStop)
					{
						this.changeOnReadyStop();
					}
				}
			}
		}
		/// <summary>
		/// Walks from the last slot up to slot 0, so each slot copies its upper neighbour before
		/// that neighbour is overwritten; walking the other way would copy slot 0's old icon into
		/// every slot. Slot 0 then takes a new next-target icon.
		/// </summary>
		private void changeOnReadyRunIcon()
		{
			this.i = this.m_arrSlotIcons.Length - 1;
			while (this.i >= 0)
			{
				if (this.i == 0)
				{
					this.setSlotShowNextIcon(this.i);
				}
				else
				{
					if (this.i > 0)
					{
						this.setSlotShowContinuityIcon(this.i);
					}
				}
				this.i--;
			}
		}
		/// <summary>
		/// Same bottom-up shift as changeOnReadyRunIcon, feeding a random icon into slot 0.
		/// </summary>
		private void changeOnRun()
		{
			this.i = this.m_arrSlotIcons.Length - 1;
			while (this.i >= 0)
			{
				if (this.i == 0)
				{
					this.setSlotShowRandomIcon(this.i);
				}
				else
				{
					if (this.i > 0)
					{
						this.setSlotShowContinuityIcon(this.i);
					}
				}
				this.i--;
			}
		}
		/// <summary>
		/// Slot 0 takes random icons until that sequence ends, then pre-target icons; updateRun
		/// enters this state with the random sequence already ended, so pre-target icons follow at
		/// once.
		/// </summary>
		private void changeOnReadyStopIcon()
		{
			this.i = this.m_arrSlotIcons.Length - 1;
			while (this.i >= 0)
			{
				if (this.i == 0)
				{
					if (!this.isRandomIconShowEnd())
					{
						this.setSlotShowRandomIcon(this.i);
					}
					else
					{
						this.setSlotShowPreIcon(this.i);
					}
				}
				else
				{
					if (this.i > 0)
					{
						this.setSlotShowContinuityIcon(this.i);
					}
				}
				this.i--;
			}
		}
		/// <summary>
		/// Feeds all final-target icons, then next-target icons; the finals check runs once per
		/// call, before the shift.
		/// </summary>
		private void changeOnReadyStop()
		{
			if (!this.isTargetIconShowEnd())
			{
				this.i = this.m_arrSlotIcons.Length - 1;
				while (this.i >= 0)
				{
					if (this.i == 0)
					{
						this.setSlotShowFinalTargetIcon(this.i);
					}
					else
					{
						if (this.i > 0)
						{
							this.setSlotShowContinuityIcon(this.i);
						}
					}
					this.i--;
				}
			}
			else
			{
				this.i = this.m_arrSlotIcons.Length - 1;
				while (this.i >= 0)
				{
					if (this.i == 0)
					{
						this.setSlotShowNextOneIcon();
					}
					else
					{
						if (this.i > 0)
						{
							this.setSlotShowContinuityIcon(this.i);
						}
					}
					this.i--;
				}
			}
		}
		/// <summary>
		/// Wraps one prefab instance, which needs a child "Icon" sprite with a "20Percent" child
		/// sprite, each carrying a ColorEffect; it keeps its own copy of the data it shows.
		/// </summary>
		public class SingleIcon
		{
			public Transform m_Trans;
			private UISprite m_sprIcon;
			private UISprite m_spr20Percent;
			private ColorEffect m_colorIcon;
			private ColorEffect m_colorPercent;
			private int m_nSizeType;
			private SingleRoller.IconData m_IconData;
			private int m_nIconType;
			private bool m_bShow20Percent;
			public SingleIcon(GameObject go, int sizeType, int depth)
			{
				this.m_Trans = go.transform;
				this.m_sprIcon = this.m_Trans.Find("Icon").GetComponent<UISprite>();
				this.m_colorIcon = this.m_sprIcon.GetComponent<ColorEffect>();
				this.m_spr20Percent = this.m_sprIcon.transform.Find("20Percent").GetComponent<UISprite>();
				this.m_colorPercent = this.m_spr20Percent.GetComponent<ColorEffect>();
				this.m_nSizeType = sizeType;
				this.m_sprIcon.depth = depth;
				this.m_spr20Percent.depth = depth + 1;
				this.m_IconData = new SingleRoller.IconData();
			}
			/// <summary>
			/// A negative icon is clamped to 0 on the caller's object too. The sprite name joins
			/// the size name and the type name with an underscore, the overlay appears only when
			/// m_Show20Percent is set, and the colour returns to undarkened.
			/// </summary>
			public void setIcon(SingleRoller.IconData iconData)
			{
				if (iconData.m_Icon < 0)
				{
					iconData.m_Icon = 0;
				}
				this.m_sprIcon.spriteName = GameRoot.instance.m_GameBasicData.m_sIconSizeNames[this.m_nSizeType] + "_" + GameRoot.instance.m_GameBasicData.m_sIconTypeNames[iconData.m_Icon];
				this.m_sprIcon.MakePixelPerfect();
				this.m_IconData.m_Icon = iconData.m_Icon;
				this.m_IconData.m_Show20Percent = iconData.m_Show20Percent;
				this.m_nIconType = iconData.m_Icon;
				this.m_bShow20Percent = iconData.m_Show20Percent;
				if (this.m_bShow20Percent)
				{
					this.m_spr20Percent.alpha = 1f;
				}
				else
				{
					this.m_spr20Percent.alpha = 0f;
				}
				this.SetDark(false, false);
			}
			public SingleRoller.IconData getIconData()
			{
				return this.m_IconData;
			}
			public int getIconType()
			{
				return this.m_nIconType;
			}
			public bool getShow20()
			{
				return this.m_bShow20Percent;
			}
			/// <summary>
			/// The overlay follows the alpha only while shown, so a hidden overlay stays at 0.
			/// </summary>
			public void SetAlpha(float alpha)
			{
				this.m_sprIcon.alpha = alpha;
				if (this.m_bShow20Percent)
				{
					this.m_spr20Percent.alpha = alpha;
				}
			}
			/// <summary>
			/// With changeColor, both sprites fade from the icon's current colour to gray or white
			/// using PlayChangeColor with 10 as its first argument; otherwise the colour is set at
			/// once. The overlay is tinted only while shown.
			/// </summary>
			public void SetDark(bool dark, bool changeColor = false)
			{
				if (changeColor)
				{
					if (dark)
					{
						this.m_colorIcon.PlayChangeColor(10, this.m_colorIcon.GetColor(), GameRoot.instance.m_GameBasicData.m_ColorGray);
						if (this.m_bShow20Percent)
						{
							this.m_colorPercent.PlayChangeColor(10, this.m_colorIcon.GetColor(), GameRoot.instance.m_GameBasicData.m_ColorGray);
						}
					}
					else
					{
						this.m_colorIcon.PlayChangeColor(10, this.m_colorIcon.GetColor(), GameRoot.instance.m_GameBasicData.m_ColorWhite);
						if (this.m_bShow20Percent)
						{
							this.m_colorPercent.PlayChangeColor(10, this.m_colorIcon.GetColor(), GameRoot.instance.m_GameBasicData.m_ColorWhite);
						}
					}
				}
				else
				{
					if (dark)
					{
						this.m_colorIcon.SetColor(GameRoot.instance.m_GameBasicData.m_ColorGray);
						if (this.m_bShow20Percent)
						{
							this.m_colorPercent.SetColor(GameRoot.instance.m_GameBasicData.m_ColorGray);
						}
					}
					else
					{
						this.m_colorIcon.SetColor(GameRoot.instance.m_GameBasicData.m_ColorWhite);
						if (this.m_bShow20Percent)
						{
							this.m_colorPercent.SetColor(GameRoot.instance.m_GameBasicData.m_ColorWhite);
						}
					}
				}
			}
		}
		/// <summary>
		/// Spin order: eIdle, eRunUpEffect, eReadyRunIcon, eRun, eReadyStopIcon, eReadyStop, eStop,
		/// then eShake if m_bIsStopEffect is set, and back to eIdle.
		/// </summary>
		public enum eState
		{
			eIdle,
			eRunUpEffect,
			eReadyRunIcon,
			eRun,
			eReadyStopIcon,
			eReadyStop,
			eStop,
			eShake
		}
	}
}
