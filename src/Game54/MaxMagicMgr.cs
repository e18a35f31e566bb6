/*
 * Controls a looping particle effect together with three renderers whose _TintColor is saved in
 * Awake. OpenMaxMagic restores those colours, turns emission and looping on, shows the object and
 * starts music. CloseMaxMagic stops emission and lets Update hide the object based on particle
 * state. FadeOutMaxMagic instead fades the three tint alphas to zero over 20 frames.
 */
using UnityEngine;

namespace Game54
{
	public class MaxMagicMgr : MonoBehaviour
	{
		public GameObject m_MaxMagicObj;
		public ParticleSystem[] m_MaxMagicParticles;
		public UIUnityRenderer[] m_MaxMagicRenderer;

		public enum enuMaxMagicStep
		{
			Idle,
			OpenMaxMagic,
			FadeOutMaxMagic,
		}

		public enuMaxMagicStep m_eMaxMagicStep;

		private ParticleSystem.EmissionModule emission;



		private int index_i = 0;
		private int m_Timer = 0;
		/// <summary>
		/// These arrays hold three entries, so m_MaxMagicRenderer needs at least three renderers,
		/// and each loop over it must stay within three.
		/// </summary>
		private Color[] m_SaveColor = new Color[3];
		private Color[] SetColor = new Color[3];
		private float[] m_ColorSpeed = new float[3];

		void Awake()
		{
			m_SaveColor[0] = m_MaxMagicRenderer[0].material.GetColor("_TintColor");
			m_SaveColor[1] = m_MaxMagicRenderer[1].material.GetColor("_TintColor");
			m_SaveColor[2] = m_MaxMagicRenderer[2].material.GetColor("_TintColor");
		}

		void Update()
		{
			switch (m_eMaxMagicStep)
			{
				case enuMaxMagicStep.OpenMaxMagic:
					// In this step, the object is deactivated once particles 0 and 1 have stopped
					// while particle 2 is still playing.
					if (m_MaxMagicParticles[0].isPlaying) { }
					else if (m_MaxMagicParticles[1].isPlaying) { }
					else if (m_MaxMagicParticles[2].isPlaying)
					{
						ResetMaxMagic();
					}
					break;
				case enuMaxMagicStep.FadeOutMaxMagic:
					m_Timer++;

					for (index_i = 0; index_i < m_MaxMagicRenderer.Length; index_i++)
					{
						// Each frame removes a twentieth of the saved alpha: a saved alpha of 0.5
						// drops 0.025 per frame.
						SetColor[index_i].a -= m_ColorSpeed[index_i];
						m_MaxMagicRenderer[index_i].material.SetColor("_TintColor", SetColor[index_i]);
					}

					// On frame 20 the alpha is forced to exactly 0 so float drift leaves no faint
					// tint, and the step returns to Idle.
					if (m_Timer == 20)
					{
						for (index_i = 0; index_i < m_MaxMagicRenderer.Length; index_i++)
						{
							SetColor[index_i].a = 0;
							m_MaxMagicRenderer[index_i].material.SetColor("_TintColor", SetColor[index_i]);
						}

						m_Timer = 0;
						m_eMaxMagicStep = enuMaxMagicStep.Idle;
					}
					break;
			}
		}

		public void OpenMaxMagic()
		{
			// Loops over the particles but also indexes the renderers and saved colours, so there
			// must be at least as many of those as particles.
			for (index_i = 0; index_i < m_MaxMagicParticles.Length; index_i++)
			{
				m_MaxMagicRenderer[index_i].material.SetColor("_TintColor", m_SaveColor[index_i]);

				emission = m_MaxMagicParticles[index_i].emission;
				emission.enabled = true;
				var main = m_MaxMagicParticles[index_i].main;
				main.loop = true;
			}

			m_MaxMagicObj.SetActive(true);
			GameMain.GetInstance.m_SoundMgr.SetFadeCount(10);
			GameMain.GetInstance.m_SoundMgr.PlayMusic(50, 5, true);
		}

		public void CloseMaxMagic()
		{
			// Setting this step makes Update watch the particles and deactivate the object once
			// the checked condition is met.
			m_eMaxMagicStep = enuMaxMagicStep.OpenMaxMagic;

			for (index_i = 0; index_i < m_MaxMagicParticles.Length; index_i++)
			{
				emission = m_MaxMagicParticles[index_i].emission;
				emission.enabled = false;
				var main = m_MaxMagicParticles[index_i].main;
				main.loop = false;
			}

			GameMain.GetInstance.m_SoundMgr.StopMusic(5, true);
		}

		public void FadeOutMaxMagic()
		{
			SetColor[0] = m_SaveColor[0];
			SetColor[1] = m_SaveColor[1];
			SetColor[2] = m_SaveColor[2];

			// Speed is computed from the saved alpha, so the fade always starts from the colour
			// recorded in Awake.
			m_ColorSpeed[0] = SetColor[0].a / 20f;
			m_ColorSpeed[1] = SetColor[1].a / 20f;
			m_ColorSpeed[2] = SetColor[2].a / 20f;

			m_Timer = 0;
			m_eMaxMagicStep = enuMaxMagicStep.FadeOutMaxMagic;
			GameMain.GetInstance.m_SoundMgr.StopMusic(5, true);
		}

		public void CheckAndCloseMaxMagic()
		{
			if (m_MaxMagicObj.activeSelf)
				m_MaxMagicObj.SetActive(false);
		}

		public void ResetMaxMagic()
		{
			m_MaxMagicObj.SetActive(false);
		}
	}
}
