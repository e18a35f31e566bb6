/*
 * Forwards eight rate values to eight displayers and flashes the flagged ones, playing sound 5 at
 * most once per call.
 */
using UnityEngine;

namespace Game45
{
	public class RateMachina : MonoBehaviour
	{
		public NewRateNumberDisplayer[] rates;

		public GameControler grandmom;

		private bool rated;


		public void setupRates (int[] irates)
		{

			// Only the first eight entries of irates and rates are used.
			for (int i = 0; i < 8; i++) {
				this.rates [i].showNumber (irates [i]);


			}
		}
	
		public void setupFlashFields (bool[] fields)
		{
			this.rated = false;
			for (int i = 0; i < 8; i++) {
				if (fields [i]) {


					this.rates [i].fastColorChange ();
					if (!this.rated) {
						this.rated = true;
						AudioSource kk = this.grandmom.playSound (5, false);
					}
				}
			}
		}
	
	}
}
