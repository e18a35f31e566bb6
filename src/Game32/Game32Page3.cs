/*
 * Runs a bonus round in which a light runs around a ring of 26 sprites and stops on a symbol, then
 * pays for that symbol and for any line it makes with four slot frames. StartMarry decodes the
 * byte list passed in into one record per round and starts the PlayMarry coroutine. PlayMarry
 * moves the light through a fast phase, a slowing phase and a final phase, adds wins to WinBet,
 * and repeats until the counted number of zero-symbol rounds is used up. Update fades every ring
 * sprite by its own fAlphaSpeed each frame, so the coroutine lights a cell by setting its alpha to
 * 1 and dims cells with AddAlpha or a fade speed. When the rounds end, the coroutine sets
 * bReturnGameMain, and the next Update passes WinBet back and switches to the main page.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Game32{

	public class Game32Page3 : MonoBehaviour {

		/// <summary>
		/// One ring cell: its sprite, and the alpha per second that Update takes off it; 0 leaves
		/// its alpha where it is.
		/// </summary>
		public class PerMarrySlot{
			public UISprite	tUITexture;
			public float	fAlphaSpeed;
		}

		/// <summary>
		/// Unpacks one 16-bit round value: the top four bits pick the ring symbol and the lower
		/// twelve bits hold four 3-bit slot symbols.
		/// </summary>
		public class MarryByteData{
			public int[]	soltData;//te 4 arr
			public int		marryData;
			public MarryByteData( int data ){
				int[]	adayq = new int[]	{ 1,2,3,4,
											  5,6,7,8,
											  0 };
				soltData = new int[4];
				// Top nibble 0–7 gives symbol 1–8 and 8 gives 0, the symbol that uses up a round.
				// Example 0x1234 (4660): 4660/4096 = 1, so symbol 2.
				marryData = adayq[ data/4096 ];
				// Each slot takes three bits plus one, so its range is 1–8. For 4660 the slots
				// come out 2, 1, 7, 5.
				soltData[0] =  data/512 %8 +1;
				soltData[1] =  data/64  %8 +1;
				soltData[2] =  data/8   %8 +1;
				soltData[3] =  data     %8 +1;
			}
		};

		/// <summary>
		/// One record per round, filled by StartMarry and read in order through dataIndex.
		/// </summary>
		private MarryByteData[]	marryGameresult;	
		
		private int gameTimes = 0;

		private long _nWinBet;
		/// <summary>
		/// Setting the win also copies it into the control manager's score, so every += below
		/// updates the shown total.
		/// </summary>
		public long	WinBet{
			get {
				return this._nWinBet;
			}
			set{
				_nWinBet = value;
				Game32Root.GetInstance.cGameControlMgr.scoreValue =_nWinBet;
			}
		}

		private int _MarryTimes;
		/// <summary>
		/// Rounds left; the setter keeps the on-screen label in step.
		/// </summary>
		public int	MarryTimes{
			get {
				return this._MarryTimes;
			}
			set{
				this._MarryTimes = value;
				MarryTimesLbl.text = _MarryTimes.ToString();
			}
		}

		[HideInInspector]
		public long		nPlayerBet			=	10;
		[HideInInspector]
		public float	fMarryMoveTime		=	0.2f;
		[HideInInspector]
		public float	fMinMarryMoveTime	=	0.025f;
		[HideInInspector]
		public float	fMarryAcc			=	0.015f;

		[HideInInspector]
		public float	fLinMaxNum			=	4;
		[HideInInspector]
		public float	fLinMidNum			=	3;
		[HideInInspector]
		public float	fLinMinNum			=	2;
		[HideInInspector]
		public float	fAccTime			=	2.5f;
		[HideInInspector]
		public float	fEndWaitTime		=	3f;

		private GSpriteAniCtrl	tAniSprite;
		private	GameObject		scrollroot ;
		private	Transform 		inside;
		private	Transform		outsidePanel;
		private UISprite		shinesprite;
		private bool			bReturnGameMain = false;


		private GameObject		BackBG3;

		private ScoreShow		scoreShow;

		private int[] Result = new int[6];
		private SlotManager[] 	slotsOG = new SlotManager[6];


		/// <summary>
		/// Ring symbol of the current round, 0 to 8; 0 pays nothing.
		/// </summary>
		private int	marryResult = 6 ;

		/// <summary>
		/// Ring cells in clockwise order from the top-left; index 0 is the template sprite and 1–25
		/// are its clones.
		/// </summary>
		private PerMarrySlot[]			slots = new PerMarrySlot[26];

		/// <summary>
		/// Ten x-steps for sliding the slot panel; they sum to 43, so applying them forward and
		/// then with opposite signs returns the panel to where it began.
		/// </summary>
		private int[] 					soltMovepos	= new int[]{ 10 ,10 ,10 ,10 ,10, -12,9,-8,8,-4};

		/// <summary>
		/// Symbol shown on each ring cell, using the same index as slots.
		/// </summary>
		private int[] 					item = new int[]	{ 0,5,4,8,
															  1,6,7,0,
															  8,6,3,7,
															  4,0,6,5,
															  2,7,8,4,
															  0,5,8,3,
															  8,7 };

		/// <summary>
		/// Shine sprite spots, indexed by 8 minus the symbol, so symbol 8 uses pos[0] and symbol 1
		/// uses pos[7].
		/// </summary>
		private Vector3[]				pos = new Vector3[8];
		private GSpriteAniCtrl[]		scoresprites = new GSpriteAniCtrl[8];

		/// <summary>
		/// Pay per symbol (index 1–8). Row 0 pays a ring hit alone. For line wins the row is the
		/// count from checkLinewin minus two, so rows 0–2 cover runs of three, four and five.
		/// </summary>
		private int[][]					soltScore = new int[3][];
		private	static	int				MIN_SCROLL_TIMES;
		private UILabel					MarryTimesLbl;

		/// <summary>
		/// Ring cell the light is on. It is kept between rounds and between StartMarry calls, so
		/// each run starts where the last one stopped.
		/// </summary>
		private int						nowPos;

		void Awake(){
			soltScore[0] = new int[]{0,40,30,20,10,5,3,2,1};
			soltScore[1] = new int[]{0,200,150,100,50,20,15,10,5};
			soltScore[2] = new int[]{0,800,600,400,200,100,60,40,20};

			inside 		 = this.gameObject.transform.Find("inside");
			outsidePanel = this.gameObject.transform.Find("OutsidePanel");

			shinesprite  = inside.Find("shinesprite").GetComponent<UISprite>();
			tAniSprite   = inside.Find("AniSprite").GetComponent<GSpriteAniCtrl>();
			 scrollroot  = this.gameObject.transform.Find("MainMachine/FrameMachine/Panel0").gameObject;
			
			scoreShow    = outsidePanel.Find("MarryPinkScore").GetComponent<ScoreShow>();

			slots[0] = new PerMarrySlot();
			slots[0].tUITexture = inside.Find("BlueBG1").GetComponent<UISprite>();
			float[]	x = new float[] { -287.5f,-216f,-144f,-71f,0,73.5f,146f,218f };
			float[]	y = new float[] { 203,131,60,-13,-86,-157.5f,-229f };
			// Clones 1–25 and lays them around a rectangle: 1–7 across the top row, 8–13 down the
			// right column, 14–20 back along the bottom, 21–25 up the left column.
			for( int i =1 ; i <26 ; i++ ){
				slots[i] = new PerMarrySlot();
				slots[i].tUITexture =
					NGUITools.AddChild(inside.gameObject,slots[0].tUITexture.gameObject).GetComponent<UISprite>();

				if( i < 8 ){
					slots[i].tUITexture.gameObject.transform.localPosition = new Vector3( x[i] ,y[0],0);
				}else if( i<14 ){
					slots[i].tUITexture.gameObject.transform.localPosition = new Vector3( x[7] ,y[i-7],0);
				}else if( i<21 ){
					slots[i].tUITexture.gameObject.transform.localPosition = new Vector3( x[7-(i-13)],y[6],0);
				}else{
					slots[i].tUITexture.gameObject.transform.localPosition = new Vector3( x[0],y[6-(i-20)],0);
				}

				// Clones start hidden; slot 0 keeps the template's alpha.
				slots[i].tUITexture.alpha = 0;
			}

			MarryTimesLbl = inside.Find("Text/MarryTimes").GetComponent<UILabel>();


			BackBG3 = outsidePanel.Find("BackBG3").gameObject;

			pos[0] = new Vector3( -416f ,153f,0	);
			pos[1] = new Vector3( -416f ,50f,0	);
			pos[2] = new Vector3( -416f ,-66f,0	);
			pos[3] = new Vector3( -416f ,-170f,0	);
			pos[4] = new Vector3( 329 ,145f,0	);
			pos[5] = new Vector3( 329 ,50f,0	);
			pos[6] = new Vector3( 329 ,-65f,0	);
			pos[7] = new Vector3( 329 ,-182f,0	);

			for( int i =0 ; i < 8 ;i ++ ){
				scoresprites[i] = inside.Find("Icon/Score"+(i+1)).GetComponent<GSpriteAniCtrl>();
			}

			BackBG3.SetActive( false );
		}


		private float	tmpAlpha;
		/// <summary>
		/// The per-frame fade drives the trails and blinks that PlayMarry sets up through
		/// fAlphaSpeed.
		/// </summary>
		void Update () {
			for( int i =0 ; i < 26 ; i++ ){
				tmpAlpha = slots[i].tUITexture.alpha;
				tmpAlpha -= Time.deltaTime*slots[i].fAlphaSpeed;

				if( tmpAlpha < 0 ){
					tmpAlpha = 0;
				}

				slots[i].tUITexture.alpha = tmpAlpha;
			}

			// One-shot hand-off: the flag is cleared first so the sound and page change happen
			// once.
			if( bReturnGameMain ){
				bReturnGameMain = false;
				Game32Main.GetInstance.currentWin = WinBet;
				Game32Root.GetInstance.cGameControlMgr.scoreValue = Game32Main.GetInstance.currentWin;
				SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(31),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);
				Game32Root.ChangePage((int)Game32Root.PageState.PAGE_MAIN ,true,true);
			}
		}

		private int		dataIndex;
		void Start(){
			RandomInit();
			dataIndex = 0;
		}


		/// <summary>
		/// Builds the six slot managers and gives each a random symbol 1–8, since Range's int upper
		/// bound is exclusive.
		/// </summary>
		private void RandomInit(){
			int[]	initval = new int[6];
			for( int i=0 ; i < 6 ; i++ ){
				slotsOG[i] = new SlotManager(scrollroot.transform.Find("Frame"+i.ToString()).gameObject,0);
				initval[i] = UnityEngine.Random.Range(1,9);
				slotsOG[i].SetInitSprite(initval[i]);
			}
			// Frames 4 and 5 hold the ring symbol in a line win that includes it: 4 for the front
			// case and 5 for the back case. They stay hidden until then.
			slotsOG[4].SetSlotActive (false);
			slotsOG[5].SetSlotActive (false);
		}


		/// <summary>
		/// Expects pairs of bytes, high byte first; each pair makes one round.
		/// </summary>
		public void StartMarry( List<int> data ){
			BackBG3.SetActive( false );
			gameTimes = 0;
			marryGameresult = new MarryByteData[data.Count/2];
			for( int i = 0 ; i < data.Count ; i+=2 ){
				int	tdata = data[i]*256+data[i+1];
				marryGameresult[i/2] = new MarryByteData(tdata);
				// Counts records whose top nibble is 8, meaning ring symbol 0. The coroutine ends
				// after that many zero results, so records after the last one are never reached.
				if( (tdata/4096)%16 == 8){
					gameTimes++;
				}
			}

			dataIndex = 0;

			MarryTimes = gameTimes;

			// With no zero records, no round is played and the next Update returns straight to the
			// main page.
			if( MarryTimes > 0 ){
				bReturnGameMain = false;
				SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(28),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);
				CoroutineMgr.Instangce.StartCoroutine(PlayMarry());
			}else{
				bReturnGameMain = true;
			}
		}

		/// <summary>
		/// Shifts every ring cell's alpha by fAdd and clamps it to 0–1; a negative step dims the
		/// trail left behind the light.
		/// </summary>
		private void	AddAlpha( float	fAdd ){
			for( int i =0 ; i < 26 ; i++ ){
				tmpAlpha = slots[i].tUITexture.alpha;
				tmpAlpha += fAdd;

				if( tmpAlpha < 0 ){
					tmpAlpha = 0;
				}
				if( tmpAlpha > 1 ){
					tmpAlpha = 1;
				}

				slots[i].tUITexture.alpha = tmpAlpha;
			}
		}

		/// <summary>
		/// Each pass of the outer loop plays one round. State flows through Result, marryResult,
		/// nowPos and winField, and WinBet collects the pay.
		/// </summary>
		private IEnumerator PlayMarry(){
			float err = fMarryMoveTime;
			float ers = 0;

			yield return new WaitForSeconds(1f);
			while(true){
				if( marryGameresult != null  ){
					marryResult = marryGameresult[dataIndex].marryData;

					for( int i = 0 ; i < 4 ; i++ ){
						Result[i] = marryGameresult[dataIndex].soltData[i];
					}
					dataIndex++;
				}

				// Step time restarts at 0.1 s each round. ers sums the time spent, so the fast
				// phase lasts about fAccTime seconds.
				err = 0.1f;
				ers = 0f;

				MarryFrame.GetInstance.start1(Result);

				while( ers < fAccTime ){
					SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(26),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);
					// Dimming by 1/4 per step leaves about four lit cells behind the light; the
					// later phases use 3 and then 2 for a shorter trail.
					AddAlpha( -1/fLinMaxNum );
					slots[nowPos].fAlphaSpeed = 0;
					slots[nowPos].tUITexture.alpha = 1;
					yield return new WaitForSeconds(err);
					nowPos++;
					ers+=err;
					if( nowPos >= slots.Length ){
						nowPos = 0;
					}

					// Step time falls by 0.015 per step (0.1, 0.085, 0.07, 0.055, 0.04) and then
					// holds near the 0.025 floor.
					if( err > fMinMarryMoveTime ){
						err -= fMarryAcc;
					}
				}

				int end = 0;
				while( true ){
					SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(26),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);
					AddAlpha( -1/fLinMidNum );
					slots[nowPos].fAlphaSpeed = 0;
					slots[nowPos].tUITexture.alpha = 1;
					yield return new WaitForSeconds(err);

					nowPos++;
					if( nowPos >= slots.Length ){
						nowPos = 0;
					}
					// Slows by 0.01 per step until a step takes at least 0.1 s. Only then does it
					// stop, once the cell four ahead holds the round's symbol, so four steps
					// always remain.
					if( err < 0.1f ){
						err += 0.01f;
					}else if( item[(nowPos+4)%26] == marryResult ){
						break;
					}
				}

				// Target cell, four ahead with wrap. list holds the five cells before it; for
				// example, end = 2 gives 1, 0, 25, 24, 23.
				end = (nowPos+4)%26;
				List<int>	list = new List<int>();
				for( int i =1; i <= 5; i++ ){
					if( end-i < 0  ){
						list.Add(26+(end-i));
					}else{
						list.Add(end-i);
					}
				}

				while( end != nowPos ){
					SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(26),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);
					AddAlpha( -1/fLinMinNum );
					slots[nowPos].fAlphaSpeed = 0;
					slots[nowPos].tUITexture.alpha = 1;
					yield return new WaitForSeconds(err);

					nowPos++;
					if( nowPos >= slots.Length ){
						nowPos = 0;
					}
					// Three of the last four steps land in list and add 0.1 s each, giving a sharp
					// slowdown before the light reaches end.
					if( list.Contains(nowPos) ){
						err += 0.1f;
					}else{
						err += 0.01f;
					}
				}

				// Clears the trail so only the landing cell stays lit.
				AddAlpha(-1 );
				slots[nowPos].fAlphaSpeed = 0;
				slots[nowPos].tUITexture.alpha = 1;
				SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(26),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);

				yield return new WaitForSeconds(1);
				// Symbol 0 pays nothing and uses up one round.
				if( marryResult == 0 ){
					MarryTimes--;
					SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(39),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);
				}else{
					SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(27),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);
					// Blinks the landing cell three times: alpha starts at 1 and fades at 3 per
					// second, so each blink lasts about a third of a second of Update frames.
					for( int i = 0 ; i < 3 ; i++ ){
						slots[nowPos].fAlphaSpeed = 3f;
						slots[nowPos].tUITexture.alpha = 1f;
						while( slots[nowPos].tUITexture.alpha != 0 ){
							yield return new WaitForEndOfFrame();
						}
					}

					slots[nowPos].fAlphaSpeed = 0;
					slots[nowPos].tUITexture.alpha = 1;
					tAniSprite.gameObject.transform.localPosition = slots[nowPos].tUITexture.gameObject.transform.localPosition;
					tAniSprite.gameObject.SetActive(true);
					tAniSprite.bPlayOnce= true;
					shinesprite.transform.localPosition = pos[8-marryResult];
					scoresprites[8-marryResult].bPlayOnce = true;
					shinesprite.gameObject.SetActive(true);

					// Ring-only pay; for example, symbol 1 with nPlayerBet 10 gives 40 × 10 = 400.
					// WinBet is raised two seconds later.
					scoreShow.ShowNum( soltScore[0][marryResult]*nPlayerBet );

					yield return new WaitForSeconds(2);
					WinBet += soltScore[0][marryResult]*nPlayerBet;
					while( !scoreShow.CheckAllEnd() ){
						yield return new WaitForEndOfFrame();
					}

					tAniSprite.gameObject.SetActive(false);
					shinesprite.gameObject.SetActive(false);
					yield return new WaitForSeconds(0.5f);
					scoreShow.HidenAll();
				}

				// [0] is 0 for no line, or 1 or 2 for the arrangement that won; [1] is the match
				// count and [2] the winning symbol.
				int[]	realResult = checkLinewin();
				
				// The extra frame and the panel slide are used only when the winning run is of the
				// ring symbol itself.
				if( realResult[0] !=0 ){
					if( marryResult == realResult[2] ){
						SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(29),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);
						if(realResult[0] == 1){
							slotsOG[4].SetSlotActive(true);
							slotsOG [4].OnMarryResult(marryResult.ToString(), Game32Root.GetInstance.dictName2Atlas ["Game32Ani"]);
						}else if(realResult[0] == 2){
							slotsOG[5].SetSlotActive(true);
							slotsOG [5].OnMarryResult(marryResult.ToString(), Game32Root.GetInstance.dictName2Atlas ["Game32Ani"]);
						}

						// Slides the panel by soltMovepos in ten 0.05 s steps, right for case 1
						// and left for case 2.
						Vector3	scrollpos = scrollroot.transform.localPosition;
						for( int i = 0 ; i < 10 ; i++ ){
							if(realResult[0] == 1){
								scrollpos.x += soltMovepos[i];
							}else if(realResult[0] == 2){
								scrollpos.x -= soltMovepos[i];
							}					

							scrollroot.transform.localPosition = scrollpos;

							yield return new WaitForSeconds(0.05f);
						}
					}

					SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(30),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);
					// Animates each frame that winField marks; frames 0–3 use the normal animation
					// and the extra frames 4–5 the special one.
					for( int i = 0 ; i < 6 ; ++i){
						if( winField[i] ){
							if( i > -1 && i < 4 ){
								slotsOG[i].SetSlotAni( true );
							}else if( i == 4 || i == 5 ){
								slotsOG[i].SetSlotAniSpecial( true );
							}
						}
					}

					// Line pay; for example, a count of 3 (four in a row) of symbol 2 at bet 10
					// gives soltScore[1][2] = 150 × 10 = 1500.
					scoreShow.ShowNum( soltScore[realResult[1]-2][realResult[2]]*nPlayerBet );
					yield return new WaitForSeconds(2);
					WinBet += soltScore[realResult[1]-2][realResult[2]]*nPlayerBet;
					while( !CheckSlotsEnd() || !scoreShow.CheckAllEnd()){
						yield return new WaitForEndOfFrame();
					}

					scoreShow.HidenAll();

					// Undoes the slide with opposite signs, bringing the panel back by the same 43
					// units.
					if( marryResult == realResult[2] ){
						SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(29),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);
						if(realResult[0] == 1){
							slotsOG[4].SetSlotActive(false);
						}else if(realResult[0] == 2){
							slotsOG[5].SetSlotActive(false);
						}

						Vector3	scrollpos = scrollroot.transform.localPosition;
						for( int i = 0 ; i < 10 ; i++ ){
							if(realResult[0] == 1){
								scrollpos.x -= soltMovepos[i];
							}else if(realResult[0] == 2){
								scrollpos.x += soltMovepos[i];
							}					

							scrollroot.transform.localPosition = scrollpos;
							yield return new WaitForSeconds(0.05f);
						}

						yield return new WaitForSeconds(0.5f);
					}
				}

				// When rounds remain, flashes the whole ring twice, each time fading from 1 at
				// speed 2 until every cell reaches 0. It then relights the current cell. The other
				// cells keep speed 2, so their trails also fade by time in later rounds.
				if( MarryTimes > 0 ){
					SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(38),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);
					for( int i =0 ; i < 2 ; i++ ){
						for( int j=0 ; j < 26 ; j++ ){
							slots[j].fAlphaSpeed = 2;
							slots[j].tUITexture.alpha = 1;
						}
						bool	bFinish = false;
						while( !bFinish ){
							bFinish = true;
							for( int j=0 ; j < 26 ; j++ ){
								if( slots[j].tUITexture.alpha != 0 ){
									bFinish = false;
								}
							}
							yield return new WaitForEndOfFrame();
						}
					}

					slots[nowPos].tUITexture.alpha = 1;
					slots[nowPos].fAlphaSpeed = 0;

					yield return new WaitForSeconds(1f);
					SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(25),false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,0,1,false);
				}else{
					BackBG3.SetActive( true );
					yield return new WaitForSeconds(2f);
					bReturnGameMain = true;
					yield break;
				}
			}	
		}

		/// <summary>
		/// True only when all six frames, hidden extras included, report their animation ended.
		/// </summary>
		private bool CheckSlotsEnd(){
			for( int i =0 ; i < 6 ; ++i ){
				if( !slotsOG[i].IsAnimationEnd() ){
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// For five symbols, returns {count, symbol} for the longer run at either end. Count is the
		/// number of matches after the end symbol, so 2 means three in a row. Ties favour the
		/// front, counts below 2 give {0, -1}, and the third element stays 0.
		/// </summary>
		public int[]	arrayCheck( int[] data ){
			int[]	rint = new int[3];
			int	acount =0,rcount = 0;
			// Counts how many of items 1–4 match item 0 before the first mismatch; setting i to 5
			// ends the loop. For example, {3,3,3,5,3} gives 2.
			for(int i = 1; i < 5 ; i++ ){
				if( data[0] == data[i] ){
					acount++;
				}else{
					i = 5;
				}
			}
			// Does the same count backward from the last item; {1,2,4,4,4} gives 2 with symbol 4.
			for( int i=data.Length-2; i >= 0 ; i-- ){
				if( data[data.Length-1] == data[i] ){
					rcount++;
				}else{
					i = -1;
				}
			}
			if( acount >= rcount && acount >= 2 ){
				rint[0] = acount;
				rint[1] = data[0];
			}else if( acount < rcount && rcount >= 2 ){
				rint[0] = rcount;
				rint[1] = data[data.Length-1];
			}else{
				rint[0] = 0;
				rint[1] = -1;
			}

			return rint;   
		}

		private bool[]	winField = new bool[6];
		/// <summary>
		/// Tests the four slot symbols as a line with the ring symbol placed before them and,
		/// separately, after them, and keeps the better result. It also refreshes winField for
		/// PlayMarry.
		/// </summary>
		public int[]	checkLinewin(){
			int[]	rets = new int[3];
			int[]	team = new int[5];

			int 	alumcount = 0;
			int		blumcount = 0;
			int		blum = 0;
			int[]	blumtes = new int[2];
			int 	allum =0;
			for( allum = 0 ; allum < 4 ; allum ++ ){
				team[allum+1] = Result[allum];
			}
			team[0] = marryResult;

			rets = arrayCheck(team);
			blumcount = rets[0];
			blumtes[0] = rets[1];

			for( allum = 0 ; allum < 4 ; allum ++ ){
				team[allum] = Result[allum];
			}
			team[4] = marryResult;

			rets = arrayCheck(team);
			blum = rets[0];
			blumtes[1] = rets[1];

			// Case 1, with the symbol in front, wins ties. The run found may lie at either end, so
			// rets[2] need not be the ring symbol, which PlayMarry checks.
			if( blumcount >= blum && blumcount >= 2 ){
				rets[0] = 1;
				alumcount = blumcount;
				rets[2] = blumtes[0];
			}else if( blumcount < blum && blum >= 2 ){
				rets[0] = 2;
				alumcount = blum;
				rets[2] = blumtes[1];
			}



			for( allum = 0 ; allum < 6 ; ++allum ){
				winField[allum] = false;
			}


			// Marks every frame showing the winning symbol. It also marks the extra frame for the
			// winning case when that symbol is the ring symbol.
			if( alumcount >= 2 ){
				rets[1] = alumcount;
				for( allum = 0 ; allum < 4 ; ++allum ){
					if( Result[allum] == rets[2] ){
						winField[allum] = true;
					}
				}
				if( marryResult == rets[2] ){
					if( rets[0] == 1 ){
						winField[4] = true;
					}else if( rets[0] == 2 ){
						winField[5] = true;
					}
				}
			}else{
				// With no run of three, only [0] is reset; callers read [1] and [2] only when [0]
				// is non-zero.
				rets[0] = 0;
			}

			return rets;

		}
	}
}
