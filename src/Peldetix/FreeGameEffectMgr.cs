/*
 * Shows and hides two groups of particle effects for the free game. FGEffectInit caches the
 * emission modules of four particle systems in the first group and two in the second, so it must
 * run before OpenFG_Effect or CloseFG_Effect touch them. OpenFG_Effect turns emission on and
 * activates both objects. CloseFG_Effect either deactivates both at once, or stops emission and
 * lets Update count 300 frames before deactivating, so particles already emitted can play out.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Peldetix
{
	public class FreeGameEffectMgr : MonoBehaviour
	{
		public GameObject m_Effect;
		public ParticleSystem[] m_Effect_Particles;
		/// <summary>
		/// Sized for the four indices filled in FGEffectInit, so m_Effect_Particles needs at least
		/// four entries; m_Effect_2_Particles likewise needs two.
		/// </summary>
		private ParticleSystem.EmissionModule[] m_Effect_ParticlesEmision = new ParticleSystem.EmissionModule[4];

		public GameObject m_Effect_2;
		public ParticleSystem[] m_Effect_2_Particles;
		private ParticleSystem.EmissionModule[] m_Effect_2_ParticlesEmision = new ParticleSystem.EmissionModule[2];

		/// <summary>
		/// Set only by CloseFG_Effect; while true, Update advances m_Tick each frame.
		/// </summary>
		private bool m_isWaitingClose = false;
		private int m_Tick = 0;

		#region - MonoBehaviour -

		// Update is called once per frame
		private void Update()
		{
			if (m_isWaitingClose == false) { return; }

			m_Tick++;

			//m_isWaitingClose設定為true後，經過300次Update強制關閉特效
			if (m_Tick == 300)
			{
				// Cleared so the next delayed close starts counting from zero again.
				m_Tick = 0;
				m_isWaitingClose = false;
				m_Effect.SetActive(false);
				m_Effect_2.SetActive(false);
			}
		}

		#endregion

		//FreeGame特效用，取得碎花黏土顆粒粒子系統控件
		public void FGEffectInit()
		{
			m_Effect_ParticlesEmision[0] = m_Effect_Particles[0].emission;
			m_Effect_ParticlesEmision[1] = m_Effect_Particles[1].emission;
			m_Effect_ParticlesEmision[2] = m_Effect_Particles[2].emission;
			m_Effect_ParticlesEmision[3] = m_Effect_Particles[3].emission;

			m_Effect_2_ParticlesEmision[0] = m_Effect_2_Particles[0].emission;
			m_Effect_2_ParticlesEmision[1] = m_Effect_2_Particles[1].emission;
		}

		public void OpenFG_Effect()
		{
			m_Effect_ParticlesEmision[0].enabled = true;
			m_Effect_ParticlesEmision[1].enabled = true;
			m_Effect_ParticlesEmision[2].enabled = true;
			m_Effect_ParticlesEmision[3].enabled = true;
			m_Effect.SetActive(true);

			m_Effect_2_ParticlesEmision[0].enabled = true;
			m_Effect_2_ParticlesEmision[1].enabled = true;
			m_Effect_2.SetActive(true);
		}

		public void CloseFG_Effect(bool isDelayClose = false)
		{
			// A call without delay also sets this false, which cancels a countdown already running
			// in Update.
			m_isWaitingClose = isDelayClose;
			if (m_isWaitingClose == true)
			{
				//開啟Update計時器，並關閉發射器
				m_Tick = 0;
				m_Effect_ParticlesEmision[0].enabled = false;
				m_Effect_ParticlesEmision[1].enabled = false;
				m_Effect_ParticlesEmision[2].enabled = false;
				m_Effect_ParticlesEmision[3].enabled = false;

				m_Effect_2_ParticlesEmision[0].enabled = false;
				m_Effect_2_ParticlesEmision[1].enabled = false;
			}
			else
			{
				//直接關閉特效
				m_Effect.SetActive(false);
				m_Effect_2.SetActive(false);
			}
		}
	}
}
