/*
 * Animates one slot reel with two stacked sprites that scroll downward and swap icons each time
 * they pass one item height. The owner calls Init, chooses the icon range with StartCommonRun,
 * StartRandomGhost or StartRandomBanner, calls Spin, and drives SlotUpdate every frame, while Stop
 * begins the slowdown. GridStatus goes from 1 (spinning) to 2 (slowing, with the next swap
 * bringing in finalIcon), then 3 (damped shake) and 0 (idle). MoveRelative does every reposition
 * and icon swap.
 */
using UnityEngine;
using System;

namespace Game16
{
	public class BarFrame : MonoBehaviour
	{
		//=====================================================
		// SLOT TYPE
		//=====================================================
		private enum SlotType
		{
			NONE = 0,
			X_GHOST_BONUS	= 1,					// 小精靈
			W_BANNER_BONUS = 2,                     // 橫布條中獎
		}

		private SlotType currentSlotType;

		public UISprite frame0;						// 上面的一格
		public UISprite frame1;						// 下面的一格
		public GSpriteAniCtrl ghostAni;
		public FlickerBG flickerBG;

		/// <summary>
		/// Pixels moved per SlotUpdate; Spin sets it to -15, so the reel first moves up: with
		/// Accelerator 4 it runs -11, -7, -3, 1, then speeds up to the cap of 45.
		/// </summary>
		private float m_Speed = 0;					//轉速
		private int m_ItemSize = 88;				//每一格高度
		private float Accelerator = 4;				//加速因子
		private int animateCounter;
		private bool slowDown;
		private string iconHead = "bar";
		private Vector3 mainItemPosition = Vector3.zero;
		private Vector3 subItemPosition = Vector3.zero;
		public int GridStatus;
		public int finalIcon;

		private int frame0Icon;
		private int frame1Icon;

		/// <summary>
		/// 亂數生出來的每格外圍格子範圍
		/// </summary>
		private int minIndex = 1;
		/// <summary>
		/// Bounds passed to Random.Range with ints, so maxIndex is excluded: 1 and 11 give icons 1
		/// to 10.
		/// </summary>
		private int maxIndex = 11;

		private int tempr;
		private bool toFinalSignal = false;
		private bool finalChanged = false;

		private double degree;

