/*
 * Starts the dog or cat character Animator and reports moments in their clips to one listener.
 * Start picks the Animator by GameObject name and attaches runtime animation events to one of its
 * controller's clips. When that clip plays, Unity calls the named On… methods on the Animator's
 * GameObject, and they forward a state string through m_AnimatorEnd. StartDrawMagic and StartSmoke
 * set the triggers that begin those clips.
 */
using UnityEngine;

namespace Peldetix
{
	public class CharAnimationEvent : MonoBehaviour 
	{
		//-------------------------------------------
		#region 開放欄位
		public delegate void m_delegate(string _state);
		public m_delegate m_AnimatorEnd = null;

		public Animator m_Anim;
		#endregion




		//-------------------------------------------
		#region Function
		void Start()
		{
			// The name decides which clip gets events: Dog uses clip 0 and Cat uses clip 1. Any
			// other name adds none, so its On… callbacks come only from events already in the
			// clips.
			if(m_Anim.gameObject.name == "Dog")
			{
				Debug.Log("犬神動畫設定" );
				//Anim事件
				UnityEngine.AnimationEvent animationEvent = new UnityEngine.AnimationEvent();
				
				//時間 = 幀數 / 動畫播放速度。
				animationEvent.time = 0.3f;
				animationEvent.functionName = "OnShowDrawMagic";
				
				AnimationClip clip_0 = m_Anim.runtimeAnimatorController.animationClips[0];
				// AddEvent edits the AnimationClip held by the runtime controller. The event time
				// counts seconds from the clip's start.
				clip_0.AddEvent(animationEvent);
				
				Debug.Log("動畫名稱: " + clip_0.name );


				//遊戲畫五芒星結束-角色動畫
				animationEvent = new UnityEngine.AnimationEvent();
				animationEvent.time = 2f;
				animationEvent.functionName = "OnDrawMagic_End";
				
				clip_0 = m_Anim.runtimeAnimatorController.animationClips[0];
				clip_0.AddEvent(animationEvent);
				
				Debug.Log("動畫名稱: " + clip_0.name );
			}
			else if(m_Anim.gameObject.name == "Cat")
			{
				Debug.Log("貓又動畫設定" );
				//Anim事件
				UnityEngine.AnimationEvent animationEvent = new UnityEngine.AnimationEvent();
				
				//時間 = 幀數 / 動畫播放速度。
				animationEvent.time = 1.63f;
				animationEvent.functionName = "OnSmoke_Effect";
				
				// The cat's events go on clip index 1, so its controller needs at least two clips.
				AnimationClip clip_1 = m_Anim.runtimeAnimatorController.animationClips[1];
				clip_1.AddEvent(animationEvent);
				
				Debug.Log("動畫名稱: " + clip_1.name );
				

				//遊戲貓又煙霧結束-角色動畫
				animationEvent = new UnityEngine.AnimationEvent();
				animationEvent.time = 2.666f;	//貓又驅動煙幕結束
				animationEvent.functionName = "OnSmoke_End";

				clip_1 = m_Anim.runtimeAnimatorController.animationClips[1];
				clip_1.AddEvent(animationEvent);

				Debug.Log("動畫名稱: " + clip_1.name );
			}
		}
		
		/// <summary>開始犬神畫五芒星</summary>
		public void StartDrawMagic()
		{
			Debug.Log("犬神 畫五芒星" );
			m_Anim.SetTrigger("DrawMagic");
		}

		/// <summary>顯示五芒星</summary>
		public void OnShowDrawMagic()
		{
			if(m_AnimatorEnd != null)
			{
				// CharactorMgr answers this by activating the magic object while the clip is still
				// playing.
				m_AnimatorEnd("Show_DrawMagic");
			}
		}

		/// <summary>犬神畫五芒星動畫結束時送出</summary>
		public void OnDrawMagic_End()
		{
			if(m_AnimatorEnd != null)
			{
				// Fired at the 2 s event. CharactorMgr hides the magic object and then reports
				// DogEnd.
				m_AnimatorEnd("DrawMagicEnd");
			}
		}
		
		/// <summary>開始煙霧動畫</summary>
		public void StartSmoke()
		{
			m_Anim.SetTrigger("Smoke");
		}

		/// <summary>開啟煙霧效果</summary>
		public void OnSmoke_Effect()
		{
			if(m_AnimatorEnd != null)
			{
				m_AnimatorEnd("Smoke_Effect");
			}
		}
		
		/// <summary>煙霧覆蓋動畫結束時送出</summary>
		public void OnSmoke_End()
		{
			if(m_AnimatorEnd != null)
			{
				// Fired at the 2.666 s event. CharactorMgr starts its frame-counted wait from
				// here.
				m_AnimatorEnd("Smoke_End");
			}
		}
		#endregion
	}
}
