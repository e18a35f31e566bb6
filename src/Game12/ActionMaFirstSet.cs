/*
 * Deals the opening hands as a frame-counted animation. initActionMaFirstSet finds the PlayGame,
 * and Play arms the tick. Each Update then raises dTime and acts on fixed frames. For 13 frames it
 * reveals one opponent tile and one player tile per frame. It then sorts the hand and holds,
 * redraws the tiles and shows the first call tile, and finally gives control to the player and
 * starts the turn timer.
 */
using UnityEngine;

namespace Game12{
	/** 初期配置されたの牌アニメーションクラス */
	public class ActionMaFirstSet : MonoBehaviour {
		public PlayGame mother;
		public int passTime;
		public int dTime;
		public bool accepTick;
		public int i;
		
		public void initActionMaFirstSet(GameObject mom){
			mother = mom.GetComponentInChildren<PlayGame>();
			accepTick = false;
			i = 0;
		}
		
		public void Play(){
			passTime = 0;
			dTime = 0;
			accepTick = true;
		}
		
		/// <summary>
		/// Holds the timeline on the current frame: while passTime &lt; val it undoes the coming
		/// increment, so the calling case runs val + 1 times in all, then passTime goes back to 0
		/// and dTime moves on. For example, PassTime(20) at frame 14 repeats case 14, DoSort
		/// included, for 21 frames.
		/// </summary>
		public void PassTime(int val){
			if(passTime < val){
				dTime--;
				passTime++;
			}else{
				passTime = 0;
			}
		}
		
		void Update () {
			if( accepTick == false){
				return;
			}
			
			dTime++;
			switch(dTime){
				case 1: case 2: case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12: case 13:
					mother.comMa[dTime - 1].SelectMa(0,0);
					mother.playerMa[dTime - 1].SelectMa(mother.playerMa[dTime - 1].mahjongState.GetKind(),mother.playerMa[dTime-1].mahjongState.GetNum());
					mother.comMa[dTime - 1].gameObject.SetActive(true);
					mother.playerMa[dTime - 1].gameObject.SetActive(true);
					break;
				case 14:
				
					mother.playerMa = mother.allMaAction.DoSort(mother.playerMa,true,false);
					PassTime(20);
					break;
				case 15:
					mother.playGril.GrilAction(1);
					
					// Stops at Count - 1, so the last player tile is left as it was drawn.
					for(i = 0;i < mother.playerMa.Count -1;i++){
						mother.playerMa[i].SelectMa(0,0);
					}
					break;
				case 22:
					mother.playGril.GrilAction(0);
					mother.allMaAction.ShowMyself();
					mother.mother.playSound(6, false);
					mother.babyMa[0].SelectMa(mother.babyMa[0].mahjongState.GetKind(),mother.babyMa[0].mahjongState.GetNum());
					break;						
				case 23:
					mother.actionSate = 1;
					for(i = 0;i < mother.playerMa.Count;i++){
						mother.playerMa[i].MaControl(true);
					}
					
					mother.startButton.gameObject.SetActive(true);
					mother.allMaAction.ShowText(true,1);
					mother.timeControl.Play();
					accepTick = false;
					

					break;
			}
		}
	}
}
