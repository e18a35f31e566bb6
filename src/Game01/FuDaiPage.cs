/*
 * Runs a twenty-slot prize wheel driven by the count and prize kind held in m_FuDaiMgr. Pressing
 * exchange sends a request and locks both the button and the lobby back control.
 * SetItemListRoteData then lays out the slots one every 0.05 s, puts the given prize kind in one
 * random slot, picks the stop slot and sets StartRotate, so Update calls RoultteRoteUpdate every
 * frame. That method runs a speed-up, a one-frame handover, a slow-down and a final creep until
 * the chosen slot is in the stop window, then lights the slot and starts ExchangePrize.
 * OnPrizeMsgOK clears the slots, pays the amount read from the sprite name and reopens the page
 * for another turn.
 */
using UnityEngine;
using System.Collections;

namespace Game01
{
	public class FuDaiPage : MonoBehaviour {
		
		public FuDaiMgr m_FuDaiMgr;

		public GameObject FuDaiItemPrefab;
		public GameObject PrizeItem;
		public GameObject Roultte;
		public GameObject ItemList;
		public GameObject FuDaiExchangeBtn;
		public UIButton FuDaiExchangeUIB;
		public GameObject FuDaiNumberLabel;

		public GameObject[] FuDaiItem;

		private int money;
		/// <summary>
		/// Phase of RoultteRoteUpdate; -1 matches no case, so nothing moves until
		/// SetItemListRoteData sets it to 0.
		/// </summary>
		private int step;
		private float Timer;
		/// <summary>
		/// Speed applied as RoteDegree/25 degrees per frame to both wheels, so -500 turns them 20
		/// degrees a frame.
		/// </summary>
		private float RoteDegree;
		private bool StartRotate;
		private GameObject PrizeLight;
		private int RoultteStopIndex;
		private GameObject RoulettePanel;
		/// <summary>
		/// Degrees between neighbouring slots; 20 slots × 18 = 360, a full circle.
		/// </summary>
		private const int fixedAngle = 18;

		private AudioSource spinSound;
		private GameObject needle;
		private UITexture blackBG;
		private UILabel caption;
		private int PrizeIndex;

		void Awake()
		{
			FuDaiExchangeUIB = FuDaiExchangeBtn.GetComponent<UIButton>();
			FuDaiExchangeUIB.isEnabled = false;
			SoundManager.GetInstance.PlayBGMusic();
			MusicPlayer.Mute();
			// Requires a child at BG/blackBG with a UITexture, or Awake throws.
			blackBG = gameObject.transform.Find("BG/blackBG").GetComponent<UITexture>();
			blackBG.mainTexture = XMain.instance.blackTexture;
			caption = FuDaiNumberLabel.transform.Find("Caption").GetComponent<UILabel>();
		}

		// Use this for initialization
		void Start()
		{
			RoulettePanel = Roultte.transform.Find("RoulettePanel").gameObject;
			needle = gameObject.transform.Find("BG/needle").gameObject;
			StartRotate = false;
			step = -1;
			// Replaces any array assigned in the inspector; every later loop assumes exactly 20
			// entries.
			FuDaiItem = new GameObject[20];
			SetFuDaiExchangeBtnInit();
		}
		
		// Update is called once per frame
		void Update()
		{
			// Refreshed every frame, so the label follows changes made by the manager or the
			// network handler.
			caption.text = m_FuDaiMgr.FuDaiNumber.ToString();
			// 測試程式
			if (Game01.Game01Test)
			{
				m_FuDaiMgr.PrizeKind = 3;
				m_FuDaiMgr.FuDaiNumber = 100;
			}

			if (StartRotate) RoultteRoteUpdate(RoultteStopIndex);

		}

		public void onClickBack() 
		{
			MusicPlayer.Unmute();
			SoundManager.GetInstance.DestroyBGMusic();
			Destroy(gameObject);
		}

		public void SetFuDaiExchangeBtnInit()
		{
			caption.text = m_FuDaiMgr.FuDaiNumber.ToString();
			if (!FuDaiExchangeUIB.isEnabled)
			{
				if (m_FuDaiMgr != null && m_FuDaiMgr.FuDaiNumber > 0)
				{
					FuDaiExchangeUIB.isEnabled = true;
				}
			}
		}

