/*
 * Runs the shuffle animation that cycles the face of the player's fourteenth tile.
 * initActionMaMagic attaches a CAni and hands it Play, Stop and MagicAni_Action. Play hides
 * discards and calls, mutes the music and arms Update. After 20 frames, Update raises tile depths,
 * starts a looping sound and sets StartAction, so CAni takes over the timing. MagicAni_Action
 * cycles playerMa[13], skipping pairs found in the tag, and from time 50801 it restores the table
 * and slides that tile into place.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game12{
	/** シャッフルするアニメーションクラス */
	public class ActionMaMagic : MonoBehaviour {
		public string m_tag = string.Empty;
		public PlayGame mother;
		public int passTime;
		public int dTime;
		public bool accepTick;
		public bool bOpen;
	
		private AudioSource m_MagicSound;
		
		private Vector2 vec = new Vector2(0,0);
		public int i;
		public CAni m_MaAni;
		
		private Vector2 nowVec;
		private Vector2 moveVec;
		private Vector2 endVec;
	
		public void initActionMaMagic(){
			accepTick = false;
			m_tag = string.Empty;
			i = 0;
			
			m_MaAni = gameObject.AddComponent<CAni>();
			m_MaAni.InitStart = Play;
			m_MaAni.ReadyStop = Stop;
			m_MaAni.Action = MagicAni_Action;
			
		}
		
		public bool _MagicGirl{
		    set {
		        mother.mother.m_Animator.bPlay_shuffle(value);
		    }
		}
		
		/// <summary>
		/// Removing spaces leaves one run of digit pairs for IndexOf below, for example "35 36"
		/// becomes "3536".
		/// </summary>
		public void SetTag (string tag){
			m_tag = string.Empty;
			m_tag = tag;
			m_tag = m_tag.Replace(" ",string.Empty);
		}
	
		/// <summary>
		/// Wired as CAni's ReadyStop, it returns tile depths from the 10 and 11 set in Update to 5
		/// and 6, then stops the draw animation.
		/// </summary>
		public void Stop(){
			accepTick = false;
			for(i = 0;i < 13;i++){
				mother.playerMa[i]._depth(5);
			}
			for(i = 0;i < 4;i++){
				mother.gunMa[i]._depth(6);
			}
			mother.playerMa[13]._depth(5);
			
			mother.actionMaTake.Stop();
		}
		
		public void Play(){
			bOpen = false;
			
			mother.mother.muteBGSound(true);
			mother.mother.playSound(20, false);

			mother.okButton.isEnabled = false;
			mother.mother.m_Animator.bPlay_shuffle(true);
			
			for(i = 0;i < 20;i++){
				mother.playerOceanMa[i].gameObject.SetActive(false);
				mother.comOceanMa[i].gameObject.SetActive(false);
			}
			for(i = 0;i < 12;i++){
				mother.babyMa[i].gameObject.SetActive(false);
			}
			mother.playGril.setVisible(false);
			
			mother.actionSate = 5;

			passTime = 0;
			dTime = 0;
			
			accepTick = true;
			
			m_MaAni.flag = 9;	//starting preparation
			m_MaAni.flag1 = 4;	//using for count
			m_MaAni._actionCount = 0;
		}
		
		//開始営業中
		public void MagicAni_Action(int time)
		{
			// Each step before 50801 calls Pause(2); the face cycling runs only up to time 450,
			// and only on steps where time % 14 is 1.
			if (time < 50801) {
				m_MaAni.Pause(2);
			}
			
			if (time <= 450){
				switch (time%14){	//７秒毎にリピート
					case 1:	// ７秒目から３カウント
						// Play left flag at 9 and flag1 at 4, so in this opening pass flag1 wraps
						// from 5 to 1 and then counts 1 to 4 while flag stays 9.
						if (m_MaAni.flag == 9 && m_MaAni.flag1 > 0) {	//初回の演出
						m_MaAni.flag1++;
							if (m_MaAni.flag1 == 5) {	//初回のみ４カウント
							m_MaAni.flag1 = 1;
							}
						} else {
							// Otherwise flag1 steps from 1 to 9 and wraps to 1; when flag1 is 0,
							// flag steps instead and wraps from 9 to 3. Pairs found in m_tag are
							// skipped, so with flag 3, flag1 4 and tag "3536", the values 35 and
							// 36 are passed over and 3,7 is shown.
							do {
								if (m_MaAni.flag1 == 0) {
									m_MaAni.flag++;	//持ち牌
									if(m_MaAni.flag == 10){
										m_MaAni.flag = 3;
									}
								} else {
									m_MaAni.flag1++;
									if (m_MaAni.flag1 == 10) {
										m_MaAni.flag1 = 1;
									}
								}
							} while (m_tag.IndexOf(m_MaAni.flag.ToString() + m_MaAni.flag1.ToString()) > -1);
						}
						mother.playerMa[13].SelectMaType(1);
						mother.playerMa[13].SelectMa(m_MaAni.flag,m_MaAni.flag1);
            			break;
					case 7:
					    break;
					}
				if (m_MaAni._actionCount == 8) {
					mother.okButton.isEnabled = true;
				}
			}
			
			switch(time){
			// At 141 OnDownOk is called only if the opening pass is still running; 143 pauses with
			// 3, 156 re-enables OK, and 450 calls OnDownOk in every case.
			case 141:
            		if (m_MaAni.flag == 9 && m_MaAni.flag1 > 0) {	//初回の演出
			            mother.OnDownOk();
            		}
            		break;
			case 143:
            		m_MaAni.Pause(3);	//営業中　一時停止
            		break;
			case 156:
					mother.okButton.isEnabled = true;
            		break;

			case 450://シャッフル終了
					mother.OnDownOk();	//開始後　オートＯＫ
					break;

			case 800:
					break;
				
				// Restores the table: discards and calls come back, the shuffle pose and light
				// turn off, playerMa[13] is shown at (876, -316), and comMa[13] is hidden.
				case 50801:
					mother.allMaAction.ShowOceanMa();
					for(i = 0;i < 12;i++){
						mother.babyMa[i].gameObject.SetActive(true);
					}
					
					mother.allMaAction.ShowText(false,1);
					mother.playGril.setGirlVisible(mother.playGril.getGirl());
					
					mother.mother.m_Animator.bPlay_shuffle(false);
					mother.ShuffleLight.SetActive(false);
					_MagicGirl = false;
					
					//自分の牌取る
					mother.playerMa[13].gameObject.SetActive(true);
					mother.comMa[13].gameObject.SetActive(false);
					
					mother.allMaAction.ShowOceanMa();
					
					vec.x = 876;
					vec.y = -316;
					mother.playerMa[13].transform.localPosition = vec;
					break;
				case 50802:
					vec.x = 876;
					vec.y = -316;
					mother.playerMa[13].transform.localPosition = vec;
					
					endVec.x = 1046;
					endVec.y = -523;
					stopSound();
					mother.mother.playSound(39,false);
            		break;
				// For 22 steps the tile moves toward (1046, -523) at 1200 local units per second;
				// MoveTowards never overshoots, and step 50825 snaps the tile onto the end point.
				case 50803: case 50804: case 50805: case 50806: case 50807: case 50808: case 50809: case 50810: case 50811: case 50812: case 50813: case 50814: case 50815: case 50816: case 50817: case 50818: case 50819: case 50820: case 50821: case 50822: case 50823: case 50824:
					//空いている箇所に七段目へ
					nowVec.x = mother.playerMa[13].transform.localPosition.x;
					nowVec.y = mother.playerMa[13].transform.localPosition.y;	
					
					moveVec = Vector2.MoveTowards(nowVec,endVec,(Time.deltaTime*1200));
					mother.playerMa[13].transform.localPosition = moveVec;
					break;
				case 50825:
					//七段目の配置(20)
					vec.x = 1046;
					vec.y = -523;
					mother.playerMa[13].transform.localPosition = vec;
					break;
				case 50826:
					m_MaAni.Stop();
            		break;
			}
		}
		
		public void stopSound(){
			if(m_MagicSound){
				m_MagicSound.Stop();
			}
		}
		
		/// <summary>
		/// Acts only on the first 20 frames: frame 3 plays a sound, and frame 20 sets StartAction
		/// and switches this tick off, storing the looping sound so stopSound and OnDestroy can
		/// stop it.
		/// </summary>
		void Update () {
			if( accepTick == false){
				return;
			}
			
      		dTime++;
      		if(bOpen == false){
				if(dTime == 3){	
					mother.mother.playSound(41,false);
				}
				if(dTime == 20){
					mother.playerMa[13].transform.localPosition = new Vector3(876,-316,0);

					for(i = 0;i < 14;i++){
						mother.playerMa[i]._depth(10);
					}
					for(i = 0;i < 4;i++){
						mother.gunMa[i]._depth(11);
					}
					mother.ShuffleLight.SetActive(true);
					bOpen = true;		
					m_MagicSound = SoundPlayer.PlaySound(mother.mother.GetSound(40),true,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0.0f,1.0f,false);
					m_MaAni.StartAction = true;
					accepTick = false;
				}
			}

		}
		
		
		void OnDestroy() {//解放時
			if(m_MagicSound){
				m_MagicSound.Stop();
			}
		}
		
	}
}
