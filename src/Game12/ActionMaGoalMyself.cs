/*
 * Plays the win sequence for a self-drawn hand. Play goes straight to PlayWord, which shows text
 * animation 4, plays two sounds, sets the girl pose and sets actionMaEat.flg. Update then counts
 * 30 frames before Stop turns off the win pose and text, resets tile depths and starts the score
 * animation.
 */
using UnityEngine;

namespace Game12{
	/** あがり自分の家牌アニメーションクラス */
	public class ActionMaGoalMyself : MonoBehaviour {
		public string m_tag = string.Empty;
		public PlayGame mother;
		public int dTime;
	
		public bool accepTick;
	
		public void initActionMaGoalMyself(GameObject mom){
			mother = mom.GetComponentInChildren<PlayGame>();
		}
	
		public void SetTag (string str){
			m_tag = string.Empty;
			m_tag = str;
		}
		
		public void Play(){
			PlayWord();
		}
		
		public void PlayWord(){
			mother.actionTextAni[4].gameObject.SetActive(true);
			mother.actionTextAni[4].setPlay();
			mother.mother.playSound(36,false);
			mother.playGril.GrilAction(3);
			mother.actionMaEat.flg = 40;
			mother.mother.playSound(17,false);

			dTime = 0;
			accepTick = true;
		}
		
		public void Stop(){
			mother.mother.m_Animator.bPlayMyGoal(false);
			mother.actionTextAni[4].Stop();
			mother.actionTextAni[4].gameObject.SetActive(false);
			
			mother.actionMaScore.SetItem(1);
			
			for(int i = 0;i < mother.playerMa.Count;i++){
				mother.playerMa[i]._depth(36);
			}
			
			// Call tiles below local y -200 get depth 37 and the rest get 6, the same rule as the
			// other win path.
			for(int i = 0;i < mother.gunMa.Count;i++){
				if(mother.gunMa[i].transform.localPosition.y < -200){
					mother.gunMa[i]._depth(37);
				}else{
					mother.gunMa[i]._depth(6);
				}
			}
			
			mother.actionMaScore.Play();
		}
		
		void Update () {
			if( accepTick == false){
				return;
			}
			
			dTime++;
			if(dTime == 30){
				Stop();
				accepTick = false;
			}
		}
	}
}
