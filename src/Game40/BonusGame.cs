/*
 * Drives the bonus sequence frame by frame from Update through enuBonusState. SetBonus starts
 * COLLECT_TRI, which shows the bonus banner and marks three slot cells. FIRE then cross-fades the
 * main backgrounds into the bonus backgrounds, and SetBonusWall hands control to BonusCenter.
 * Callbacks hooked in Start move the sequence on: BonusCenter.Finish enters PLAY through
 * BonusWallFinish, the close of banner 3 enters OUT through CloseBonusWall, and GameOverFinish
 * sets the flag that OUT waits for before fading back. Each state counts its own frames in Timer,
 * so every transition sets Timer to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game40{
public class BonusGame : MonoBehaviour {
	[HideInInspector]
	public enuBonusState m_enuBonusState;
	int i;
	int  Timer=0;
	public enum enuBonusState{
		NO_ACTION,
		COLLECT_TRI,
		FIRE,
		WALL,
		PLAY,
		OUT
	}
	bool IsGameOverAniFinish=false;

	// Use this for initialization
	void Awake () {
		// Bonus backgrounds start opaque here, and SetBonus zeroes them so that FIRE can fade them
		// in.
		for(i=0;i<3;i++){
			GameRoot.m_Instance.BonusBG [i].alpha = 1;
		}
	}

	void Start(){
		GameRoot.m_Instance.m_BonusCenter.Finish=BonusWallFinish;
		GameRoot.m_Instance.m_BonusMessage.m_BonusMessage [3].GetComponent<BonusAnimation> ().Close = CloseBonusWall;
		GameRoot.m_Instance.m_BonusMessage.GameOverFinish = BonusOut;
	}

	
	// Update is called once per frame
	void Update () {
		if(m_enuBonusState==enuBonusState.NO_ACTION){
			return;
		}else if(m_enuBonusState==enuBonusState.COLLECT_TRI){
			Timer += 1;
			// Frame 1 shows the banner and frame 40 marks the bonus cells. Later frames wait for
			// the triangle to report status 5.
			if(Timer==1){
				GameRoot.m_Instance.m_BonusMessage.SetBonusGame();
			}else if(Timer==40){
				GameRoot.m_Instance.m_Triangle.SetTriangle(GameRoot.m_Instance.m_GameData.bonusTri);
				// Cell n maps to slot bar n%5 and row (n-n%5)/5, so 12 gives bar 2, row 2.
				// CloseBonusWall passes 1 for all 15 cells where this passes 0.
				GameRoot.m_Instance.m_SlotBar[GameRoot.m_Instance.m_GameData.bonusTri[0]%5].SetAlpha(((GameRoot.m_Instance.m_GameData.bonusTri[0]-GameRoot.m_Instance.m_GameData.bonusTri[0]%5)/5),0);
				GameRoot.m_Instance.m_SlotBar[GameRoot.m_Instance.m_GameData.bonusTri[1]%5].SetAlpha(((GameRoot.m_Instance.m_GameData.bonusTri[1]-GameRoot.m_Instance.m_GameData.bonusTri[1]%5)/5),0);
				GameRoot.m_Instance.m_SlotBar[GameRoot.m_Instance.m_GameData.bonusTri[2]%5].SetAlpha(((GameRoot.m_Instance.m_GameData.bonusTri[2]-GameRoot.m_Instance.m_GameData.bonusTri[2]%5)/5),0);
			}else if(GameRoot.m_Instance.m_Triangle.m_Status==5){
				Timer=0;
				m_enuBonusState=enuBonusState.FIRE;
 			}
		//When scene came to bonus background
		}else if(m_enuBonusState==enuBonusState.FIRE){
			Timer += 1;
			if(Timer==1){
				GameRoot.m_Instance.m_BonusFire.SetBonusFire();
			}else if(Timer<11){
				for(i=0;i<3;i++){
					GameRoot.m_Instance.MainBG [i].alpha -= 0.1f;
					GameRoot.m_Instance.BonusBG [i].alpha += 0.1f;
				}
			}else{
				if(GameRoot.m_Instance.m_Triangle.m_Status==6){
					if(GameRoot.m_Instance.m_BonusFire.m_iStatus==-1){
						for(i=0;i<3;i++){
							GameRoot.m_Instance.MainBG [i].alpha = 0;
							GameRoot.m_Instance.BonusBG [i].alpha = 1;
						}
						SetBonusWall();
					}
				}
			}
		}else if(m_enuBonusState==enuBonusState.WALL){
			
		}else if(m_enuBonusState==enuBonusState.PLAY){
			Timer += 1;
			// Only the first PLAY frame acts. The round then runs in BonusRound until banner 3
			// closes and calls CloseBonusWall.
			if(Timer==1){
				GameRoot.m_Instance.m_BonusRound.SetBonusRound();
				SoundMgr.m_Instance.StopMusic(SoundMgr.enuMusicIndex.BACKGROUND);
				SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.bg,SoundMgr.enuMusicIndex.BACKGROUND);
			}
		}else if(m_enuBonusState==enuBonusState.OUT){
			// The fade back needs both the game-over animation to be finished and BonusCenter to
			// be idle.
			if(IsGameOverAniFinish==true){
				if(GameRoot.m_Instance.m_BonusCenter.m_enuStatus==BonusCenter.enuStatus.NO_ACTION){
					Timer+=1;
					if(Timer<11){
						for(i=0;i<3;i++){
							GameRoot.m_Instance.MainBG [i].alpha += 0.1f;
							GameRoot.m_Instance.BonusBG [i].alpha -=0.1f;
						}
					}else{
						for(i=0;i<3;i++){
							GameRoot.m_Instance.MainBG [i].alpha = 1;
							GameRoot.m_Instance.BonusBG [i].alpha = 0;
						}

						SoundMgr.m_Instance.StopMusic(SoundMgr.enuMusicIndex.BACKGROUND);
						SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.background,SoundMgr.enuMusicIndex.BACKGROUND);

						m_enuBonusState=enuBonusState.NO_ACTION;
						GameRoot.m_Instance.m_BonusMessage.Reset();
					}
				}
			}
		}
	}

	/// <summary>
	/// Update has no work in WALL. BonusWallFinish, called back by BonusCenter, moves the sequence
	/// on to PLAY.
	/// </summary>
	void SetBonusWall(){
		GameRoot.m_Instance.m_NormalGame.gameObject.SetActive(false);
		m_enuBonusState=enuBonusState.WALL;
		GameRoot.m_Instance.m_BonusCenter.gameObject.SetActive(true);
		GameRoot.m_Instance.m_BonusCenter.BonusCenterStart ();
		Timer=0;
	}

	void BonusWallFinish(){
		m_enuBonusState=enuBonusState.PLAY;
		GameRoot.m_Instance.m_BonusRound.Init ();
		Timer=0;
	}

	public void SetBonus(){
		GameRoot.m_Instance.m_BonusCenter.gameObject.SetActive(false);
		GameRoot.m_Instance.m_BonusEffect.Reset();
		for(i=0;i<3;i++){
			GameRoot.m_Instance.BonusBG [i].alpha = 0;
		}
		Timer=0;
		m_enuBonusState=enuBonusState.COLLECT_TRI;
		// Clearing the flag keeps OUT from fading early on a game-over callback left over from the
		// previous bonus.
		IsGameOverAniFinish = false;
	}

	public void BonusOut(){
		IsGameOverAniFinish = true;
	}

	public void CloseBonusWall(){

		m_enuBonusState=enuBonusState.OUT;

		GameRoot.m_Instance.m_BonusCenter.SetWallEnd ();

		GameRoot.m_Instance.m_WinDisplay.BonusCheckWildLight (-1);

		GameRoot.m_Instance.m_NormalGame.gameObject.SetActive (true);

		for(i=0;i<15;i++){
			GameRoot.m_Instance.m_SlotBar[i%5].SetAlpha(((i-i%5)/5),1);
		}
		
		Timer=0;
	}
}
}
