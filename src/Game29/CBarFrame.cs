/*
 * Plays a frame effect in two steps, driven by outside calls to tick. After Play, the first tick
 * starts and shows every animation, and the second starts and shows every particle system. Stop,
 * also run from Start, halts and hides them all.
 */
using UnityEngine;

namespace Game29
{
	public class CBarFrame : MonoBehaviour
	{
		bool IsPlay;
		int Timer;

		public Animation[] m_Ani;
		public ParticleSystem[] m_ParticleSystem;


		// Use this for initialization
		void Start ()
		{
			Stop ();
		}

		public void tick ()
		{
			if (IsPlay) {
				Timer++;
				if (Timer == 1) {
					for (int i = 0; i < m_Ani.Length; i++) {
						m_Ani [i].Play ();
						m_Ani [i].gameObject.SetActive (true);
					}
				} else if (Timer == 2) {
					for (int i = 0; i < m_ParticleSystem.Length; i++) {
						m_ParticleSystem [i].Play ();
						m_ParticleSystem [i].gameObject.SetActive (true);
					}
				}
			}
		}

		public void Stop ()
		{
			IsPlay = false;
			for (int i = 0; i < m_Ani.Length; i++) {
				m_Ani [i].Stop ();
				m_Ani [i].gameObject.SetActive (false);
			}
			for (int i = 0; i < m_ParticleSystem.Length; i++) {
				m_ParticleSystem [i].Stop ();
				m_ParticleSystem [i].gameObject.SetActive (false);
			}
		}

		public void Play ()
		{
			IsPlay = true;
			Timer = 0;
		}
	}
}
