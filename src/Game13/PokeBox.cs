/*
 * Manages nine tappable boxes. Awake binds each Item child's PokeBoxUnit and click handler, and
 * onButtonClick reveals a tapped box with the next mission entry. pokeStop counts its calls and on
 * the third closes poking. It then sends a one-byte message through Game13.SendMessage, or in test
 * mode calls recvFromServerIsBingo on Game13Main directly.
 */
using UnityEngine;


namespace Game13
{
	public class PokeBox : MonoBehaviour
	{
		#region PublicVariable
		/// <summary>
		/// Index matches the Item number in the child name; GiftBox also reads these units for its
		/// automatic reveals.
		/// </summary>
		public PokeBoxUnit[] m_PokeBoxUnits = new PokeBoxUnit[9];
		public bool m_bCanPoke = false;
		public int m_nPokeTime = 0;
		#endregion
		#region PrivateVariable
		static int MAX_POKE_TIME = 0;

		/// <summary>
		/// Taps accepted so far, which is also the index of the next mission entry.
		/// </summary>
		private int m_nPickCount = 0;

		#endregion

		#region StaticVariable
		private static PokeBox m_Instance;
		#endregion

		#region PublicMethod
		public static PokeBox GetInstance
		{
			get {
				if (m_Instance == null) {
					PokeBox instance = FindObjectOfType (typeof(PokeBox)) as PokeBox;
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
			// Sets the instance directly, so GetInstance calls made after this need no scene
			// search.
			m_Instance = this;

			Transform transMain = this.transform;
			GameObject obj = null;

			for (int i = 0; i < m_PokeBoxUnits.Length; ++i) {
				obj = transMain.Find (string.Format ("Item{0}", i)).gameObject;
				m_PokeBoxUnits [i] = obj.GetComponent<PokeBoxUnit> ();

				// Per-unit sprite names, so unit 0 gets "broken1" and "broken1_2".
				string[] strNames = new string[] {
					"broken" + (i + 1),
					"broken" + (i + 1) + "_2"
				};

				m_PokeBoxUnits [i].setBrokenFrontName (strNames);

				UIEventListener.Get (obj).onClick = onButtonClick;
			}
		}

		public void reset ()
		{
			m_bCanPoke = false;
			m_nPokeTime = 0;
			m_nPickCount = 0;

			for (int i = 0; i < m_PokeBoxUnits.Length; ++i) {
				m_PokeBoxUnits [i].reset ();
			}
		}

		public void onButtonClick (GameObject obj)
		{
			if (!m_bCanPoke)
				return;

			// Caps taps at three while reveals are pending. Picks are counted at tap time, so
			// each tap takes its own mission entry; a box already opened takes none.
			if (m_nPickCount >= 3 || obj.GetComponent<PokeBoxUnit> ().m_bIsPoke)
				return;
			// The start sound is stopped and its reference dropped on the first accepted tap.
			if(Game13Main.GetInstance.m_soundStart)
			{
				Game13Main.GetInstance.m_soundStart.Stop();
				Game13Main.GetInstance.m_soundStart = null;
			}

			int result = Game13Main.GetInstance.m_nMission [m_nPickCount++];

			// A name outside Item0 to Item8 still consumes a mission entry but reveals nothing.
			switch (obj.name) {
			case "Item0":
				m_PokeBoxUnits [0].showResult (result, true);
				break;
			case "Item1":
				m_PokeBoxUnits [1].showResult (result, true);
				break;
			case "Item2":
				m_PokeBoxUnits [2].showResult (result, true);
				break;
			case "Item3":
				m_PokeBoxUnits [3].showResult (result, true);
				break;
			case "Item4":
				m_PokeBoxUnits [4].showResult (result, true);
				break;
			case "Item5":
				m_PokeBoxUnits [5].showResult (result, true);
				break;
			case "Item6":
				m_PokeBoxUnits [6].showResult (result, true);
				break;
			case "Item7":
				m_PokeBoxUnits [7].showResult (result, true);
				break;
			case "Item8":
				m_PokeBoxUnits [8].showResult (result, true);
				break;
			}
		}

		public void pokeStop ()
		{
			m_nPokeTime++;
			// Acts only on exactly the third call; later calls only raise the count until reset.
			if (m_nPokeTime != 3)
				return;

			m_bCanPoke = false;

			// Test mode skips SendMessage and passes Game13Main's current bingo type and line
			// straight to recvFromServerIsBingo.
			if (Game13.bTestMode == false) {
				byte[] data = new byte[1];
				data[0] = 3;
				Game13.SendMessage (data);
			} else {
				Game13Main.GetInstance.recvFromServerIsBingo (Game13Main.GetInstance.m_eBingoType, Game13Main.GetInstance.m_nLine);
			}
		}

		void OnDestroy ()
		{
			m_Instance = null;
		}
	}

}
