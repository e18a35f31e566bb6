/*
 * Shared state for the MaryGame component, which is split across partial declarations. It holds
 * scene references to animators, the run slot, the message panel and icon arrays sized 14, one
 * entry per board cell on the ring that the stepping code wraps over. It also holds private flags
 * and positions that the RunMary coroutine reads and that the animation-event methods clear.
 */
using UnityEngine;

namespace Game39{
	public partial class MaryGame : MonoBehaviour {

		private MaryGameMode currentMaryGameMode;
		private IconEventMode currentIconEventMode;
	
		public Game39BonusGame game39BonusGame;
		
		public RunMaryGameSlot maryGameSlot;

		private ObjAlphaManager numSlotAlphaAni;		
		public MaryGameMsg msg;
		
		public BonusIconAni[] bonusIconAni = new BonusIconAni[14];	
		public Animation[] iconAni = new Animation[14];
		
		/// <summary>
		/// These are the per-cell values pushed to each icon through SetRate, and a landing uses
		/// them as a free-spin count or a score multiplier. nextRoundIconNum only stages the
		/// reloaded values, and SetMaryGameData zeroes it after copying.
		/// </summary>
		public long[] roundIconNum = new long[14];		
		public long[] nextRoundIconNum = new long[14];
		
		private int step = 0; //小蘑菇每格的移動步數
		
		private int maryResult = 0;
		private int addFS = 0;
		private int addEnergy = 0;
		private bool isGenius = false;
		private int princessStopIndex = 0;
		
		public Animator peterBloodAni;
		public UISprite energySprite; //血量
		
		//2016/12/22 ---------------------------------------
		private int peterCurrentPos = 0; //小蘑菇目前位置
	
		public Animator peterPathAni;
		public Animator peterAni;

		/// <summary>
		/// Each flag is set just before an animator trigger, and RunMary then polls it until the
		/// matching animation-event method clears it.
		/// </summary>
		private bool isPeterIn = false;
		private bool isPeterOut = false;
		
		public GameObject peterTrail;
		
		//1221---------------------------------------
		private int geniusCurrentPos = 0; //神燈位置
		
		public Animator geniusPathAni;
		public Animator geniusAni;
		
		private bool isGeniusIn = false;
		private bool isGeniusOut = false;
		private bool isGeniusEnd = false;
		
		private bool isCheckPath = false;
		public Animator geniusPointArriveAni;
	
		public GameObject geniusTrail;
	
		//1226---------------------------------------
		private bool isPrincess = false;
		public Animation princessAni;
		public Animation hookAni;
		
		public GameOverAni gameOverAni;
	}
}
