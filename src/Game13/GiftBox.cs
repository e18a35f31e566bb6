/*
 * Drives the result display for a 3x3 number board and its seven prize slots. Awake wraps the
 * child objects into Gift and LightNumber helpers, setGift fills each slot with a card sprite or a
 * bet-scaled money amount, and play starts a frame-counted sequence in Update. In a no-win round
 * the sequence reveals the untouched PokeBox units one by one from Game13Main's mission list.
 * Otherwise it blinks the winning line's numbers and its prize slot. Both paths end by calling
 * Game13Main.goNextRun, and reset returns counters and visuals to their starting state.
 */
using UnityEngine;


namespace Game13
{
	public class GiftBox : MonoBehaviour
	{
		#region PublicVariable

		#endregion
		#region PrivateVariable
		/// <summary>
		/// Counts Update calls since play, not seconds, so every timing in Update depends on frame
		/// rate.
		/// </summary>
		private int m_nShowCount = 0;
		/// <summary>
		/// Set by play and cleared when the sequence ends or on reset; while false, Update does
		/// nothing.
		/// </summary>
		private bool m_bIsShow = false;
			
		/// <summary>
		/// Read once in Awake and handed to each Gift's card sprite, so a later change here does
		/// not reach them.
		/// </summary>
		public UIAtlas atlasCard;

		LightNumber[] m_LightNumbers = new LightNumber[9];

		/// <summary>
		/// Seven prize slots, one per winning line; checkLineOn and checkLineOff use m_nLine
		/// directly as the slot index.
		/// </summary>
		Gift[] m_Gift = new Gift[7];
		/// <summary>
		/// Prefix for card sprite names; setGift appends the card number to it.
		/// </summary>
		string m_sCardName = "z";

		/// <summary>
		/// Next mission index for automatic reveals. It starts at 3 because PokeBox.onButtonClick
		/// takes at most three entries, indices 0 to 2, for the player's taps.
		/// </summary>
		int m_nShowNumTime = 3;
		#endregion

		#region StaticVariable
		private static GiftBox m_Instance = null;
		#endregion

		#region PublicMethod
		/// <summary>
		/// Finds the scene's GiftBox on first use and caches it. It returns null while none exists,
		/// and each later call searches again.
		/// </summary>
		public static GiftBox GetInstance
		{
			get {
				if (m_Instance == null) {
					GiftBox instance = FindObjectOfType (typeof(GiftBox)) as GiftBox;
					if (instance != null) {
						m_Instance = instance;
					}
				}
				return m_Instance;
			}
		}
		#endregion


		// Use this for initialization
		void Awake ()
		{
			// Expects children Gift/Item0..Item6, each with Money and Card, plus
			// Numbers/Item0..Item8/LightNumber. A missing child makes Find return null, and the
			// next access throws.
			Transform transMain = this.transform;
			Transform transGift = transMain.Find ("Gift");

			Transform trans = null;
			GameObject obj = null;
			GameObject card = null;

			for (int i = 0; i < m_Gift.Length; ++i) {
				trans = transGift.Find (string.Format ("Item{0}", i));
				obj = trans.Find ("Money").gameObject;
				card = trans.Find ("Card").gameObject;
				m_Gift [i] = new Gift (obj,card, atlasCard);
				// Both faces start hidden; setGift later decides which one shows.
				obj.SetActive (false);
				card.SetActive (false);
			}

			Transform transNumbers = transMain.Find ("Numbers");
			for (int i = 0; i < m_LightNumbers.Length; ++i) {
				obj = transNumbers.Find (string.Format ("Item{0}/LightNumber", i)).gameObject;
				m_LightNumbers [i] = new LightNumber (obj);
			}
		}


