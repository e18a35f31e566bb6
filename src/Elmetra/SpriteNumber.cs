/*
 * Shows a win amount as a row of digit sprites and counts it up frame by frame, switching between
 * big and super win animations and sounds as the value passes multiples of the bet. ShowScoreAnim
 * sets the target and per-frame steps. StartWinShowBGM starts the sounds and arms Update, which
 * advances the count and calls the end callback once the total is shown. Sounds use slot 0 when
 * the multiplier is at most 99 and slot 1 above it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Elmetra{
public class SpriteNumber : MonoBehaviour
{
	/// <summary>
	/// Wraps one digit sprite on a child object; it starts hidden, and SetNumber shows it at full
	/// alpha.
	/// </summary>
	public class NumberUnit
	{
		private UISprite m_sprite;
		private Transform m_tm;
		private Vector2 m_V2Pos;

		#region Constructor
		/// <summary>
		/// The instance/constructor.
		/// </summary>
		public NumberUnit(GameObject obj,UIAtlas atlas, int iDepth)
		{
			obj.name = "NumberUnit";
			m_sprite = obj.AddComponent<UISprite>();
			m_sprite.atlas = atlas;
			m_sprite.depth = iDepth;
			m_tm = obj.transform;
			obj.SetActive(false);
		}

		#endregion
		public void SetNumber(string sName, string sNum){
			SetAlpha(1);
			m_sprite.gameObject.SetActive(true);
			m_sprite.spriteName = sName + sNum;
			m_sprite.MakePixelPerfect();
		}

		public void SetPosX(int X){
			m_V2Pos = m_tm.localPosition;
			m_V2Pos.x = X;
			m_tm.localPosition = m_V2Pos;
		}

		public void SetAlpha(float fAlpha){
			m_sprite.alpha = fAlpha;
		}
	}


	public delegate void m_delegate();

	public m_delegate m_WinShowEnd;
	public UIAtlas m_Atlas;
	public string m_sPreName;
	private UIWidget m_Widget;
	private bool m_IsPlaying;
	public int m_iWidth;

	private List<NumberUnit> m_listNumber = new List<NumberUnit>();
	private string m_strNumber = string.Empty;

	public BigWinShowMgr m_Mother;
	public int m_CloseEndState;
	private int m_WinShowState;

	/// <summary>
	/// The total score.
	/// </summary>
	private int m_TotalScore;
	private int m_TotalBet;
	/// <summary>
	/// The scoremulti.
	/// </summary>
	private float m_Scoremulti;
	public float ScoreMulti{get{return m_Scoremulti;} set{m_Scoremulti = value;}}

	public int WinShowState {get{return m_WinShowState;}}

	/// <summary>
	/// Setting only redraws the digits; reading returns the total last passed to ShowScoreAnim.
	/// </summary>
	public int value{get{return m_TotalScore;}
		set{
			SetNumber (value);
		}
	}
	private float m_tempScore;

	/// <summary>
	/// The add score.
	/// </summary>
	private float m_AddScore;
	public int m_AnimTime;
	private int m_Tick;
	private int m_TickBgm;

	private float m_AddScore_First;
	private float m_AddScore_Second;

	private bool m_isCheckSound;

	/// <summary>
	/// In turbo mode the targets are stored, but no counting is started.
	/// </summary>
	public void ShowScoreAnim(bool _isTurbo ,int _Score, int _Bet, m_delegate _WinShowEnd){
		m_TotalScore = _Score;
		m_TotalBet = _Bet;
		m_WinShowEnd = _WinShowEnd;
		m_CloseEndState = 0;
		m_WinShowState = 0;
		m_tempScore = 0;
		if (_isTurbo == true) {
			return;
		}
		// Up to multiplier 99, the step reaches the total in about 88 of the 90 frames: 880 gives
		// 10, a multiple of 5, so 11. A floor that is a multiple of 5 adds 1, a ceiling that is
		// adds 2, so 9.5 becomes 11.5.
		if (m_Scoremulti <= 99) {
			m_AnimTime = 90;
			m_AddScore_First = m_TotalScore / 88f;
			if (Mathf.FloorToInt (m_AddScore_First) % 5 == 0) {
				m_AddScore_First++;
			}else if (Mathf.CeilToInt (m_AddScore_First) % 5 == 0) {
				m_AddScore_First = m_AddScore_First + 2;
			}
		} else if (m_Scoremulti > 99) {
			if (m_Scoremulti < 119) {
				m_CloseEndState = 2;
			}
			m_AnimTime = 180;
			m_AddScore_First = 99 * m_TotalBet / 87f;
			if (Mathf.FloorToInt (m_AddScore_First) % 5 == 0) {
				m_AddScore_First++;
			}else if (Mathf.CeilToInt (m_AddScore_First) % 5 == 0) {
				m_AddScore_First = m_AddScore_First + 2;
			}
			m_AddScore_Second = (m_TotalScore - 99 * m_TotalBet) /93f;
			if (m_AddScore_Second < m_AddScore_First) {
				m_AddScore_Second = m_AddScore_First;
			}
			if (Mathf.FloorToInt (m_AddScore_Second) % 5 == 0) {
				m_AddScore_Second++;
			}else if (Mathf.CeilToInt (m_AddScore_Second) % 5 == 0) {
				m_AddScore_Second = m_AddScore_Second + 2;
			}
		}
		m_Tick = 0;
		m_IsPlaying = true;
	}

	private AudioSource[] m_LoopSounds_WinBgMusic = new AudioSource[2];
	public AudioClip[] m_WinBgMusic;
	private AudioSource[] m_LoopSounds_Collect= new AudioSource[2];
	public AudioClip[] m_CollectSounds;
	private AudioSource[] m_LoopSounds_Coin= new AudioSource[2];
	public AudioClip[] m_CoinSounds;
	private AudioSource[] m_LoopSounds_Fountain= new AudioSource[2];
	public AudioClip[] m_FountainSounds;
	public void StartWinShowBGM(){
		if (m_Scoremulti <= 99) {
			// Win music is always restarted; fountain, collect and coin start only if their slot
			// is empty, and collect and coin loop.
			m_LoopSounds_WinBgMusic[0] = SoundPlayer.PlaySound(m_WinBgMusic[0],loop : false);
			if (m_LoopSounds_Fountain[0] == null) {
				m_LoopSounds_Fountain[0] = SoundPlayer.PlaySound(m_FountainSounds[0],loop : false);
			}
			if (m_LoopSounds_Collect[0] == null) {
				m_LoopSounds_Collect[0] = SoundPlayer.PlaySound(m_CollectSounds[0],loop:true);
			}
			if (m_LoopSounds_Coin[0] == null) {
				m_LoopSounds_Coin[0] = SoundPlayer.PlaySound(m_CoinSounds[0],loop:true);
			}
		}else if(m_Scoremulti > 99){
			m_LoopSounds_WinBgMusic[1] = SoundPlayer.PlaySound(m_WinBgMusic[1],loop : false);
			if (m_LoopSounds_Fountain[1] == null) {
				m_LoopSounds_Fountain[1] = SoundPlayer.PlaySound(m_FountainSounds[1],loop : false);
			}
			if (m_LoopSounds_Collect[1] == null) {
				m_LoopSounds_Collect[1] = SoundPlayer.PlaySound(m_CollectSounds[1],loop:true);
			}
			if (m_LoopSounds_Coin[1] == null) {
				m_LoopSounds_Coin[1] = SoundPlayer.PlaySound(m_CoinSounds[1],loop:true);
			}
		}
		m_TickBgm = 0;
		m_isCheckSound = true;
	}

	/// <summary>
	/// Fades both coin loops over one second but keeps their references, so StopCoinSound can still
	/// stop them.
	/// </summary>
	public void FadeOutSound(){
		if (m_LoopSounds_Coin [0] != null) {
			SoundPlayer.PlaySoundFadeOut (m_LoopSounds_Coin [0], 1.0f);
		}
		if (m_LoopSounds_Coin [1] != null) {
			SoundPlayer.PlaySoundFadeOut (m_LoopSounds_Coin [1], 1.0f);
		}
	}

	public void StopCoinSound(){
		if (m_LoopSounds_Coin[0] != null) {
			m_LoopSounds_Coin[0].Stop ();
			m_LoopSounds_Coin[0] = null;
		}
		if (m_LoopSounds_Coin[1] != null) {
			m_LoopSounds_Coin[1].Stop ();
			m_LoopSounds_Coin[1] = null;
		}
	}

	public void StopSound(bool _justStopCollect){

		if (m_LoopSounds_Collect[0] != null) {
			m_LoopSounds_Collect[0].Stop ();
			m_LoopSounds_Collect[0] = null;
		}
		if (m_LoopSounds_Collect[1] != null) {
			m_LoopSounds_Collect[1].Stop ();
			m_LoopSounds_Collect[1] = null;
		}
		// With true only the collect loops stop; otherwise the win music also stops and Update is
		// disarmed.
		if (_justStopCollect == true) {
			return;
		}
		if (m_LoopSounds_WinBgMusic[0] != null) {
            if(m_LoopSounds_WinBgMusic[0].isPlaying)
			    m_LoopSounds_WinBgMusic[0].Stop ();
			m_LoopSounds_WinBgMusic[0] = null;
			m_isCheckSound = false;
			m_TickBgm = 0;
		}
		if (m_LoopSounds_WinBgMusic[1] != null) {
            if(m_LoopSounds_WinBgMusic[1].isPlaying)
			    m_LoopSounds_WinBgMusic[1].Stop ();
			m_LoopSounds_WinBgMusic[1] = null;
			m_isCheckSound = false;
			m_TickBgm = 0;
		}
	}

	private int _iDepth
	{
		get
		{
			if(m_Widget == null)
				m_Widget = GetComponent<UIWidget>();
			return m_Widget.depth;
		}
	}

	private void Update(){
		// The whole Update, score counting included, runs only while StartWinShowBGM has armed
		// this flag.
		if (m_isCheckSound == false) {
			return;
		}
		m_TickBgm++;
		// After 265 frames for slot 0, or 368 for slot 1, the win music reference is dropped
		// without stopping it, and Update is disarmed.
		if (m_LoopSounds_WinBgMusic[0] != null && m_TickBgm == 265) {
			m_isCheckSound = false;
			m_LoopSounds_WinBgMusic[0] = null;
		}
		else if (m_LoopSounds_WinBgMusic[1] != null && m_TickBgm == 368) {
			m_isCheckSound = false;
			m_LoopSounds_WinBgMusic[1] = null;
		}

		if (m_IsPlaying) {
			m_Tick++;
			// The first step is used up to 99 times the bet, the second above it.
			if (m_tempScore <= 99 * m_TotalBet) {
				m_AddScore = m_AddScore_First;
			}else if(m_tempScore > 99 * m_TotalBet){
				m_AddScore = m_AddScore_Second;
			}
			m_tempScore += m_AddScore;
			CheckSound ();
			SetNumber (Mathf.FloorToInt (m_tempScore));
			// Ends on the frame limit or once the count reaches the total. It then shows the exact
			// total, stops the collect loops and calls the callback.
			if (m_Tick == m_AnimTime || m_tempScore >= m_TotalScore) {
				SetNumber (m_TotalScore);
				m_IsPlaying = false;
				StopSound (true);
				if (m_WinShowEnd != null)
					m_WinShowEnd();
			}
		}
	}

	private void CheckSound(){
		// Below 100 times the bet (end state 0), or up to 84 times (end state 2), this is state 1
		// and plays sound 0 once. The higher bands switch the parent to the super win animation
		// and play sounds 21 and 1 once. Since this branch is checked first, end state 2 values
		// above 79 and up to 84 times stay in state 1. Only Reset clears the once-flags.
		if ((m_CloseEndState == 0 && m_tempScore < 100 * m_TotalBet) ||
			(m_CloseEndState == 2 && m_tempScore <= 84 * m_TotalBet)) {
			m_WinShowState = 1;
			if (m_bBigWinSound == false) {
				SoundManager.GetInstance.PlayOnce (0);
				m_bBigWinSound = true;
			}
		}else if(((m_CloseEndState == 0) && (m_tempScore >= 100 * m_TotalBet && m_tempScore < 1000 * m_TotalBet)) ||
			((m_CloseEndState == 2) && (m_tempScore > 79 * m_TotalBet && m_tempScore <= 999 * m_TotalBet)) ||
			((m_CloseEndState == 3) && (m_tempScore > 99 * m_TotalBet && m_tempScore <= 979 * m_TotalBet))){
			m_WinShowState = 2;
			m_Mother.SetBigWinAni (false);
			m_Mother.SetSuperWinAni (true);
			if (m_bSuperWinSound == false) {
				SoundManager.GetInstance.PlayOnce (21);
				SoundManager.GetInstance.PlayOnce (1);
				m_bSuperWinSound = true;
			}
		}
	}

	private void SetNumber(int iNum){
		m_strNumber = iNum.ToString();
		// Adds digit units until there is one per character; units are never removed.
		while(m_listNumber.Count < m_strNumber.Length)
		{
			m_listNumber.Add(new NumberUnit(NGUITools.AddChild(gameObject),m_Atlas,_iDepth));
		}
		for(int i = 0;i<m_strNumber.Length;i++)
		{
			// Integer math centres the row: 4 digits of width 30 give -45, -15, 15, 45.
			m_listNumber[i].SetPosX (-(m_strNumber.Length-1) * m_iWidth/2 + i*m_iWidth);
			m_listNumber[i].SetNumber (m_sPreName, m_strNumber.Substring(i,1));
		}

		for(int i = m_strNumber.Length;i<m_listNumber.Count;i++)
		{
			// Units left over from a longer number are made transparent, not deactivated.
			m_listNumber[i].SetAlpha (0);
		}
	}

	private int GetScoreArea(int _ScoreNum){
		if (_ScoreNum >= 100000000) {
			return 60;
		}else if(_ScoreNum >= 100000){
			return 50;
		}else if(_ScoreNum >= 10000){
			return 40;
		}else if(_ScoreNum >= 1000){
			return 30;
		}else if(_ScoreNum >= 100){
			return 20;
		}else if(_ScoreNum >= 10){
			return 2;
		}else{
			return 1;
		}
	}

	private bool m_bBigWinSound = false;
	private bool m_bSuperWinSound = false;

	/// <summary>
	/// Stops and clears the coin and fountain loops and lets the big and super win sounds play
	/// again on the next count.
	/// </summary>
	public void Reset(){
		StopCoinSound ();
		m_bBigWinSound = false;
		m_bSuperWinSound = false;
		if (m_LoopSounds_Fountain[0] != null) {
			m_LoopSounds_Fountain[0].Stop ();
			m_LoopSounds_Fountain[0] = null;
		}
		if (m_LoopSounds_Fountain[1] != null) {
			m_LoopSounds_Fountain[1].Stop ();
			m_LoopSounds_Fountain[1] = null;
		}
	}
}
}
