/*
 * Drives one reel column: a stack of icon objects that scrolls down by moving a shared head
 * offset. Each time the head passes one icon height, every icon moves down a slot and a new icon
 * is fed into slot 0. RunUpdate advances a state machine one step per call through run-up,
 * ready-run, run, ready-stop-icon, ready-stop, stop and an optional shake. Each phase feeds slot 0
 * from its own SingleRoller sequence: next target, random icons, pre target, then final target.
 * The expected order is startInit, then setTarget, setRandom, setPreTarget and setNextTarget, then
 * startRun, repeated RunUpdate calls and stop.
 */
using UnityEngine;

namespace Galnevik
{
	public class SlotBar : MonoBehaviour
	{
		/// <summary>
		/// Called with m_nID each time the random sequence runs out in eRun with no stop pending;
		/// the count is reset first, so the same or a newly set sequence plays again.
		/// </summary>
		public delegate void onRandomEnd(int barID);
		public delegate void onFinished();

		public int m_nID										= -1;

		public GameObject m_prefabIcon							= null;

		SingleRoller m_PreTarget								= null;
		SingleRoller m_NextTarget								= null;
		SingleRoller m_FinalTarget								= null;
		SingleRoller m_RandomIcon								= null;

		/// <summary>
		/// Height of one icon row; slot spacing, the per-step speed cap and the wrap distance in
		/// moveToOriginal all use it.
		/// </summary>
		public int m_nHeight									= 120;
		int m_nVisibleIconNum									= 4;
		SingleIcon[] m_arrSlotIcons								= null;

		/// <summary>
		/// Speed grows by m_nAddSpeed per accelerating step up to m_nMaxSpeed, which addRunSpeed
		/// lowers to m_nHeight if it is larger; the defaults give 5, 10, ... up to 100 after 20
		/// steps.
		/// </summary>
		public int m_nAddSpeed									= 5;
		public int m_nMaxSpeed									= 100;
		/// <summary>
		/// Multiplier applied to speed on each shake step; it must be below 1, since the shake ends
		/// only once speed drops under 1.
		/// </summary>
		public float m_fStopSpeedReduce							= 0.5f;

		/// <summary>
		/// Loop counter shared by startInit, fixPosition and the changeOn loops; none of them calls
		/// another while looping, which this sharing relies on.
		/// </summary>
		int i													= 0;

		/// <summary>
		/// Set by stop, but read only when the random sequence runs out in eRun, so a stop waits
		/// for the current random cycle to finish.
		/// </summary>
		bool m_bReadyStopIcon									= false;

		onRandomEnd m_onRandomEnd								= null;
		onFinished m_onCompleteReadyRunIcon						= null;
		onFinished m_onCompleteStop								= null;

		public enum eState
		{
			eIdle			= 0,
			eRunUpEffect	= 1,
			eReadyRunIcon	= 2,
			eRun			= 3,
			eReadyStopIcon	= 4,
			eReadyStop		= 5,
			eStop			= 6,
			eShake			= 7
		}
		public eState m_eState									= eState.eIdle;

		/// <summary>
		/// Offset added to every icon's base position; positive values lift the column, and
		/// reaching 0 or below while scrolling down triggers a one-slot shift.
		/// </summary>
		float m_fCurrentHead									= 0;
		float m_fCurrentSpeed 									= 0;
		/// <summary>
		/// Cosine argument in radians for the shake, reset to 0 when the landing starts it.
		/// </summary>
		float m_fStopDegree										= 0;

		public bool m_bIsStartEffect							= false;
		public bool m_bIsStopEffect								= false;

		bool m_bPlayStopSound									= false;
		int m_nStopSoundType									= 0;
		float m_fPosY											= 0;