		void Update ()
		{
			if(m_bIsShow)
			{
				// Each branch below fires on exactly one value of this count.
				m_nShowCount++;

				// A no-win round reveals the remaining boxes; any other bingo type blinks the
				// winning line instead.
				if(Game13Main.GetInstance.m_eBingoType == Game13Main.eBingoType.eNoWin)
				{
					// The reveals index units 0 to 8. With fewer than nine units, Update returns
					// here every frame and never reaches the closing step at 120.
					if(PokeBox.GetInstance.m_PokeBoxUnits.Length <= 8)
					{
						return;
					}

					// Every second frame from 51 to 67 handles one unit, unit = (count - 51) / 2,
					// so count 57 is unit 3. Only unpoked units take the next entry: after taps on
					// units 1, 4 and 7, unit 0 shows m_nMission[3], unit 2 shows m_nMission[4] and
					// unit 3 shows m_nMission[5].
					if(m_nShowCount == 51)
					{
						if(PokeBox.GetInstance.m_PokeBoxUnits[0].m_bIsPoke == false)
						{
							// The index still advances when the list is too short, so showResult
							// is skipped rather than reading past the end.
							if(Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
							{
								int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
								// Passes false here, where PokeBox passes true for a player's tap.
								PokeBox.GetInstance.m_PokeBoxUnits[0].showResult(result, false);
							}
							m_nShowNumTime++;
						}
					}
					else if(m_nShowCount == 53)
					{
						if(PokeBox.GetInstance.m_PokeBoxUnits[1].m_bIsPoke == false)
						{
							if(Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
							{
								int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
								PokeBox.GetInstance.m_PokeBoxUnits[1].showResult(result, false);
							}
							m_nShowNumTime++;
						}
					}
					else if(m_nShowCount == 55)
					{
						if(PokeBox.GetInstance.m_PokeBoxUnits[2].m_bIsPoke == false)
						{
							if(Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
							{
								int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
								PokeBox.GetInstance.m_PokeBoxUnits[2].showResult(result, false);
							}
							m_nShowNumTime++;
						}
					}
					else if(m_nShowCount == 57)
					{
						if(PokeBox.GetInstance.m_PokeBoxUnits[3].m_bIsPoke == false)
						{
							if(Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
							{
								int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
								PokeBox.GetInstance.m_PokeBoxUnits[3].showResult(result, false);
							}
							m_nShowNumTime++;
						}
					}
					else if(m_nShowCount == 59)
					{
						if(PokeBox.GetInstance.m_PokeBoxUnits[4].m_bIsPoke == false)
						{
							if(Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
							{
								int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
								PokeBox.GetInstance.m_PokeBoxUnits[4].showResult(result, false);
							}
							m_nShowNumTime++;
						}
					}
					else if(m_nShowCount == 61)
					{
						if(PokeBox.GetInstance.m_PokeBoxUnits[5].m_bIsPoke == false)
						{
							if(Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
							{
								int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
								PokeBox.GetInstance.m_PokeBoxUnits[5].showResult(result, false);
							}
							m_nShowNumTime++;
						}
					}
					else if(m_nShowCount == 63)
					{
						if(PokeBox.GetInstance.m_PokeBoxUnits[6].m_bIsPoke == false)
						{
							if(Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
							{
								int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
								PokeBox.GetInstance.m_PokeBoxUnits[6].showResult(result, false);
							}
							m_nShowNumTime++;
						}
					}
					else if(m_nShowCount == 65)
					{
						if(PokeBox.GetInstance.m_PokeBoxUnits[7].m_bIsPoke == false)
						{
							if(Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
							{
								int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
								PokeBox.GetInstance.m_PokeBoxUnits[7].showResult(result, false);
							}
							m_nShowNumTime++;
						}
					}
					else if(m_nShowCount == 67)
					{
						if(PokeBox.GetInstance.m_PokeBoxUnits[8].m_bIsPoke == false)
						{
							if(Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
							{
								int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
								PokeBox.GetInstance.m_PokeBoxUnits[8].showResult(result, false);
							}
							m_nShowNumTime++;
						}
					}
					else if(m_nShowCount == 120)
					{
						// Ends the no-win sequence 53 frames after the last reveal. Resetting the
						// count lets the next play start again from 1.
						m_bIsShow = false;
						m_nShowCount = 0;
						Game13Main.GetInstance.goNextRun();
					}
				}
				else
				{
					// At 30 the line numbers are raised and everything is hidden. Then every 8
					// frames they switch on (38, 54, 70, 86, 102) or off (46, 62, 78, 94), so the
					// line shows five times and ends lit.
					if(m_nShowCount == 30)
					{
						// Raising the three numbers before the blinking starts makes them flash at
						// the raised position.
						setWinNumberPos();
						checkLineOff();
					}
					else if(m_nShowCount == 38)
					{
						checkLineOn();
					}
					else if(m_nShowCount == 46)
					{
						checkLineOff();
					}
					else if(m_nShowCount == 54)
					{
						checkLineOn();
					}
					else if(m_nShowCount == 62)
					{
						checkLineOff();
					}
					else if(m_nShowCount == 70)
					{
						checkLineOn();
					}
					else if(m_nShowCount == 78)
					{
						checkLineOff();
					}
					else if(m_nShowCount == 86)
					{
						checkLineOn();
					}
					else if(m_nShowCount == 94)
					{
						checkLineOff();
					}
					else if(m_nShowCount == 102)
					{
						checkLineOn();
					}
					else if(m_nShowCount == 150)
					{
						// Holds the final lit state for 48 frames before ending the round.
						m_bIsShow = false;
						m_nShowCount = 0;
						Game13Main.GetInstance.goNextRun();
					}
				}
			}
		}

		#region PublicMethod
		/// <summary>
		/// Reads m_nGiftType for all seven slots. Values above 100 are cards, so 103 gives sprite
		/// "z3". Values of 100 and below multiply the total bet, so a bet of 50 and a value of 4
		/// show "200". m_bIsCard records the choice so the blink methods toggle the right face.
		/// </summary>
		public void setGift()
		{
			for (int i = 0; i < m_Gift.Length; ++i) {
				int b = Game13Main.GetInstance.m_nGiftType [i];

				if (b > 100) {
					m_Gift [i].m_bIsCard = true;

					m_Gift [i].m_goMoney.SetActive (false);
					m_Gift [i].m_goCard.SetActive (true);
					m_Gift [i].m_sprCard.spriteName = m_sCardName + (b - 100);
				} else {
					m_Gift [i].m_bIsCard = false;

					m_Gift [i].m_goCard.SetActive (false);
					m_Gift [i].m_goMoney.SetActive (true);
					m_Gift [i].m_txtMoney.text = (Game13Main.GetInstance.m_nTotalBet * b).ToString ();
				}
			}
		}
		/// <summary>
		/// Only raises the flag; the sequence runs from the next Update, and a call mid-sequence
		/// does not restart the count.
		/// </summary>
		public void play()
		{
			m_bIsShow = true;
		}
		public void setWinNumberPos()
		{
			switch (Game13Main.GetInstance.m_nLine) {
			case 0:
				m_LightNumbers [6].setPos ();
				m_LightNumbers [7].setPos ();
				m_LightNumbers [8].setPos ();
				break;
			case 1:
				m_LightNumbers [3].setPos ();
				m_LightNumbers [4].setPos ();
				m_LightNumbers [5].setPos ();
				break;
			case 2:
				m_LightNumbers [0].setPos ();
				m_LightNumbers [1].setPos ();
				m_LightNumbers [2].setPos ();
				break;
			case 4:
				m_LightNumbers [0].setPos ();
				m_LightNumbers [3].setPos ();
				m_LightNumbers [6].setPos ();
				break;
			case 5:
				m_LightNumbers [1].setPos ();
				m_LightNumbers [4].setPos ();
				m_LightNumbers [7].setPos ();
				break;
			case 6:
				m_LightNumbers [2].setPos ();
				m_LightNumbers [5].setPos ();
				m_LightNumbers [8].setPos ();
				break;
			case 3:
				m_LightNumbers [0].setPos ();
				m_LightNumbers [4].setPos ();
				m_LightNumbers [8].setPos ();
				break;
			}
		}
		/// <summary>
		/// Shows the face that setGift chose for slot m_nLine, plus that line's three numbers,
		/// using the same mapping as setWinNumberPos; unmatched values do nothing.
		/// </summary>
		public void checkLineOn()
		{
			switch (Game13Main.GetInstance.m_nLine) {
			case 0: 
				if (m_Gift [0].m_bIsCard)
				{
					m_Gift [0].m_goCard.SetActive (true);
				}
				else 
				{
					m_Gift [0].m_goMoney.SetActive (true);
				}
				m_LightNumbers [6].m_go.SetActive (true);
				m_LightNumbers [7].m_go.SetActive (true);
				m_LightNumbers [8].m_go.SetActive (true);
				break;
			case 1: 
				if (m_Gift [1].m_bIsCard)
				{
					m_Gift [1].m_goCard.SetActive (true);
				}
				else 
				{
					m_Gift [1].m_goMoney.SetActive (true);
				}
				m_LightNumbers [3].m_go.SetActive (true);
				m_LightNumbers [4].m_go.SetActive (true);
				m_LightNumbers [5].m_go.SetActive (true);
				break;
			case 2: 
				if (m_Gift [2].m_bIsCard)
				{
					m_Gift [2].m_goCard.SetActive (true);
				}
				else 
				{
					m_Gift [2].m_goMoney.SetActive (true);
				}
				m_LightNumbers [0].m_go.SetActive (true);
				m_LightNumbers [1].m_go.SetActive (true);
				m_LightNumbers [2].m_go.SetActive (true);
				break;
			case 4: 
				if (m_Gift [4].m_bIsCard)
				{
					m_Gift [4].m_goCard.SetActive (true);
				}
				else 
				{
					m_Gift [4].m_goMoney.SetActive (true);
				}
				m_LightNumbers [0].m_go.SetActive (true);
				m_LightNumbers [3].m_go.SetActive (true);
				m_LightNumbers [6].m_go.SetActive (true);
				break;
			case 5: 
				if (m_Gift [5].m_bIsCard)
				{
					m_Gift [5].m_goCard.SetActive (true);
				}
				else 
				{
					m_Gift [5].m_goMoney.SetActive (true);
				}
				m_LightNumbers [1].m_go.SetActive (true);
				m_LightNumbers [4].m_go.SetActive (true);
				m_LightNumbers [7].m_go.SetActive (true);
				break;
			case 6:
				if (m_Gift [6].m_bIsCard)
				{
					m_Gift [6].m_goCard.SetActive (true);
				}
				else 
				{
					m_Gift [6].m_goMoney.SetActive (true);
				}
				m_LightNumbers [2].m_go.SetActive (true);
				m_LightNumbers [5].m_go.SetActive (true);
				m_LightNumbers [8].m_go.SetActive (true);
				break;
			case 3: 
				if (m_Gift [3].m_bIsCard)
				{
					m_Gift [3].m_goCard.SetActive (true);
				}
				else 
				{
					m_Gift [3].m_goMoney.SetActive (true);
				}
				m_LightNumbers [0].m_go.SetActive (true);
				m_LightNumbers [4].m_go.SetActive (true);
				m_LightNumbers [8].m_go.SetActive (true);
				break;
			}
		}
		/// <summary>
		/// Hides the same slot face and line numbers that checkLineOn shows, leaving all other
		/// slots and numbers untouched.
		/// </summary>
		public void checkLineOff()
		{
			switch (Game13Main.GetInstance.m_nLine) {
			case 0: 
				if (m_Gift [0].m_bIsCard)
				{
					m_Gift [0].m_goCard.SetActive (false);
				}
				else 
				{
					m_Gift [0].m_goMoney.SetActive (false);
				}
				m_LightNumbers [6].m_go.SetActive (false);
				m_LightNumbers [7].m_go.SetActive (false);
				m_LightNumbers [8].m_go.SetActive (false);
				break;
			case 1: 
				if (m_Gift [1].m_bIsCard)
				{
					m_Gift [1].m_goCard.SetActive (false);
				}
				else 
				{
					m_Gift [1].m_goMoney.SetActive (false);
				}
				m_LightNumbers [3].m_go.SetActive (false);
				m_LightNumbers [4].m_go.SetActive (false);
				m_LightNumbers [5].m_go.SetActive (false);
				break;
			case 2: 
				if (m_Gift [2].m_bIsCard)
				{
					m_Gift [2].m_goCard.SetActive (false);
				}
				else 
				{
					m_Gift [2].m_goMoney.SetActive (false);
				}
				m_LightNumbers [0].m_go.SetActive (false);
				m_LightNumbers [1].m_go.SetActive (false);
				m_LightNumbers [2].m_go.SetActive (false);
				break;
			case 4: 
				if (m_Gift [4].m_bIsCard)
				{
					m_Gift [4].m_goCard.SetActive (false);
				}
				else 
				{
					m_Gift [4].m_goMoney.SetActive (false);
				}
				m_LightNumbers [0].m_go.SetActive (false);
				m_LightNumbers [3].m_go.SetActive (false);
				m_LightNumbers [6].m_go.SetActive (false);
				break;
			case 5: 
				if (m_Gift [5].m_bIsCard)
				{
					m_Gift [5].m_goCard.SetActive (false);
				}
				else 
				{
					m_Gift [5].m_goMoney.SetActive (false);
				}
				m_LightNumbers [1].m_go.SetActive (false);
				m_LightNumbers [4].m_go.SetActive (false);
				m_LightNumbers [7].m_go.SetActive (false);
				break;
			case 6:
				if (m_Gift [6].m_bIsCard)
				{
					m_Gift [6].m_goCard.SetActive (false);
				}
				else 
				{
					m_Gift [6].m_goMoney.SetActive (false);
				}
				m_LightNumbers [2].m_go.SetActive (false);
				m_LightNumbers [5].m_go.SetActive (false);
				m_LightNumbers [8].m_go.SetActive (false);
				break;
			case 3: 
				if (m_Gift [3].m_bIsCard)
				{
					m_Gift [3].m_goCard.SetActive (false);
				}
				else 
				{
					m_Gift [3].m_goMoney.SetActive (false);
				}
				m_LightNumbers [0].m_go.SetActive (false);
				m_LightNumbers [4].m_go.SetActive (false);
				m_LightNumbers [8].m_go.SetActive (false);
				break;
			}
		}
		/// <summary>
		/// num is 1-based, so 1 lights index 0 and 9 lights index 8, while 0 or 10 throws. The
		/// sound is started before the index is used.
		/// </summary>
		public void lightenNumber (int num)
		{
			SoundPlayer.PlaySound(Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.LIGHT), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);

			m_LightNumbers [num - 1].m_go.SetActive (true);
		}
		/// <summary>
		/// Restores what play and the reveals consume: m_nShowNumTime goes back to 3, every prize
		/// face is hidden, and every number is lowered and hidden.
		/// </summary>
		public void reset()
		{
			m_bIsShow = false;
			m_nShowCount = 0;
			m_nShowNumTime = 3;

			for(int i = 0; i < m_Gift.Length; ++i) {
				m_Gift [i].m_goCard.SetActive (false);
				m_Gift [i].m_goMoney.SetActive (false);
			}

			for(int i = 0; i < m_LightNumbers.Length; ++i) {
				m_LightNumbers [i].reset ();
			}
		}

		void OnDestroy ()
		{
			// Clears the cached instance so GetInstance searches again instead of returning a
			// destroyed object.
			m_Instance = null;
		}
		#endregion

		#region InnerClass
		/// <summary>
		/// One prize slot holding a money label and a card sprite; setGift shows one of them and
		/// records which in m_bIsCard.
		/// </summary>
		public class Gift
		{
			public GameObject m_goMoney;
			public GameObject m_goCard;

			public UILabel m_txtMoney;
			public UISprite m_sprCard;
			public bool m_bIsCard;

			/// <summary>
			/// Assumes Money carries a UILabel and Card a UISprite; the card sprite takes the
			/// shared atlas here.
			/// </summary>
			public Gift(GameObject money, GameObject card, UIAtlas cardAtlas)
			{
				m_goMoney = money;
				m_goCard = card;
				m_txtMoney = m_goMoney.GetComponent<UILabel> ();	
				m_sprCard = m_goCard.GetComponent<UISprite> ();
				m_sprCard.atlas = cardAtlas;
			}
		}

		public class LightNumber
		{
			public GameObject m_go;
			public Transform m_Trans;
			public Vector3 m_Pos = new Vector3(0f, 0f, 0f);

			/// <summary>
			/// Starts hidden; only lightenNumber and checkLineOn show it.
			/// </summary>
			public LightNumber(GameObject obj)
			{
				m_go = obj;
				m_Trans = m_go.transform;
				m_go.SetActive (false);
			}

			/// <summary>
			/// Assigns the whole m_Pos, so x and z become 0 too, placing the number at (0, 1, 0)
			/// relative to its parent.
			/// </summary>
			public void setPos()
			{
				m_Pos.y = 1f;
				m_Trans.localPosition = m_Pos;
			}
			public void reset()
			{
				// Returns to local (0, 0, 0) and hides.
				m_Pos.y = 0f;
				m_Trans.localPosition = m_Pos;
				m_go.SetActive (false);
			}
		}
		#endregion
	}
}
