/*
 * Shows the bonus banners kept in m_BonusMessage by type index: 0 from SetBonusGame, 1 the round
 * number, 2 the level-up and 3 the game over. Each Set call stores its type in
 * m_iBonusMessageType. When a banner's BonusAnimation reports Finish, AnimationFinish hides that
 * banner, calls the delegate for its type and clears the type to -1. SetGameOver only arms a
 * timer, and Update shows banner 3 ten frames later.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Game40{
public class BonusMessage : MonoBehaviour {
	public GameObject[] m_BonusMessage;
	int i;
	private int m_iBonusMessageType=-1;
	public UISprite m_LevelNum;
	public delegate void Delegate();
	public Delegate RoundAniFinish;
	public Delegate LevelUpFinish;
	public Delegate GameOverFinish;
	public GameObject[] m_RoundNum;
	List<Number> m_NumberList = new List<Number>();
	int  Timer=0;
	static int m_iWidth=44;

	/// <summary>
	/// Wraps one round-number digit sprite. SetPos picks the sprite for the digit, places it and
	/// shows it.
	/// </summary>
	public class Number{
		private GameObject m_Number;
		private Transform m_Transform;
		private Vector2 m_Pos = new Vector2();
		
		public Number(GameObject numberObject)
		{
			m_Number = numberObject;
			m_Transform = numberObject.transform;
			m_Number.SetActive(false);
		}
		
		public void Reset()
		{
			m_Number.SetActive(false);
			m_Pos.x = 0;
			m_Pos.y = 0;
			m_Transform.localPosition = m_Pos;
		}
		
		public void SetPos(int PosX,int PosY,string number)
		{
			
			m_Number.GetComponent<UISprite>().spriteName = "round_num_"+number;
			
			
			m_Pos = m_Transform.localPosition;
			m_Pos.x = PosX;
			m_Pos.y = PosY;
			m_Transform.localPosition = m_Pos;
			
			m_Number.SetActive(true);
		}
	}

	// Use this for initialization
	void Awake () {
		for(i=0;i<m_BonusMessage.Length;i++){
			m_BonusMessage[i].GetComponent<BonusAnimation> ().Finish = AnimationFinish;
		}
		for(i=0;i<m_RoundNum.Length;i++){
			m_NumberList.Add(new Number(m_RoundNum[i]));
		}
		Reset();
	}
	public void Reset(){
		m_iBonusMessageType = -1;
		for(i=0;i<m_BonusMessage.Length;i++){
			m_BonusMessage[i].SetActive(false);
		}
		for(i=0;i<m_RoundNum.Length;i++){
			m_NumberList[i].Reset();
		}

	}

	// Update is called once per frame
	void Update () {
		if(m_iBonusMessageType==-1){
		}else if(m_iBonusMessageType==3){
			Timer+=1;
			if(Timer==10){
				m_BonusMessage[3].SetActive(true);
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgOut);
			}
		}
	}

	public void AnimationFinish(){
		// Type 0 only hides its banner. Types 1 to 3 also call their delegate if one is set.
		m_BonusMessage[m_iBonusMessageType].SetActive(false);
		if(m_iBonusMessageType==1){
			if(RoundAniFinish!=null){
				RoundAniFinish();
			}
		}else if(m_iBonusMessageType==2){
			if(LevelUpFinish!=null){
				LevelUpFinish();
			}
		}else if(m_iBonusMessageType==3){
			if(GameOverFinish!=null){
				GameOverFinish();
			}
		}
		m_iBonusMessageType = -1;
		Timer = 0;
	}

	public void SetBonusGame(){
		m_iBonusMessageType = 0;
		m_BonusMessage [0].SetActive(true);
		SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgIn);
	}

	public void SetRound(int round){
		m_iBonusMessageType = 1;
		m_BonusMessage [1].SetActive(true);
		string digits = round.ToString();
		for(i=0;i<digits.Length;i++){
			// Digits are spaced 44 apart, centred, and shifted right 30 per extra digit, so round
			// 12 puts the 1 at x 8 and the 2 at x 52. A round needs at least as many digit objects
			// as it has digits.
			m_NumberList[i].SetPos(i*m_iWidth-(digits.Length-1)*m_iWidth/2+(digits.Length-1)*30,0,digits.Substring(i,1));
		}
		SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgRound);
	}

	public void SetLevelUp(int level){
		m_iBonusMessageType = 2;
		m_BonusMessage [2].SetActive(true);
		m_LevelNum.spriteName = "level_num_"+level.ToString();
		SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgLevel);
	}

	public void SetGameOver(){
		m_iBonusMessageType = 3;
		Timer = 0;
	}
}
}
