/*
 * Drives a bonus wall animation as a frame-counted state machine: each Update call advances Timer
 * and acts on m_enuStatus, and each state resets Timer as it hands over to the next.
 * BonusCenterStart runs the intro chain from CLOSE through ROTATE, OPEN_CENTER, the three
 * OPEN_LEVEL steps, BACK_LEVEL3 and BACK_LEVEL2, which ends by calling Finish. SetLevelNumber and
 * SetOpenLevel run the short number and level steps, and SetWallEnd runs the exit chain
 * OUT_WALL_ROTATE then OUT_WALL_OPEN. Durations count Update calls, not seconds, so they scale
 * with frame rate.
 */
using UnityEngine;

namespace Game40
{
    public class BonusCenter : MonoBehaviour
	{
		// Bonus Rounde 形式
		public enum enuStatus
		{							
			NO_ACTION = 0,			// 沒動作
			CLOSE = 1,					// 關閉
			ROTATE = 2,					// 旋轉
			OPEN_CENTER = 3,		// 打開中心	
			OPEN_LEVEL1 = 4,		// 開啟Level1
			OPEN_LEVEL2 = 5,		// 開啟Level2
			OPEN_LEVEL3 = 6,		// 開啟Level3
			BACK_LEVEL3 = 7,		// Level3飛走
			BACK_LEVEL2 = 8,		// Level2後退
			SET_NUMBER = 9,		// 設定數字
			NUMBER_SHOW = 10,		// 數字顯示
			NUMBER_END   = 11,	// 數字結束
			SET_LEVEL = 12,			// 提升等級
			OUT_WALL_ROTATE = 13,	// 退場旋轉
			OUT_WALL_OPEN = 14		// 退場打開
		};

        public Delegate Finish;

		public delegate void Delegate();

		[HideInInspector]
		public enuStatus m_enuStatus;

		public GameObject[] m_Rune0;					// BonusStart轉圈圈
		public GameObject[] m_Rune1;					// BonusActive轉圈圈
		public GameObject[] m_Plate;					// 外框
		public GameObject[] m_WallCenter;
		public GameObject m_CenterJP;					// JP動畫
		public GameObject[] m_CenterMask;			// BonusStart動畫遮罩
		public GameObject[] m_WallItem;				// 牆上動畫物件
		public GameObject[] m_BonusLevel;			// 關卡
		/// <summary>
		/// Three levels of eight digit sprites each, indexed [level][digit]; Awake fills every
		/// slot, so all 24 child objects must exist.
		/// </summary>
		public UISprite[][] m_LevelNum = new UISprite[][] { new UISprite[8], new UISprite[8], new UISprite[8] };		// 關卡數字，[關][位數]
		Vector3 m_Sacle= new Vector3();
		Vector2[] m_PlatePos = new Vector2[2];
		Vector3 m_WallCenterRotate = new Vector3();				
		Vector2 m_CenterJPPos = new Vector2();
		Vector2 m_WallItemPos = new Vector2();
		float m_fOffset = 10.0f;
		/// <summary>
		/// Loop counters shared by every method, so a method that loops on i or j must not be
		/// called from inside another loop on the same counter.
		/// </summary>
		int i, j;
		/// <summary>
		/// Eight digit values, each appended to a sprite prefix such as wheel_numC_, so each must
		/// form the name of an existing sprite.
		/// </summary>
		long[] m_Num = new long[8];									// 關卡數字的對應圖案位置

		float m_fScaleSize;
		int Timer;
		bool IsCenterShock;												// 中心震動
		/// <summary>
		/// Counts shake frames; Sin and Cos take radians, so the shake direction turns one radian
		/// per frame.
		/// </summary>
		int m_iDegree;															// 震動度數
		/// <summary>
		/// Level row the number states update; SetOpenLevel and SET_LEVEL also work on the row
		/// after it.
		/// </summary>
		int m_iLevel;

		float m_fAlpha;

		void Awake()
		{
			// Transform.Find returns null for a missing path, so the gameObject access fails if
			// any Level{i}/Level{i}Num{j} child is absent.
			for (i = 0; i < 3; i++)
				for (j = 0; j < 8; j++)
					m_LevelNum[i][j] = transform.Find("Level" + i + "/Level" + i + "Num" + j).gameObject.GetComponent<UISprite>();
		}