		/// <summary>
		/// Creates displayIconNum + 2 icon children from m_prefabIcon, one row apart with slot 0
		/// three rows above the origin; with height 120 and 4 visible icons, slots 0..5 sit at 360,
		/// 240, 120, 0, -120, -240. m_PreTarget and m_NextTarget stay null until set.
		/// </summary>
		public void startInit(int id,  
							  int displayIconNum, 
		                      onRandomEnd onRandomEnd, 
		                      onFinished onCompleteReadyRunIcon, 
		                      onFinished onCompleteStop)
		{
			m_nID				= id;
			m_nVisibleIconNum	= displayIconNum;
			m_arrSlotIcons		= new SingleIcon[m_nVisibleIconNum + 2];

			m_onRandomEnd				= onRandomEnd;
			m_onCompleteReadyRunIcon	= onCompleteReadyRunIcon;
			m_onCompleteStop			= onCompleteStop;

			GameObject obj = null;
			float tempY =  0;

			for(i = 0; i < m_arrSlotIcons.Length; i++)
			{
				obj						= NGUITools.AddChild(this.gameObject, m_prefabIcon);
				obj.transform.localScale= new Vector3(1f, 1f, 1f);
				m_arrSlotIcons[i]		= new SingleIcon(obj);
				tempY 					= -i * m_nHeight + m_nHeight * 3;
				m_arrSlotIcons[i].m_Trans.localPosition = new Vector2(0, tempY);
			}

			m_FinalTarget	= new SingleRoller(4);
			m_RandomIcon	= new SingleRoller(4);
		}

		/// <summary>
		/// reset zeroes the pre-target count through m_PreTarget without a null check, so
		/// setPreTarget must be called before this.
		/// </summary>
		public void startRun()
		{
			this.doStateRunUpEffect();
			reset();
		}

		/// <summary>
		/// The next-target count is left alone here; setNextTarget builds a new sequence whose
		/// count starts at 0.
		/// </summary>
		public void reset()
		{
			m_fCurrentHead		  = 0;
			m_fCurrentSpeed 	  = 0;

			this.setFinalTargetShowEndCount(0);
			this.setPreTargetShowEndCount(0);
			this.setRandomIconShowEndCount(0);

			m_bReadyStopIcon	  = false;
		}

