/*
 * Shows a particle effect object and, while it is marked as playing, hides it again on the first
 * frame m_MainDetectFx is no longer playing.
 */
using UnityEngine;

namespace Game54
{
	public class PaticleFX_Controller : MonoBehaviour
	{
		public GameObject m_ParticleFx;
		public ParticleSystem m_MainDetectFx;
		private bool m_isPlaying;

		// Update is called once per frame
		void Update()
		{
			if (!m_isPlaying)
				return;

			if (!m_MainDetectFx.isPlaying)
				ActiveFx(false);
		}

		public void ActiveFx(bool _active)
		{
			m_ParticleFx.SetActive(_active);
			m_isPlaying = _active;
		}
	}
}
