/*
 * Plays the call animation for a claimed set and then rewrites the player's hand. SetCo or SetItem
 * store the tiles, and a string tag picks the kind of call. Play shows text animation 2, and after
 * 30 frames Update calls Stop. Stop marks the matching hand tiles, then re-sorts and redraws the
 * hand, discards and calls. Last, it clears the tag and starts the draw animation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game12{
	/** 銃を打ったアニメーションクラス */
	public class ActionMaGun : MonoBehaviour {
		public string m_tag = string.Empty;
		public PlayGame mother;
		public List<Mahjong> item;
		public int flg;
		public int dTime;
		public bool accepTick;
		
		public void initActionMaGun(GameObject mom){
			mother = mom.GetComponentInChildren<PlayGame>();
			item = new List<Mahjong>();
			m_tag = string.Empty;
		}
		
		/// <summary>
		/// Keeps a reference to the caller's list; of that list only arr[0] is read, in Stop.
		/// </summary>
		public void SetCo (List<Mahjong> arr ){
			item = new List<Mahjong>();
			item = arr;
			
		}
	
		public void Play(){
			mother.actionTextAni[2].gameObject.SetActive(true);
			mother.actionTextAni[2].setPlay();
			mother.actionSate = 18;
			flg = 40;
			dTime = 0;
			accepTick = true;
		}
		
		/// <summary>
		/// Compares each of the first 14 player tiles with arr[0] by kind and num, so playerMa
		/// needs at least 14 entries and arr at least one for tags "0", "1" and "2"; any other tag
		/// changes no tile.
		/// </summary>
		public void Stop(){
			List<Mahjong> arr = item;
			int numIndex = 0;
			switch(m_tag){
				// Tag "0": among matching tiles still in state 0, the first three get state 4
				// through SetMaState, and any later match becomes kind 9, num 9.
				case "0":
					for(int j = 0;j < 14;j++){
						if(mother.playerMa[j].mahjongState.GetState() == 0){
							if(mother.playerMa[j].mahjongState.GetKind() == arr[0].mahjongState.GetKind()){
								if(mother.playerMa[j].mahjongState.GetNum() == arr[0].mahjongState.GetNum()){
									if(numIndex < 3){
										mother.allMaAction.SetMaState(mother.playerMa,mother.playerMa[j],4);
										numIndex++;
									}else{
										mother.playerMa[j].mahjongState.SetKind(9);
										mother.playerMa[j].mahjongState.SetNum(9);
									}
								}
							}
						}
					}
					break;
				// Tag "2": every matching state-0 tile gets state 3, then the opponent's discard
				// at GetComOcean is blanked to kind 0, num 0.
				case "2":
					for(int j = 0;j < 14;j++){
						if(mother.playerMa[j].mahjongState.GetState() == 0){
							if(mother.playerMa[j].mahjongState.GetKind() == arr[0].mahjongState.GetKind()){
								if(mother.playerMa[j].mahjongState.GetNum() == arr[0].mahjongState.GetNum()){
									mother.allMaAction.SetMaState(mother.playerMa,mother.playerMa[j],3);
								}
							}
						}
					}
					
					int comIndex = mother.allMaAction.GetComOcean();
					mother.comOceanMa[comIndex].mahjongState.SetKind(0);
					mother.comOceanMa[comIndex].mahjongState.SetNum(0);
					break;
				// Tag "1": a match still in state 0 becomes kind 9, num 9, and a match in any
				// other state is set to state 3.
				case "1":
					for(int j = 0;j < 14;j++){
						if(mother.playerMa[j].mahjongState.GetKind() == arr[0].mahjongState.GetKind()){
							if(mother.playerMa[j].mahjongState.GetNum() == arr[0].mahjongState.GetNum()){
								if(mother.playerMa[j].mahjongState.GetState() == 0){
									mother.playerMa[j].mahjongState.SetKind(9);
									mother.playerMa[j].mahjongState.SetNum(9);
								}else{
									mother.playerMa[j].mahjongState.SetState(3);
								}
							}
						}
					}
					break;
			}
			
			mother.playerMa = mother.allMaAction.DoSort(mother.playerMa,true,false);
			mother.allMaAction.ShowBabyMa();
			mother.allMaAction.ShowOceanMa();
			mother.allMaAction.ShowMyself();
			
			mother.actionTextAni[2].Stop();
			mother.actionTextAni[2].gameObject.SetActive(false);
			
			m_tag = string.Empty;
			mother.actionMaTake.Play();
			mother.mother.SetOkBtn(1);
		}
		
		public void SetItem (List<Mahjong> arr){
			item = arr;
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
