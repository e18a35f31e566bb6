/*
 * Runs the player's win sequence. Play turns on the win pose, mutes background music and plays a
 * sound. playWord redraws the discards and shows text animation 4. Update drives two counters that
 * share dTime: AccepTick ends the pose after 55 frames, and WordTick calls Stop after 30 frames.
 * Stop restores the sound, resets tile depths and hands off to actionMaScore.
 */
using UnityEngine;

namespace Game12{
	/** あがり牌アニメーションクラス */
	public class ActionMaGoal : MonoBehaviour {
		public string m_tag = string.Empty;
		public PlayGame mother;
		public int dTime;
		public bool bAccepTick;
		public bool bWordTick;
	
		public void initActionMaGoal(GameObject mom){
			mother = mom.GetComponentInChildren<PlayGame>();
		}
	
		public void SetTag (string str){
			m_tag = string.Empty;
			m_tag = str;
		}
	
		public void Play(){
			mother.mother.m_Animator.bPlayMyGoal(true);
			mother.mother.muteBGSound(true);
			mother.mother.playSound(35,false);
			
			dTime = 0;
			bAccepTick = true;
		}
		
		public void playWord(){
				// Blanks the opponent's discard slot returned by GetComOcean (kind 0, num 0)
				// before redrawing the discards; there is none (-1) on a win on the first draw.
				int index = mother.allMaAction.GetComOcean();
				if(index > -1){
					mother.comOceanMa[index].mahjongState.SetKind(0);
					mother.comOceanMa[index].mahjongState.SetNum(0);
				}
				mother.allMaAction.ShowOceanMa();
				mother.actionTextAni[4].gameObject.SetActive(true);
				mother.actionTextAni[4].setPlay();
				mother.mother.playSound(36,false);
				mother.playGril.GrilAction(1);
			
			// dTime is shared with AccepTick, so this reset also moves that count back, and while
			// both flags are set each Update raises dTime twice.
			dTime = 0;
			bWordTick = true;
		}
		
		public void Stop(){
			mother.playGril.GrilAction(3);
			mother.mother.m_Animator.bPlayMyGoal(false);
			mother.mother.muteBGSound(false);
			mother.actionTextAni[4].Stop();
			mother.actionTextAni[4].gameObject.SetActive(false);
			
			mother.actionMaScore.SetItem(1);
			
			for(int i = 0;i < mother.playerMa.Count;i++){
				mother.playerMa[i]._depth(36);
			}
			// Player tiles get depth 36, and call tiles get 37 when their local y is below -200 or
			// 6 otherwise; the score animation starts only after all depths are set.
			for(int i = 0;i < mother.gunMa.Count;i++){
				if(mother.gunMa[i].transform.localPosition.y < -200){
					mother.gunMa[i]._depth(37);
				}else{
					mother.gunMa[i]._depth(6);
				}
			}
			mother.actionMaScore.Play();
		}
		
		public void WordTick(){
			if(bWordTick == false){
				return;
			}
			
			dTime++;
			if(dTime == 30){
				bWordTick = false;
				Stop();
			}
		}
		
		public void AccepTick(){
			if(bAccepTick == false){
				return;
			}
			
			dTime++;
			int _time = 55;
			if(dTime == _time){
				bAccepTick = false;
				mother.mother.m_Animator.bPlayMyGoal(false);
			}
		}
		
		void Update () {
			WordTick();
			AccepTick();
		}
	}
}
