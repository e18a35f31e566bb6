/*
 * Drives the free-game background Animator by trigger name and passes its moments on to the
 * free-game flow. Play stores the chosen animation type for GetAniType. Each parameterless method
 * only calls the matching setter on Game60Main.instance.m_FreeGameMgr.m_FGGameFlow, so that chain
 * must be set before they run.
 */
using UnityEngine;


namespace Game60
{
	namespace FreeGame
	{
		public class Background : MonoBehaviour
		{
			public enum enumAniType
			{
				IntoFG,
				ExitFG,
				BoxDropInFG
			}
			enumAniType m_enumAniType;
			[SerializeField]
			Animator m_anim;
			public void Play(enumAniType aniType)
			{
				// All three triggers are reset first, so a trigger left pending by an earlier Play
				// cannot fire along with the new one.
				ClearTrigger();
				m_enumAniType = aniType;
				switch (aniType)
				{
					case enumAniType.IntoFG:
						m_anim.SetTrigger("Fg_Bg_In");
						break;
					case enumAniType.ExitFG:
						m_anim.SetTrigger("Fg_Bg_Out");
						break;
					case enumAniType.BoxDropInFG:
						m_anim.SetTrigger("Fg_Bg_In_BoxDrop");
						break;
				}
			}
			public enumAniType GetAniType()
			{
				return m_enumAniType;
			}
			// 進FG停爆滿Car動畫
			public void IntoFGStopCar()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetIntoFGStopCar();
			}
			// 進FG動畫完畢
			public void IntoFGEnd()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetIntoFGEnd();
			}
			// 離開FG部分節奏收掉
			public void IntoNGCloseEffect()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetIntoNGCloseEffect();
			}
			// 改變Bonus Game圖示到Normal Game圖示
			public void IntoNGChangeIcons()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetChangeNormalIcon();
			}
			// 離開FG停爆滿Car動畫
			public void IntoNGStopCar()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetExitFGStopCar();
			}
			// 退出FG動畫完畢
			public void IntoNGEnd()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetExitFGEnd();
			}
			/// <summary>
			/// This must list every trigger that Play can set; a trigger missing here could stay
			/// armed between calls.
			/// </summary>
			void ClearTrigger()
			{
				m_anim.ResetTrigger("Fg_Bg_In");
				m_anim.ResetTrigger("Fg_Bg_Out");
				m_anim.ResetTrigger("Fg_Bg_In_BoxDrop");
			}
		}
	}
}