		public void OnClickFuDaiExchange()
		{
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(3));
			if ((m_FuDaiMgr != null && m_FuDaiMgr.FuDaiNumber <= 0))
			{
				// 測試程式
				if (!Game01.Game01Test)
				{
					UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(125002),
						   null, null, MsgBoxType.MsgBoxType_Ok);
				}
			}
			else
			{
				FuDaiExchangeUIB.isEnabled = false;
				Lobby.BasicInfo.BackEnabled = false;
				if (!Game01.Game01Test)
				{
					// The second byte, 20, is the same code GraphicUpdate in Game01 routes to
					// m_FuDaiMgr.RcvFuDaiData.
					XMain.instance.send(new byte[] { (byte)A.Link.Game01Id, 20 });
				}
			}
		}

		private IEnumerator ExchangePrize(int StopIndex)
		{
			yield return new WaitForSeconds(1);
			UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(247) +
						  Utility.RentetiaUtility.GetSystemMsg(252) +
						  FuDaiItem[StopIndex].GetComponent<UISprite>().spriteName.Substring("rentetia".Length),
						  new UIMsgBox.OnClickEvent(OnPrizeMsgOK), null, MsgBoxType.MsgBoxType_Ok);
			// Same digits as the message, e.g. 50000; OnPrizeMsgOK adds this to
			// Lobby.BasicInfo.Money.
			money = int.Parse(FuDaiItem[StopIndex].GetComponent<UISprite>().spriteName.Substring("rentetia".Length));
		}

		private void OnPrizeMsgOK(GameObject obj) 
		{
			// 取消禁止關閉視窗旗號
			if (XMain.instance.lobby != null)
			{
				if (XMain.instance.lobby.launchBar != null)
				{
					XMain.instance.lobby.launchBar.lockBag = false;
				}
			}
			// Destroyed entries compare equal to null under Unity's operator, so the next
			// SetItemListRoteData rebuilds every slot.
			for (int i = 0; i<20; i++) 
			{
				if (FuDaiItem[i] != null)
					Destroy (FuDaiItem[i]);
			}
			PrizeLight.SetActive(false);
			SetFuDaiExchangeBtnInit();
			Lobby.BasicInfo.BackEnabled = true;
			MissionAchieveNetwork.CheckEventStatus();
			Lobby.BasicInfo.Money += money;
		}

		public IEnumerator SetItemListRoteData()
		{
			// Snaps ItemList to a slot boundary relative to Roultte before new slots are parented
			// under it.
			ReviseItemAngles();
			int Index;
			GameObject ItemTemp;
			Vector3 origin;
			Vector3 pivot;
			Vector3 angles;
			Vector3 angleResult;

			// Random.Range with int bounds excludes 20, so this is a valid slot 0 to 19.
			PrizeIndex = Random.Range(0, 20);
			for(Index = 0; Index < 20 ; Index++)
			{
				if (FuDaiItem[Index] == null)
				{

					ItemTemp = Instantiate(FuDaiItemPrefab);
					ItemTemp.transform.parent = ItemList.transform;
					ItemTemp.transform.localScale = new Vector3(1, 1, 1);

					origin = new Vector3(0,0,0);
					// Passed as the point and origin as the pivot, so (0,334,0) is rotated about
					// the centre; Index 5 gives -90 degrees and (334,0,0).
					pivot = new Vector3(0,334,0);
					angles = new Vector3(0,0,-fixedAngle*Index);
					angleResult = RotatePointAroundPivot(pivot, origin, angles);
					ItemTemp.transform.localPosition = new Vector3(angleResult.x,angleResult.y,angleResult.z);
					// Same angle as the position, so each sprite is turned to match its place on
					// the circle.
					ItemTemp.transform.localEulerAngles = new Vector3(0,0,-fixedAngle*Index);

					ItemTemp.name = Index.ToString();
					FuDaiItem [Index] = ItemTemp;
					if (Index == PrizeIndex) 
					{
						FuDaiItem[Index].GetComponent<UISprite>().spriteName = CardKindIndexToCardSpriteName(m_FuDaiMgr.PrizeKind);
					} 
					else
					{
						// roll is 0..100 (101 values). 0 gives kind 0 (1 in 101). 1..79 gives kind
						// 3 (79 in 101). 80..100 gives kind 1 or 2, since the int upper bound is
						// exclusive.
						int roll = Random.Range(0,101);
						int Kind;
						if (roll == 0) {		//  機率為1%給5000(元寶5萬)，99%分成兩份
							Kind = 0;
						} else if (roll < 80 && roll > 0) {
							Kind = 3;
						} else {
							Kind = Random.Range (1, 3);
						}
						FuDaiItem[Index].GetComponent<UISprite>().spriteName = CardKindIndexToCardSpriteName(Kind);
					}
					// One slot every 0.05 s, about one second for all 20, before the spin starts.
					yield return new WaitForSeconds(0.05F);
				}
			}
			
			step = 0;
			Timer = 0;
			StartRotate = true;
			// The slot at PrizeIndex already carries the prize sprite, so at least one match
			// exists for kinds 0 to 3.
			RoultteStopIndex = StopIndex(m_FuDaiMgr.PrizeKind);
			// Looping sound, kept in spinSound so the slow-down phase or OnDestroy can stop it.
			spinSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(1), true);
		}

		private void SetPrizeLight(int index)
		{
			// 音樂 - 開始1秒
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(4), false);
			// Expects RoulettePanel to have a child named by the slot number, e.g. "7".
			PrizeLight = RoulettePanel.transform.Find(index.ToString()).gameObject;
			PrizeLight.SetActive(true);
			// 音效 - 結束1秒
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(5), false);
			// Lets needleAni ease the needle back to zero, since m_isShow is false.
			needleAni.m_isShow = false;
		}

		public Vector3 RotatePointAroundPivot(Vector3 point , Vector3 pivot , Vector3 angles) 
		{
			
			point = point - pivot;
			point = Quaternion.Euler(angles) * point;
			point = point + pivot;
			return point;
		}

		public void RoultteRoteUpdate(int StopIndex)
		{
			
			switch (step)
			{
			case 0:
				// Subtracts 5 each frame from 0 until -500, about 100 frames of growing speed;
				// Timer only grows here, so it is above 0 when the limit is reached.
				if (RoteDegree > -500)
				{
					// 指針轉動
					needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStart;
					needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStart;
					Timer += Time.deltaTime;
					RoteDegree -=  5;
				}
				else
				{
					if(Timer > 0f)
					{
						step++;
						Timer = 0;
					}
				}
				break;
			case 1:
				// Timer was reset to 0 when entering this case, so the first frame copies
				// ItemList's angle onto Roultte and the next frame moves on.
				if(Timer > 0f)
				{
					step++;
					Timer = 0;
				}
				else
				{
					Roultte.transform.localEulerAngles = new Vector3(0,0,ItemList.transform.localEulerAngles.z);
					Timer += Time.deltaTime;
				}
				break;
			case 2:
				// From -500 back up to -100 by 5 a frame keeps slowing; from -100 to -50 the
				// needle switches to stop speeds and the loop sound ends.
				if (RoteDegree < -100)
				{
					RoteDegree +=  5;
					SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
				}
				else if (RoteDegree < -50)
				{
					// 指針呆滯
					needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStop;
					needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStop;
					if (spinSound != null)
					{
						spinSound.Stop();
						spinSound = null;
					}
					RoteDegree += 5;
					SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
				}
				else
				{
					// 檢查轉盤數值是否在高低區間內, 停止轉盤
					if ((ItemList.transform.localEulerAngles.z < (StopIndex * 18 + 5)) &&
						(ItemList.transform.localEulerAngles.z > ((StopIndex - 1) * 18 + 14)))
					{
						RoteDegree = 0;
						step++;
					}
					else
					{
						SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
					}
				}
				break;
			case 3:
				// StartRotate false stops Update calling this again, so case 3 runs once.
				StartRotate = false;
				StartCoroutine(ExchangePrize(StopIndex));
				SetPrizeLight(StopIndex);
				break;
			}
			// Runs after every case, including 3, where RoteDegree is already 0 and nothing turns.
			Roultte.transform.Rotate(0, 0, RoteDegree/25);
			ItemList.transform.Rotate(0, 0, RoteDegree/25);
		}

		public int StopIndex(int FuDaiKind)
		{
			int Index = 0;
			int lastMatch = -1;
			int[] matchingSlots = new int[20];
			for(int i = 0; i < 20 ; i++)
			{	
				if (FuDaiItem[i] != null)
				{
					string itemSpriteName = FuDaiItem[i].GetComponent<UISprite>().spriteName;
					if (itemSpriteName == (CardKindIndexToCardSpriteName(FuDaiKind)))
					{
						lastMatch = lastMatch + 1;
						Index = int.Parse(FuDaiItem[i].name);
						matchingSlots[lastMatch] = Index;
					}
				}
			}
			// With no match lastMatch stays -1, Random.Range(0,0) returns 0, and slot 0 is used.
			Index = matchingSlots[Random.Range(0,lastMatch+1)];
			PrizeItem = FuDaiItem[Index];
			return Index;
		}

		/// <summary>
		/// Kinds 0 to 3 map to sprite names whose digits after "rentetia" are the paid amount; any
		/// other value leaves the result empty.
		/// </summary>
		public string CardKindIndexToCardSpriteName(int CardKindIndex) 
		{
			string Result = string.Empty;
			switch(CardKindIndex)
			{
			case 0:
				Result = "rentetia5000000";
				break;
			case 1:
				Result = "rentetia50000";
				break;
			case 2:
				Result = "rentetia20000";
				break;
			case 3:
				Result = "rentetia10000";
				break;
			}
			return Result;
		}

		/// <summary>
		/// Uses the remainder of Roultte's angle over 18. At 50 degrees the quotient is 2 and the
		/// remainder 14, which is above 9, so ItemList goes to -4. At 40 degrees the remainder is 4
		/// and is used as is. A remainder of exactly ±9 changes nothing.
		/// </summary>
		private void ReviseItemAngles() 
		{
			if (Roultte.transform.localEulerAngles.z == 0) 
			{
				ItemList.transform.localEulerAngles = new Vector3 (0, 0, 0);
			} 
			else if (Roultte.transform.localEulerAngles.z < 0) 
			{
				int Quotient = (int)(Roultte.transform.localEulerAngles.z / fixedAngle);
				float Remainder = Roultte.transform.localEulerAngles.z - (Quotient * fixedAngle);
				if (Remainder < -9) 
				{
					ItemList.transform.localEulerAngles = new Vector3 (0, 0, Remainder + 9);
				} 
				else if (Remainder > -9) 
				{
					ItemList.transform.localEulerAngles = new Vector3 (0, 0, Remainder);
				}
			}
			else if (Roultte.transform.localEulerAngles.z > 0)
			{
				int Quotient = (int)(Roultte.transform.localEulerAngles.z / fixedAngle);
				float Remainder = Roultte.transform.localEulerAngles.z - (Quotient * fixedAngle);
				if (Remainder > 9) 
				{
					ItemList.transform.localEulerAngles = new Vector3 (0, 0, Remainder - 18);
				} 
				else if (Remainder < 9) 
				{
					ItemList.transform.localEulerAngles = new Vector3 (0, 0, Remainder);
				}
			}
		}

		private void OnDestroy() 
		{
			// Stops the music, the loop sound and the needle whichever way the page is closed.
			SoundManager.GetInstance.DestroyBGMusic();
			if (spinSound != null)
			{
				spinSound.Stop();
				spinSound = null;
			}
			needleAni.m_isShow = false;
			if (needle != null)
			{
				if (needle.transform != null)
				{
					needle.transform.eulerAngles = new Vector3(0, 0, 0);
				}
			}
		}

		
	}
}//end of namespace
