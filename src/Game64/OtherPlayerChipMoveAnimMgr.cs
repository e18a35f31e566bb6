/*
 * Animates other players' bets. addData queues entries, and after play, Update releases the oldest
 * one after a random number of frames. Each entry launches one flying chip per bet area with a
 * positive amount. Chip objects come from a queue-backed pool that recovery refills. Every object
 * ever created stays in m_listOtherPlayerAnim, so stop and reset reach pooled and active chips
 * alike. Active chips are tracked separately so each new one can be placed above them in depth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game64
{
	public class OtherPlayerChipMoveAnimMgr : MonoBehaviour 
	{
		public Transform[] initPos;
		public Transform[] targetPos;
		public GameObject m_prefabOtherPlayerChip;

		public class playerBetData
		{
			public string playerName;
			public int[] betMoney;
			public ChipMoveAnimOther.onFinished chipFadeFinished;
			public ChipMoveAnimOther.onFinished nameFadeFinished;

			public playerBetData(string playerName, int[] betMoney, ChipMoveAnimOther.onFinished chipFadeFinished, ChipMoveAnimOther.onFinished nameFadeFinished)
			{
				this.playerName = playerName;
				this.betMoney = betMoney;
				this.chipFadeFinished = chipFadeFinished;
				this.nameFadeFinished = nameFadeFinished;
			}
		}

		/// <summary>
		/// Pending bets in arrival order; Update consumes index 0.
		/// </summary>
		public List<playerBetData> listPlayerBetData = new List<playerBetData>();
		private Queue<GameObject> m_pool = new Queue<GameObject>();

		private List<ChipMoveAnimOther> m_listOtherPlayerAnim 		= new List<ChipMoveAnimOther>();
		private List<ChipMoveAnimOther> m_listCurrentOtherPlayerAnim 		= new List<ChipMoveAnimOther>();

		/// <summary>
		/// Frames to wait before the next entry; play sets it to 10.
		/// </summary>
		private int ranTick = 1;

		private int playerNameBasicDepth = 100;

		private Vector2 posInit = Vector2.zero;
		private Vector2 posTarget = Vector2.zero;

		private int i = 0;
		private bool bPlay = false;
		private int basicTick = 10;
		private int tick = 0;
		private int minRanTick = 0;
		private int maxRanTick = 20;

		private float smoothTime = 0.15f;
		private int chipDelay = 40;
		private int playerNameDelay = 40;

		private float chipFadeAlpha = 0.1f;
		private float playerNameFadeAlpha = 0.1f;

		public void addData(string playerName, int[] betMoney, ChipMoveAnimOther.onFinished chipFadeFinished, ChipMoveAnimOther.onFinished nameFadeFinished)
		{
			playerBetData data = new playerBetData(playerName, betMoney, chipFadeFinished, nameFadeFinished);
			listPlayerBetData.Add(data);
		}

		void Update()
		{
			if(!bPlay)
				return;
			// With nothing queued, the frame counter pauses where it is.
			if(listPlayerBetData.Count <= 0)
				return;

			tick++;
			if(tick == ranTick)
			{
				tick = 0;
				// Integer Random.Range excludes its maximum, so with the defaults the next
				// interval is 10 to 29 frames.
				ranTick = basicTick + Random.Range(minRanTick, maxRanTick);
				show(listPlayerBetData[0]);
				listPlayerBetData.RemoveAt(0);
			}
		}
		
		public void show(playerBetData data)
		{
			if(!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
			{
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.chipBet);
			}

			// 顯示並初始化位置
			string playerName = data.playerName;
			int[] betMoney = data.betMoney;
			Vector2 init = getInitPos();
			// betMoney is read at indexes 0 to 5, one per bet area and target, so it needs six
			// entries. All chips of one entry share the same start point.
			for(i = 0; i < 6; i ++)
			{
				if(betMoney[i] > 0)
				{
					Vector2 target = getTargetPos(i);
					showAndFly(i, playerName, betMoney[i], init, target, data.chipFadeFinished, data.nameFadeFinished);
				}
			}
		}

		public void play()
		{
			bPlay = true;
			tick = 0;
			ranTick = 10;
		}

		public void stop()
		{
			if(bPlay)
			{
				bPlay = false;
				tick = 0;

				listPlayerBetData.Clear();
				for(i=0; i<m_listOtherPlayerAnim.Count; i++)
				{
					m_listOtherPlayerAnim[i].stop();
				}
			}
		}

		public void reset()
		{
			bPlay = false;
			tick = 0;

			listPlayerBetData.Clear();
			for(i=0; i < m_listOtherPlayerAnim.Count; i ++)
			{
				m_listOtherPlayerAnim[i].reset();
			}
		}

		public void showAndFly(int betAreaIndex, string playerName, int betMoney, Vector2 init, Vector2 target, ChipMoveAnimOther.onFinished chipFadeFinished, ChipMoveAnimOther.onFinished nameFadeFinished)
		{
			GameObject chip = null;
			ChipMoveAnimOther ani = null;
			// Reused objects skip init and are not added to m_listOtherPlayerAnim again; new ones
			// are registered there once.
			if(m_pool.Count > 0)
			{
				chip = m_pool.Dequeue();
				ani = chip.GetComponent<ChipMoveAnimOther>();
			}
			else
			{
				chip = GameObject.Instantiate(m_prefabOtherPlayerChip) as GameObject;
				chip.transform.parent = this.transform;
				chip.transform.localScale = new Vector3(1f, 1f, 1f);
				
				ani = chip.GetComponent<ChipMoveAnimOther>();
				ani.init(this);
				
				m_listOtherPlayerAnim.Add(ani);
			}

			// Depth is worked out before this chip joins the active list, so it is compared only
			// against chips already flying.
			int depth = getDepth();
			ani.setDepth(depth);
			m_listCurrentOtherPlayerAnim.Add(ani);

			// 設定參數
			ani.setAnimValue(smoothTime, chipDelay, playerNameDelay, chipFadeAlpha, playerNameFadeAlpha);

			// 顯示
			ani.show(betAreaIndex, playerName, betMoney, init, target, chipFadeFinished, nameFadeFinished);
		}

		public void recovery(GameObject go)
		{
			// Enqueuing the same object twice would hand one chip to two bets.
			if(!m_pool.Contains(go))	// 避免重複回收
				m_pool.Enqueue(go);

			ChipMoveAnimOther ani = go.GetComponent<ChipMoveAnimOther>();
			if(ani != null)
			{
				if(m_listCurrentOtherPlayerAnim.Contains(ani))
				{
					bool bOk = m_listCurrentOtherPlayerAnim.Remove(ani);
				}
			}
		}

		/// <summary>
		/// 起始點 (隨機)
		/// </summary>
		/// <returns>The initial position.</returns>
		private Vector2 getInitPos()
		{
			Vector2 pos;
			float x, y;

			int targetIndex = 0;
			// Picks one start anchor at random and shifts it by up to 0.1 world units on each
			// axis.
			targetIndex = Random.Range(0, initPos.Length);
			x = initPos[targetIndex].position.x;
			y = initPos[targetIndex].position.y;
			x += Random.Range(-0.1f, 0.1f);
			y += Random.Range(-0.1f, 0.1f);

			posInit.x = x;
			posInit.y = y;
			pos = posInit;
			return pos;
		}

		/// <summary>
		/// 目標點
		/// </summary>
		/// <returns>The target position.</returns>
		private Vector2 getTargetPos(int targetIndex)
		{
			Vector2 pos;
			float x, y;
			
			x = targetPos[targetIndex].position.x;
			y = targetPos[targetIndex].position.y;

			// 亂數
			if(targetIndex == 0 || targetIndex == 1)
			{
				x += Random.Range(0f, 0.3f);
				y += Random.Range(-0.2f, 0f);
			}
			else if(targetIndex == 2 || targetIndex == 3 || targetIndex == 4 || targetIndex == 5)
			{
				x += Random.Range(-0.2f, 0.2f);
				y += Random.Range(-0.2f, 0f);
			}
			
			posTarget.x =x;
			posTarget.y =y;
			pos = posTarget;
			return pos;
		}

		/// <summary>
		/// 取得Depth
		/// </summary>
		/// <returns>The depth.</returns>
		private int getDepth()
		{
			int depth = 0;

			// 喇叭的initial depth
			if(m_listCurrentOtherPlayerAnim.Count == 0)
			{
				depth = playerNameBasicDepth;
			}
			else
			{
				// For example, active chips at depths 100 and 102 give the next chip 104.
				depth = getMaxDepth() + 2;	// 玩家名字包含背景的sprite的depth,設成+2 (也可以把玩家名字和背景改成1個Sprite免得手動控制DEPTH)
			}
			
			return depth;
		}

		/// <summary>
		/// 取得目前Depth的最大值
		/// </summary>
		/// <returns>The max depth.</returns>
		private int getMaxDepth()
		{
			// Because the search starts at the base depth, the result is never below
			// playerNameBasicDepth, even if active chips report lower depths.
			int maxDepth = playerNameBasicDepth;
			int depth = 0;
			
			if(m_listCurrentOtherPlayerAnim.Count == 0)
			{
				maxDepth = playerNameBasicDepth;
			}
			else
			{
				for(int i = 0; i < m_listCurrentOtherPlayerAnim.Count; i ++)
				{
					depth = m_listCurrentOtherPlayerAnim[i].getDepth();
					if(depth > maxDepth)
						maxDepth = depth;
				}
			}

			return maxDepth;
		}

		// ** 可調參數 ******************************************************

		/// <summary>
		/// 最少Tick
		/// </summary>
		public void setBasicTick(int basicTick)
		{
			// Resetting tick restarts the current wait; the new base value applies from the next
			// interval drawn in Update.
			tick = 0;
			this.basicTick = basicTick;
		}

		/// <summary>
		/// 亂數Tick (最大為)
		/// </summary>
		/// <param name="ranTick">Ran tick.</param>
		public void setRanTick(int ranTick)
		{
			tick = 0;
			// Clamps the random spread to 0..100 frames, and resetting tick restarts the current
			// wait.
			if(ranTick < 0)
				maxRanTick = 0;
			else if(ranTick > 100)
				maxRanTick = 100;
			else
				maxRanTick = ranTick;
		}

		/// <summary>
		/// 移動速度
		/// </summary>
		public void setAnimSpeed(float speed)
		{
			this.smoothTime = speed;
		}

		/// <summary>
		/// 籌碼消失延遲Tick
		/// </summary>
		public void setChipDelay(int delay)
		{
			chipDelay = delay;
		}

		/// <summary>
		/// 玩家名稱消失延遲Tick
		/// </summary>
		public void setPlayerNameDelay(int delay)
		{
			playerNameDelay = delay;
		}

		/// <summary>
		/// 籌碼淡化速率
		/// </summary>
		public void setChipFadeAlpha(float value)
		{
			chipFadeAlpha = value;
		}

		/// <summary>
		/// 玩家名稱淡化速率
		/// </summary>
		public void setPlayerNameFadeAlpha(float value)
		{
			playerNameFadeAlpha = value;
		}
	}
}