		/// <summary>
		/// 初始化
		/// </summary>
		public void Init()
		{
			frame0Icon = UnityEngine.Random.Range(1, 11);

			//決定完一圖後設定其他的位置
			Reset();
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void SlotUpdate()
		{
			//狀態：啟動
			if (GridStatus == 0)
			{
				return;
			}
			else if (GridStatus == 1) // 滑動 
			{
				m_Speed += Accelerator;
				if (m_Speed > 45)
					m_Speed = 45;
				mainItemPosition.y -= m_Speed;

				//圖片位置的障礙
				MoveRelative();
			}
			else if (GridStatus == 2)   //圖片滾到落圖區
			{
				// Status 2: until the final icon is swapped in, speed decays by 10% per update to
				// a floor of 5; after that the reel keeps this speed until the final icon reaches
				// -m_ItemSize and shaking begins.
				if (finalChanged)
				{
					mainItemPosition.y -= m_Speed;
					MoveRelative();
					if (mainItemPosition.y <= -m_ItemSize)
					{
						GridStatus = 3;
						Shaking();      //呼叫抖動的方法
					}
				}
				else
				{
					toFinalSignal = true;
					m_Speed *= 0.9f;
					if (m_Speed < 5)
						m_Speed = 5;
					mainItemPosition.y -= m_Speed;
					MoveRelative();
				}

			}
			else if (GridStatus == 3)        // 圖片已經完全停止或者滑出外圍框框
			{
				// With speed 5 at the switch, each shake multiplies by 0.65 (3.25, 2.11, 1.37 ...
				// 0.16), so the reel rests after eight shakes.
				Shaking();
				if (m_Speed < 0.2f)
				{
					GridStatus = 0;
				}
			}
		}

		public void Reset()
		{
			// Keeps frame0Icon, draws a random icon 1 to 10 for frame1, and returns the reel to
			// rest position 0.
			frame1Icon = UnityEngine.Random.Range(1, 11);     //隨便產生圖片

			frame0.spriteName = iconHead + frame0Icon;
			frame1.spriteName = iconHead + frame1Icon;

			m_Speed = 1;
			mainItemPosition = Vector3.zero;
			MoveRelative();
		}

		public void directSetFrame(int icon)
		{
			frame0Icon = icon;
			frame0.spriteName = iconHead + frame0Icon;
			frame0.alpha = 1;
		}

		/// <summary>
		/// 開始轉動
		/// </summary>
		public void Spin()
		{
			toFinalSignal = false;
			finalChanged = false;
			m_Speed = -15;
			GridStatus = 1;
		}

		/// <summary>
		/// 減速
		/// </summary>
		public void Stop()
		{
			// Ignored unless the reel is spinning, so repeated calls do not restart the slowdown.
			if (GridStatus != 1)
				return;

			GridStatus = 2;
		}

		/// <summary>
		/// 震動
		/// </summary>
		private void Shaking()
		{
			m_Speed *= 0.65f;
			// Oscillates around -m_ItemSize with an amplitude equal to the shrinking speed; degree
			// steps one radian per call and is reset to 0 when the final icon is swapped in.
			mainItemPosition.y = (float)(-m_ItemSize + m_Speed * System.Math.Sin(degree));
			degree++;
			MoveRelative();
		}

		public void SlotBGEffectIsPlay(bool isPlay)
		{
			if(isPlay)
				flickerBG.RGBChange();
			
			else
				flickerBG.turnOff();

		}

		public void GhostAniPlay(bool isPlay)
		{
			// Only icons bar9 and bar10 on frame1 have a ghost animation; frame1 is hidden while
			// it plays and shown again when stopped.
			if (frame1.spriteName == "bar9")
			{
				ghostAni.SetSpriteName("ghostfireR_00000");
				frame1.alpha = (isPlay ? 0 : 1);
				ghostAni.gameObject.SetActive(isPlay);
				ghostAni.bPlayOnce = isPlay;
			}
			else if (frame1.spriteName == "bar10")
			{
				ghostAni.SetSpriteName("ghostfireB_00000");
				frame1.alpha = (isPlay ? 0 : 1);
				ghostAni.gameObject.SetActive(isPlay);
				ghostAni.bPlayOnce = isPlay;
			}
		}

		/// <summary>
		/// 移動圖片
		/// </summary>
		private void MoveRelative()
		{
			//===============================================
			// item 向下滑動 88
			//
			// mainItem	0->88   (0 - 88 <= 88)
			// subItem  -88->0
			//
			// (滑完88)
			// mainItem 88->0
			//===============================================
			if (mainItemPosition.y <= -m_ItemSize)
			{
				// After the final swap, finalChanged blocks further swaps, so the final icon stays
				// put while shaking dips below -m_ItemSize.
				if (!finalChanged)
				{
					// mainItem 和 subItem 剛好差 88
					mainItemPosition.y += m_ItemSize;

					// 把目前frame1的圖 移到 frame0
					frame0Icon = frame1Icon;


					// toFinalSignal == true 就不照亂數走, 走 finalIcon 的圖案
					if (!toFinalSignal)
					{
						//==================================
						// 依轉軸種類抓圖片
						//==================================
						do
						{
							// Redraws until the new icon differs from frame1Icon, the icon now
							// moving to frame0, so adjacent icons never match.
							switch (currentSlotType)
							{
							// 連線觸發之計算
							case SlotType.W_BANNER_BONUS:
								// Banner range 6 to 9, with 9 replaced by 0, giving 6, 7, 8 or 0.
								tempr = UnityEngine.Random.Range(minIndex, maxIndex);
								if (tempr == 9)
									tempr = 0;
								break;

							case SlotType.X_GHOST_BONUS:
								// Ghost range 9 to 11, with 11 replaced by 0, giving 9, 10 or 0.
								tempr = UnityEngine.Random.Range(minIndex, maxIndex);
								if (tempr == 11)
									tempr = 0;
								break;

							// 預設亂數產生
							default:
								tempr = UnityEngine.Random.Range(minIndex, maxIndex);
								break;
							}

						} while (tempr == frame1Icon);
					}
					else       //決定完一圖後設定其他的位置
					{
						degree = 0;
						tempr = finalIcon;
						finalChanged = true;    //此方程被call一次後, 就不再做事
					}


					frame1Icon = tempr;
					frame0.spriteName = iconHead + frame0Icon;
					frame0.alpha = 1;
					frame1.spriteName = iconHead + frame1Icon;
				}
			}
			// frame1 always sits one item height above frame0; when frame0 reaches -88, frame1 is
			// at 0, which is why the swap above stays seamless.
			subItemPosition.y = mainItemPosition.y + m_ItemSize;

			frame0.transform.localPosition = mainItemPosition;
			frame1.transform.localPosition = subItemPosition;
		}

		//============================================================================
		/// <summary>
		/// 執行一般的機率跑
		/// </summary>
		public void StartCommonRun(Results result)
		{
			currentSlotType = SlotType.NONE;

			minIndex = 1;
			maxIndex = 11;
		}


		/// <summary>
		/// 執行中獎小精靈 X動畫
		/// </summary>
		public void StartRandomGhost(Results result)
		{
			currentSlotType = SlotType.X_GHOST_BONUS;

			minIndex = 9;   //  該軸隨便生圖
			maxIndex = 12;  //  該軸隨便生圖
		}


		/// <summary>
		/// 執行中獎橫布條 W動畫
		/// </summary>
		public void StartRandomBanner(Results result)
		{
			currentSlotType = SlotType.W_BANNER_BONUS;

			minIndex = 6;   //  該軸隨便生圖
			maxIndex = 10;  //  該軸隨便生圖
		}
	}
}
