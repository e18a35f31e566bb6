/*
 * Coordinates the reel effects for the normal (NG) and respin (RG) modes: the wild animation, the
 * background swap, the except-frame overlays, the reel-stop and win effects, and the respin and RG
 * fire animations. Most of these calls also start or stop music or sounds through GameMain's sound
 * manager. Start wires the WildAnim and RespinAnim end callbacks into OnRespinAnimEnd. That method
 * handles some state strings itself and forwards the rest to m_EffectEnd. Hiding the except frames
 * is deferred to Update by a frame counter.
 */
using UnityEngine;


namespace Game67{
	public class EffectMgr : MonoBehaviour
	{
		#region Property
		//回調 Delegate
		public delegate void m_delegate(string _state);
		/// <summary>
		/// Receives only the state strings that OnRespinAnimEnd does not handle itself, such as
		/// "WildAnimEnd" and "FadeOutRespinAnimEnd"; when it is null, nothing is notified.
		/// </summary>
		public m_delegate m_EffectEnd;

		//Wild動畫
		public WildAnim m_WildAnim;

		//普通 + 免費(BG)
		public BGAnim m_BGAnim;

		//轉盤除外疊圖
		public GameObject m_ExceptFrame_NG;
		public GameObject m_ExceptFrame_RG;

		//停輪效果 
		public StopEffectUnit[] m_SlotStopEffectUnit_NG;
		/// <summary>
		/// NG holds one unit per reel, while RG holds two units per reel, as indexed in
		/// StartShowStopEffect.
		/// </summary>
		public StopEffectUnit[] m_SlotStopEffectUnit_RG;

		//WIN效果
		public WinEffectCtrl m_SlotWinEffectCtrl_NG_Normal;
		public WinEffectCtrl m_SlotWinEffectCtrl_NG_Multi;
		public WinEffectCtrl m_SlotWinEffectCtrl_RG_Normal;
		public WinEffectCtrl m_SlotWinEffectCtrl_RG_Multi;

		//RESPIN 效果
		public RespinAnim m_RespinEffect;

		//RG火效果
		public RespinAnim m_RGFire;



		/// <summary>
		/// Kept from PlaySound_Get so the deferred hide in Update can stop this sound, then set
		/// back to null.
		/// </summary>
		private AudioSource m_ExceptFrameSound;
		private bool m_isWaiting;
		/// <summary>
		/// Counted in Update calls, not seconds: with 2, the frames hide on the second Update after
		/// the hide request.
		/// </summary>
		private int WaitTime = 2;
		private int Tick;
		private int index;

		#endregion



		#region Unity function
		private void Start(){
			// The wild end is routed through OnWildAnimEnd as "WildAnimEnd", so both animations
			// share one dispatch path.
			m_WildAnim.m_WildAnimEnd = new WildAnim.m_delegate(OnWildAnimEnd);
			m_RespinEffect.m_RespinAnimEnd = new RespinAnim.m_delegate(OnRespinAnimEnd);

			// Caches the fire emission modules that m_RGFire's ShowRespinEffect(true) and
			// CloseRespinFire later switch on and off.
			m_RGFire.Init(); //RG火初始化
		}
		private void Update(){
			if(!m_isWaiting)
				return;

			Tick++;
			if(Tick >= WaitTime){
				m_isWaiting = false;
				Tick = 0;

				// No sound is stored if a hide is requested without an earlier show.
				if(m_ExceptFrameSound != null){
					m_ExceptFrameSound.Stop();
					m_ExceptFrameSound = null;
				}

				m_ExceptFrame_NG.SetActive(false);
				m_ExceptFrame_RG.SetActive(false);
			}
		}
		#endregion



		#region Public function
		/// <summary>
		/// Hides or stops every effect child but leaves the music alone; a deferred hide already
		/// armed by ShowSlotExceptFrame(false) is not cancelled and still runs.
		/// </summary>
		public void ResetEffectMgr(){
			//M_WILDANIM
			m_WildAnim.ResetWildAnim();

			//BG
			m_BGAnim.ResetBGAnim();

			//EXCEPT
			m_ExceptFrame_NG.SetActive(false);
			m_ExceptFrame_RG.SetActive(false);

			//StopAnim
			for (index = 0; index < m_SlotStopEffectUnit_NG.Length; index++) {
				m_SlotStopEffectUnit_NG [index].StopAnim ();
			}
			for (index = 0; index < m_SlotStopEffectUnit_RG.Length; index++) {
				m_SlotStopEffectUnit_RG [index].StopAnim ();
			}

			//WinEffect
			m_SlotWinEffectCtrl_NG_Normal.StopAnim();
			m_SlotWinEffectCtrl_NG_Multi.StopAnim();
			m_SlotWinEffectCtrl_RG_Normal.StopAnim();
			m_SlotWinEffectCtrl_RG_Multi.StopAnim();

			//RespinEffect
			m_RespinEffect.ResetAnim();
			m_RGFire.ResetAnim();
		}
		public void ShowWildAnim(){
			GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.eSoundName.NGWild);//Wild音效
			GameMain.GetInstance.m_SoundMgr.PlayMusic(SoundMgr.eMusicName.WildWinLoop,SoundMgr.eMusicNum.WildWinLoop, false);//Wild背景音樂

