/*
 * Coordinates the background dog and cat animations and the smoke cover used with the cat.
 * StartCharAnim plays sounds and starts a clip; the CharAnimationEvent components report back
 * through OnCharAnimEnd, which toggles the magic and smoke objects and arms a frame-counted state
 * machine. Update then waits 30 frames and requests ChangeSingleIcon, reports CatEnd after 30 more
 * frames, and hides the smoke at frame 60. DogEnd and any unrecognised state go straight to
 * m_BGCharAnimEnd.
 */
using UnityEngine;

namespace Peldetix
{
	public class CharactorMgr : MonoBehaviour 
	{
		//-------------------------------------------
		#region 開放欄位
		public delegate void m_delegate(string _state);
		/// <summary>
		/// Single listener for ChangeSingleIcon, CatEnd, DogEnd and every forwarded state; null
		/// silences them all.
		/// </summary>
		public m_delegate m_BGCharAnimEnd = null;



		//-------------------------------------------
		/// <summary>背景角色的Icon動畫</summary>
		public enum enumBGCharAnim
		{
			Idle,
			WaitToChangeIcon,
			WaitToCloseSmoke,
		};
		public enumBGCharAnim m_eBGCharAnim;


		//---------------------
		//貓又的Icon動畫欄位
		public UITexture m_3DTexture;
		public GameObject m_3DView;
		public CharAnimationEvent m_Char_Cat;

		//---------------------
		//犬神的Icon動畫欄位
		public UITexture m_3DTexture_2;
		public GameObject m_3DView_2;
		public CharAnimationEvent m_Char_Dog;
		public CharAnimationEvent m_Char_Dog_Magic;
		public GameObject m_SmokeEffect;	//CatSpine煙霧的遮蔽效果


		//---------------------
		public BGEffectMgr m_BGEffectMgr;
		#endregion




		//-------------------------------------------
		#region Function
		void Start()
		{
			m_Char_Cat.m_AnimatorEnd = OnCharAnimEnd;
			m_Char_Dog.m_AnimatorEnd = OnCharAnimEnd;
			// All three event components share one handler, so their state strings must be
			// distinct.
			m_Char_Dog_Magic.m_AnimatorEnd = OnCharAnimEnd;
		}


		/// <summary>
		/// Frame counter shared by both wait states. Every transition resets it, so each phase
		/// counts from zero.
		/// </summary>
		int m_Tick = 0;
		void Update()
		{
			switch( m_eBGCharAnim )
			{
			case enumBGCharAnim.WaitToChangeIcon:	//等待改變Icon
				m_Tick++;
				if( m_Tick >= 30 )
				{
					m_Tick = 0;
					m_eBGCharAnim = enumBGCharAnim.WaitToCloseSmoke;

					//呼叫改變Icon
					if(m_BGCharAnimEnd != null)
					{
						m_BGCharAnimEnd("ChangeSingleIcon");
					}
				}
				break;
			case enumBGCharAnim.WaitToCloseSmoke:	//等待關閉煙霧
				m_Tick++;
				// The exact match fires CatEnd once, on the 30th frame of this phase.
				if( m_Tick == 30 )	//貓又消失
				{
					if(m_BGCharAnimEnd != null)
					{
						m_BGCharAnimEnd("CatEnd");
					}
				}
				else if( m_Tick >= 60 )	//關閉煙霧
				{
					m_Tick = 0;
					m_eBGCharAnim = enumBGCharAnim.Idle;
					m_SmokeEffect.SetActive(false);
				}
				break;
			}
		}
			
		/// <summary>遊戲結束要重置角色動畫</summary>
		public void ResetCharAnim()
		{
			m_3DView.SetActive(false);
			m_3DTexture.alpha = 0f;
			m_3DView_2.SetActive(false);
			m_3DTexture_2.alpha = 0f;
			
			m_Char_Dog_Magic.gameObject.SetActive(false);
			
			m_SmokeEffect.SetActive(false);
			m_eBGCharAnim = CharactorMgr.enumBGCharAnim.Idle;
		}

		/// <summary>一開始要起始角色狀態</summary>
		public void CharInit()
		{
			m_3DView.SetActive(true);
			m_3DTexture.alpha = 1f;
			m_3DView_2.SetActive(true);
			m_3DTexture_2.alpha = 1f;
		}

		/// <summary>開始角色動畫</summary>
		public void StartCharAnim(string _state)
		{
			if( _state == "Dog" )	//犬神
			{
				GameMain.GetInstance.m_SoundMgr.PlaySound(41);
				
				m_Char_Dog.StartDrawMagic();
			}
			else if( _state == "Cat" )	//貓又
			{
				GameMain.GetInstance.m_SoundMgr.PlaySound(44);
				GameMain.GetInstance.m_SoundMgr.PlaySound(45);
				m_Char_Cat.StartSmoke();
			}
		}
		
		/// <summary>角色動畫結束時送該角色動畫並改變狀態</summary>
		void OnCharAnimEnd(string _state)
		{
			if( _state == "Smoke_Effect" )	//貓又煙霧效果
			{
				//在此開啟煙霧物件
				if( m_SmokeEffect.activeSelf )
				{
					m_Tick = 0;
					m_eBGCharAnim = enumBGCharAnim.Idle;
					m_SmokeEffect.SetActive(false);
				}
				m_SmokeEffect.SetActive(true);
			}
			else if( _state == "Smoke_End" )	//貓又煙霧效果結束
			{
				m_Tick = 0;
				// Begins the 30-frame, then 60-frame sequence run in Update.
				m_eBGCharAnim = enumBGCharAnim.WaitToChangeIcon;
			}
			else if(_state == "Show_DrawMagic")	//顯示五芒星
			{
				m_Char_Dog_Magic.gameObject.SetActive(true);
			}
			else if(_state == "DrawMagicEnd")	//犬神畫五芒星結束
			{
				m_Char_Dog_Magic.gameObject.SetActive(false);
				// Re-enters with DogEnd, which falls to the else branch and is forwarded
				// unchanged.
				OnCharAnimEnd("DogEnd");
			}
			else	//其他Icon結束
			{
				//呼叫等待線條效果與關閉大量Icon
				if(m_BGCharAnimEnd != null)
				{
					m_BGCharAnimEnd(_state);
				}
			}
		}
		#endregion
	}
}
