/*
 * A card that animates in a bonus game. tick dispatches on animateType to a flip that narrows the
 * card, swaps its sprite at zero width and widens it again, a glide toward a slot, or a slide left
 * to x 200. Awake shrinks the displayer to 70% and records the sizes that reset restores. arcStep
 * and striteStep move m_base by decaying energy separately from tick. The glide ends by starting a
 * flip and calling gotoDestinationDone.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Game35
{
	public class CSelectableCardUnit : MonoBehaviour
	{
		CBaseWidget displayer;

		int savedWidth,
		    savedHeight;

		public int identity;
		public bool selected;
		public CBonusGameMachina mother;

		public delegate void FUNDEF_DESTINATION_DONE ();
		public FUNDEF_DESTINATION_DONE gotoDestinationDone;

		int fixedWidth,
		    fixedHeight,
		    simulateWidth;

		int flipForce;
		bool toBig = false;
		int animateType = 0;
		int destination;
		float goEnergy;
		List<int> fdestx;
		int destx;
		public CBaseWidget m_base;
		public float energy;
		int desty = 328;
		#region MonoBehaviour Functions
		void Awake ()
		{
			displayer = transform.Find ("displayer").GetComponent<CBaseWidget> ();

			// Holds 13 slot x positions (174, 194, … 414), which gotoDestLocation indexes with
			// dest.
			fdestx = new List<int> (26);

			for (int i = 0; i < 13; i++) {
				fdestx.Add (174 + 20 * i);
			}

			// The unscaled size caps the glide and ends a selected card's flip.
			savedWidth = (int)displayer.width;
			savedHeight = (int)displayer.height;

			// For example, a 100-wide displayer becomes 70 wide, and an x of -35 centres it.
			fixedWidth = (int)(displayer.width * .7f);
			displayer.height *= .7f;
			fixedHeight = (int)(displayer.height);
			displayer.height = fixedHeight;

			displayer.width = fixedWidth;
			displayer.x = -1 * fixedWidth / 2;

			displayer.y = -1f * displayer.height / 2 - 10f;

			reset ();
		}
		#endregion

		public void reset ()
		{
			displayer.setSprite (29);

			animateType = 0;
			flipForce = 5;

			displayer.width = fixedWidth;
			displayer.height = fixedHeight;
			simulateWidth = fixedWidth;

			displayer.x = -1 * fixedWidth / 2;

			toBig = false;
		}

		public void arcStep ()
		{
			m_base.x += energy;
			m_base.y = getY (m_base.x);
			m_base._Rotation = getR (m_base.x);

			energy = energy * .864f;
		}

		public float getY (float inputx)
		{
			float x = inputx - 370f;

			// This is a parabola with its lowest y, 150, at x 370; x 470 gives 0.004 × 10000 + 150
			// = 190.
			float result = 0.004f * (x * x) + 150;

			return result;
		}

		public float getR (float inputx)
		{
			float x = inputx - 221f;

			float xx = x / 298f;

			// Rotation runs linearly from -80 at x 221 to 80 at x 519.
			return -80 + xx * 160;
		}

		public void striteStep ()
		{
			m_base.x += energy;
			m_base._Rotation = 0f;
			energy = energy * .864f;
		}

		public void tick ()
		{
			if (animateType == 1) {
				// The force grows 30% per tick with int truncation: 5, 6, 7, 9, 11, …
				flipForce = (int)(flipForce * 1.3f);
				if (toBig) {
					simulateWidth += flipForce;

					if (selected == false) {
						if (simulateWidth >= fixedWidth) {
							toBig = false;
							simulateWidth = fixedWidth;

							animateType = 0;
						} 

					} else {
						// A selected card keeps growing until the saved full width before the flip
						// ends.
						if (simulateWidth >= savedWidth) {
							toBig = false;
							simulateWidth = fixedWidth;

							animateType = 0;
						} 

					}
				} else {
					simulateWidth -= flipForce;
					// At zero width the card is edge-on, so the sprite swap to destination is not
					// seen.
					if (simulateWidth <= 0) {
						toBig = true;
						simulateWidth *= 0;

						displayer.setSprite (destination);
					}
				}

				displayer.width = simulateWidth;
				// The offset adds half the lost width, so the card stays centred while it narrows.
				displayer.x = -1 * fixedWidth / 2 + (fixedWidth - displayer.width) / 2;
			} else if (animateType == 2) {
				floatTick ();
			} else if (animateType == 3) {
				backTick ();
			}
		}

		public void flipReveil (int idestination)
		{
			this.destination = idestination;
			animateType = 1;
		}

		public void gotoDestLocation (int dest, int idestination)
		{		
			this.destination = idestination;
			this.destx = fdestx [dest];

			goEnergy = 20f;

			// This is the squared distance, so the limits 10000 and 70000 mean about 100 and 265
			// pixels.
			float distance = Mathf.Pow ((Mathf.Abs (m_base.x - destx)), 2) + Mathf.Pow (Mathf.Abs (m_base.y - desty), 2);

			if (distance < 10000)
				goEnergy = 15f;
			else if (distance >= 70000)
				goEnergy = 25f;

			animateType = 2;
		}

		public void tackBack ()
		{
			if (selected)
				return;
			
			// The start speed is a tenth of the distance to 200; for example, x 300 gives 10.
			goEnergy = (m_base.x - 200) / 10;

			animateType = 3;
		}

		float tempX, tempY, tempDegree;

		void floatTick ()
		{
			tempX = destx - m_base.x;
			tempY = m_base.y - desty;

			if (tempY >= 0) {
				if (tempX > 0) {
					tempDegree = Mathf.Atan (tempY / tempX);
				} else if (tempX == 0) {
					tempDegree = Mathf.PI / 2f;
				} else if (tempX < 0) {
					tempDegree = Mathf.Atan (tempY / tempX) + Mathf.PI;
				}
			} else if (tempY < 0) {
				if (tempX < 0) {
					tempDegree = Mathf.Atan (tempY / tempX) + Mathf.PI;
				} else if (tempX == 0) {
					tempDegree = (3f / 2f) * Mathf.PI;
				} else if (tempX > 0) {
					tempDegree = Mathf.Atan (tempY / tempX) + Mathf.PI + Mathf.PI;
				}
			} else {
				tempDegree = 0;
			}
            
			tempX = goEnergy * Mathf.Cos (tempDegree);
			tempY = goEnergy * Mathf.Sin (tempDegree);

			m_base.x = m_base.x + tempX;
			m_base.y = m_base.y - tempY;

			if (displayer.width >= savedWidth)
				displayer.width = savedWidth; 
			if (displayer.height >= savedHeight)
				displayer.height = savedHeight;
			
			// Speed decays 5% per tick; once within 5 pixels on both axes the card snaps to the
			// slot.
			goEnergy = goEnergy * .95f;


			if (Mathf.Abs (m_base.x - destx) < 5) {
				if (Mathf.Abs (m_base.y - desty) < 5) {
					m_base.x = destx;
					m_base.y = desty;
					animateType = 0;
					flipReveil (destination);
					gotoDestinationDone ();
				}
			}
		}

		void backTick ()
		{
			m_base.x -= goEnergy;
			goEnergy = goEnergy * .9f;

			// The card clamps at x 200 so the decaying step cannot overshoot.
			if (m_base.x <= 200) {
				m_base.x = 200;
				animateType = 0;
			}
		}
	}
}
