/*
 * Handles one visual variant of an attack projectile. It plays or stops the variant's Animation,
 * resets its explosion and fire-trail visuals before a launch, and passes "AttackUnitBoom" and
 * "AttackUnitEnd" to m_SkillAttackEnd.
 */
using UnityEngine;

namespace Game54
{
	public class SkillAttackAnimEvent : MonoBehaviour
	{
		public delegate void m_delegate(string _state);
		public m_delegate m_SkillAttackEnd;

		public Animation m_SkillAttackAnim;

		public GameObject m_Explosion;
		public AnimatedAlpha m_Explosion_Glow_Alpha;
		public ParticleSystem m_FireTrail;
		private ParticleSystem.EmissionModule m_FireTrail_Emission;

		void Update()
		{
		}

		public void ActiveBoomAnim(bool _active)
		{
			if (_active)
				m_SkillAttackAnim.Play();
			else
				m_SkillAttackAnim.Stop();
		}

		public void InitSkillAttackUnit()
		{
			m_Explosion.SetActive(false);
			m_Explosion_Glow_Alpha.alpha = 0f;
			// Emission is switched back on first. Toggling the trail object off and on then
			// restarts it with the setting in place.
			m_FireTrail_Emission = m_FireTrail.emission;
			m_FireTrail_Emission.enabled = true;
			m_FireTrail.gameObject.SetActive(false);
			m_FireTrail.gameObject.SetActive(true);
		}

		public void SkillAttackUnitBoom()
		{
			onSkillAttackEnd("AttackUnitBoom");
		}

		public void SkillAttackUnitEnd()
		{
			onSkillAttackEnd("AttackUnitEnd");
		}

		/// <summary>
		/// Nothing is sent when no handler is set.
		/// </summary>
		private void onSkillAttackEnd(string _state)
		{
			if (m_SkillAttackEnd != null)
			{
				m_SkillAttackEnd(_state);
			}
		}
	}
}
