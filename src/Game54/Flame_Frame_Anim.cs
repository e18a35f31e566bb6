/*
 * Fades the magic bar's body, body light and frame shader colors between two preset looks, and
 * passes fill counts to both bar materials. A Play call snaps the colors to one preset and sets a
 * step. Update then eases them toward the other preset each frame until the body color is close
 * enough, snaps all three and returns to Idle. Index 0 of each state array is the Normal look and
 * index 1 the Less look, so every array needs two entries.
 */
using UnityEngine;

namespace Game54
{
	public class Flame_Frame_Anim : MonoBehaviour
	{
		public enum enuFlame_FrameStep
		{
			Idle,
			Magic_Normal,
			Magic_Less
		}

		/// <summary>
		/// While true, PlayMagicColor_Normal does nothing, so repeated rises do not restart the
		/// fade; only PlayMagicColor_Less clears it.
		/// </summary>
		public bool m_isNormal = true;

		public enuFlame_FrameStep m_eFlame_FrameStep;

		public UIUnityRenderer m_MagicBar_Body;
		public UIUnityRenderer m_MagicBar_Frame;

		public ParticleSystem m_MagicBar_Frame_Particle;
		
		Color m_Body_Color = new Color(0, 0, 0, 0);
		Color m_Body_LightColor = new Color(0, 0, 0, 0);
		Color m_Frame_Color = new Color(0, 0, 0, 0);


		/// <summary>
		/// Fraction of the remaining gap that Color.Lerp closes per frame. With 0.1, a channel 1.0
		/// away is 0.9 away after one frame and under the 0.03 cutoff after 34 frames; with 0 the
		/// colors stay put and the step never ends.
		/// </summary>
		public float m_fVelc;
		public Color[] m_Body_Color_State;
		public Color[] m_Body_LightColor_State;
		public Color[] m_Frame_Color_State;

		// Update is called once per frame
		void Update()
		{
			switch (m_eFlame_FrameStep)
			{
				case enuFlame_FrameStep.Magic_Normal:
					m_Body_Color = Color.Lerp(m_Body_Color, m_Body_Color_State[0], m_fVelc);
					m_MagicBar_Body.material.SetColor("_Color", m_Body_Color);
					m_Body_LightColor = Color.Lerp(m_Body_LightColor, m_Body_LightColor_State[0], m_fVelc);
					m_MagicBar_Body.material.SetColor("_Light_Color", m_Body_LightColor);
					m_Frame_Color = Color.Lerp(m_Frame_Color, m_Frame_Color_State[0], m_fVelc);
					m_MagicBar_Frame.material.SetColor("_Color", m_Frame_Color);
					// Only the body color decides when the fade is done; the light and frame
					// colors are snapped to their targets in the same frame even if they are still
					// further off.
					if (IsEqual(m_Body_Color,m_Body_Color_State[0]))
					{
						m_MagicBar_Body.material.SetColor("_Color", m_Body_Color_State[0]);
						m_MagicBar_Body.material.SetColor("_Light_Color", m_Body_LightColor_State[0]);
						m_MagicBar_Frame.material.SetColor("_Color", m_Frame_Color_State[0]);
						m_eFlame_FrameStep = enuFlame_FrameStep.Idle;
					}
					break;
				case enuFlame_FrameStep.Magic_Less:
					m_Body_Color = Color.Lerp(m_Body_Color, m_Body_Color_State[1], m_fVelc);
					m_MagicBar_Body.material.SetColor("_Color", m_Body_Color);
					m_Body_LightColor = Color.Lerp(m_Body_LightColor, m_Body_LightColor_State[1], m_fVelc);
					m_MagicBar_Body.material.SetColor("_Light_Color", m_Body_LightColor);
					m_Frame_Color = Color.Lerp(m_Frame_Color, m_Frame_Color_State[1], m_fVelc);
					m_MagicBar_Frame.material.SetColor("_Color", m_Frame_Color);
					if (IsEqual(m_Body_Color, m_Body_Color_State[1]))
					{
						m_MagicBar_Body.material.SetColor("_Color", m_Body_Color_State[1]);
						m_MagicBar_Body.material.SetColor("_Light_Color", m_Body_LightColor_State[1]);
						m_MagicBar_Frame.material.SetColor("_Color", m_Frame_Color_State[1]);
						m_eFlame_FrameStep = enuFlame_FrameStep.Idle;
					}
					break;
			}
		}

