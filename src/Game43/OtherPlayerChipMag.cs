/*
 * Queues other players' bets and plays them as flying chip animations at random intervals, reusing
 * pooled animation objects. addData appends a bet. After play, Update counts frames, and when the
 * count reaches a random target it shows the oldest entry and removes it. show picks one jittered
 * start point and launches one OtherPlayerChipAnim for each bet area with a positive amount,
 * taking objects from m_pool or creating new ones. Objects come back through recovery when their
 * name fade ends or they are stopped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game43{
	public class OtherPlayerChipMag : MonoBehaviour {
		/// <summary>
		/// Idle animation objects waiting to be reused.
		/// </summary>
		Queue<GameObject> m_pool = new Queue<GameObject>();
		/// <summary>
		/// Every animation object ever created, so stop and reset can reach all of them.
		/// </summary>
		List<OtherPlayerChipAnim> m_listOtherPlayerAnim = new List<OtherPlayerChipAnim>();
		/// <summary>
		/// Animations currently running; the depth for a new one is worked out from this list.
		/// </summary>
		List<OtherPlayerChipAnim> m_listCurrentOtherPlayerAnim = new List<OtherPlayerChipAnim>();

		public Transform[] initPos;
		public Transform[] targetPos;

		public GameObject m_prefabOtherPlayerChip;

		public List<playerBetData> listPlayerBetData = new List<playerBetData> ();
		//ランダムで其他玩家がベット
		int ranTick = 1;
		int tick = 0;
		/// <summary>
		/// Depth given to the first animation when none are running.
		/// </summary>
		int playerNameBasicDepth = 60;
		bool bPlay = false;
		int basicTick = 10;
		int  minRanTick = 0;
		int maxRanTick = 20;

		float smoothTime = 0.15f;
		int chipDelay = 40;
		int playerNameDelay = 40;
		float chipFadeAlpha = 0.1f;
		float playerNameFadeAlpha = 0.1f;

		public void init(){
			
		}

		public void addData(string playerName, int[] betMoney,OtherPlayerChipAnim.onFinished chipFadeFinished,OtherPlayerChipAnim.onFinished nameFadeFinished){
			playerBetData  data = new playerBetData (playerName, betMoney,chipFadeFinished, nameFadeFinished);
			listPlayerBetData.Add (data);
		}

		void Update () {
			if (bPlay == false)
				return;
			if (listPlayerBetData.Count <= 0)
				return;

			tick++;
			if (tick == ranTick) {
				tick = 0;
				// The integer Random.Range excludes its upper bound, so the wait is basicTick plus
				// 0 to maxRanTick-1 frames; with the defaults that is 10 to 29.
				ranTick = basicTick+Random.Range (minRanTick, maxRanTick);
				show (listPlayerBetData [0]);
				listPlayerBetData.RemoveAt (0);
			}
		}

		public void show(playerBetData data){
			string playerName = data.playerName;
			int[] betMoney = data.betMoney;
			//ランダムで初期位置制定 
			Vector2 init =getInitPos();
					
			// betMoney must hold at least five entries, or indexing throws
			// IndexOutOfRangeException. Index i serves both as the bet area and as the targetPos
			// slot.
			for (int i = 0; i < 5; i++) {
				if (betMoney [i] > 0) {
					Vector2 target = getTargetPos(i);
					showAndFly (i, playerName, betMoney [i], init, target, data.chipFadeFinished, data.nameFadeFinished);
				}
			}
		}

		public void play(){
			bPlay = true;
			tick = 0;
			// The first bet appears after 10 frames.
			ranTick = 10;
		}

		/// <summary>
		/// Does nothing unless playing. Unlike reset, it leaves the sprites visible while returning
		/// every animation to the pool.
		/// </summary>
		public void stop(){
			if (bPlay == true) {
				bPlay = false;
				tick = 0;
				listPlayerBetData.Clear ();
				for (int i = 0; i < m_listOtherPlayerAnim.Count; i++) {
					m_listOtherPlayerAnim [i].stop ();
				}
			} else {
			}
		}

		public void reset(){
			bPlay = false;
			tick = 0;
			listPlayerBetData.Clear ();
			for (int i = 0; i < m_listOtherPlayerAnim.Count; i++) {
				m_listOtherPlayerAnim [i].reset ();
			}
		}

		/// <summary>
		/// Shows the and fly.
		/// </summary>
		/// <param name="betAreaIndex">Bet area index.</param>
		/// <param name="playerName">Player name.</param>
		/// <param name="betMoney">Bet money.</param>
		/// <param name="init">Init.</param>
		/// <param name="target">Target.</param>
		/// <param name="chipFadeFinished">Chip fade finished.</param>
		/// <param name="nameFadeFinished">Name fade finished.</param>
		public void showAndFly(int betAreaIndex, string playerName, int betMoney,Vector2 init, Vector2 target,OtherPlayerChipAnim.onFinished chipFadeFinished, OtherPlayerChipAnim.onFinished nameFadeFinished){
			GameObject oj =null;
			OtherPlayerChipAnim chipAnim = null;
			// A pooled object already has its parent, scale and init from when it was created, and
			// is already in m_listOtherPlayerAnim.
			if (m_pool.Count > 0) {
				oj = m_pool.Dequeue ();
				chipAnim = oj.GetComponent<OtherPlayerChipAnim>();
			} else {
				oj = Instantiate (m_prefabOtherPlayerChip);
				oj.transform.parent = transform;
				oj.transform.localScale = new Vector3 (1, 1, 1);
				chipAnim = oj.GetComponent<OtherPlayerChipAnim> ();
				chipAnim.init (this);
				m_listOtherPlayerAnim.Add (chipAnim);
			}

			// The depth is taken before this object joins the running list, so it lands two above
			// the highest running depth.
			int depth = getDepth ();
			chipAnim.setDepth (depth);
			m_listCurrentOtherPlayerAnim.Add (chipAnim);


			chipAnim.setAnimValue (smoothTime, chipDelay, playerNameDelay, chipFadeAlpha, playerNameFadeAlpha);
			chipAnim.show (betAreaIndex, playerName, betMoney,init,target, chipFadeFinished, nameFadeFinished);
		}

		public void recovery(GameObject go){
			// The Contains check stops an object returned twice from being queued twice and later
			// given to two bets at once. This can happen when stop reaches an object that had
			// already finished.
			if(!m_pool.Contains(go))
				m_pool.Enqueue (go);

			OtherPlayerChipAnim chipAnim = go.GetComponent<OtherPlayerChipAnim> ();
			if (chipAnim != null) {
				if (m_listCurrentOtherPlayerAnim.Contains (chipAnim)) {
					bool result =  m_listCurrentOtherPlayerAnim.Remove (chipAnim);
				}
			}
		}


		Vector2 getInitPos(){
			Vector2 pos;
			float x,y;
			int index = 0;
			// The integer Random.Range excludes the upper bound, so index stays inside initPos.
			index = Random.Range (0, initPos.Length);
			x = initPos [index].transform.position.x;
			y = initPos [index].transform.position.y;

			// Adds up to ±0.1 world units of jitter so repeated bets do not start from exactly the
			// same point.
			x += Random.Range (-0.1f, 0.1f);
			y += Random.Range (-0.1f, 0.1f);
			pos = new Vector2 (x, y);
			return pos;
		}

		/// <summary>
		/// The random offset depends on the area. Areas 0 and 1 shift right and down, area 2 mostly
		/// sideways, and areas 3 and 4 right and slightly up or down. Any other index gets no
		/// offset.
		/// </summary>
		Vector2 getTargetPos(int targetIndex){
			Vector2 pos;
			float x,y;
			x = targetPos [targetIndex].transform.position.x;
			y = targetPos [targetIndex].transform.position.y;

			if (targetIndex == 0 || targetIndex == 1) {
				x += Random.Range (0.0f, 0.25f);
				y += Random.Range (-0.2f, 0.0f);
			} else if (targetIndex == 2) {
				x += Random.Range (-0.18f, 0.2f);
				y += Random.Range (-0.02f, 0.0f);
			}else if(targetIndex == 3 || targetIndex == 4){
				x += Random.Range(0,0.2f);
				y += Random.Range (-0.01f, 0.05f);
			}
			pos = new Vector2 (x, y);
			return pos; 
		}

		/// <summary>
		/// With one running object at depth 60, the next one gets 62, and its label then uses 62
		/// and 63.
		/// </summary>
		int getDepth(){
			int depth = 0;
			//最初の筹码は一番後ろしてる
			if(m_listCurrentOtherPlayerAnim.Count == 0){
				depth = playerNameBasicDepth;
			}else{
				depth = getMaxDepth () + 2;
			}
			return depth;
		}

		/// <summary>
		/// The search starts from playerNameBasicDepth, so the result is never below 60.
		/// </summary>
		int getMaxDepth(){
			int depth = playerNameBasicDepth;
			int i = 0;
			int currentDepth = 0;
				if (m_listCurrentOtherPlayerAnim.Count == 0) {
					depth = playerNameBasicDepth;
				}else {		
					for (i = 0; i < m_listCurrentOtherPlayerAnim.Count; i++) {
						currentDepth = m_listCurrentOtherPlayerAnim [i].getDepth ();
						if(currentDepth>depth){
							depth = currentDepth;
						}
					}
				}
			return depth;
		}

		public void setBasicTick(int basicTick){
			tick = 0;
			this.basicTick = basicTick;
		}

		/// <summary>
		/// Sets the ran tick.THE SMALLER THE FASTER
		/// </summary>
		/// <param name="ranTick">Ran tick.</param>
		public void setRanTick(int ranTick){
			// The value is clamped to 0–100 and only affects the wait chosen after the next bet is
			// shown.
			tick = 0;
			if (ranTick < 0)
				maxRanTick = 0;
			else if (ranTick > 100)
				maxRanTick = 100;
			else
				maxRanTick = ranTick;
		}

		public void  setAnimSpeed(float speed){
			this.smoothTime = speed;
		}

		public void setChipDelay(int delay){
			chipDelay = delay;
		}

		public void setPlayerNameDelay(int delay){
			playerNameDelay = delay;
		}

		public void setChipFadeAlpha(float value){
			chipFadeAlpha = value;
		}

		public void setPlayerNameFadeAlpha(float value){
			playerNameFadeAlpha = value;
		}

		/// <summary>
		/// One queued bet. betMoney holds one amount per bet area, read at indexes 0 to 4 by show.
		/// </summary>
		public class playerBetData{
			public string playerName;
			public int[] betMoney;
			public OtherPlayerChipAnim.onFinished chipFadeFinished;
			public OtherPlayerChipAnim.onFinished nameFadeFinished;
			public playerBetData(string playerName, int[] betMoney,OtherPlayerChipAnim.onFinished chipFadeFinished, OtherPlayerChipAnim.onFinished nameFadeFinished){
				this.playerName = playerName;
				this.betMoney = betMoney;
				this.chipFadeFinished = chipFadeFinished;
				this.nameFadeFinished = nameFadeFinished;
			}
		}
	}
}
