/*
 * Runs the bonus wheel frame by frame from Update through enuStatus, moving this object and ten
 * Frame wrappers built from m_FrameObj, of which frame 0 stays visible between rounds.
 * SetBonusRound begins a round. When the level changed it goes through START, where frame 0 drops
 * into its new row and wobbles; otherwise it goes directly through SetData, which picks the stop
 * angle for RoundCount. SET shows the round and level number, OPEN and LIGHT fan out and light the
 * other nine frames, CLOSE folds them back, PLAY spins and settles on the stop angle, and RESULT
 * dispatches the outcome. Score and level-up endings call SetRoundFinish, which advances
 * RoundCount.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Game40
{
public class BonusRound : MonoBehaviour {
		
	public GameObject[] m_FrameObj;

	public List<Frame> m_FramList = new List<Frame>();
	/// <summary>
	/// Accumulated z angle of each frame. OPEN turns frame i by StopPos[i] in ten steps, so it ends
	/// at -36·i degrees, and CLOSE adds StopPos[10-i], which makes a full -360 in total.
	/// </summary>
	float[] FrameRotate = new float[10];
	int[] StopPos = new int[10]{0,36,72,108,144,180,216,252,288,324};
	/// <summary>
	/// Maps a data NumPosIndex to a stop angle: NumPosIndex 4 gives StopPosIndex[4]=6, and
	/// StopPos[6] is 216 degrees.
	/// </summary>
	int[] StopPosIndex = new int[10] {1,2,3,4,6,7,8,9,0,5};
	/// <summary>
	/// Frame y per level. A round that changes level starts at FramePosY[m_iLevel] and drops to
	/// FramePosY[m_iLevel+1].
	/// </summary>
	int[] FramePosY=new int[4]{320,210,150,95};
	Vector3 m_Rotate = new Vector3();
	Vector2 tempFramePos = new Vector2();

	/// <summary>
	/// Wraps one wheel frame. The outer object takes rotation and visibility, FrameItem takes
	/// position and x scale, SetAlpha fades frameB, and SetBG shows frameBG as a half-alpha
	/// highlight.
	/// </summary>
	public class Frame{
		public GameObject m_Frame;
		public GameObject m_FrameItem;
		public UISprite m_FrameA;
		public UISprite m_FrameB;
		public UISprite m_FrameBG;

		private Vector3 m_FrameRotate = new Vector3();
		private Vector2 m_Pos = new Vector2();
		private Vector3 m_Scale = new Vector3(1,1,1);

		public Frame(GameObject obj)
		{
			m_Frame               = obj;
			m_FrameItem           = obj.transform.Find ("FrameItem").gameObject;
			m_FrameA              = obj.transform.Find ("FrameItem/frameA").gameObject.GetComponent<UISprite>();
			m_FrameB              = obj.transform.Find ("FrameItem/frameB").gameObject.GetComponent<UISprite>();
			m_FrameBG              = obj.transform.Find ("FrameItem/frameBG").gameObject.GetComponent<UISprite>();
			m_FrameA.alpha        = 1;
			m_FrameB.alpha        = 0;
			m_FrameBG.alpha        = 0;
			SetPos(new Vector2(0,265));
		}

		public void Reset()
		{
			m_FrameA.alpha = 1;
			m_FrameB.alpha = 0;
			m_FrameBG.alpha = 0;
			m_Frame.SetActive(false);
		}

		public void SetVisable(bool visable){
			m_Frame.SetActive (visable);
		}

		public void SetAlpha(float a)
		{
			m_FrameB.alpha = a;
		}

		public void SetRotate(float r){
			m_FrameRotate.z = r;
			m_Frame.transform.localEulerAngles = m_FrameRotate;
		}

		public void SetPos(Vector2 p){
			m_Pos = p;
			m_FrameItem.transform.localPosition = m_Pos;
		}

		public void SetScaleX(float s){
			m_Scale.x = s;
			m_FrameItem.transform.localScale = m_Scale;
		}

		public void SetBG(bool open,int type){
			if(open){
				m_FrameBG.alpha = 0.5f;
				if(type==0){
					m_FrameBG.spriteName = "frame_C";
				}else{
					m_FrameBG.spriteName = "frame_D";
				}
			}else{
				m_FrameBG.alpha = 0;
			}
		}



	}
		
		

	enum enuStatus{
		NO_ACTION,
		START,
		SET,
		OPEN,
		LIGHT,
		CLOSE,
		PLAY,
		RESULT
	}
	enuStatus m_enuStatus;
	int Timer=0;
	float m_fDownSpeed;
	int m_iDegree;
	float m_fAlpha;
	int StartStatus;
	int i;
	int m_iLevel;
	float m_iDownSpeedUp;
	float m_fOffset;
	bool m_bIsChangeLevel;
	float m_fRotateSpeed;
	float m_fSpeed;
	float m_fTotalRotate;
	float m_fRotateResult;
	int  RoundCount;
	float m_fFinal;
	/// <summary>
	/// These two fields drive the damped settle in PLAY: the speed at the stop point, scaled by 0.7
	/// each frame, and its phase counter.
	/// </summary>
	float m_fSHMSpeed;
	float m_fSHMDegree;
	int  m_iRotateStatus;
	float m_fFrameScale;
	bool m_bIsRoundAniFinish;

	// Use this for initialization
	void Awake () {
		for(i=0;i<m_FrameObj.Length;i++){
			m_FramList.Add(new Frame(m_FrameObj[i]));
		}

		Init ();
	}

	// Update is called once per frame
	void Update () {
		if(m_enuStatus==enuStatus.NO_ACTION){
		}else if(m_enuStatus==enuStatus.START){
			// START holds while BonusCenter is busy.
			if(GameRoot.m_Instance.m_BonusCenter.m_enuStatus!=BonusCenter.enuStatus.NO_ACTION){
				return;	
			}
			if(StartStatus==0){
				m_fAlpha += 0.1f;

				if(m_fAlpha>1){
					m_fAlpha=1;
					StartStatus=1;
				}
			}else if(StartStatus==1){
				if(tempFramePos.y>FramePosY[m_iLevel+1]){
					// Acceleration is a ninth of the drop. Level 0 falls 110 at about 12.2 per
					// frame squared and passes 210 on the fourth frame.
					m_fDownSpeed += m_iDownSpeedUp;
					tempFramePos.y -= m_fDownSpeed;
				}else{
					tempFramePos.y = FramePosY[m_iLevel+1];
					for (i = 0; i < 10; i++) {
						m_FramList[i].SetScaleX (m_fFrameScale);
					}
					StartStatus=2;
					SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgRunIn);
				}
			}else if(StartStatus==2){
				m_fAlpha -= 0.1f;
				if(m_fAlpha<0) {
					m_fAlpha=0;
				}
				// The wobble decays by 0.8 per frame from 10, so it takes 31 frames to fall below
				// 0.01.
				m_fOffset *= 0.8f;
				m_iDegree += 1;
				tempFramePos.x=m_fOffset*Mathf.Sin(m_iDegree);

				if(m_fOffset<0.01) {
					StartStatus=3;
				}
			}else{
				m_fAlpha=0;
				tempFramePos.y = FramePosY[m_iLevel+1];
				tempFramePos.x=0;
				for (i = 0; i < 10; i++) {
					m_FramList[i].SetAlpha (m_fAlpha);
					m_FramList[i].SetPos (tempFramePos);
				}
				Timer = 0;
				SetData();
			}
			m_FramList[0].SetAlpha (m_fAlpha);
			m_FramList[0].SetPos (tempFramePos);
		}else if(m_enuStatus==enuStatus.SET){
			Timer += 1;
			if(Timer==1){
				// The first round skips the round banner and goes straight to the BonusCenter
				// level number.
				if (RoundCount > 0) {
					GameRoot.m_Instance.m_BonusMessage.SetRound(RoundCount+1);
				}else{
					m_bIsRoundAniFinish = true;
				}
			}else if(m_bIsRoundAniFinish){
				GameRoot.m_Instance.m_BonusCenter.SetLevelNumber (GameRoot.m_Instance.m_GameData.m_BonusDataList[RoundCount].m_iLevel,GameRoot.m_Instance.m_GameData.m_BonusDataList[RoundCount].LevelNum);
				m_bIsRoundAniFinish = false;
			}else if(GameRoot.m_Instance.m_BonusCenter.m_enuStatus==BonusCenter.enuStatus.NUMBER_END){
				Timer=0;
				m_enuStatus=enuStatus.OPEN;
			}
		}else if(m_enuStatus==enuStatus.OPEN){
			Timer += 1;
			if(Timer==1){
				for(i=1;i<10;i++){
					m_FramList[i].SetVisable(true);
				}
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgRun_1);
			}else if(Timer<12){
				// There are ten steps, on frames 2 to 11, each adding a tenth of the frame's stop
				// angle. Sparks fire only on frame 8.
				for(i=1;i<10;i++){
					if(Timer%8==0){
						GameRoot.m_Instance.m_BonusEffect.PlaySpark(i);
					}
					FrameRotate[i] -= StopPos[i] * 0.1f;
					m_FramList[i].SetRotate (FrameRotate[i]);
				}
			}else if(GameRoot.m_Instance.m_BonusCenter.m_enuStatus==BonusCenter.enuStatus.NO_ACTION){
				m_enuStatus = enuStatus.LIGHT;
				Timer = 0;
			}
		}else if(m_enuStatus==enuStatus.LIGHT){
			Timer += 1;
			// Frames 1 to 10 turn the wheel +3.6 each (36 in total) while fading the frames in.
			// Frames 11 to 70 then turn it back at three times that speed, 648 degrees in all.
			if(Timer<11){
				m_fAlpha += 0.1f;
				for(i=0;i<10;i++){
					if(Timer==1){
						GameRoot.m_Instance.m_BonusEffect.PlaySpark(i);
					}
					m_FramList[i].SetAlpha(m_fAlpha);
				}

				m_Rotate.z += m_fRotateSpeed;
			}else if(Timer<71){
				if(Timer==11){
					GameRoot.m_Instance.m_BonusEffect.Explode();
					SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgRun_2);
				}else if(Timer%8==0){
					for(i=0;i<10;i++){
						GameRoot.m_Instance.m_BonusEffect.PlaySpark(i);
					}
				}
				m_Rotate.z -= m_fRotateSpeed * 3;
			}else{
				m_enuStatus = enuStatus.CLOSE;
				Timer = 0;
			}
			this.gameObject.transform.localEulerAngles = m_Rotate;
		}else if(m_enuStatus==enuStatus.CLOSE){
			Timer += 1;
			if(Timer<11){
				if(Timer==1){
					for(i=0;i<10;i++){
						GameRoot.m_Instance.m_BonusEffect.PlaySpark(i);
					}
					SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgRun_3);
				}
				for(i=1;i<10;i++){
					FrameRotate[i] -= StopPos[10-i] * 0.1f;
					m_FramList[i].SetRotate (FrameRotate[i]);
				}
				m_Rotate.z -= m_fRotateSpeed;
			}else{
				for(i=1;i<10;i++){
					m_FramList[i].SetVisable(false);
					m_FramList[i].SetAlpha(0);
				}
				Timer=0;
				m_iRotateStatus=0;
				// PLAY accelerates from 1, multiplying by 1.2 each frame up to a cap of 36.
				m_fRotateSpeed=1;
				m_enuStatus=enuStatus.PLAY;
			}
			this.gameObject.transform.localEulerAngles = m_Rotate;
		}else if(m_enuStatus==enuStatus.PLAY){
			Timer += 1;
			if(m_iRotateStatus==0){
				if(Timer==1){
					// The target spin is the stop angle plus at least five whole turns. The total
					// starts at minus the current angle, so the wheel angle always equals
					// -m_fTotalRotate and ends at -m_fFinal.
					m_fFinal = m_fRotateResult + ((int)(Random.value*5)+5)*360;
					m_Rotate.z = 0;
					m_fSHMDegree = 0;
					m_fTotalRotate = 0-this.transform.localEulerAngles.z;
				}else if(Timer>1){
					if(m_fRotateSpeed<36){
						m_fRotateSpeed *= 1.2f;
					}else{
						m_fRotateSpeed = 36;
					}
					// Stops before any step that would reach the target and hands the current
					// speed to the damped settle.
					if((m_fTotalRotate+m_fRotateSpeed)>=m_fFinal){
						m_fSHMSpeed = m_fRotateSpeed;
						m_iRotateStatus=1;
						SoundMgr.m_Instance.StopMusic(SoundMgr.enuMusicIndex.WALL);
						SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgRunStop);
					}else if(m_fRotateSpeed>0){
						m_Rotate.z = -m_fRotateSpeed;
						m_fTotalRotate += m_fRotateSpeed;
						GameRoot.m_Instance.m_BonusEffect.PlaySpark((int)((360-this.transform.localEulerAngles.z)/36));
						if(Timer==5){
							SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.bgRun_4,SoundMgr.enuMusicIndex.WALL);
						}
					}
				}
				transform.Rotate(m_Rotate);
			}else{
				m_fSHMDegree+=1;
				m_fSHMSpeed *= 0.7f;
				// Swings around -m_fFinal with shrinking amplitude. Once the speed drops below
				// 0.1, frame 0 fades out and RESULT starts.
				m_Rotate.z = m_fFinal*-1-m_fSHMSpeed*Mathf.Cos(m_fSHMDegree);
				this.transform.localEulerAngles = m_Rotate;
				if(m_fSHMSpeed<0.1){
					m_fAlpha -= 0.1f;
					if(m_fAlpha<=0){
						m_fTotalRotate = m_fFinal;
						m_enuStatus=enuStatus.RESULT;
						Timer=0;
						m_fAlpha = 0;
					}
					m_FramList[0].SetAlpha (m_fAlpha);
				}
			}
		}else if(m_enuStatus==enuStatus.RESULT){
			Timer += 1;
			if(Timer<=66){
				if(Timer==1){
					GameRoot.m_Instance.m_BonusCenter.SetRune(true);
				}
				// Frame 0 flashes from 0 to 1 in 11-frame ramps, six times, and frame 66
				// dispatches the result in priority order. A jackpot is only possible on the last
				// data entry.
				m_FramList[0].SetAlpha (Timer%11*0.1f);
				if(Timer==66){
					if(GameRoot.m_Instance.m_GameData.m_BonusDataList[RoundCount].hasJP && RoundCount==GameRoot.m_Instance.m_GameData.m_BonusDataList.Count-1){
						GameRoot.m_Instance.m_Jp.SetJP(GameRoot.m_Instance.m_GameData.jpScore);
					}else if(GameRoot.m_Instance.m_GameData.m_BonusDataList[RoundCount].m_iScore>0){
							GameRoot.m_Instance.m_ScoreShow.SetNumber(GameRoot.m_Instance.m_GameData.m_BonusDataList[RoundCount].m_iScore);
					}else if(GameRoot.m_Instance.m_GameData.m_BonusDataList[RoundCount].hasLevelUp){
						// A level-up also sets m_bIsChangeLevel, so the next SetBonusRound goes
						// through START to the next row.
						m_iLevel += 1;
						m_bIsChangeLevel = true;
						GameRoot.m_Instance.m_BonusMessage.SetLevelUp(m_iLevel+1);
						GameRoot.m_Instance.m_BonusCenter.SetOpenLevel();
						GameRoot.m_Instance.m_BonusEffect.SetLevel(m_iLevel);
					}else if(GameRoot.m_Instance.m_GameData.m_BonusDataList[RoundCount].hasGameOver){
						GameRoot.m_Instance.m_BonusMessage.SetGameOver();
					}
				}
			}
			// Keeps alternating the highlight after frame 66 until SetRoundFinish clears it.
			m_FramList[0].SetBG (true, Timer%2);
		}
	}

	public void SetBonusRound(){
		Timer=0;
		tempFramePos.x=0;
		// A level change replays the drop animation; otherwise the round goes straight to SET.
		if (m_bIsChangeLevel) {
			if (m_iLevel == 0) {
				tempFramePos.y = FramePosY [m_iLevel];
				m_fFrameScale = 1;
			} else if (m_iLevel == 1) {
				tempFramePos.y = FramePosY [m_iLevel];
				m_fFrameScale = 0.8f;
			} else {
				tempFramePos.y = FramePosY [m_iLevel];
				m_fFrameScale = 0.65f;
			}
			m_iDownSpeedUp = (tempFramePos.y - FramePosY [m_iLevel + 1]) / 9;
			m_enuStatus = enuStatus.START;
		} else {
			SetData();
		}
		for(i=0;i<10;i++){
			FrameRotate[i] = 0;
			m_FramList[i].SetBG(false,0);
		}
		m_FramList[0].SetVisable (true);
		m_fDownSpeed = 1;
		m_fOffset = 10;
		m_iDegree = 0;
		Timer = 0;
		StartStatus = 0;
	}
		
	public void Init(){
		RoundCount = 0;
		tempFramePos.y = 320;
		m_bIsChangeLevel = true;
		m_iLevel = 0;
		m_fFrameScale = 1;
		m_Rotate.x = 0;
		m_Rotate.y = 0;
		m_Rotate.z = 0;
		this.gameObject.transform.localEulerAngles = m_Rotate;
		for(i=0;i<10;i++){
			m_FramList[i].Reset();
			m_FramList[i].SetVisable(false);
			m_FramList[i].SetScaleX(m_fFrameScale);
			m_FramList[i].SetBG(false,0);
			FrameRotate[i] = 0;
			m_FramList[i].SetPos (tempFramePos);
			m_FramList[i].SetRotate (FrameRotate[i]);
		}
		// JP.SetJP replaces ScoreShow.Finish, and Init assigns it back here.
		GameRoot.m_Instance.m_ScoreShow.Finish = SetRoundFinish;
		GameRoot.m_Instance.m_BonusMessage.LevelUpFinish = SetRoundFinish;
		GameRoot.m_Instance.m_BonusMessage.RoundAniFinish = SetRoundAniFinish;
	}

	public void SetData()
	{
		m_enuStatus = enuStatus.SET;
		Timer = 0;
		m_fRotateSpeed = 3.6f;
		m_bIsChangeLevel = false;
		// RoundCount indexes m_BonusDataList, so it must stay below the list's count.
		m_fRotateResult = StopPos[StopPosIndex[GameRoot.m_Instance.m_GameData.m_BonusDataList[RoundCount].NumPosIndex]];
		m_bIsRoundAniFinish = false;
	}

	void SetRoundFinish(){
		// Called by ScoreShow or by the level-up banner. It advances to the next data entry and
		// starts that entry's round.
		RoundCount += 1;
		SetBonusRound ();
		m_FramList[0].SetBG(false,0);
		GameRoot.m_Instance.m_BonusCenter.SetRune (false);
	}

	void SetRoundAniFinish(){
		m_bIsRoundAniFinish = true;
	}

	public void SetBonusRoundClose(){
		m_FramList[0].SetBG(false,0);
		m_FramList[0].SetVisable (false);
	}



}
}