		/// <summary>
		/// Colors count as equal when r, g and b each differ by under 0.03; alpha is ignored.
		/// </summary>
		bool IsEqual(Color _now, Color _target)
		{
			if (Mathf.Abs(_now.r - _target.r) < 0.03f)
				if (Mathf.Abs(_now.g - _target.g) < 0.03f)
					if (Mathf.Abs(_now.b - _target.b) < 0.03f)
						return true;
			return false;
		}

		public void ResetFlame_Frame()
		{
			m_isNormal = true;
			m_MagicBar_Body.gameObject.SetActive(false);
			m_MagicBar_Frame.gameObject.SetActive(false);
		}
		/// <summary>
		/// Shows both renderers and applies the Normal look at once, without a fade.
		/// </summary>
		public void Init()
		{
			m_isNormal = true;
			m_MagicBar_Body.gameObject.SetActive(true);
			m_MagicBar_Frame.gameObject.SetActive(true);
			MagicColor_Normal();
		}

		void MagicColor_Normal()
		{
			m_Body_Color = m_Body_Color_State[0];
			m_MagicBar_Body.material.SetColor("_Color", m_Body_Color_State[0]);
			m_Body_LightColor = m_Body_LightColor_State[1];
			m_MagicBar_Body.material.SetColor("_Light_Color", m_Body_LightColor_State[0]);
			m_Frame_Color = m_Frame_Color_State[1];
			m_MagicBar_Frame.material.SetColor("_Color", m_Frame_Color_State[0]);
		}

		/// <summary>
		/// Fades from the Less colors (index 1) to the Normal colors (index 0).
		/// </summary>
		public void PlayMagicColor_Normal()
		{
			if (m_isNormal)
				return;
			m_Body_Color = m_Body_Color_State[1];
			m_MagicBar_Body.material.SetColor("_Color", m_Body_Color_State[1]);
			m_Body_LightColor = m_Body_LightColor_State[1];
			m_MagicBar_Body.material.SetColor("_Light_Color", m_Body_LightColor_State[1]);
			m_Frame_Color = m_Frame_Color_State[1];
			m_MagicBar_Frame.material.SetColor("_Color", m_Frame_Color_State[1]);

			m_isNormal = true;
			m_eFlame_FrameStep = enuFlame_FrameStep.Magic_Normal;
		}

		/// <summary>
		/// Fades from Normal to Less; with no guard, each call restarts the fade from index 0.
		/// </summary>
		public void PlayMagicColor_Less()
		{
			m_Body_Color = m_Body_Color_State[0];
			m_MagicBar_Body.material.SetColor("_Color", m_Body_Color_State[0]);
			m_Body_LightColor = m_Body_LightColor_State[0];
			m_MagicBar_Body.material.SetColor("_Light_Color", m_Body_LightColor_State[0]);
			m_Frame_Color = m_Frame_Color_State[0];
			m_MagicBar_Frame.material.SetColor("_Color", m_Frame_Color_State[0]);

			m_isNormal = false;
			m_eFlame_FrameStep = enuFlame_FrameStep.Magic_Less;
		}
		
		public void SetMagicBarValueMax(float _value)
		{
			m_MagicBar_Body.material.SetFloat("_max_count", _value);
			m_MagicBar_Frame.material.SetFloat("_max_count", _value);
		}

		/// <summary>
		/// Sets the _now_count property on both materials, alongside the _max_count sent by
		/// SetMagicBarValueMax.
		/// </summary>
		public void SetMagicBarValue(float _value)
		{
			m_MagicBar_Body.material.SetFloat("_now_count", _value);
			m_MagicBar_Frame.material.SetFloat("_now_count", _value);
		}

	}
}
