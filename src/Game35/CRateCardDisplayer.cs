/*
 * Fakes a card flip by shrinking the displayer's width to zero and growing it back, swapping the
 * card face at the zero point. Blurred sprites are used while the flip moves fast. flipReveil arms
 * a single reveal, and tick, run from Update, steps it frame by frame. setPoker and setBlur both
 * feed updataSprite, which rebuilds the sprite name from the current card index and the blur flag.
 */
using UnityEngine;
using System;

namespace Game35
{
	public class CRateCardDisplayer : MonoBehaviour {
		public CBaseWidget		displayer;		
		int fixedWidth;
		int simulateWidth;
		int flipForce;
		bool toBig;
		int animateType;
		int destination;
		int changeTimes;
		int fixChangeTime;
		int last;
		int current;
		bool back;
		int holdeCounter;
		public CBaseWidget m_base;
		bool m_bBlur;
		int m_iCardIdx = 1;

		void Awake()
		{
			displayer = transform.Find ("displayer").GetComponent<CBaseWidget>();
			fixedWidth = (int)displayer.width;

			reset ();
		}

		void Start()
		{
			setBlur (false);
		}



		void Update()
		{
			tick ();
		}
		public void tick() {
			if (animateType == 1 || animateType == 2) {
				// Force doubles from its reset value of 5 and is capped at 40, so the steps run
				// 10, 20, 40, 40. Blur turns on from the 20 step.
				flipForce *= 2;

				if (flipForce > 40) {
					flipForce = 40;
				}
				if (flipForce > 10 && !m_bBlur) {
					setBlur (true);
				}

				if (toBig) {

					simulateWidth += flipForce;

					if (simulateWidth >= fixedWidth) {
						changeTimes ++;
						toBig = false;
						simulateWidth = fixedWidth;

						if (changeTimes >= fixChangeTime) {

							setBlur (false);

							animateType = 0;
						}
					}
				} else {

					simulateWidth -= flipForce;

					// Crossing zero reflects the overshoot. For example, from a width of 100 the
					// steps give 90, 70 and 30, then -10 becomes 10, and the face is swapped here.
					if (simulateWidth <= 0) {
						toBig = true;
						simulateWidth = Mathf.Abs (simulateWidth);

						// With flipReveil's settings (one change, count 0), this branch is taken
						// on the first crossing, so the destination face appears. The other
						// branches serve longer sequences that alternate the back with random
						// faces.
						if (changeTimes == fixChangeTime - 1) {
							setPoker (destination);
						} else {
							if (back) {
								setPoker (29);
							} else {

								if (changeTimes == fixChangeTime - 3) {
									while (current == last || current == destination) {
										// Random.Range with int bounds excludes the upper bound,
										// so faces 0 through sprite count minus 3 are drawn. The
										// draw repeats until the face differs from the last one,
										// and three flips before the end it must also differ from
										// the destination.
										current = UnityEngine.Random.Range (0 , displayer.getSpriteCount() - 2);
									}
								} else {
									while (current == last) {
										current = UnityEngine.Random.Range (0, displayer.getSpriteCount() - 2);
									}	
								}


								setPoker (current);
								last = current;
							}

							back = ! back;
						}
					}
				}
				displayer.width = simulateWidth;
			}
		}

		// 從背面掀開 正面露出牌面
		public void flipReveil(int idestination) {
			reset ();
			setBlur (false);

			back = true;
			changeTimes = 0;
			fixChangeTime = 1;
			destination = idestination;
			animateType = 2;
		}



		public void reset () {
			animateType = 0;
			flipForce = 5;
			displayer.width = fixedWidth;
			simulateWidth = fixedWidth;
			toBig = false;
		}
		public void setToBack() {	// 秀反面
			setPoker (29);
		}
		public void directSetCardNumber(int num){	// 秀某張牌
			setPoker(num);
		}
		public void directSetCard(int cn){
			setPoker (cn);
		}




		void setPoker (int iIdx) {
			// Sprite names are 1-based and zero-padded, so index 4 loads "poker_05" and
			// setToBack's 29 loads "poker_30".
			m_iCardIdx = iIdx + 1;
			updataSprite ();
		}
		void setBlur(bool bBlur)
		{
			m_bBlur = bBlur;
			updataSprite ();
		}

		void updataSprite ()
		{
			if (!m_bBlur) {
				displayer.setSprite ("poker_" + m_iCardIdx.ToString ("00"));
			} else {
				displayer.setSprite ("pokerBlur_" + m_iCardIdx.ToString ("00"));
			}
		}
	}
}
