/*
 * Runs a 20-slot prize wheel. One of the Init methods fills a prize pool, shuffles it into slots
 * and records the slot holding the winning prize, then a coroutine builds the slot items and
 * starts the spin. Update drives RoultteRoteUpdate, a step machine that speeds the wheel up, syncs
 * the two rotating objects, slows down and stops once the item ring reaches the winning slot. On
 * stopping it lights the slot and, a second later, shows the prize message; confirming it clears
 * the items, adds a won card to the bag, and either continues from buffered data or leaves the
 * game. The needle swing is steered through needleAni's static fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utility;

namespace Game02
{
	public class BankPage : MonoBehaviour
	{
		/// <summary>
		/// Selects how SetSpriteName chooses between card sprites and prize sprites for each slot.
		/// </summary>
		private enum LotteryState
		{
			Normal,
			Package,
			Cybercafe
		}

		public GameObject Roultte;
		public GameObject ItemList;
		public GameObject BankItemPrefab;
		public GameObject[] BankItem;

		public BankMgr m_BankMgr;

		/// <summary>
		/// Current stage of RoultteRoteUpdate: -1 idle, 0 speed-up, 1 sync, 2 slow-down, 3 stop.
		/// SetItemListRoteData sets it to 0.
		/// </summary>
		private int step;
		private float Timer;
		/// <summary>
		/// Signed spin speed. Each frame both wheel objects turn by RoteDegree/25 degrees, so -500
		/// gives -20 degrees a frame.
		/// </summary>
		private float RoteDegree;
		private bool StartRotate;
		/// <summary>
		/// Prize id shown in each of the 20 slots, filled by RandomLocation and read by
		/// SetSpriteName.
		/// </summary>
		private List<int> showPrizes = new List<int> ();

		private GameObject PrizeLight;
		/// <summary>
		/// Slot the wheel must stop at, chosen in RandomLocation.
		/// </summary>
		private int RoultteStopIndex;

		private GameObject RoulettePanel;
		private static int fixedAngle;

		private LotteryState currentLottery;

		private int PrizeIndex;
		private int cardNumber;
		private AudioSource spinSound;
		private GameObject needle;

		private UITexture blackBG;
		private GameObject internetCaffe;
		private UILabel internetCaffeName;
		private Transform bg;

		private void Awake ()
		{
			//静音
			MusicPlayer.Mute ();
			// With the shared MusicPlayer muted, this game's own background clip plays;
			// OnClickBack unmutes, and both it and OnDestroy stop the clip.
			SoundManager.GetInstance.PlayBGMusic ();

			blackBG = transform.Find ("BG/blackBG").GetComponent<UITexture> ();
			blackBG.mainTexture = XMain.instance.blackTexture;

		}

		private void Start ()
		{
			RoulettePanel = Roultte.transform.Find ("RoulettePanel").gameObject;
			needle = transform.Find ("BG/needle").gameObject;
			StartRotate = false;
			step = -1;

			internetCaffe = transform.Find ("InternetCaffe").gameObject;
			internetCaffeName = internetCaffe.transform.Find ("InternetCaffeName").GetComponent<UILabel> ();
			internetCaffe.SetActive (false);

			// Blocks the lobby back action while the wheel is open; OnClickBack and OnDestroy turn
			// it back on.
			Lobby.BasicInfo.BackEnabled = false;
		}

		private void Update ()
		{
			if (StartRotate) {	
				RoultteRoteUpdate (RoultteStopIndex);
			}
		}

		/// <summary>
		/// Called every frame while StartRotate is set. Step 0 adds -5 a frame until the speed
		/// reaches -500 (100 frames from 0). Step 1 copies the item ring's angle onto Roultte for
		/// one frame. Step 2 eases back by 5 a frame to -100, then by 2 a frame to -50, then holds
		/// that crawl of -2 degrees a frame until the ring's angle lies in the stop window. Step 3
		/// ends the spin.
		/// </summary>
		public void RoultteRoteUpdate (int StopIndex)
		{
			switch (step) {
			case 0:
				if (RoteDegree > -500f) {
					needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStart;
					needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStart;
					Timer += Time.deltaTime;
					RoteDegree -= 5f;
				} else {
					// Timer grows only during the speed-up, so this checks that at least one frame
					// of it ran.
					if (Timer > 0) {
						step++;
						Timer = 0;
					}
				}
				break;
			case 1:
				// Timer was reset on entering this step, so the sync below runs once and the next
				// frame moves on.
				if (Timer > 0) {
					step++;
					Timer = 0;
				} else {
					Roultte.transform.localEulerAngles = new Vector3 (0, 0, ItemList.transform.localEulerAngles.z);
					Timer += Time.deltaTime;
				}
				break;
			case 2:
				if (RoteDegree < -100f) {
					RoteDegree += 5f;
					// Plays a tick when the ring passes near a slot border; see
					// PlaySpinSingleSound.
					SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
				} else if (RoteDegree < -50f) {
					//减速
					needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStop;
					needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStop;
					RoteDegree += 2f;
					// The looping spin sound ends as the wheel starts crawling.
					if (spinSound != null) {
						spinSound.Stop ();
						spinSound = null;
					}
					SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
				} else {
					// The stop window lies just around a slot's 18-degree mark: for StopIndex 3
					// the ring's angle must be above 50 and below 59.
					if (ItemList.transform.localEulerAngles.z < StopIndex * 18 + 5 && ItemList.transform.localEulerAngles.z > (StopIndex - 1) * 18 + 14) {
						// A zero speed makes the Rotate calls below do nothing from here on.
						RoteDegree = 0f;
						step++;
					} else {
						SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
					}
				}
				break;
			case 3:
				// Clearing StartRotate first means step 3 runs only once.
				StartRotate = false;
				StartCoroutine (ExchangePrize (StopIndex));
				SetPrizeLight (StopIndex);
				break;
			}
			// Both objects turn by the same amount, so Roultte and the item ring stay aligned
			// after the step 1 sync.
			Roultte.transform.Rotate (0, 0, RoteDegree / 25f);
			ItemList.transform.Rotate (0, 0, RoteDegree / 25f);
		}

		/// <summary>
		/// Builds the 20 slot items one by one, pausing 0.05 seconds after each, then resets the
		/// step machine to 0 and starts the spin with its looping sound. An Init method must have
		/// filled showPrizes first.
		/// </summary>
		public IEnumerator SetItemListRoteData (int[] val)
		{
			// A fresh array leaves every slot null, so all 20 items are created on each call.
			BankItem = new GameObject[20];
			ReviseItemAngles ();
			for (int j = 0; j < 20; j++) {
				if (BankItem [j] == null) {
					GameObject item = Instantiate (BankItemPrefab);
					item.transform.parent = ItemList.transform;
					item.transform.localScale = new Vector3 (1, 1, 1);
					Vector3 origin = new Vector3 (0, 0, 0);
					Vector3 dir = new Vector3 (0, 334, 0);
					// Slot j sits 18*j degrees clockwise of the top, 334 units from the centre:
					// for j = 5, the point (0, 334) turns by -90 to (334, 0).
					Vector3 angle = new Vector3 (0, 0, -18 * j);
					Vector3 newDir = RotatePointAroundPivot (dir, origin, angle);
					item.transform.localPosition = new Vector3 (newDir.x, newDir.y, newDir.z);
					item.transform.localEulerAngles = new Vector3 (0f, 0f, -18 * j);
					item.name = j.ToString ();
					BankItem [j] = item;
					SetSpriteName (j, val);

					yield return new WaitForSeconds (0.05f);
				}
				yield return null;
			}
			step = 0;
			Timer = 0;
			StartRotate = true;
			if (spinSound == null)
				spinSound = SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound (1), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
		}

		private void SetSpriteName (int index, int[] val)
		{
			switch (currentLottery) {
			case LotteryState.Normal:
				// Prize id 5 is the card slot in Normal mode; all other ids use the prize sprite.
				if (showPrizes [index] != 5) {
					SetPrizes (index, val);
				} else {
					SetCard (index, val);
				}
				break;
			case LotteryState.Package:
				// Every slot is a card in Package mode.
				SetCard (index, val);
				break;
			case LotteryState.Cybercafe:
				if (showPrizes [index] != 6) {
					SetPrizes (index, val);
				} else {
					// In Cybercafe mode prize 6 is shown as a card only when its map name starts
					// with "z"; otherwise it uses the "rentetia…00" sprite.
					if (m_BankMgr.map [val [showPrizes [index]]].Substring (0, 1) == "z")
						SetCard (index, val);
					else
						SetPrizes (index, val);
				}
				break;
			}
		}

		/// <summary>
		/// Names the slot sprite straight from the map entry that val gives for the slot's prize
		/// id; SetPrizes wraps the same entry in "rentetia" and "00".
		/// </summary>
		private void SetCard (int index, int[] val)
		{
			BankItem [index].GetComponent<UISprite> ().spriteName = m_BankMgr.map [val [showPrizes [index]]]; 
		}

		private void SetPrizes (int index, int[] val)
		{
			BankItem [index].GetComponent<UISprite> ().spriteName = "rentetia" + m_BankMgr.map [val [showPrizes [index]]] + "00";
		}

		/// <summary>
		/// Reduces Roultte's angle modulo 9 degrees and puts the item ring there: a Roultte angle
		/// of 100 leaves the ring at 100 - 11*9 = 1.
		/// </summary>
		private void ReviseItemAngles ()
		{
			if (Roultte.transform.localEulerAngles.z == 0) {
				ItemList.transform.localEulerAngles = new Vector3 (0, 0, 0);
			} else if (Roultte.transform.localEulerAngles.z < 0) {
				int slots = (int)(Roultte.transform.localEulerAngles.z / 9);
				float remainder = Roultte.transform.localEulerAngles.z - (slots * 9);
				if (remainder < -9) {
					ItemList.transform.localEulerAngles = new Vector3 (0, 0, remainder + 9);
				} else if (remainder > -9) {
					ItemList.transform.localEulerAngles = new Vector3 (0, 0, remainder);
				}
			} else if (Roultte.transform.localEulerAngles.z > 0) {
				int slots = (int)(Roultte.transform.localEulerAngles.z / 9);
				float remainder = Roultte.transform.localEulerAngles.z - (slots * 9);
				if (remainder > 9) {
					ItemList.transform.localEulerAngles = new Vector3 (0, 0, remainder - 18);
				} else if (remainder < 9) {
					ItemList.transform.localEulerAngles = new Vector3 (0, 0, remainder);
				}
			}
		}

		/// <summary>
		/// Waits one second after the stop, then shows the prize for StopIndex in a message box
		/// whose OK button calls OnPrizeMsgOK. No box is shown for an index out of range, a missing
		/// item or a card with no item info.
		/// </summary>
		IEnumerator ExchangePrize (int StopIndex)
		{
			yield return new WaitForSeconds (1f);
	
			if (BankItem != null) {
				if (StopIndex >= 0 && StopIndex < BankItem.Length) {		
					if (BankItem [StopIndex] != null) {
						// Saved for OnPrizeMsgOK, which reads the won item again.
						PrizeIndex = StopIndex;

						UISprite prizeIconSprite = BankItem [StopIndex].GetComponent<UISprite> ();
						if (prizeIconSprite != null) {
							// Sprites starting with "z" are cards and are looked up by name; any
							// other sprite has its "rentetia" prefix cut off and the rest is
							// shown after message 252.
							if (prizeIconSprite.spriteName.Substring (0, 1).Equals ("z")) {
								// cardNumber is kept for OnPrizeMsgOK, which adds that card to the
								// bag.
								cardNumber = Lobby.ItemInfo.getItemIndex (prizeIconSprite.spriteName);	
								if (cardNumber != -1) {
									Lobby.ItemInfo prize = Lobby.ItemInfo.getItemInfo (cardNumber);							
									if (prize != null) {
										UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(247) + prize.itemName, OnPrizeMsgOK, null, MsgBoxType.MsgBoxType_Ok, 0f);
									}
								} else {
									UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(247), OnPrizeMsgOK, null, MsgBoxType.MsgBoxType_Ok, 0f);
								}
							} else {
								// The cut keeps the "00" that SetPrizes appended.
								UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(247) + Utility.RentetiaUtility.GetSystemMsg(252) + prizeIconSprite.spriteName.Substring ("rentetia".Length), OnPrizeMsgOK, null, MsgBoxType.MsgBoxType_Ok, 0f);
							}
						} else {
							UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(247), OnPrizeMsgOK, null, MsgBoxType.MsgBoxType_Ok, 0f);
						}	
					}
				}
			}
		}

		/// <summary>
		/// Runs when the prize message is confirmed. It unlocks the bag, removes the slot items,
		/// grants a won card, and hides the light and the internet-cafe panel. It then either
		/// continues the roulette from buffered data or clears Game02's receive flags and calls its
		/// back handler.
		/// </summary>
		private void OnPrizeMsgOK (GameObject obj)
		{
			if (XMain.isDestroy)
				return;
			
			if (XMain.instance.lobby != null) {
				if (XMain.instance.lobby.launchBar != null) {
					XMain.instance.lobby.launchBar.lockBag = false;
				}
			}

			for (int i = 0; i < 20; i++) {
				if (i < BankItem.Length) {
					if (BankItem [i] != null) {
						// Destroy takes effect only at the end of the frame, so the prize item
						// read below is still reachable.
						Destroy (BankItem [i]);
					}
				}
			}

			if (BankItem [PrizeIndex] != null) {
				if (BankItem [PrizeIndex].GetComponent<UISprite> () != null) {
					if (BankItem [PrizeIndex].GetComponent<UISprite> ().spriteName.Substring (0, 1) == "z") {		
						// Adds one card to the count already held, using the cardNumber found in
						// ExchangePrize.
						int currentItemCount = Lobby.ItemPanel.getItemNumber (cardNumber);
						Lobby.ItemPanel.addItem (cardNumber, currentItemCount + 1, false);
					}
				}
			}

			PrizeIndex = 0;

			if (PrizeLight != null) {
				PrizeLight.SetActive (false);
			}

			if (internetCaffe != null) {
				if (internetCaffe.activeSelf) {
					internetCaffe.SetActive (false);
				}
			}
				
			if (m_BankMgr != null && m_BankMgr.CheckBufferData () && m_BankMgr.m_Root != null) {
				m_BankMgr.m_Root.ContinueRouttle ();
			} else {
				GameObject gameRoot = GameObject.Find ("Game02");
				if (gameRoot != null) {
					Game02 g = gameRoot.GetComponent<Game02> ();
					if (g != null) {
						g.isExchangePointSuccess = false;
						g.isReceive80 = false;
						g.isReceive81 = false;
						g.onClickBack ();
					}
				}
			}
		}

		private void SetPrizeLight (int index)
		{
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(4), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
			// Slot lights are children of RoulettePanel named by slot index.
			PrizeLight = RoulettePanel.transform.Find (index.ToString ()).gameObject;
			PrizeLight.SetActive (true);
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(5), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
			// Stops the needle swing; needleAni then snaps it back to 0.
			needleAni.m_isShow = false;
		}

		public Vector3 RotatePointAroundPivot (Vector3 point, Vector3 pivot, Vector3 angles)
		{
			Vector3 dir = point - pivot;
			dir = Quaternion.Euler (angles) * dir;
			point = dir + pivot;
			return point;
		}

		/// <summary>
		/// Normal pool: prize ids 0 to 5 with counts 1, 2, 3, 5, 8 and 1, which makes 20 entries,
		/// one per slot.
		/// </summary>
		public void InitNormal (int stop, int[] val)
		{
			currentLottery = LotteryState.Normal;

			List<byte> allPrizes = new List<byte> ();			
			AddPrizes (allPrizes, 0, 1);
			AddPrizes (allPrizes, 1, 2);
			AddPrizes (allPrizes, 2, 3);
			AddPrizes (allPrizes, 3, 5);
			AddPrizes (allPrizes, 4, 8);
			AddPrizes (allPrizes, 5, 1);
			RandomLocation (stop, allPrizes, val);

			StartCoroutine (SetItemListRoteData (val));
		}

		/// <summary>
		/// The Package pool holds one entry per val index; the slot loop in RandomLocation draws 20
		/// of them.
		/// </summary>
		public void InitPackage (int stop, int[] val)
		{
			currentLottery = LotteryState.Package;

			List<byte> allPrizes = new List<byte> ();
			for (byte i = 0; i < val.Length; i++) {
				allPrizes.Add (i);
			}
			RandomLocation (stop, allPrizes, val);
			StartCoroutine (SetItemListRoteData (val));
		}

		/// <summary>
		/// Internet-cafe pool: ids 0 to 6 with counts 1, 2, 2, 4, 4, 6 and 1, again 20 entries.
		/// </summary>
		public void InitOther (int stop, int[] val)
		{
			currentLottery = LotteryState.Cybercafe;

			List<byte> allPrizes = new List<byte> ();			
			AddPrizes (allPrizes, 0, 1);
			AddPrizes (allPrizes, 1, 2);
			AddPrizes (allPrizes, 2, 2);
			AddPrizes (allPrizes, 3, 4);
			AddPrizes (allPrizes, 4, 4);
			AddPrizes (allPrizes, 5, 6);
			AddPrizes (allPrizes, 6, 1);
			RandomLocation (stop, allPrizes, val);
			StartCoroutine (SetItemListRoteData (val));		
		}

		/// <summary>
		/// Shuffles the pool, then draws 20 entries for showPrizes, retrying up to five times to
		/// avoid the same id twice in a row. The slot of the last draw equal to stop becomes
		/// RoultteStopIndex, so for prize 4 in Normal mode the wheel stops on the last of its eight
		/// slots.
		/// </summary>
		private void RandomLocation (int stop, List<byte> allPrizes, int[] val)
		{
			List<byte> prizes = new List<byte> ();
			showPrizes.Clear ();

			while (allPrizes.Count > 0) {
				int index = UnityEngine.Random.Range (0, allPrizes.Count);
				byte prize = allPrizes [index];
				prizes.Add (prize);
				allPrizes.Remove (prize);
			}
			int count = 0;
			int rand = 0;
			int currentValue = 0;
			// Starting at 0 makes the first slot also try to avoid id 0.
			int lastValue = 0;

			for (int i = 0; i < 20; i++) {
				count = 0;
				do {
					count++;
					rand = UnityEngine.Random.Range (0, prizes.Count);
					currentValue = prizes [rand];
				} while (currentValue == lastValue && count < 5);
				// Removes one entry with that id, so no id appears more often than its count in
				// the pool.
				prizes.Remove ((byte)currentValue);
				lastValue = currentValue;
				showPrizes.Add (currentValue);

				if (stop == currentValue) {
					RoultteStopIndex = i;
				}
			}
		}

		public void AddPrizes (List<byte> col, int prizes, int count)
		{
			for (int i = 0; i < count; i++) {
				col.Add ((byte)prizes);
			}
		}

		/// <summary>
		/// Ends the round: tells the server, restores the music and the back action, stops the spin
		/// sound and destroys the page.
		/// </summary>
		public void OnClickBack ()
		{			
			m_BankMgr.m_Root.SendRouttleEndToServer ();

			MusicPlayer.Unmute ();
			Lobby.BasicInfo.BackEnabled = true;

			MusicPlayer.Unmute ();
			SoundManager.GetInstance.DestroyBGMusic ();

			if (spinSound != null) {
				spinSound.Stop ();
				spinSound = null;
			}

			Destroy (gameObject);
			m_BankMgr.m_Root.m_bRcvRouttle = false;
		}

		/// <summary>
		/// Shows the internet-cafe panel with the given name; OnPrizeMsgOK hides it again.
		/// </summary>
		public void SetInternetCaffeName (string _name)
		{
			internetCaffeName.text = _name;
			internetCaffe.SetActive (true);
		}

		/// <summary>
		/// Restores the back action, music, needle state and needle angle, even when the page is
		/// destroyed without OnClickBack.
		/// </summary>
		private void OnDestroy ()
		{
			Lobby.BasicInfo.BackEnabled = true;
			SoundManager.GetInstance.DestroyBGMusic ();

			if (spinSound != null) {
				spinSound.Stop ();
			}

			needleAni.m_isShow = false;
			needle.transform.eulerAngles = new Vector3 (0, 0, 0);
		}
	}
}