		void Update()
		{
			// This early return also pauses a running center shake until a new state starts.
			if (m_enuStatus == enuStatus.NO_ACTION)
				return;

			if (m_enuStatus == enuStatus.CLOSE)				// 關閉
			{
				Timer++;

				// From -450, frames 1 to 17 add t*1.05^t, about 275.6 in all, leaving plate 0 near
				// -174; frame 18 snaps it to -154, frames 19 to 24 push it out to -202 and frames
				// 25 to 30 bring it back to -154 as a bounce. Plate 1 mirrors this.
				if (Timer < 18)
				{
					m_PlatePos[0].x += (Timer * Mathf.Pow(1.05f, Timer)); 
					m_PlatePos[1].x -= (Timer * Mathf.Pow(1.05f, Timer));
				}
				else if (Timer == 18)
				{
					m_PlatePos[0].x = -154; 
					m_PlatePos[1].x = 154;
				}
				else if (Timer <= 24)
				{
					m_PlatePos[0].x -= 8; 
					m_PlatePos[1].x += 8;
				}
				else if (Timer <= 30)
				{
					m_PlatePos[0].x += 8;
					m_PlatePos[1].x -= 8;
				}
				else
				{
					// Frame 31 starts ROTATE, shows the JP object and switches to the Rune1
					// backdrop.
					m_enuStatus = enuStatus.ROTATE;
					m_CenterJP.SetActive(true);
					Timer = 0;

					SetRune(false);
				}

				for (i = 0; i < m_Plate.Length; i++)
				{
					m_Plate[i].transform.localPosition = m_PlatePos[i];
				}				
			}		
			else if (m_enuStatus == enuStatus.ROTATE)			// 旋轉
			{								
				Timer++;
				// Frames 1 to 5 subtract 8*1.3^t, about 94 degrees, then frames 6 to 24 hold -90;
				// frames 25 to 30 turn about 133 further, and frame 31 snaps to -180 and restores
				// Rune0 until frame 40 hands over.
				if (Timer < 6)
				{
					m_WallCenterRotate.z -= (8 * Mathf.Pow(1.3f, Timer));
				}
				else if (Timer < 25)
				{
					m_WallCenterRotate.z = -90;
				}
				else if (Timer < 31)
				{
					if (Timer == 25)
					{
						m_CenterMask[0].SetActive(false);
						m_CenterMask[1].SetActive(false);
					}

					m_WallCenterRotate.z -= (8 * Mathf.Pow(1.3f, Timer - 24));
				}
				else if (Timer == 31)
				{
					m_WallCenterRotate.z = -180;					

					SetRune(true);
				}
				else if (Timer == 40)
				{
					Timer = 0;
					m_enuStatus = enuStatus.OPEN_CENTER;	
				}					

				// Indexes m_WallCenter by m_Plate.Length, so m_WallCenter needs at least as many
				// entries as m_Plate.
				for (i = 0; i < m_Plate.Length; i++)
				{
					m_WallCenter[i].transform.localEulerAngles = m_WallCenterRotate;
				}							
			}
			else if (m_enuStatus == enuStatus.OPEN_CENTER)		// 打開中心
			{
				Timer++;
				// Frames 1 to 19 slide all four wall items together from x 0 to 152.
				if (Timer < 20)
				{
					m_WallItemPos.x += 8;
					for (i = 0; i < 4; i++)
					{
						m_WallItem[i].transform.localPosition = m_WallItemPos;
					}
				}
				else
				{
					Timer = 0;
					m_enuStatus = enuStatus.OPEN_LEVEL1;
				}
			}
			else if (m_enuStatus == enuStatus.OPEN_LEVEL1)		// 打開Level1
			{
				Timer++;
				// Frame 1 shows level 0 at scale 1.5, frames 2 to 9 take off 0.0625 each to reach
				// 1.0, and frame 9 starts the shake.
				if (Timer == 1)
				{
					m_BonusLevel[0].SetActive(true);
					m_Sacle.x = 1.5f;
					m_Sacle.y = 1.5f;
					m_Sacle.z = 1.5f;
				}
				else if (Timer <= 9)
				{
					if (Timer == 9)
						SetCenterShock();

					m_Sacle.x -= 0.0625f;
					m_Sacle.y -= 0.0625f;
					m_Sacle.z -= 0.0625f;
				}
				else
				{
					m_Sacle.x = 1.0f;
					m_Sacle.y = 1.0f;
					m_Sacle.z = 1.0f;

					// Holds at scale 1 until the shake ends; a radius starting at 10 and shrinking
					// by 0.8 per frame drops below 2 on the eighth frame.
					if (!IsCenterShock)
					{
						m_enuStatus = enuStatus.OPEN_LEVEL2;
						Timer = 0;
					}
				}

				m_BonusLevel[0].transform.localScale = m_Sacle;
			}
			else if (m_enuStatus == enuStatus.OPEN_LEVEL2)		// 打開Level2
			{									
				Timer ++;
				if (Timer == 1)
				{				
					m_BonusLevel[1].SetActive(true);
					m_Sacle.x = 1.5f;
					m_Sacle.y = 1.5f;
					m_Sacle.z = 1.5f;
				}
				else if (Timer <= 9)
				{
					if (Timer == 9)
						SetCenterShock();

					m_Sacle.x -= 0.0625f;
					m_Sacle.y -= 0.0625f;
					m_Sacle.z -= 0.0625f;

					// While level 1 zooms in, the level 0 digits fade by 0.2 per frame; below they
					// are restored at full alpha as wheel_numC_8.
					for (j = 0; j < 8; j++)
						m_LevelNum[0][j].alpha -= 0.2f;
				}
				else
				{
					m_Sacle.x = 1.0f;
					m_Sacle.y = 1.0f;
					m_Sacle.z = 1.0f;

					for (j = 0; j < 8; j++)
					{
						m_LevelNum[0][j].alpha = 1.0f;
						m_LevelNum[0][j].spriteName = "wheel_numC_8";
					}

					if (!IsCenterShock)
					{
						m_enuStatus = enuStatus.OPEN_LEVEL3;
						Timer = 0;
					}						
				}

				m_BonusLevel[1].transform.localScale = m_Sacle;
			}
			else if (m_enuStatus == enuStatus.OPEN_LEVEL3)		// 打開Level3
			{
				Timer ++;
				if (Timer == 1)
				{
					m_BonusLevel[2].SetActive(true);
					m_Sacle.x = 1.5f;
					m_Sacle.y = 1.5f;
					m_Sacle.z = 1.5f;
				}
				else if (Timer <= 9)
				{
					if (Timer == 9)
						SetCenterShock();

					m_Sacle.x -= 0.0625f;
					m_Sacle.y -= 0.0625f;
					m_Sacle.z -= 0.0625f;

					for (j = 0; j < 8; j++)
						m_LevelNum[1][j].alpha -= 0.2f;
				}
				else
				{
					m_Sacle.x = 1.0f;
					m_Sacle.y = 1.0f;
					m_Sacle.z = 1.0f;

					for (j = 0; j < 8; j++)
					{
						m_LevelNum[1][j].alpha = 1.0f;
						m_LevelNum[1][j].spriteName = "wheel_numC_8";
					}

					// Until the shake ends the level 2 digits fade by 0.16 per frame; afterwards
					// they reset to wheel_numC_8 and the Rune1 backdrop returns.
					if (!IsCenterShock)
					{
						for (j = 0; j < 8; j++)
						{
							m_LevelNum[2][j].alpha = 1.0f;
							m_LevelNum[2][j].spriteName = "wheel_numC_8";
						}

						SetRune(false);

						m_enuStatus = enuStatus.BACK_LEVEL3;
						Timer = 0;
					}
					else
					{
						for (j = 0; j < 8; j++)
							m_LevelNum[2][j].alpha -= 0.16f;
					}				
				}

				m_BonusLevel[2].transform.localScale = m_Sacle;
			}
			else if (m_enuStatus == enuStatus.BACK_LEVEL3)		// Level3飛走
			{
				Timer ++;
				// Scale starts at 1.0 and grows by 1.05 per frame; 1.05^15 is about 2.08, so frame
				// 15 hides level 2 and writes its scale back as 1.0.
				if (Timer == 1)
				{
					m_fScaleSize = 1.0f;
				}

				m_fScaleSize *= 1.05f;
				if (m_fScaleSize >= 2)
				{
					m_fScaleSize = 1.0f;
					m_BonusLevel[2].SetActive(false);

					m_enuStatus = enuStatus.BACK_LEVEL2;
					Timer = 0;
				}

				m_Sacle.x = m_fScaleSize;
				m_Sacle.y = m_fScaleSize;
				m_Sacle.z = m_fScaleSize;
				m_BonusLevel[2].transform.localScale = m_Sacle;
			}
			else if (m_enuStatus == enuStatus.BACK_LEVEL2)		// Level2飛走
			{
				Timer ++;
				if (Timer == 1)
				{
					m_fScaleSize = 1.0f;
				}

				// Grows by 1.03 per frame; 1.03^14 is about 1.51, so frame 14 hides level 1 and
				// resets the level 0 digits to wheel_numA_8.
				m_fScaleSize *= 1.03f;
				if (m_fScaleSize >= 1.5f)
				{
					m_fScaleSize = 1.0f;
					m_BonusLevel[1].SetActive(false);

					for (j = 0; j < 8; j++)
						m_LevelNum[0][j].spriteName = "wheel_numA_8";

                    // The status becomes NO_ACTION after Finish returns, so a state set from
                    // within Finish does not survive.
                    if (null != Finish)
                        Finish();

					m_enuStatus = enuStatus.NO_ACTION;
					Timer = 0;
				}

				m_Sacle.x = m_fScaleSize;
				m_Sacle.y = m_fScaleSize;
				m_Sacle.z = m_fScaleSize;
				m_BonusLevel[1].transform.localScale = m_Sacle;
			}
			else if (m_enuStatus == enuStatus.SET_NUMBER)		// 設定數字			
			{
				// Fades the current row from 1 by 0.05 per frame to 0.5, about ten frames, then
				// swaps in the wheel_numC_ sprites of m_Num.
				if (m_fAlpha > 0.5f)
					m_fAlpha -= 0.05f;
				else
				{
					m_fAlpha = 0.5f;

					m_enuStatus = enuStatus.NUMBER_SHOW;
					Timer = 0;

					for (i = 0; i < 8; i++)					
						m_LevelNum[m_iLevel][i].spriteName = "wheel_numC_" + m_Num[i];					
				}

				for (i = 0; i < 8; i++)
					m_LevelNum[m_iLevel][i].alpha = m_fAlpha;
			}
			else if (m_enuStatus == enuStatus.NUMBER_SHOW)	// 數字顯示
			{
				Timer ++;
				// Holds alpha 0.5 through frame 9, swaps to wheel_numA_ sprites on frame 10, then
				// fades up by 0.05 per frame to 1.
				if (Timer == 10)
				{
					for (i = 0; i < 8; i++)					
						m_LevelNum[m_iLevel][i].spriteName = "wheel_numA_" + m_Num[i];	
				}
				else if (Timer > 10)
				{
					if (m_fAlpha < 1.0f)
						m_fAlpha += 0.05f;
					else
					{
						m_fAlpha = 1f;
						m_enuStatus = enuStatus.NUMBER_END;
						Timer = 0;
					}
				}

				for (i = 0; i < 8; i++)
					m_LevelNum[m_iLevel][i].alpha = m_fAlpha;
			}
			else if (m_enuStatus == enuStatus.NUMBER_END)		// 數字結束
			{
				Timer ++;
				// Frames 1 to 29 show B sprites on even frames and A on odd ones, so A is left
				// showing; frame 30 goes idle without resetting Timer, which each starting method
				// resets.
				if (Timer < 30)
				{
					if (Timer % 2 == 0)
					{
						for (i = 0; i < 8; i++)					
							m_LevelNum[m_iLevel][i].spriteName = "wheel_numB_" + m_Num[i];	
					}
					else
					{
						for (i = 0; i < 8; i++)					
							m_LevelNum[m_iLevel][i].spriteName = "wheel_numA_" + m_Num[i];	
					}
				}
				else
				{
					m_enuStatus = enuStatus.NO_ACTION;
				}
			}
			else if (m_enuStatus == enuStatus.SET_LEVEL)		// 升級
			{
				Timer ++;
				// SetOpenLevel already showed the next level at 1.5; frames 2 to 5 take off 0.125
				// each to reach 1.0, and frame 6 goes idle.
				if (Timer == 1)
				{
					m_Sacle.x = 1.5f;
					m_Sacle.y = 1.5f;
					m_Sacle.z = 1.5f;
				}
				else if (Timer <= 5)
				{
					m_Sacle.x -= 0.125f;
					m_Sacle.y -= 0.125f;
					m_Sacle.z -= 0.125f;
				}
				else
				{
					m_Sacle.x = 1.0f;
					m_Sacle.y = 1.0f;
					m_Sacle.z = 1.0f;

					m_enuStatus = enuStatus.NO_ACTION;
					Timer = 0;
				}

				// Level m_iLevel + 1 must exist, so with three levels m_iLevel must be 0 or 1
				// here.
				m_BonusLevel[m_iLevel + 1].transform.localScale = m_Sacle;
			}
			else if (m_enuStatus == enuStatus.OUT_WALL_ROTATE)	// 退場 旋轉
			{
				Timer ++;

				// SetWallEnd placed the wall items at x 160; ten steps of 16 bring them back to 0,
				// and bgEnd_2 plays on the tenth.
				if (Timer <= 10)
				{
					m_WallItemPos.x -= 16;
					for (i = 0; i < 4; i++)
					{
						m_WallItem[i].transform.localPosition = m_WallItemPos;
					}

					if (Timer == 10)
						SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgEnd_2);
				}
				else if (Timer < 16)
				{
					// From -180, frames 11 to 15 turn about 94 degrees further, frame 16 snaps to
					// -90 and restores the masks, frames 17 to 22 turn about 133 more, and frame
					// 23 snaps to 0.
					m_WallCenterRotate.z -= (8 * Mathf.Pow(1.3f, Timer - 10));
				}
				else if (Timer <= 16)
				{
					m_WallCenterRotate.z = -90;

					m_CenterMask[0].SetActive(true);
					m_CenterMask[1].SetActive(true);
				}
				else if (Timer < 23)
				{					
					m_WallCenterRotate.z -= (8 * Mathf.Pow(1.3f, Timer - 16));
				}
				else if (Timer == 23)
				{
					// Frame 23 also hides the JP object and all three levels.
					m_WallCenterRotate.z = 0;					

					m_enuStatus = enuStatus.OUT_WALL_OPEN;

					m_CenterJP.SetActive(false);
					for (i = 0; i < 3; i++)
						m_BonusLevel[i].SetActive(false);

					SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgEnd_3);

					Timer = 0;
				}

