/*
 * Tracks and animates three lives. BGInitLifeMgr fills them all, and LostOneLife plays the break
 * animation on the highest remaining slot and lowers the count. The SpriteAnim end handlers wired
 * in Start then report NextRound, or NoLife_GameOver when slot 0 breaks. AddOneLife refills the
 * next empty slot, and Update runs a 10-frame grow-and-fade before raising the count and reporting
 * Add_OneLife.
 */
using UnityEngine;

namespace Peldetix
{
	public class LifeMgr : MonoBehaviour 
	{
		//-------------------------------------------
		#region 開放欄位
		public delegate void m_delegate(string _state);
		/// <summary>
		/// Receives Add_OneLife, NextRound and NoLife_GameOver.
		/// </summary>
		public m_delegate m_LifeMgrEnd = null;

		public SpriteAnim[] m_Lifes;
		public UISprite[] m_AddEffectLifes;
		public GameObject[] m_EffeceCircle;
		#endregion


		//-------------------------------------------
		#region 內部欄位
		/// <summary> 增加一滴血動畫</summary>
		bool m_AddLifeAnim = false;
		bool m_WaitCircleEffect = false;
		/// <summary>當前血量</summary>
		int m_NowLifeCount = 0;
		
		int index_i;
		int m_Tick;
		int m_Tick_Circle;
		Vector3 setScale = new Vector3(0f, 0f, 1f);
		#endregion
		//-------------------------------------------
		#region 外部欄位
		/// <summary> 取得當前血量</summary>
		public int GetLifeCount
		{
			get{ return m_NowLifeCount; }
		}
		#endregion







		//-------------------------------------------
		#region Function
		void Start()
		{
			//各個血球動畫結束時處理
			m_Lifes[0].m_SpriteAnimEnd = OnGameOver;
			// Breaking slot 0 means the last life is gone; slots 1 and 2 only advance the round.
			m_Lifes[1].m_SpriteAnimEnd = OnLifeBroke;
			m_Lifes[2].m_SpriteAnimEnd = OnLifeBroke;
		}
		
		void Update()
		{
			if(m_AddLifeAnim)
			{
				m_Tick ++;
				setScale.x += 0.1f;
				setScale.y += 0.1f;
				// m_NowLifeCount still points at the slot being added, since it is raised only
				// when the animation ends.
				m_AddEffectLifes[m_NowLifeCount].transform.localScale = setScale;
				
				// Over the 10 frames the scale grows from 0.8 to 1.8 and alpha falls from 1 to 0.
				m_AddEffectLifes[m_NowLifeCount].alpha -= 0.1f;
				
				if(m_Tick == 10)	//10幀結束
				{
					m_AddLifeAnim = false;
					m_Tick = 0;
					m_AddEffectLifes[m_NowLifeCount].alpha = 0f;
					
					m_EffeceCircle[m_NowLifeCount].SetActive(false);
					
					m_NowLifeCount ++;
					if(m_LifeMgrEnd != null)
					{
						m_LifeMgrEnd("Add_OneLife");
					}
				}
			}
			
			//圈圈效果
			if(m_WaitCircleEffect)
			{
				// This flag only counts 15 frames; the add animation hides the circle object
				// itself at frame 10.
				m_Tick_Circle ++;
				if(m_Tick_Circle == 15)
				{
					m_Tick_Circle = 0;
					m_WaitCircleEffect = false;
				}
			}
		}
		

		/// <summary>BG初始化生命值</summary>
		public void BGInitLifeMgr()
		{
			//變數預設
			m_AddLifeAnim = false;
			// Full lives, so the next LostOneLife breaks index 2.
			m_NowLifeCount = 3;
			
			//各個血球開啟
			for(index_i=0; index_i<m_Lifes.Length; index_i++)
			{
				m_Lifes[index_i].m_Sprite.spriteName = "bg_04";
				m_Lifes[index_i].Alpha = 1f;
			}
		}

		/// <summary>失去一個生命值</summary>
		public void LostOneLife()
		{
			GameMain.GetInstance.m_SoundMgr.PlaySound(36);

			//傳入 爆炸?, 是否重複?, 慢速播放?, 起始影格數
			m_Lifes[m_NowLifeCount-1].StartAnim(false, true, true, 0);
			// Counts 3, 2 and 1 break slots 2, 1 and 0, so the third loss leads to game over.
			m_NowLifeCount --;
		}
		
		/// <summary>增加一個生命值</summary>
		public void AddOneLife()
		{
			GameMain.GetInstance.m_SoundMgr.PlaySound(35);
			
			// The current count is the target slot: with 2 lives, index 2 is refilled.
			m_EffeceCircle[m_NowLifeCount].SetActive(true);
			m_WaitCircleEffect = true;
			
			setScale.x = 0.8f;
			setScale.y = 0.8f;
			m_AddEffectLifes[m_NowLifeCount].transform.localScale = setScale;
			
			m_AddEffectLifes[m_NowLifeCount].alpha = 1f;
			m_Lifes[m_NowLifeCount].m_Sprite.spriteName = "bg_04";
			m_Lifes[m_NowLifeCount].Alpha = 1f;
			
			m_Tick = 0;
			m_AddLifeAnim = true;
		}

		/// <summary>重設生命(預設 播放idl動畫 關閉警戒動畫)</summary>
		public void ResetLifeMgr()
		{
			for(index_i=0; index_i<m_Lifes.Length; index_i++)
			{
				// Stops animations and zeroes alpha but leaves m_NowLifeCount alone; BGInitLifeMgr
				// sets it again.
				m_Lifes[index_i].StopAnim();
				m_Lifes[index_i].Alpha = 0f;
				m_AddEffectLifes[index_i].alpha = 0f;
				m_EffeceCircle[index_i].SetActive(false);
			}
		}
		#endregion
		

		#region Region
		/// <summary>生命第一點(文字)爆破時</summary>
		void OnGameOver()
		{
			if(m_LifeMgrEnd != null)
			{
				m_LifeMgrEnd("NoLife_GameOver");
			}
		}
		
		/// <summary>生命其他點爆破時</summary>
		void OnLifeBroke()
		{
			//通知UIMain下一段
			if(m_LifeMgrEnd != null)
			{
				m_LifeMgrEnd("NextRound");
			}
		}
		#endregion
	}
}
