/*
 * Animates one winning cell as a numbered sprite sequence and reports its progress through
 * m_EffectUnitEnd. SetIconEffect picks the frame set and resets the frame index,
 * StartIconEffectAnim shows the cell and restarts the pass count, and tick advances frames only
 * while the step is IconEffect.
 */
using UnityEngine;

namespace Talvitix
{
	public class SlotEffectUnit : MonoBehaviour 
	{
		public enum enuEffectUnitStep
		{
			Idle = 0,
			IconEffect,
		}
		public delegate void m_delegate (string _state);

		[SerializeField] Transform m_Trans = null;
		[SerializeField] UISprite m_spriteIcon = null;

		public Vector3 Position{
			set{m_Trans.localPosition = value;}
			get{return m_Trans.localPosition;}
		}

		public int Depth{
			set{m_spriteIcon.depth = value;}
			get{return m_spriteIcon.depth;}
		}

		public m_delegate m_EffectUnitEnd = null;

		public enuEffectUnitStep m_eEffectUnitStep = enuEffectUnitStep.Idle;
		private int m_AnimIndex_Icon = 0;

		private string m_sSpriteName = string.Empty;
		private int m_Tick = 0;

		private int m_iAnimIndex;
		private int m_IconAnimStep;

		public void ResetEffectUnit()
		{
			m_eEffectUnitStep = enuEffectUnitStep.Idle;
			HideIconEffect ();
		}

		public void tick()
		{
			switch (m_eEffectUnitStep) {
			case enuEffectUnitStep.Idle:
				break;
			case enuEffectUnitStep.IconEffect:
				IconEffectAnim ();
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Sprite names are the icon name, an underscore and a four-digit frame number, so frame 7
		/// ends in "_0007".
		/// </summary>
		public void SetIconEffect(int _IconNum)
		{
			m_iAnimIndex = 0;
			m_sSpriteName = GameMain.GetInstance.m_GameData.GetIconName (_IconNum) + "_";
			m_spriteIcon.spriteName = m_sSpriteName + m_iAnimIndex.ToString ("0000");
			m_spriteIcon.MakePixelPerfect ();
		}

		public void StartIconEffectAnim(int _IconNum)
		{
			m_Trans.gameObject.SetActive(true);
			m_eEffectUnitStep = enuEffectUnitStep.IconEffect;
			m_Tick = 0;
			m_IconAnimStep = 0;
		}

		/// <summary>
		/// A frame advances every second tick. On the first pass, frame 1 reports CloseSlotIcon and
		/// frame 10 reports UnitEffectRun. Reaching frame 30 wraps back to 0, and the second wrap,
		/// 120 ticks after the start, reports UnitEffectEnd. Later passes keep looping without
		/// reports until the step is reset.
		/// </summary>
		void IconEffectAnim()
		{
			m_Tick++;
			if (m_Tick == 2) {
				m_Tick = 0;
				m_iAnimIndex++;
				if (m_iAnimIndex == 1) {
					if (m_IconAnimStep == 0) {
						if (m_EffectUnitEnd != null) {
							m_EffectUnitEnd ("CloseSlotIcon");
						}
					}
				}
				if (m_IconAnimStep == 0 && m_iAnimIndex == 10) {
					if (m_EffectUnitEnd != null) {
						m_EffectUnitEnd ("UnitEffectRun");
					}
				}
				if (m_iAnimIndex < 30) {
					m_spriteIcon.spriteName = m_sSpriteName + m_iAnimIndex.ToString ("0000");
				} 
				else {
					m_iAnimIndex = 0;
					m_spriteIcon.spriteName = m_sSpriteName + m_iAnimIndex.ToString ("0000");
					if (m_IconAnimStep < 2) {
						m_IconAnimStep++;
						if (m_IconAnimStep == 2) {
							if (m_EffectUnitEnd != null) {
								m_EffectUnitEnd ("UnitEffectEnd");
							}
						}
					}
				}
			}
		}

		private void HideIconEffect()
		{
			m_Trans.gameObject.SetActive(false);
		}
	}
}
