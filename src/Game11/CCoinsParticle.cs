/*
 * Controls two coin particle systems, one for gains and one for losses, each found as a child
 * named "coins" under its GameObject. Start caches the systems and their main modules, then turns
 * everything off. The play methods start one system and make it loop, and stop ends looping and
 * playback on both.
 */
using UnityEngine;

namespace Game11
{
	public class CCoinsParticle : MonoBehaviour
	{
	
		public GameObject coinsOB1;
		public GameObject coinsOB2;
	
		private ParticleSystem coins1;
		private ParticleSystem.MainModule CoinMain1;
		private ParticleSystem coins2;
		private ParticleSystem.MainModule CoinMain2;

		// Use this for initialization
		void Start ()
		{
			coins1 = coinsOB1.transform.Find ("coins").GetComponent<ParticleSystem> ();
			coins2 = coinsOB2.transform.Find ("coins").GetComponent<ParticleSystem> ();
			CoinMain1 = coins1.main;
			CoinMain2 = coins2.main;
			turnOffAll ();
		}

		/// <summary>
		/// The loop flag is written through the cached MainModule, which applies the change to the
		/// particle system.
		/// </summary>
		public void playPlusCoins ()
		{
			coins1.Play ();
			CoinMain1.loop = true;
		}

		public void playMinusConis ()
		{
			coins2.Play ();
			CoinMain2.loop = true;
		}

		public void stop ()
		{
			if (coins1) {
				CoinMain1.loop = false;
				coins1.Stop ();
			}
			if (coins2) {
				CoinMain2.loop = false;
				coins2.Stop ();
			}
		}

		/// <summary>
		/// Reactivates both objects but leaves the systems stopped until a play method is called.
		/// </summary>
		public void turnOnAll ()
		{
			coinsOB1.SetActive (true);
			coinsOB2.SetActive (true);
			coins1.Stop ();
			coins2.Stop ();
		}

		/// <summary>
		/// Returns early if Start has not yet cached both systems. Otherwise it stops both and
		/// deactivates their objects.
		/// </summary>
		public void turnOffAll ()
		{
			if (coins1 == null)
				return;
			if (coins2 == null)
				return;

			// 把粒子直接關閉
			CoinMain1.loop = false;
			coins1.Stop ();
			CoinMain2.loop = false;
			coins2.Stop ();
			coinsOB1.SetActive (false);
			coinsOB2.SetActive (false);
		}
	}
}
