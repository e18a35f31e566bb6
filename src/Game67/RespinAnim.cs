/*
 * Drives the respin overlay object with its Animator, plus four fire particle systems whose
 * emission modules Init caches. The public On... methods report progress to the owner as state
 * strings through m_RespinAnimEnd. CloseRespinFire turns emission off and starts a counter. After
 * 120 Update calls, Update reports "CloseRGFire".
 */
using UnityEngine;
using UnityEngine.UI;


namespace Game67{
	public class RespinAnim : MonoBehaviour
	{
		#region Property
		//回調 Delegate
		public delegate void m_delegate(string _state);
		public m_delegate m_RespinAnimEnd;

		public GameObject m_RespinObj;
		public Animator m_RespinAnim;

		/// <summary>
		/// The fixed indices 0 to 3 used in Init, ShowRespinEffect and CloseRespinFire expect four
		/// entries.
		/// </summary>
		public ParticleSystem[] m_psRgFire = new ParticleSystem[4];
		/// <summary>
		/// Init must run first so these entries refer to the particle systems, since setting
		/// enabled on a module changes the system it came from.
		/// </summary>
		private ParticleSystem.EmissionModule[] m_psRgFire_emission = new ParticleSystem.EmissionModule[4];

		private bool m_WaitClose;
		private int m_Tick;
		#endregion



		#region Unity function
		public void Init(){
			if(m_psRgFire.Length > 0){
				m_psRgFire_emission[0] = m_psRgFire[0].emission;
				m_psRgFire_emission[1] = m_psRgFire[1].emission;
				m_psRgFire_emission[2] = m_psRgFire[2].emission;
				m_psRgFire_emission[3] = m_psRgFire[3].emission;
			}
		}
		private void Update(){
			if(!m_WaitClose)
				return;
			
			m_Tick++;
			if(m_Tick >= 120){
				m_Tick = 0;

				m_WaitClose = false;

				if(m_RespinAnimEnd != null)
					m_RespinAnimEnd("CloseRGFire");
			}
		}
		#endregion



		#region Public function
		public void ResetAnim(){		
			m_RespinObj.SetActive(false);
		}
		public void ShowRespinEffect(bool _isFire){
			
			// With _isFire false, the object is shown and emission is left as it was.
			if(_isFire){
				//RG火
				m_psRgFire_emission[0].enabled = true;
				m_psRgFire_emission[1].enabled = true;
				m_psRgFire_emission[2].enabled = true;
				m_psRgFire_emission[3].enabled = true;
			}

			m_RespinObj.SetActive(true);
		}
		public void CloseRespinEffect(){
			// The Animator needs a "FadeOut" trigger; the end of the fade is reported by
			// OnFadeOutRespinAnimEnd.
			m_RespinAnim.SetTrigger("FadeOut");
		}
		public void CloseRespinFire(){
			// Clearing the counter means a repeated call restarts the full 120-frame wait.
			m_Tick = 0;
			m_WaitClose = true;

			//RG火
			m_psRgFire_emission[0].enabled = false;
			m_psRgFire_emission[1].enabled = false;
			m_psRgFire_emission[2].enabled = false;
			m_psRgFire_emission[3].enabled = false;
		}

		#endregion



		#region Animation
		//開啟Respin-火
		public void OnOpenRespinFire(){			
			if(m_RespinAnimEnd != null)
				m_RespinAnimEnd("OpenRespinFire");
		}

		//RG背景換
		public void OnChangeBGToRG(){
			if(m_RespinAnimEnd != null)
				m_RespinAnimEnd("ChangeBGToRG");
		}

		//Respin_Fade in結束
		public void OnFadeInRespinAnimEnd(){
			if(m_RespinAnimEnd != null)
				m_RespinAnimEnd("FadeInRespinAnimEnd");
		}

		//Respin_Fade out結束
		public void OnFadeOutRespinAnimEnd(){
			if(m_RespinAnimEnd != null)
				m_RespinAnimEnd("FadeOutRespinAnimEnd");

		}
		#endregion
	}
}
