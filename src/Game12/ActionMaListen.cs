/*
 * Announces the player's ready hand. Play shows text animation 3 and sets actionSate to 10. Update
 * then steps dTime through a timeline of sounds, girl poses and texts. At frame 50 the tag is
 * split into two-character tile names, which fill listenMa and allListenMaType and are laid out
 * centred in a three-part message frame. At frame 85 the tiles are hidden, and at frame 111 Stop
 * reports the result and ends the tick.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Game12{
	/** ダウンするときのアニメーションクラス */
	public class ActionMaListen : MonoBehaviour {
		public string m_tag = string.Empty;
		public int flg;
		public PlayGame mother;
		public int passTime;
		public int dTime;
		private Vector2 posVer2 = new Vector2(0,0);
		public bool accepTick;
	
		public void initActionMaListen(GameObject mom){
			mother = mom.GetComponentInChildren<PlayGame>();
		}
	
		public void SetTag (string str){
			m_tag = string.Empty;
			m_tag = str;
		}
		
		public void Play(){
			mother.actionTextAni[3].gameObject.SetActive(true);
			mother.actionTextAni[3].setPlay();
			mother.mother.playSound(36,false);
			mother.actionSate = 10;
			flg = 40;
			passTime = 0;
			dTime = 0;
			accepTick = true;
		}
		
		/// <summary>
		/// Outside test mode a two-byte message (12, 25) is sent; in test mode recvMAA is called
		/// directly instead. In both cases the OK button state is set afterwards.
		/// </summary>
		public void Stop(){
			for(int i = 0;i < 13;i++){
				mother.listenMa[i].gameObject.SetActive(false);
			}
			mother.allMaAction.ShowText(false,6);
			
			if(mother.mother.GetTestMode() == false){
				ByteArray buffer = new ByteArray();
				buffer.writeByte(12);
				buffer.writeByte(25);
				mother.mother.SendMsg(buffer.ToArray());	
			}else{
				mother.recvMAA();
			}

			mother.mother.SetOkBtn(1);
		}
		
		/// <summary>
		/// Repeats the calling frame val more times, so cases 30 and 70 delay everything after them
		/// by 10 and 20 frames.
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
			//メッセージ表示
			if( accepTick == false){
				return;
			}
			
			int inputX = 0;
			int inputY = 0;
			int cenX = 0;	//this is center kind
 			int difX = 0;	//this is cahrachter size kind
			
			dTime++;

			switch(dTime){
				case 20:
					//セリフ
					mother.mother.playSound(18,false);
					break;
				case 29:
					mother.actionTextAni[3].Stop();
					mother.actionTextAni[3].gameObject.SetActive(false);
					mother.allMaAction.ShowText(true,5);
					break;
				case 30:
					PassTime(10);
					break;
				case 50:
					mother.allMaAction.ShowText(false,5);
					
					inputY = -402;
					cenX = 465;
					mother.allListenMaType = new List<string>();
					
					int i = 0;
					// Integer division sets the tile count to m_tag.Length / 2, so a trailing odd
					// character is dropped; i keeps that count for the layout below.
					for(i = 0;i < m_tag.Length/2;i++){
						mother.listenMa[i].mahjongState.SetName(m_tag.Substring(i*2,2));
						mother.allListenMaType.Add(mother.listenMa[i].mahjongState.GetName());
						mother.listenMa[i].SelectMa(mother.listenMa[i].mahjongState.GetKind(),mother.listenMa[i].mahjongState.GetNum());
						mother.listenMa[i]._depth(33);
						mother.listenMa[i].gameObject.SetActive(true);
					}
					
					// cenX is the centre and difX the step between tiles for each count; an empty
					// tag matches no case, so cenX stays 465 and difX stays 0.
					switch(i){
						case 1:	//2徴
							cenX = 590;
							difX = 102;
							break;
						case 2:
							cenX = 590;
							difX = 104;
							break;
						case 3:
							cenX = 570;
							difX = 95;
							break;
						case 4:
							cenX = 560;
							difX = 82;
							break;
						case 5:
							cenX = 560;
							difX = 82;
							break;
						case 6:
							cenX = 560;
							difX = 82;
							break;
						case 7:
							cenX = 540;
							difX = 82;
							break;
						case 8:
							cenX = 540;
							difX = 75;
							break;
						case 9:
							cenX = 540;
							difX = 70;
							break;
						case 10:
							cenX = 550;
							difX = 68;
							break;
						case 11:
							cenX = 560;
							difX = 66;
							break;
						case 12:
							cenX = 560;
							difX = 66;
							break;
						case 13:
							cenX = 560;
							difX = 66;
							break;
					}
					
					// For 3 tiles (cenX 570, difX 95), i*difX/2 = 142 and (95-38)/2 = 28, so
					// inputX is 456 and the tiles sit at x 456, 551 and 646, y -412.
					inputX = cenX - i*difX/2 + (difX - 38)/2;
					
					for(int j = 0;j < i;j++){
						posVer2.x = inputX + j*difX;
						posVer2.y = inputY - 10;
						mother.listenMa[j].transform.localPosition = posVer2;
					}
					
					// The frame pieces use i*(difX/2), which halves before multiplying: for 3
					// tiles 3*47 = 141, so the left cap is at x 426, the middle at x 407 with
					// width 307, and the right cap at x 709.
					posVer2.x = cenX - i*(difX/2) - 3;
					posVer2.y = inputY + 1;
					mother.messageBase[0].transform.localPosition = posVer2;
					
					posVer2.x = cenX - i*(difX/2) - 22;
					posVer2.y = inputY;
					mother.messageBase[1].transform.localPosition = posVer2;
					mother.messageBase[1].width = i*difX + 22;
					mother.messageBase[1].height = 118;
					
					posVer2.x = cenX + i*(difX/2) - 2;
					posVer2.y = inputY + 1;
					mother.messageBase[2].transform.localPosition = posVer2;
					
					mother.messageBase[0].gameObject.SetActive(true);
					mother.messageBase[1].gameObject.SetActive(true);
					mother.messageBase[2].gameObject.SetActive(true);
					mother.messageText.gameObject.SetActive(false);
					
					break;
				case 55:
					mother.playGril.GrilAction(3);
					break;
				case 69:
					mother.playGril.GrilAction(1);
					break;
				case 70:
					PassTime(20);
					break;
				case 80:
					mother.playGril.GrilAction(0);
					break;
				case 85:
					// This i is the one declared in case 50, since all switch sections share one
					// scope; the loop assigns it before use.
					for(i = 0;i < mother.listenMa.Count;i++){
						mother.listenMa[i]._depth(5);
						mother.listenMa[i].gameObject.SetActive(false);
					}
					for(i = 0;i < 3;i++){
						mother.messageBase[i].gameObject.SetActive(false);
					}
					mother.allMaAction.ShowText(true,6);
					break;
				case 111:
					Stop();
					accepTick = false;
					break;
			}
		}
	}
}
