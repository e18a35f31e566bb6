/*
 * Controls the car's Animator and its horn objects, and passes car events on to the free-game
 * flow. Play resets every car trigger, sets the one for the requested stage and stores that stage
 * for GetAniType. The horn shows either a resting object or a playing object with a note, and
 * OnStart puts it in the resting state. The other methods only call setters on the flow reached
 * through Game60Main.instance.
 */
using UnityEngine;

namespace Game60
{
	namespace FreeGame
	{
		public class Car : MonoBehaviour
		{
			public enum enumAniType
			{
				IntoFGStartCar,
				IntoFGStopCar,
				ExitFGStartCar,
				ExitFGStopCar
			}
			enumAniType m_enumAniType;
			[SerializeField]
			Animator m_anim;
			[SerializeField]
			GameObject m_goHornInit;
			[SerializeField]
			GameObject m_goHornPlay;
			[SerializeField]
			GameObject m_goNote;
			/// <summary>
			/// Passes true to close the 3x3 slot; FadeInSlot3X3 passes false to open it again.
			/// </summary>
			public void FadeOutSlot3X3()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetSlot3x3Close(true);
			}
			public void FadeInSlot3X3()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetSlot3x3Close(false);
			}
			public void PlayLeaveSouund()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetPlayLeaveSound();
			}
			public void LeaveFG()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetExitFGStart();
			}
			public void OnStart()
			{
				StopHorn();
			}
			public void PlayHorn()
			{
				m_goHornInit.SetActive(false);
				m_goHornPlay.SetActive(true);
				m_goNote.SetActive(true);
			}
			public void StopHorn()
			{
				m_goHornInit.SetActive(true);
				m_goHornPlay.SetActive(false);
				m_goNote.SetActive(false);
			}
			public void Play(enumAniType aniType)
			{
				// Resetting all four triggers first stops an unfired trigger from an earlier call
				// from playing after the new one.
				ClearTrigger();
				m_enumAniType = aniType;
				switch (aniType)
				{
					case enumAniType.IntoFGStartCar:
						m_anim.SetTrigger("Shaking_In");
						break;
					case enumAniType.IntoFGStopCar:
						m_anim.SetTrigger("Shaking_Stop");
						break;
					case enumAniType.ExitFGStartCar:
						m_anim.SetTrigger("Shaking_In1");
						break;
					case enumAniType.ExitFGStopCar:
						m_anim.SetTrigger("Shaking_Stop1");
						break;
				}
			}
			public enumAniType GetAniType()
			{
				return m_enumAniType;
			}
			void ClearTrigger()
			{
				m_anim.ResetTrigger("Shaking_In");
				m_anim.ResetTrigger("Shaking_In1");
				m_anim.ResetTrigger("Shaking_Stop");
				m_anim.ResetTrigger("Shaking_Stop1");
			}
		}
	}
}
