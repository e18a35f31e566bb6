/*
 * Runs one slot reel built from two icon sprites stacked 110 units apart that scroll downward,
 * cycling icons rate_1 to rate_9. Spin starts the run, and Stop begins a staged slow-down keyed to
 * the four icons before the target. Update, Unity's per-frame call, moves the sprites through
 * MoveRelative, which swaps icons each time the lower sprite has scrolled a full slot. After the
 * target lands it wobbles to rest and CheckSlotStop turns true; Reset clears that flag before a
 * new spin.
 */
using UnityEngine;
using System;

namespace Game39
{
	public class RunMaryGameSlot : MonoBehaviour {

		UISprite frame0;
		UISprite frame1;
        Transform iconRoot;

		Vector3 mainItemPosition = Vector3.zero;
		Vector3 subItemPosition = Vector3.zero;

		/// <summary>
		/// Slot height; the upper sprite always sits this far above the lower one.
		/// </summary>
		int m_ItemSize = 110;

		float m_Speed;
		float Accelerator = 40.0f;

		string iconHead= "rate_";
		float maxSpeed = 40.0f;

		int frame0Icon = 1;
		int frame1Icon = 2;

		void Start()
		{
            iconRoot = gameObject.transform.Find("IconRoot");
            frame0 = iconRoot.Find("PicIcon0").GetComponent<UISprite>();
            frame1 = iconRoot.Find("PicIcon1").GetComponent<UISprite>();
            AllReset ();
		}

		int animateCounter = 0;
		// 0: stop, 1: run, 2: stop from run without shake 3: stop from run with shake
		int GridStatus = 0;

		void Update () 
		{
			if (GridStatus == 0) { 
				return; //不動在運行
			} else if (GridStatus == 1) {				
				// From Spin's -15, the first frame moves 25 and the second reaches the 40 cap.
				m_Speed = m_Speed + Accelerator;
				if (m_Speed > maxSpeed) {
					m_Speed = maxSpeed;
				}
					
				mainItemPosition.y -= m_Speed;
				MoveRelative ();

			} else if (GridStatus == 2) {
				// Once the target icon has entered, the reel scrolls until the lower sprite
				// reaches -110, putting the target at 0. Then it plays the stop sound and starts
				// the wobble.
				if (finalChanged) {
					mainItemPosition.y -= m_Speed;
					MoveRelative ();
					if (mainItemPosition.y <= -m_ItemSize) {
						SoundManager.GetInstance.StopLoop (5);
						AudioSource audio = SoundManager.GetInstance.PlayOnce (1);
                        GridStatus = 3;

                        Shaking();


                    }					
				} else {
					// The stages engage in order as the icons before the target pass. Speed drops
					// to 30 on the first two. It drops to 15 on the third only if the previous
					// stage left exactly 30. On the fourth, only after 15, it decays by 0.9 to a
					// floor of 5 and flags the next wrap to bring in the target.
					if (tempr == stopTempr [0] || tempr == stopTempr [1]) {
						if (m_Speed > 30)
							m_Speed = 30;
						mainItemPosition.y -= m_Speed;
					} else if (tempr == stopTempr [2] && m_Speed == 30) {
						if (m_Speed > 15)
							m_Speed = 15;
						mainItemPosition.y -= m_Speed;
					} else if (tempr == stopTempr [3] && m_Speed == 15) {
						toFinalSignal = true;
						m_Speed *= 0.9f;
						if (m_Speed < 5)
							m_Speed = 5;
				
						mainItemPosition.y -= m_Speed;
					} else {
						if (m_Speed > maxSpeed)
							m_Speed = maxSpeed;
						mainItemPosition.y -= m_Speed;
					}

					MoveRelative ();
				}
			} else if (GridStatus == 3) {
                Shaking();
                if (m_Speed < 0.2f) {
					GridStatus = 0;
					runFinish = true;
				}
			}
		}

        /// <summary>
        /// Damped sine wobble around -110. Speed shrinks by 0.65 per call and the phase advances 1
        /// radian, so from a speed of 5 it falls below 0.2 after 8 calls.
        /// </summary>
        void Shaking()
        {
            m_Speed *= 0.65f;
            mainItemPosition.y = (float)(-m_ItemSize + m_Speed * System.Math.Sin(degree));
            degree += 1.0;
            MoveRelative ();
        }

        bool toFinalSignal;
		bool finalChanged;

		double degree;
        int finalIcon;
        int[] stopTempr = new int[4];
        int tempr = 1;

        /// <summary>
        /// Fills stopTempr with the four icons just before stopIcon in the 1–9 cycle, oldest first;
        /// stopIcon 3 gives 8, 9, 1, 2. runFinish is not cleared here.
        /// </summary>
        public void Spin(int stopIcon) {
			toFinalSignal = false;
			finalChanged = false;
			finalIcon = stopIcon;

			m_Speed = -15;
			GridStatus = 1;
			for (int i = 0; i < stopTempr.Length; i++) {
				stopTempr [i] = finalIcon;
				if (stopTempr [i] - (stopTempr.Length - i) < 1)
					stopTempr [i] = stopTempr [i] - (stopTempr.Length - i) + 9;
				else
					stopTempr [i] = stopTempr [i] - (stopTempr.Length - i);
			}
		}

		/// <summary>
		/// Ignored unless spinning, so a second call cannot restart the slow-down.
		/// </summary>
		public void Stop() {
			if (GridStatus != 1)
				return;

			GridStatus = 2;
		}

		bool runFinish;

		public bool CheckSlotStop() {
			return runFinish;
		}

		/// <summary>
		/// When the lower sprite has moved a full slot down, it jumps back up and takes the upper
		/// sprite's icon, and the upper sprite gets the next one. After toFinalSignal, that next
		/// icon is the target and wrapping stops, so the target slides into place.
		/// </summary>
		void MoveRelative() {
			if (mainItemPosition.y <= -m_ItemSize && finalChanged == false) {
				mainItemPosition.y += m_ItemSize;

				frame0Icon = frame1Icon;
				if (toFinalSignal == false) {
					// Steps through 1 to 9 with wrap, repeating if it lands on the current upper
					// icon.
					do {
						if (tempr + 1 > 9)
							tempr = 1;
						else
							tempr++;
					} while(tempr == frame1Icon);
				} else {
					degree = 0;
					tempr = finalIcon;
					finalChanged = true;
				}

				frame1Icon = tempr;

				frame0.spriteName = iconHead + frame0Icon + string.Empty;
				frame0.alpha = 1f;
				frame1.spriteName = iconHead + frame1Icon + string.Empty;
			}
			// Keeps the upper sprite one slot above the lower.
			subItemPosition.y = mainItemPosition.y + m_ItemSize;

			frame0.transform.localPosition = mainItemPosition;
			frame1.transform.localPosition = subItemPosition;
		}

		public void Reset() {
			runFinish = false;

		}

		/// <summary>
		/// Called from Start once the sprites are found; puts icons 1 and 2 in place at rest.
		/// </summary>
		public void AllReset() {
			tempr = 1;
			frame0Icon = 1;
			frame1Icon = 2;

			frame0.spriteName = iconHead + frame0Icon + string.Empty;
			frame1.spriteName = iconHead + frame1Icon + string.Empty;
			m_Speed = 1f;
			runFinish = false;
			mainItemPosition = Vector3.zero;

			MoveRelative ();
		}
	}
}