		/// <summary>
		/// Types 0, 1 and 2 pick one of three SoundMgr clips; any other type plays nothing.
		/// </summary>
		void playStopSound()
		{
			if(m_nStopSoundType == 0)
			{
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngStop);
			}
			else if(m_nStopSoundType == 1)
			{
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgLicon);
			}
			else if(m_nStopSoundType == 2)
			{
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.fgLicon);
			}
		}

		/// <summary>
		/// Accepted only while running up, in the ready-run phase or running; calls in other states
		/// are ignored, and the stop takes effect only once the current random sequence has been
		/// fed out.
		/// </summary>
		public void stop(bool bPlayStopSound, int stopSoundType)
		{
			if(m_eState == eState.eRunUpEffect || m_eState == eState.eReadyRunIcon || m_eState == eState.eRun)
			{
				m_bPlayStopSound	= bPlayStopSound;
				m_nStopSoundType	= stopSoundType;
				m_bReadyStopIcon 	= true;
			}
		}

		/// <summary>
		/// Fills slots 1 through 4 directly from the first four entries, without scrolling; slot 0
		/// and slots past 4 keep their icons.
		/// </summary>
		public void setIcon(int[] icons)
		{
			setSlotShowIcon(1, icons[0]);
			setSlotShowIcon(2, icons[1]);
			setSlotShowIcon(3, icons[2]);
			setSlotShowIcon(4, icons[3]);
		}

		public void setTarget(int[] target)
		{
			this.m_FinalTarget.setAllIconData(target);
		}

		public void setRandom(int[] ran)
		{
			this.m_RandomIcon.setAllIconData(ran);
		}

		/// <summary>
		/// Builds a new sequence each time, which also resets its count to 0.
		/// </summary>
		public void setPreTarget(int[] preTarget)
		{
			this.m_PreTarget = new SingleRoller(preTarget.Length);
			this.m_PreTarget.setAllIconData(preTarget);
		}

		public void setNextTarget(int[] nextTarget)
		{
			this.m_NextTarget = new SingleRoller(nextTarget.Length);
			this.m_NextTarget.setAllIconData(nextTarget);
		}

		/// <summary>
		/// Restarts the next-target count, shows its last entry in slot 0 and leaves the count at
		/// 1, the value isTargetIconShowEndAndNextIconShowOne waits for.
		/// </summary>
		public void setSlotShowNextOneIcon()
		{
			this.setNextTargetShowEndCount(0);
			setSlotShowIcon(0, getNextTargetShowIconIndex() );
			this.addNextTargetShowEndCount();
		}

		/// <summary>
		/// Puts the pre target's first entry, or icon 0 if no pre target is set, into the last
		/// slot.
		/// </summary>
		public void setSlotShowPreOneIcon()
		{
			setSlotShowIcon(m_arrSlotIcons.Length - 1, getPreTargetOneIcon(0));
		}

		/// <summary>
		/// Advances the state machine by one step; the column moves only while the owner keeps
		/// calling this.
		/// </summary>
		public void RunUpdate()
		{
			if(m_eState == eState.eIdle)
			{
			}
			else if(m_eState == eState.eRunUpEffect)
			{
				if(m_bIsStartEffect)
				{
					updateRunUpEffect();
				}
				else
				{
					doStateReadyRunIcon();
				}
			}
			else if(m_eState == eState.eReadyRunIcon)
			{
				updateReadyRunIcon();
			}
			else if(m_eState == eState.eRun)
			{
				updateRun();
			}
			else if(m_eState == eState.eReadyStopIcon)
			{
				updateReadyStopIcon();
			}
			else if(m_eState == eState.eReadyStop)
			{
				updateReadyStop();
			}
			else if(m_eState == eState.eStop)
			{
				updateStop();
			}
			else if(m_eState == eState.eShake)
			{
				updateShake();
			}
		}

		/// <summary>
		/// Accelerates upward until the head reaches half a row (60 for a height of 120, by integer
		/// division), then switches to scrolling down.
		/// </summary>
		void updateRunUpEffect()
		{
			addRunSpeed();
			moveUp();

			if( isReachMoveUpLimit() )
			{
				doStateReadyRunIcon();
			}
			fixPosition();
		}

		void updateReadyRunIcon()
		{
			addRunSpeed();
			moveDown();

			if( isReachBottom() )
			{
				moveToOriginal();
				// The end check runs both before and after changeIcon, so an empty or already
				// exhausted next-target sequence moves on to eRun, whose changeIcon feeds a random
				// icon instead of one more next-target icon.
				if( isNextIconShowEnd() )
				{
					this.doCompleteReadyRunIcon();
					doStateRun();
				}

				changeIcon();

				if( m_eState == eState.eReadyRunIcon && isNextIconShowEnd() )
				{
					this.doCompleteReadyRunIcon();
					doStateRun();
				}
			}

			fixPosition();
		}

		/// <summary>
		/// When the random sequence is used up, a pending stop moves on to the pre-target phase;
		/// otherwise the random count restarts and the owner is notified.
		/// </summary>
		void updateRun()
		{
			addRunSpeed();
			moveDown();

			if( isReachBottom() )
			{
				moveToOriginal();
				changeIcon();

				if( isRandomIconShowEnd() )
				{
					if(m_bReadyStopIcon)
					{
						doStateReadyStopIcon();
					}
					else
					{
						this.setRandomIconShowEndCount(0);
						if(this.m_onRandomEnd != null)
						{
							this.m_onRandomEnd(this.m_nID);
						}
					}
				}
			}

			fixPosition();
		}

		/// <summary>
		/// Keeps the speed already reached, without accelerating. Coming from eRun, the random
		/// sequence is already at its end, so changeOnReadyStopIcon feeds pre-target icons until
		/// they run out.
		/// </summary>
		void updateReadyStopIcon()
		{
			moveDown();
			if( isReachBottom() )
			{
				moveToOriginal();
				changeIcon();

				if( isPreIconShowEnd() )
				{
					doStateReadyStop();
				}
			}

			fixPosition();
		}

		/// <summary>
		/// Feeds every final-target entry, then one next-target icon; the stop begins after that
		/// extra icon, so with four final entries slots 1 through 4 hold them in array order.
		/// </summary>
		void updateReadyStop()
		{
			moveDown();
			if( isReachBottom() )
			{
				moveToOriginal();
				changeIcon();

				if( isTargetIconShowEndAndNextIconShowOne() )
				{
					doStateStop();
				}
			}

			fixPosition();
		}

		/// <summary>
		/// Finishes the last partial row without shifting icons, then shakes or completes once the
		/// head reaches 0 or below.
		/// </summary>
		void updateStop()
		{
			moveDown();
			if( isReachBottom() )
			{
				m_fStopDegree = 0;

				if(this.m_bIsStopEffect)
				{
					doStateShake();
				}
				else
				{
					doCompleteStop();
				}
			}

			fixPosition();
		}

		/// <summary>
		/// Example starting at speed 100 with factor 0.5: the head goes to -100, -43, -13, 0, 2 and
		/// 2, then speed 0.78 ends the shake. The int cast truncates toward zero.
		/// </summary>
		void updateShake()
		{
			m_fCurrentSpeed *= m_fStopSpeedReduce;

			if(m_fCurrentSpeed < 1)
			{
				doCompleteStop();
				return;
			}

			m_fCurrentHead  = (int)( -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * 2 );

			m_fStopDegree  += 0.5f;

			fixPosition();
		}

		/// <summary>
		/// Capping speed at one row height keeps each step from crossing more than one wrap, so at
		/// most one icon shift happens per step.
		/// </summary>
		void addRunSpeed()
		{
			m_fCurrentSpeed += m_nAddSpeed;
			if(m_nMaxSpeed >= m_nHeight)
			{
				m_nMaxSpeed = m_nHeight;
			}
			if(m_fCurrentSpeed >= m_nMaxSpeed)
			{
				m_fCurrentSpeed = m_nMaxSpeed;
			}
		}

		void moveUp()
		{
			this.m_fCurrentHead += this.m_fCurrentSpeed;
		}

		void moveDown()
		{
			this.m_fCurrentHead -= this.m_fCurrentSpeed;
		}

		/// <summary>
		/// After the head crosses 0, adding a row puts it back between 0 and one row up, while
		/// changeIcon moves the icon data down one slot in its place.
		/// </summary>
		void moveToOriginal()
		{
			this.m_fCurrentHead += this.m_nHeight;
		}

		bool isReachMoveUpLimit()
		{
			if(m_fCurrentHead >= m_nHeight / 2)
			{
				return true;
			}
			return false;
		}

		bool isReachBottom()
		{
			if(m_fCurrentHead <= 0)
			{
				return true;
			}
			return false;
		}

		void doStateIdle()
		{
			m_eState = eState.eIdle;
		}

		void doStateRunUpEffect()
		{
			m_eState = eState.eRunUpEffect;
		}

		void doStateReadyRunIcon()
		{
			m_eState = eState.eReadyRunIcon;
		}

		void doStateRun()
		{
			m_eState = eState.eRun;
		}

		void doStateReadyStopIcon()
		{
			m_eState = eState.eReadyStopIcon;
		}

		void doStateReadyStop()
		{
			m_eState = eState.eReadyStop;
		}

		void doStateStop()
		{
			m_eState = eState.eStop;
		}

		void doStateShake()
		{
			m_eState = eState.eShake;
		}

		void doCompleteReadyRunIcon()
		{
			if(this.m_onCompleteReadyRunIcon != null)
			{
				m_onCompleteReadyRunIcon();
			}
		}

		/// <summary>
		/// Snaps the column to rest before the sound and callback, then goes idle so RunUpdate does
		/// nothing until startRun.
		/// </summary>
		void doCompleteStop()
		{
			m_fCurrentHead		= 0;
			fixPosition();

			if(m_bPlayStopSound)
			{
				playStopSound();
			}

			if(this.m_onCompleteStop != null)
			{
				m_onCompleteStop();
			}
			doStateIdle();
		}

		/// <summary>
		/// Example with height 120 and head 30: slot 0 goes to 390 and slot 1 to 270.
		/// </summary>
		void fixPosition()
		{
			for(i = 0; i < m_arrSlotIcons.Length; i++)
			{
				m_fPosY								   = this.m_fCurrentHead + -i * m_nHeight + m_nHeight * 3;
				m_arrSlotIcons[i].m_Trans.localPosition = new Vector2(0, m_fPosY);
			}
		}

		/// <summary>
		/// Out-of-range slot indexes are ignored.
		/// </summary>
		void setSlotShowIcon(int arrSlotIconsIndex, int showIconIndex)
		{
			if(arrSlotIconsIndex < 0 || arrSlotIconsIndex >= m_arrSlotIcons.Length)
			{
				return;
			}
			m_arrSlotIcons[ arrSlotIconsIndex ].setIcon(showIconIndex);
		}

		bool isPreIconShowEnd()
		{
			return m_PreTarget.isShowToEnd();
		}

		bool isNextIconShowEnd()
		{
			return m_NextTarget.isShowToEnd();
		}

		bool isTargetIconShowEnd()
		{
			return m_FinalTarget.isShowToEnd();
		}

		/// <summary>
		/// True only once all final entries have been fed and the next-target count equals 1.
		/// </summary>
		bool isTargetIconShowEndAndNextIconShowOne()
		{
			if( m_FinalTarget.isShowToEnd() )
			{
				if(this.m_NextTarget.getShowEndCount() == 1)
				{
					return true;
				}
			}
			return false;
		}

		bool isRandomIconShowEnd()
		{
			return m_RandomIcon.isShowToEnd();
		}

		void setPreTargetShowEndCount(int count)
		{
			m_PreTarget.setShowEndCount(count);
		}

		void addPreTargetShowEndCount()
		{
			m_PreTarget.addShowEndCount();
		}

		void setNextTargetShowEndCount(int count)
		{
			m_NextTarget.setShowEndCount(count);
		}

		void addNextTargetShowEndCount()
		{
			m_NextTarget.addShowEndCount();
		}

		void setFinalTargetShowEndCount(int count)
		{
			m_FinalTarget.setShowEndCount(count);
		}

		void addFinalTargetShowEndCount()
		{
			m_FinalTarget.addShowEndCount();
		}

		void setRandomIconShowEndCount(int count)
		{
			m_RandomIcon.setShowEndCount(count);
		}

		void addRandomIconShowEndCount()
		{
			m_RandomIcon.addShowEndCount();
		}

		/// <summary>
		/// A missing sequence reads as icon 0, here and in the matching getters below.
		/// </summary>
		int getPreTargetOneIcon(int arrayIndex)
		{
			if(m_PreTarget == null)
			{
				return 0;
			}
			return m_PreTarget.getOneIconData(arrayIndex);
		}

		int getPreTargetNextIconArrayIndex()
		{
			if(m_PreTarget == null)
			{
				return 0;
			}
			return m_PreTarget.getNextIconArrayIndex();
		}

		int getPreTargetShowIconIndex()
		{
			int arrayIndex = this.getPreTargetNextIconArrayIndex();
			int iconIndex  = getPreTargetOneIcon(arrayIndex);
			return iconIndex;
		}

		void setSlotShowPreIcon(int arrSlotIconsIndex)
		{
			this.setSlotShowIcon(arrSlotIconsIndex, getPreTargetShowIconIndex() );
			this.addPreTargetShowEndCount();
		}

		int getNextTargetOneIcon(int arrayIndex)
		{
			if(m_NextTarget == null)
			{
				return 0;
			}
			return m_NextTarget.getOneIconData(arrayIndex);
		}
		
		int getNextTargetNextIconArrayIndex()
		{
			if(m_NextTarget == null)
			{
				return 0;
			}
			return m_NextTarget.getNextIconArrayIndex();
		}
		
		int getNextTargetShowIconIndex()
		{
			int arrayIndex = getNextTargetNextIconArrayIndex();
			int iconIndex  = getNextTargetOneIcon(arrayIndex);
			return iconIndex;
		}
		
		void setSlotShowNextIcon(int arrSlotIconsIndex)
		{
			this.setSlotShowIcon(arrSlotIconsIndex, getNextTargetShowIconIndex() );
			this.addNextTargetShowEndCount();
		}

		int getFinalTargetOneIcon(int arrayIndex)
		{
			if(m_FinalTarget == null)
			{
				return 0;
			}
			return m_FinalTarget.getOneIconData(arrayIndex);
		}
		
		int getFinalTargetNextIconArrayIndex()
		{
			if(m_FinalTarget == null)
			{
				return 0;
			}
			return m_FinalTarget.getNextIconArrayIndex();
		}
		
		int getFinalTargetShowIconIndex()
		{
			int arrayIndex = getFinalTargetNextIconArrayIndex();
			int iconIndex  = getFinalTargetOneIcon(arrayIndex);
			return iconIndex;
		}

		void setSlotShowFinalTargetIcon(int arrSlotIconsIndex)
		{
			this.setSlotShowIcon(arrSlotIconsIndex, getFinalTargetShowIconIndex() );
			this.addFinalTargetShowEndCount();
		}

		int getRandomOneIcon(int arrayIndex)
		{
			if(m_RandomIcon == null)
			{
				return 0;
			}
			return m_RandomIcon.getOneIconData(arrayIndex);
		}
		
		int getRandomNextIconArrayIndex()
		{
			if(m_RandomIcon == null)
			{
				return 0;
			}
			return m_RandomIcon.getNextIconArrayIndex();
		}
		
		int getRandomShowIconIndex()
		{
			int arrayIndex = getRandomNextIconArrayIndex();
			int iconIndex  = getRandomOneIcon(arrayIndex);
			return iconIndex;
		}

		void setSlotShowRandomIcon(int arrSlotIconsIndex)
		{
			this.setSlotShowIcon(arrSlotIconsIndex, getRandomShowIconIndex() );
			this.addRandomIconShowEndCount();
		}

		/// <summary>
		/// Copies the icon of the slot above (index - 1); slot 0 has no slot above and is left
		/// alone.
		/// </summary>
		void setSlotShowContinuityIcon(int arrSlotIconsIndex)
		{
			if( (arrSlotIconsIndex - 1) < 0 || (arrSlotIconsIndex - 1) >= m_arrSlotIcons.Length )
			{
				return ;
			}

			int iconIndex = m_arrSlotIcons[arrSlotIconsIndex - 1].getIcon();
			this.setSlotShowIcon(arrSlotIconsIndex, iconIndex);
		}

		void changeIcon()
		{
			if(m_eState == eState.eReadyRunIcon)
			{
				changeOnReadyRunIcon();
			}

			if(m_eState == eState.eRun)
			{
				changeOnRun();
			}
			else if(m_eState == eState.eReadyStopIcon)
			{
				changeOnReadyStopIcon();
			}
			else if(m_eState == eState.eReadyStop)
			{
				changeOnReadyStop();
			}
		}

		/// <summary>
		/// Walks from the last slot up, so each slot copies the one above before that one is
		/// overwritten; slot 0 then takes the next entry of the phase's sequence. The other
		/// changeOn methods follow the same pattern.
		/// </summary>
		void changeOnReadyRunIcon()
		{
			for( i = m_arrSlotIcons.Length - 1; i >= 0; i--)
			{
				if(i == 0)
				{
					setSlotShowNextIcon(i);
				}
				else if(i > 0)
				{
					setSlotShowContinuityIcon(i);
				}
			}
		}

		void changeOnRun()
		{
			for( i = m_arrSlotIcons.Length - 1; i >= 0; i--)
			{
				if(i == 0)
				{
					setSlotShowRandomIcon(i);
				}
				else if(i > 0)
				{
					setSlotShowContinuityIcon(i);
				}
			}
		}

		void changeOnReadyStopIcon()
		{
			for( i = m_arrSlotIcons.Length - 1; i >= 0; i--)
			{
				if(i == 0)
				{
					if( !isRandomIconShowEnd() )
					{
						setSlotShowRandomIcon(i);
					}
					else
					{
						setSlotShowPreIcon(i);
					}
				}
				else if(i > 0)
				{
					setSlotShowContinuityIcon(i);
				}
			}
		}

		/// <summary>
		/// Until the final target runs out, slot 0 takes its entries; after that it takes one
		/// next-target icon per shift.
		/// </summary>
		void changeOnReadyStop()
		{
			if( !isTargetIconShowEnd() )
			{
				for( i = m_arrSlotIcons.Length - 1; i >= 0; i--)
				{
					if(i == 0)
					{
						setSlotShowFinalTargetIcon(i);
					}
					else if(i > 0)
					{
						setSlotShowContinuityIcon(i);
					}
				}
			}
			else
			{
				for( i = m_arrSlotIcons.Length - 1; i >= 0; i--)
				{
					if(i == 0)
					{
						setSlotShowNextOneIcon();
					}
					else if(i > 0)
					{
						setSlotShowContinuityIcon(i);
					}
				}
			}
		}

		/// <summary>
		/// Wraps one icon object with its two sprites, the Icon1 and Icon2 children, and remembers
		/// which icon index it shows so the slot below can copy it.
		/// </summary>
		public class SingleIcon
		{
			public Transform m_Trans					= null;
			UISprite m_Sprite1 							= null;
			UISprite m_Sprite2 							= null;

			int m_nSpriteNameIndex						= -1;

			public SingleIcon(GameObject go)
			{
				m_Trans 			= go.transform;

				m_Sprite1			= go.transform.Find("Icon1").GetComponent<UISprite>();
				m_Sprite2			= go.transform.Find("Icon2").GetComponent<UISprite>();
			}

			/// <summary>
			/// Indexes outside 0..269 become 0. Indexes 0..149 show on the first sprite and
			/// 150..269 on the second, with the other sprite hidden by alpha 0.
			/// </summary>
			public void setIcon(int index)
			{
				if(index < 0 || index > 269)
				{
					index = 0;
				}

				if(index >= 0 && index <= 149)
				{
					m_Sprite1.alpha 	 = 1f;
					m_Sprite2.alpha 	 = 0f;

					m_Sprite1.spriteName = GameData.m_IconSpriteName[index];
				}
				else if(index >= 150 && index <= 269)
				{
					m_Sprite1.alpha 	 = 0f;
					m_Sprite2.alpha 	 = 1f;

					m_Sprite2.spriteName = GameData.m_IconSpriteName[index];
				}

				m_nSpriteNameIndex	  = index;
			}

			/// <summary>
			/// Returns -1 before the first setIcon; copying that into another slot shows icon 0
			/// through the range check.
			/// </summary>
			public int getIcon()
			{
				return m_nSpriteNameIndex;
			}
		}

		/// <summary>
		/// Sequence of icon indexes fed out from the last entry to the first; m_nShowEndCount
		/// counts the entries already shown.
		/// </summary>
		public class SingleRoller
		{
			int[] m_Icon								= null;
			int m_nShowEndCount							= 0;

			public SingleRoller(int dataNum)
			{
				m_Icon 			  = new int[dataNum];
			}

			/// <summary>
			/// Out-of-range indexes read entry 0.
			/// </summary>
			public int getOneIconData(int arrayIndex)
			{
				if(arrayIndex < 0 || arrayIndex >= m_Icon.Length)
				{
					arrayIndex = 0;
				}

				return m_Icon[arrayIndex];
			}

			public int[] getAllIconData()
			{
				return m_Icon;
			}

			/// <summary>
			/// Keeps the caller's array itself, so later edits to it change what the roll shows,
			/// and its length decides when isShowToEnd turns true.
			/// </summary>
			public void setAllIconData(int[] icons)
			{
				m_Icon 			  = icons; 
			}

			/// <summary>
			/// Example with 4 entries: counts 0, 1, 2 and 3 read indexes 3, 2, 1 and 0, so after
			/// four shifts slots 0..3 hold entries 0..3 in order.
			/// </summary>
			public int getNextIconArrayIndex()
			{
				return m_Icon.Length - this.m_nShowEndCount  - 1; 
			}

			public int getNoShowEndCount()
			{
				return m_Icon.Length - this.m_nShowEndCount; 
			}

			public int getShowEndCount()
			{
				return this.m_nShowEndCount; 
			}

			public void addShowEndCount()
			{
				this.m_nShowEndCount++;
			}

			public void setShowEndCount(int count)
			{
				this.m_nShowEndCount = count;
			}

			/// <summary>
			/// An empty sequence counts as ended from the start.
			/// </summary>
			public bool isShowToEnd()
			{
				if( m_nShowEndCount >= m_Icon.Length )
				{
					return true;
				}
				return false;
			}
		}
	}
}
