/*
 * Runs the ticket wheel: it lays out twenty prize sprites, spins them with the needle and reports
 * the prize landed on. OnBtnExchangeClick sends a spin request and locks the button and back
 * navigation. InitPackage decides which slot sits at each of the 20 positions, and
 * SetItemListRoteData builds the items one by one before setting StartRotate. Update then drives
 * RoultteRoteUpdate each frame through steps 0 to 3. The last step starts ExchangePrize, whose
 * message box callback OnPrizeMsgOK clears the wheel and re-enables the button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game01
{
	public class TrumpTicketPage : MonoBehaviour
	{
		public GameObject Roultte;
		public GameObject ItemList;
		public GameObject exchangeBtn;
		public GameObject numberLabel;

		public GameObject itemPrefab;

		public GameObject PrizeItem;
		public GameObject PrizeLabel;

		public UIButton btnExchange;
		public TrumpTicketMgr trumpTicketMgr;

		/// <summary>
		/// Phase of RoultteRoteUpdate. At -1 no case matches; steps 0 to 3 run in order once a spin
		/// starts.
		/// </summary>
		private int step;
		private float Timer = 0f;
		/// <summary>
		/// Both wheel transforms turn by RoteDegree / 25 degrees each frame, so -500 gives -20° per
		/// frame and -50 gives -2°.
		/// </summary>
		private float RoteDegree = 0f;
		private bool StartRotate = false;
		
		GameObject RoulettePanel;   
		GameObject PrizeLight;   

		/// <summary>
		/// showPrizes[i] is the ServerData slot shown at wheel position i.
		/// </summary>
		private List<int> showPrizes = new List<int>();
		
		Transform InteriorLight;
		
		static int fixedAngle;
		
		private AudioSource spinSound;

		private GameObject needle;

		private UITexture blackBG;
		private UILabel caption;

		/// <summary>
		/// Wheel position whose slot equals the prize slot passed to InitPackage.
		/// </summary>
		private int RoultteStopIndex = 0;
		
		public GameObject[] trumpTicketItem;  
		private int cardNumber;
		
		void Awake()
		{
			// Starts disabled, and SetExchangeBtnInit turns it on only while tickets remain.
			btnExchange = this.exchangeBtn.GetComponent<UIButton>();
			btnExchange.isEnabled = false;
			
			SoundManager.GetInstance.PlayBGMusic();
			MusicPlayer.Mute();

			blackBG = this.gameObject.transform.Find("BG/blackBG").GetComponent<UITexture>();
			blackBG.mainTexture = XMain.instance.blackTexture;	
			
			caption = this.numberLabel.transform.Find("Caption").GetComponent<UILabel>();
		}

		void Start () 
		{
			RoulettePanel = this.Roultte.transform.Find("RoulettePanel").gameObject;
			needle = this.gameObject.transform.Find("BG/needle").gameObject;
			this.StartRotate = false;

			this.step = -1;
			this.trumpTicketItem = new GameObject[20];
			SetExchangeBtnInit();
		}
		
		void Update()
		{
			caption.text = trumpTicketMgr.cardAmount.ToString();
			// Test mode forces the count to 100 every frame, so the empty-ticket check in
			// OnBtnExchangeClick is never reached.
			if (Game01.Game01Test)
			{
				this.trumpTicketMgr.PrizeKind = 50004;
				this.trumpTicketMgr.cardAmount = 100;
			}
			
			if(StartRotate)
			{
				RoultteRoteUpdate(RoultteStopIndex);
			}
		}

		public void InitPackage(int stop, int[] val)
		{
			List<byte> allPrizes = new List<byte>();
			for(byte i = 0; i < val.Length; i++)
			{
				allPrizes.Add(i);	
			}
						
			RandomLocation(stop, allPrizes, val);

			StartCoroutine(SetItemListRoteData(val));
		}
		
		private void RandomLocation(int stop, List<byte> allPrizes, int[] val)
		{
			showPrizes.Clear();
			
			List<byte> shuffled = new List<byte>();
			// Builds a random order of all slot numbers by drawing and removing one at a time.
			while(allPrizes.Count > 0)
			{
				var drawIndex = Random.Range(0, allPrizes.Count);
				byte drawn = allPrizes[drawIndex];
				
				shuffled.Add(drawn);
				allPrizes.Remove(drawn);
			}

			int tries = 0;
			int pickIndex = 0;
			int pick;
			int lastPick = 0;
			
			// Each pick is removed, so a repeat of lastPick can only happen on the first pass,
			// where lastPick starts at 0. That pass rerolls up to five times to keep slot 0 off
			// position 0.
			for(int i = 0; i < 20; i++)  
			{
				tries = 0;
			    do
				{
					tries++;
					pickIndex = Random.Range(0, shuffled.Count);
					pick = shuffled[pickIndex];
				}while(pick == lastPick && tries < 5);
				
				shuffled.Remove((byte) pick);			
				lastPick = pick;
				
				showPrizes.Add(pick);
								
				// For example, if stop is 12 and slot 12 is picked on pass 4, the wheel must halt
				// at position 4.
				if(stop == pick)
				{
					RoultteStopIndex = i;			
				}
				
			}

		}

		public void onClickBack()
		{
			MusicPlayer.Unmute();
			SoundManager.GetInstance.DestroyBGMusic();
			Destroy(this.gameObject);
		}
			
		public void SetExchangeBtnInit()
		{
			// This only ever enables the button. OnBtnExchangeClick is what disables it.
			caption.text = trumpTicketMgr.cardAmount.ToString();
			if(this.btnExchange != null)
			{
				if(this.btnExchange.isEnabled == false)
				{
					if(trumpTicketMgr != null)
					{
						if(trumpTicketMgr.cardAmount > 0)
						{
							this.btnExchange.isEnabled = true;						
						}
					}
				}
			}
		}

		public void OnBtnExchangeClick()
		{
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(3));
			
			if(trumpTicketMgr != null)
			{
				if(trumpTicketMgr.cardAmount <= 0)
				{
					if (!Game01.Game01Test)
					{
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(125007));
					}
					return;
				}
			}
			
			// Both stay locked until OnPrizeMsgOK restores them. OnDestroy also restores back
			// navigation.
			this.btnExchange.isEnabled = false;
			Lobby.BasicInfo.BackEnabled = false;
			
			if (!Game01.Game01Test)
			{
				// A two-byte request: the game id followed by command 21.
				var req = new byte[] {(byte)A.Link.Game01Id, 21};
				XMain.instance.send(req);
			}
		}
						
		public void RoultteRoteUpdate(int StopIndex)
		{
			switch(step)
			{
				case 0:
					// The speed grows by 5 per frame for 100 frames, to -500, while Timer gathers
					// time so that step 0 can advance.
					if(RoteDegree > -500f)
					{
						needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStart;
						needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStart;

						Timer += Time.deltaTime;
						RoteDegree -= 5f;
					}
					else
					{
						if(Timer > 0f)
						{
							step += 1;
							Timer = 0;
						}
					}
					break;
				case 1:
					
					// One frame copies ItemList's angle onto Roultte. On the next frame Timer is
					// above zero, so the step advances.
					if(Timer > 0f)
					{
						step += 1;
						Timer = 0;
					}
					else
					{
						Roultte.transform.localEulerAngles = new Vector3(0f, 0f, ItemList.transform.localEulerAngles.z);
						Timer += Time.deltaTime;
					}
					
					break;
				case 2:
					// The speed eases by 5 per frame for 80 frames, then by 2 for 25 frames, and
					// the looping spin sound stops. It then holds at -50, or -2° per frame.
					if(RoteDegree < -100f)
					{
						RoteDegree += 5f;
						
						SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
						
					}
					else if(RoteDegree < -50f)
					{
						needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStop;
						needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStop;
						
						RoteDegree += 2f;
						
						if(spinSound != null)
						{
							spinSound.Stop();
							spinSound = null;
						}
						SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
					}
					else
					{
						// The wheel stops only inside a 9° window. For example, with StopIndex 3
						// the ItemList angle must lie between 50° and 59°. Steps of 2° per frame
						// cannot skip over that window.
						if(ItemList.transform.localEulerAngles.z < StopIndex * 18 + 5 && ItemList.transform.localEulerAngles.z > (StopIndex - 1) * 18 + 14)
						{
							RoteDegree = 0;
							step += 1;
						}
						else
						{
							SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
						}
					}
					break;
				case 3:
					// Clearing StartRotate ends the Update calls, so this case runs only once.
					this.StartRotate = false;
					StartCoroutine(ExchangePrize(StopIndex));
					SetPrizeLight(StopIndex);
					break;
			}
			
			Roultte.transform.Rotate(0f, 0f, RoteDegree / 25f);
			
			ItemList.transform.Rotate(0f, 0f, RoteDegree / 25f);
		}
		
		public IEnumerator SetItemListRoteData(int[] val)
		{
			// Aligns ItemList with Roultte's current offset before the items are placed.
			ReviseItemAngles();
			
			for(int i = 0; i < 20; i++)
			{
				// Unity reports destroyed objects as null, so items removed in OnPrizeMsgOK are
				// rebuilt on the next spin.
				if(trumpTicketItem[i] == null)
				{
					var item = GameObject.Instantiate(itemPrefab);
					item.transform.parent = ItemList.transform;
					item.transform.localScale = new Vector3(1f, 1f, 1f);
					Vector3 pivot = new Vector3(0, 0, 0);
					Vector3 point = new Vector3(0, 334f, 0);
					
					// Twenty steps of -18° cover the full circle. For example, item 5 is rotated
					// by -90°, which moves (0, 334) to (334, 0).
					Vector3 angle = new Vector3(0, 0, (-18 * i));
					Vector3 newPoint = RotatePointAroundPivot(point, pivot, angle);
					
					item.transform.localPosition = new Vector3(newPoint.x, newPoint.y, newPoint.z);
					item.transform.localEulerAngles = new Vector3(0f, 0f, -18f * i);
					item.name = i.ToString();
					this.trumpTicketItem[i] = item;
					// Position i shows slot showPrizes[i], whose card index in val picks a sprite
					// name from map.
					this.trumpTicketItem[i].GetComponent<UISprite>().spriteName = trumpTicketMgr.map[val[showPrizes[i]]];
					
					// Items appear 0.05 s apart, so the spin starts about one second after
					// InitPackage.
					yield return new WaitForSeconds(0.05f);
				}
			}
			
			// Spinning starts only after all items exist, and the spin sound is a loop started
			// once.
			step = 0;
			Timer = 0f;
			StartRotate = true;
			if(spinSound == null)
			{
				spinSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(1), true);
			}

		}
		
		private IEnumerator ExchangePrize(int StopIndex)
		{
			yield return new WaitForSeconds(1f);
			
			if(trumpTicketItem == null) yield break;
			if(StopIndex < 0) yield break;
			if(StopIndex >= trumpTicketItem.Length) yield break;
			if(trumpTicketItem[StopIndex] == null) yield break;
			
			UISprite stopSprite = trumpTicketItem[StopIndex].GetComponent<UISprite>();
			if(stopSprite == null) yield break;
			
			if(stopSprite.spriteName != string.Empty)
			{
				// A sprite name starting with "z" is looked up as an item so that its name can be
				// shown.
				if(stopSprite.spriteName.Substring(0, 1).Equals("z"))			
				{
					cardNumber = Lobby.ItemInfo.getItemIndex(stopSprite.spriteName);
					Lobby.ItemInfo itemInfo = Lobby.ItemInfo.getItemInfo(cardNumber);
					
					if(itemInfo != null)
					{
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(247) + itemInfo.itemName, OnPrizeMsgOK);
					}
                    else
                    {
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(247) + string.Empty, OnPrizeMsgOK);
					}
                    
				}
				else
				{
					// Other sprite names are shown from their fourth character onward, after
					// message 252.
					UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(247) + Utility.RentetiaUtility.GetSystemMsg(252) + stopSprite.spriteName.Substring(3), OnPrizeMsgOK);
				}
				
			}
			else
			{
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(247), OnPrizeMsgOK);
			}
		}
		
		private void OnPrizeMsgOK(GameObject obj)
		{
			if(XMain.instance.lobby != null)
			{
				if(XMain.instance.lobby.launchBar != null)
				{
					XMain.instance.lobby.launchBar.lockBag = false;
				}
			}

			// Removing the items makes the next SetItemListRoteData build a fresh wheel.
			for (int i = 0; i < 20; i++) {
				if (i < trumpTicketItem.Length) {
					if (trumpTicketItem [i] != null) {
						Destroy (trumpTicketItem [i]);
					}
				}
			}
			
			if(PrizeLight != null)
			{
				PrizeLight.SetActive(false);
			}

			SetExchangeBtnInit();

			Lobby.BasicInfo.BackEnabled = true;
			MissionAchieveNetwork.CheckEventStatus();
		}
		
		//獎勵光暈動畫設置
		private void SetPrizeLight(int index)
		{
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(4));
			
			// RoulettePanel has a child named after each position index, and the one at the stop
			// position is lit.
			PrizeLight = RoulettePanel.transform.Find(index.ToString()).gameObject;
			PrizeLight.SetActive(true);
			
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(5));
			
			needleAni.m_isShow = false;
			
		}
		
		//對 原點 針對 隨機角度 pivot距離原點distance的點 旋轉
		public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
		{
		    Vector3 dir = point - pivot; //得到從新點到旋轉中心的向量
		    dir = Quaternion.Euler(angles) * dir; //向量按歐拉角旋轉
		    point = dir + pivot; //重新計算按歐拉角旋轉後的新點
		    return point;
		}
		
		//判斷物品初始轉動的z軸
		private void ReviseItemAngles()
		{
			if(Roultte.transform.localEulerAngles.z == 0f)
			{				
				ItemList.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			}
			else if(Roultte.transform.localEulerAngles.z < 0f)
			{
				int angle = (int)(Roultte.transform.localEulerAngles.z / 18f);
				float RemainderAngle = Roultte.transform.localEulerAngles.z - angle * 18;
				
				if(RemainderAngle < -9f)
				{
					ItemList.transform.localEulerAngles = new Vector3(0f, 0f, RemainderAngle + 9f);
				}
				else if(RemainderAngle > -9f)
				{
					ItemList.transform.localEulerAngles = new Vector3(0f, 0f, RemainderAngle);
				}
			}
			else if(Roultte.transform.localEulerAngles.z > 0f)
			{
				int angle = (int)(Roultte.transform.localEulerAngles.z / 18f);
				float RemainderAngle = Roultte.transform.localEulerAngles.z - angle * 18;
				
				// The remainder lies in 0 to 18 and is folded to the nearest step. For example, z
				// 50 gives remainder 14, so the angle is -4, and z 43 gives 7. A remainder of
				// exactly 9 leaves ItemList unchanged.
				if(RemainderAngle > 9f)
				{
					ItemList.transform.localEulerAngles = new Vector3(0f, 0f, RemainderAngle - 18f);
				}
				else if(RemainderAngle < 9f)
				{
					ItemList.transform.localEulerAngles = new Vector3(0f, 0f, RemainderAngle);
				}
			}
		}
		
		/// <summary>
		/// Restores what Awake and a spin changed: back navigation, background music, the spin
		/// loop, and the needle's visibility and angle.
		/// </summary>
		void OnDestroy()
		{
			Lobby.BasicInfo.BackEnabled = true;
			SoundManager.GetInstance.DestroyBGMusic();
			if(spinSound != null)
			{
				spinSound.Stop();
				spinSound = null;
			}
			needleAni.m_isShow = false;
			
			if(needle != null)
			{
				if(needle.transform != null)
				{
					needle.transform.eulerAngles = new Vector3(0f, 0f, 0f);
				}
			}
		}
		
	}
}
