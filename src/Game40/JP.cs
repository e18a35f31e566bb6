/*
 * Plays the jackpot display from Update through m_Status, which starts at 0 when SetJP is called.
 * JP_B fades in over ten frames, then JP_A and JP_C appear. Once JP_A has played and the score
 * count has called SetJPFinishScore, JP_A plays back and JP_B fades out. The last step asks
 * BonusMessage for the game-over banner, and Reset returns the status to -1, where Update does
 * nothing.
 */
using UnityEngine;

namespace Game40
{
public class JP : MonoBehaviour {
	public SpriteAnimation JP_A;
	public UISprite JP_B;
	public GameObject JP_C;

	private bool m_IsJPFinishScore = false;
	int Timer=0;
	int m_Status=-1;
	
	// Update is called once per frame
	void Update () {
		if(m_Status==-1){
			return;
		}else if(m_Status==0){
			Timer += 1;
			if(Timer<11){
				JP_B.alpha += 0.1f;
			}else{
				Timer = 0;
				JP_B.alpha = 1;
				m_Status=1;
			}
		}else if(m_Status==1){
			Timer += 1;
			if(Timer==1){
				JP_A.IsOverDisable=false;
				JP_A.gameObject.SetActive(true);
				JP_C.SetActive(true);
				m_Status=2;
				Timer = 0;
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.jackpot);
			}
		}else if(m_Status==2){
			if(JP_A.IsPlayOver && m_IsJPFinishScore){
				Timer = 0;
				m_Status=3;
			}
		}else if(m_Status==3){
			Timer += 1;
			if(Timer==1){
				JP_A.PlayBack();
				JP_A.IsOverDisable=true;
				JP_C.SetActive(false);
			}else if(JP_A.IsPlayOver){
				JP_B.alpha -= 0.1f;
				if(JP_B.alpha<=0){
					JP_B.alpha = 0;
					m_Status=4;
					Timer=0;
				}
			}
		}else if(m_Status==4){
			Timer += 1;
			if(Timer==1){
				GameRoot.m_Instance.m_BonusMessage.SetGameOver();
				Reset();
			}
		}
	}

	public void Reset(){
			JP_A.gameObject.SetActive(false);
			JP_B.alpha = 0;
			JP_B.gameObject.SetActive(false);
			JP_C.SetActive(false);
			m_Status=-1;
	}

	public void SetJP(long jpScore)
	{
		Timer = 0;
		m_Status=0;
		JP_B.alpha = 0;
		JP_B.gameObject.SetActive(true);
		GameRoot.m_Instance.m_textJPScore.text = jpScore.ToString();
		// Takes over ScoreShow.Finish so that status 2 waits for the count. BonusRound.Init
		// assigns it back to SetRoundFinish.
		GameRoot.m_Instance.m_ScoreShow.Finish = SetJPFinishScore;
		GameRoot.m_Instance.m_ScoreShow.SetNumber(jpScore);
		GameRoot.m_Instance.m_ScoreShow.SetOffsetY(-180);
		m_IsJPFinishScore = false;
		SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.jackpotStart);
	}

	public void SetJPFinishScore(){
		m_IsJPFinishScore = true;
	}
}
}