			m_WildAnim.PlayWildAnim();
		}
		/// <summary>
		/// Showing plays the sound and enables only the NG or the RG frame. Hiding only arms the
		/// countdown. If frames are shown while a countdown is running, Update still hides them
		/// when it ends.
		/// </summary>
		public void ShowSlotExceptFrame(bool _isShow, bool _isRespin = false){
			if(_isShow){
				m_ExceptFrameSound = GameMain.GetInstance.m_SoundMgr.PlaySound_Get(SoundMgr.eSoundName.PaylineExsit);//except Frame音效

				if(!_isRespin){
					//NG
					m_ExceptFrame_NG.SetActive(_isShow);
				}else{
					//RG
					m_ExceptFrame_RG.SetActive(_isShow);
				}
			}else{
				m_isWaiting = true;
				Tick = 0;
			}
		}
		public void StartShowStopEffect(bool _isRespin, int _BarIndex){
			if(!_isRespin){
				m_SlotStopEffectUnit_NG[_BarIndex].StartAnim();
			}else{
				// Each RG reel starts its pair of units, so reel 2 starts units 4 and 5.
				m_SlotStopEffectUnit_RG[_BarIndex*2].StartAnim();
				m_SlotStopEffectUnit_RG[_BarIndex*2+1].StartAnim();
			}
		}
		/// <summary>
		/// The two flags pick one of four controllers, and the defaults select RG normal. Hiding
		/// stops all four.
		/// </summary>
		public void ShowSlotWinEffect(bool _isShow,bool _isNG = false, bool _isMulti = false){
			if(_isShow){
				if(_isNG && !_isMulti) {
					m_SlotWinEffectCtrl_NG_Normal.StartAnim();
				}else if(_isNG && _isMulti){
					m_SlotWinEffectCtrl_NG_Multi.StartAnim();
				}else if(!_isNG && !_isMulti){
					m_SlotWinEffectCtrl_RG_Normal.StartAnim();
				}else if(!_isNG && _isMulti){
					m_SlotWinEffectCtrl_RG_Multi.StartAnim();
				}
			}else{
				m_SlotWinEffectCtrl_NG_Normal.StopAnim();
				m_SlotWinEffectCtrl_NG_Multi.StopAnim();
				m_SlotWinEffectCtrl_RG_Normal.StopAnim();
				m_SlotWinEffectCtrl_RG_Multi.StopAnim();
			}
		}
		public void StartIntoRespinEffect(){
			GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.eSoundName.RGFE_Open);//FE開啟剪綵音效
			GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.eSoundName.RGFE_BG);//FE進入RG音樂-2D

			// The intro starts without fire; the fire is turned on later, when the animation
			// reports "OpenRespinFire".
			m_RespinEffect.ShowRespinEffect(false);
		}
		public void CloseRespinEffect(){		
			// The fade-out end comes back as "FadeOutRespinAnimEnd", which resets the respin
			// object.
			m_RespinEffect.CloseRespinEffect();
		}
		public void CloseRespinFire(){		
			GameMain.GetInstance.m_SoundMgr.StopMusic(SoundMgr.eMusicNum.RG_FireLoop, true);//關閉RG火音樂

			// After 120 frames, the fire reports "CloseRGFire", which resets its object here.
			m_RGFire.CloseRespinFire();
		}
		public void ChangeBGToRG(){
			GameMain.GetInstance.m_SoundMgr.StopMusic(SoundMgr.eMusicNum.BackGroundLoop, true);//關掉NG背景音樂
			GameMain.GetInstance.m_SoundMgr.PlayMusic(SoundMgr.eMusicName.RG,SoundMgr.eMusicNum.RG, true);//RG背景音樂

			m_BGAnim.ChangeToRG();
		}
		public void ChangeBGToNG(){
			GameMain.GetInstance.m_SoundMgr.StopMusic(SoundMgr.eMusicNum.RG, true);//關掉RG背景音樂
			GameMain.GetInstance.m_SoundMgr.PlayMusic(SoundMgr.eMusicName.BackGroundLoop,SoundMgr.eMusicNum.BackGroundLoop, true);//NG背景音樂

			m_BGAnim.ChangeToNG();
		}
		#endregion



		#region local function
		private void OnWildAnimEnd(){
			OnRespinAnimEnd("WildAnimEnd");
		}
		private void OnRespinAnimEnd(string _state){
			if(_state == "OpenRespinFire"){
				GameMain.GetInstance.m_SoundMgr.PlayMusic(SoundMgr.eMusicName.RG_FireLoop, SoundMgr.eMusicNum.RG_FireLoop, true);//開啟RG火背景音樂

				m_RGFire.ShowRespinEffect(true);//RG火效果
			}else if(_state == "CloseRGFire"){
				m_RGFire.ResetAnim();//RG火重設
			}else if(_state == "ChangeBGToRG"){
				ChangeBGToRG();

			}else{
				//共同部分
				if(_state == "FadeOutRespinAnimEnd")
					m_RespinEffect.ResetAnim();//FE結束

				// Reached only for states that none of the branches above handle.
				if(m_EffectEnd != null)
					m_EffectEnd(_state);
			}
		}
		#endregion
	}
}