				for (i = 0; i < m_Plate.Length; i++)
					m_WallCenter[i].transform.localEulerAngles = m_WallCenterRotate;
			}	
			else if (m_enuStatus == enuStatus.OUT_WALL_OPEN)	// 退場 開啟
			{
				Timer ++;
				// Moves the plates outward by the same t*1.05^t steps as CLOSE from where
				// SetWallEnd captured them; from -154 that reaches about -430 before frame 18
				// snaps to -450.
				if (Timer < 18)
				{
					m_PlatePos[0].x -= (Timer * Mathf.Pow(1.05f, Timer)); 
					m_PlatePos[1].x += (Timer * Mathf.Pow(1.05f, Timer));
				}
				if (Timer == 18)
				{
					m_PlatePos[0].x = -450; 
					m_PlatePos[1].x = 450;

					m_enuStatus = enuStatus.NO_ACTION;
				}

				for (i = 0; i < m_Plate.Length; i++)
				{
					m_Plate[i].transform.localPosition = m_PlatePos[i];
				}
			}

			if (IsCenterShock)
			{
				// Places the JP object on a circle whose radius shrinks by 0.8 each frame; below 2
				// it returns to the origin and the shake stops.
				m_iDegree++;
				m_fOffset *= 0.8f;

				m_CenterJPPos.x = m_fOffset * (Mathf.Sin(m_iDegree));
				m_CenterJPPos.y = m_fOffset * (Mathf.Cos(m_iDegree));
				if (m_fOffset < 2.0f)
				{
					m_CenterJPPos.x = 0;
					m_CenterJPPos.y = 0;

					IsCenterShock = false;
				}

				m_CenterJP.transform.localPosition = m_CenterJPPos;				
			}
		}

		/////////////////////////////////////
		// 開始執行

		public void BonusCenterStart()
		{
			// Resets everything the intro moves, with plates at ±450, wall rotation and wall items
			// at 0, masks shown, levels hidden and digits on wheel_numA_8, so each intro starts
			// from the same layout.
			m_enuStatus = enuStatus.CLOSE;
			Timer = 0;

			m_PlatePos[0].x = -450;
			m_PlatePos[1].x = 450;

			m_WallCenterRotate.z = 0;

			for (i = 0; i < 2; i++)
			{
				m_Rune0[i].SetActive(true);
				m_Rune1[i].SetActive(false);
				m_Plate[i].SetActive(true);

				m_WallCenter[i].transform.localEulerAngles = m_WallCenterRotate;
				m_Plate[i].transform.localPosition = m_PlatePos[i];

				m_CenterMask[i].SetActive(true);
			}
			m_CenterJP.SetActive(false);

			m_WallItemPos.x = 0;
			for (i = 0; i < 4; i ++)
			{
				m_WallItem[i].transform.localPosition = m_WallItemPos;
			}

			for (i = 0; i < 3; i++)
			{
				m_BonusLevel[i].SetActive(false);

				for (j = 0; j < 8; j++)
					m_LevelNum[i][j].spriteName = "wheel_numA_8";
			}

			IsCenterShock = false;

			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgStart);
		}	

		/////////////////////////////////////
		// 啟動中心震動

		public void SetCenterShock()
		{
			// Restarts the shake at radius 10 from the origin, so a call during a running shake
			// starts it over.
			IsCenterShock = true;
			m_iDegree = 0;

			m_CenterJPPos.x = 0;
			m_CenterJPPos.y = 0;

			m_fOffset = 10.0f;
		}
		/////////////////////////////////////
		// 設定關卡及數字

		public void SetLevelNumber(int level, long[] num)
		{
			Timer = 0;
			m_enuStatus = enuStatus.SET_NUMBER;

			// level indexes m_LevelNum and must be 0 to 2; num must have at least eight entries
			// and is kept by reference, so later changes to that array reach the sprites.
			m_iLevel = level;
			m_Num = num;

			m_fAlpha = 1f;

		}
		/////////////////////////////////////
		// 設定開啟關卡

		public void SetOpenLevel()
		{
			// Uses the row and digits last given to SetLevelNumber, fixes them on wheel_numC_
			// sprites at full alpha, and shows the next level at 1.5 for SET_LEVEL to shrink.
			Timer = 0;
			m_enuStatus = enuStatus.SET_LEVEL;

			for (i = 0; i < 8; i++)					
			{
				m_LevelNum[m_iLevel][i].spriteName = "wheel_numC_" + m_Num[i];	
				m_LevelNum[m_iLevel][i].alpha = 1;
			}

			m_BonusLevel[m_iLevel + 1].SetActive(true);
			m_Sacle.x = 1.5f;
			m_Sacle.y = 1.5f;
			m_Sacle.z = 1.5f;
			m_BonusLevel[m_iLevel + 1].transform.localScale = m_Sacle;

			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.Advance);
		}
				

		/////////////////////////////////////
		// 切換BonusStart ? BonusActive 底圖

		public void SetRune(bool enable)
		{
			// true shows Rune0, resetting its TweenAlpha before activation, and hides Rune1; false
			// does the reverse.
			for (i = 0; i < 2; i++)
			{
				if (enable)
					m_Rune0[i].GetComponent<TweenAlpha>().ResetToBeginning();

				m_Rune0[i].SetActive(enable);
				m_Rune1[i].SetActive(!enable);
			}
		}

		/////////////////////////////////////
		// 退場：關閉Bonus Wall

		public void SetWallEnd()
		{
			// Captures the plates' current positions so the exit opens from where they stand, and
			// starts the rotation at -180, where the intro left it.
			Timer = 0;
			m_enuStatus = enuStatus.OUT_WALL_ROTATE;

			for (i = 0; i < 2; i++)
				m_PlatePos[i] = m_Plate[i].transform.localPosition;

			m_WallCenterRotate.z = -180;

			for (i = 0; i < 4; i++)
				m_WallItem[i].SetActive(true);

			m_WallItemPos.x = 160;

			// 關閉Bonus畫面
			GameRoot.m_Instance.m_BonusRound.SetBonusRoundClose();			

			// 關閉Wild動畫			
			GameRoot.m_Instance.m_Triangle.Reset();

			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgEnd);
		}
	}
}
