/*
 * Runs a bonus light show: spotlights appear, then left and right light animations start in pairs
 * at fixed frame gaps, and a callback fires after the last pair. Update drives one step at a time.
 * FadeOutSpotLight is a separate path that lowers the spotlights' tint alpha to zero over 20
 * frames.
 */
using UnityEngine;

namespace Game54
{
	public class LightGroupMgr : MonoBehaviour
	{
		public enum enuLightStep
		{
			Idle,
			SpotLightIn,
			LightsShow,
			FadeOutSpotLight
		}

		public delegate void m_delegate();
		public m_delegate m_ShowLightEnd;

		public enuLightStep m_eLightStep;

		public GameObject m_SpotLight;
		public UIUnityRenderer[] m_SpotLights;
		Color m_SaveColor;
		Color SetColor;
		float m_ColorSpeed;

		public LightAnim[] m_Lights_Left;
		public LightAnim[] m_Lights_Right;
		
		public int m_LightShowDelay;
		int m_Timer;

		private void Awake()
		{
			// Every spotlight gets this tint back in StartBonusLight, and the fade starts from it,
			// so m_SpotLights needs at least one entry.
			m_SaveColor = m_SpotLights[0].material.GetColor("_TintColor");
		}
		// Update is called once per frame
		void Update()
		{
			switch (m_eLightStep)
			{
				case enuLightStep.SpotLightIn:
					SpotLightIn();
					break;
				case enuLightStep.LightsShow:
					LightsShow();
					break;
				case enuLightStep.FadeOutSpotLight:
					SpotLightFadeOut();
					break;
			}
		}

		public void StartBonusLight()
		{
			m_Timer = 0;
			m_SpotLight.SetActive(true);
			for (index_i = 0; index_i < m_SpotLights.Length; index_i++)
			{
				m_SpotLights[index_i].material.SetColor("_TintColor", m_SaveColor);
			}
			m_eLightStep = enuLightStep.SpotLightIn;
		}

		public void FadeOutSpotLight()
		{
			SetColor = m_SaveColor;
			m_ColorSpeed = SetColor.a / 20;
			m_Timer = 0;
			m_eLightStep = enuLightStep.FadeOutSpotLight;
		}
		
		public void ResetLight()
		{
			m_SpotLight.SetActive(false);
			for (index_i = 0; index_i < m_Lights_Left.Length; index_i++)
			{
				m_Lights_Left[index_i].Stop();
				m_Lights_Left[index_i].enabled = false;
			}
			for (index_i = 0; index_i < m_Lights_Right.Length; index_i++)
			{
				m_Lights_Right[index_i].Stop();
				m_Lights_Right[index_i].enabled = false;
			}
		}
		public void CloseSpotLight()
		{
			m_SpotLight.SetActive(false);
		}
		
		void SpotLightIn()
		{ 
			m_Timer++;
			// After 10 frames the first pair (index 0) starts; from here index_i holds the last
			// started pair for LightsShow.
			if (m_Timer == 10)
			{
				m_Timer = 0;
				m_eLightStep = enuLightStep.LightsShow;
				index_i = 0;
				m_Lights_Left[index_i].enabled = true;
				m_Lights_Left[index_i].Play(true, 0);
				m_Lights_Right[index_i].enabled = true;
				m_Lights_Right[index_i].Play(true, 0);
				GameMain.GetInstance.m_SoundMgr.PlaySound(20);
			}
		}

		/// <summary>
		/// LightsShow uses this as its pair position and other methods use it as a loop counter, so
		/// running those loops overwrites the position.
		/// </summary>
		int index_i;
		void LightsShow()
		{
			m_Timer++;
			// Right lights are taken by the left index, so m_Lights_Right needs as many entries as
			// m_Lights_Left. With 4 pairs and a delay of 15, pairs 1 to 3 start 15, 30 and 45
			// frames after pair 0, and the callback fires at 60.
			if (m_Timer == m_LightShowDelay)
			{
				m_Timer = 0;
				if(index_i < m_Lights_Left.Length -1)
				{
					index_i++;
					m_Lights_Left[index_i].enabled = true;
					m_Lights_Left[index_i].Play(true, 0);
					m_Lights_Right[index_i].enabled = true;
					m_Lights_Right[index_i].Play(true, 0);
					GameMain.GetInstance.m_SoundMgr.PlaySound(20);
				}
				else
				{
					m_eLightStep = enuLightStep.Idle;
					if(m_ShowLightEnd != null)
						m_ShowLightEnd();
				}
			}
		}


		void SpotLightFadeOut()
		{
			m_Timer++;

			// With a saved alpha of 0.5, each of the 20 frames removes 0.025; the last frame then
			// writes exactly 0.
			SetColor.a -= m_ColorSpeed;
			for (index_i = 0; index_i < m_SpotLights.Length; index_i++)
			{
				m_SpotLights[index_i].material.SetColor("_TintColor", SetColor);
			}

			if (m_Timer == 20)
			{
				SetColor.a = 0;
				for (index_i = 0; index_i < m_SpotLights.Length; index_i++)
				{
					m_SpotLights[index_i].material.SetColor("_TintColor", SetColor);
				}

				m_Timer = 0;
				m_eLightStep = enuLightStep.Idle;
			}
		}
	}
}
