using UnityEngine;

namespace Game39
{
	/// <summary>
	/// Coins shown with a win: PlayParticle shows them, MoveToTarget sends the plane to the score, Reset puts it
	/// back and hides it. tick() is driven by the owner every frame.
	/// </summary>
	public class ParticleEffect : MonoBehaviour
	{
		public ParticleSystem m_ParticleSys;
		public GameObject m_Particle;
		public Transform m_Plane;
		public Transform m_tmTarget;
		/// <summary>Frames the plane takes to reach the target.</summary>
		public int m_iMoveTicks = 30;

		private bool m_bPlay;
		private bool m_bMove;
		private int m_iTick;
		private Vector3 m_v3Start;

		void Start()
		{
			m_v3Start = m_Plane.localPosition;
			m_Particle.SetActive(false);
		}

		public void tick()
		{
			if (!m_bPlay || !m_bMove)
				return;
			m_iTick++;
			m_Plane.position = Vector3.Lerp(m_Plane.position, m_tmTarget.position, Mathf.Clamp01((float)m_iTick / m_iMoveTicks));
			if (m_iTick >= m_iMoveTicks)
			{
				m_bMove = false;
				m_Particle.SetActive(false);
			}
		}

		public void PlayParticle(long number)
		{
			m_Particle.SetActive(true);
			m_ParticleSys.Play();
			m_bPlay = true;
			m_bMove = false;
			m_iTick = 0;
		}

		public void MoveToTarget()
		{
			m_bMove = true;
			m_iTick = 0;
		}

		public void Reset()
		{
			m_ParticleSys.Stop();
			m_Particle.SetActive(false);
			m_Plane.localPosition = m_v3Start;
			m_bPlay = false;
			m_bMove = false;
		}
	}
}
