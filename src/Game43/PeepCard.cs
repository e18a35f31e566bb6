/*
 * Shows one card built from layered sprites: a main sprite, eight sprites A to H, and a publicCard
 * sprite. Their sprite names are all derived from one frame number, so setFrame advances them
 * together. setResult shows the subset of A to H that matches points 1 to 10 and gives them the
 * atlas picked by the flower index; any other point shows publicCard instead, with a frame offset
 * chosen per point and flower. The first setResult after init also fills scenarioIndex with codes
 * for each stage reached and for the open type. init must run first, because it resets position,
 * flags and frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game43
{
	public class PeepCard : MonoBehaviour
	{
		public UISprite A;
		public UISprite B;
		public UISprite C;
		public UISprite D;
		public UISprite E;
		public UISprite F;
		public UISprite G;
		public UISprite H;
		/// <summary>
		/// setResult gives all of A to H the entry at flowerIndex, so this array must be longer
		/// than any flowerIndex passed in; the single-int overload produces 0 to 3.
		/// </summary>
		public UIAtlas[] flower;
		public UISprite main;
		public UISprite publicCard;
		/// <summary>
		/// Offset added to the frame number for publicCard's sprite name. setPublicFrameIndex
		/// updates it only for points outside 1 to 10, and it takes effect on the next setFrame
		/// call.
		/// </summary>
		public int publicFrameIndex;

		[HideInInspector]
		public int mainFlag;
		private int mainIndex;
		[HideInInspector]
		public Vector3 startPos;
		[HideInInspector]
		public int flipFlag;
		/// <summary>
		/// 0 until the first setResult builds scenarioIndex; init sets it back to 0 so the list is
		/// rebuilt once per dealt card.
		/// </summary>
		[HideInInspector]
		public int isScenario;

		public List<int> scenarioIndex = new List<int>();

		[HideInInspector]
		public Vector3 curPos
		{
			set { transform.localPosition = value; }
			get { return transform.localPosition; }
		}

		[HideInInspector]
		public float scale
		{
			// Scales x and y by the same amount and keeps z at 1; the getter reads only x.
			set { transform.localScale = new Vector3(value, value, 1); }
			get { return transform.localScale.x; }
		}

		// Use this for initialization
		public void init()
		{
			gameObject.SetActive(true);
			main.alpha = 0.5f;
			mainFlag = 1;
			curPos = startPos;
			flipFlag = 0;
			isScenario = 0;
			hideAll();
			// Frame 0 yields "a_0000" for main and "b_0000" through "b_0140" for A to H.
			setFrame(0);
		}

		public void stop()
		{
			gameObject.SetActive(false);
		}

		public void setFrame(int frame)
		{
			mainIndex = frame;
			// D4 pads to four digits, so frame 5 gives "a_0005", and B becomes "b_0025". A to H
			// use blocks of frames spaced 20 apart.
			main.spriteName = "a_" + (mainIndex).ToString("D4");
			A.spriteName = "b_" + (mainIndex).ToString("D4");
			B.spriteName = "b_" + (mainIndex + 20).ToString("D4");
			C.spriteName = "b_" + (mainIndex + 40).ToString("D4");
			D.spriteName = "b_" + (mainIndex + 60).ToString("D4");
			E.spriteName = "b_" + (mainIndex + 80).ToString("D4");
			F.spriteName = "b_" + (mainIndex + 100).ToString("D4");
			G.spriteName = "b_" + (mainIndex + 120).ToString("D4");
			H.spriteName = "b_" + (mainIndex + 140).ToString("D4");
			// For example, with frame 3 and publicFrameIndex 120, the name is "c_0123".
			publicCard.spriteName = "c_" + (mainIndex + publicFrameIndex).ToString("D4");
		}

		public void setResult(AnimPeepCardData.cardData cardData)
		{
			int point = cardData.point;
			int flower = cardData.flower;
			int stage = cardData.stage;
			int flipFlag = cardData.flipFlag;
			int openType = cardData.openType;
			setResult(point, flower, stage, flipFlag, openType);
		}

		public void setResult(int point, int flowerIndex, int stage, int flipFlag, int openType)
		{
			// The scenario is built only on the first result after init. Later calls leave
			// scenarioIndex as it is, even with a different stage or openType.
			if (isScenario == 0)
			{
				setScenario(point, flowerIndex, stage, flipFlag, openType);
				isScenario = 1;
			}

			// The stored flipFlag picks the layout for points 6 to 8. With any value other than 1
			// or 2, those points leave every sprite hidden.
			this.flipFlag = flipFlag;
			// Hiding first clears the sprites of the previous result, so only this result's set
			// stays visible.
			hideAll();
			if (point == 1)
			{//A
				A.gameObject.SetActive(true);
			}
			else if (point == 2)
			{//2
				D.gameObject.SetActive(true);
			}
			else if (point == 3)
			{//3
				D.gameObject.SetActive(true);
				A.gameObject.SetActive(true);
			}
			else if (point == 4)
			{//4
				G.gameObject.SetActive(true);
			}
			else if (point == 5)
			{//5
				G.gameObject.SetActive(true);
				A.gameObject.SetActive(true);
			}
			else if (point == 6)
			{//6
				if (this.flipFlag == 1)
				{
					G.gameObject.SetActive(true);
					E.gameObject.SetActive(true);
				}
				else if (this.flipFlag == 2)
				{
					G.gameObject.SetActive(true);
					H.gameObject.SetActive(true);
				}
			}
			else if (point == 7)
			{//7
				if (this.flipFlag == 1)
				{
					G.gameObject.SetActive(true);
					E.gameObject.SetActive(true);
					B.gameObject.SetActive(true);
				}
				else if (this.flipFlag == 2)
				{
					H.gameObject.SetActive(true);
					G.gameObject.SetActive(true);
				}
			}
			else if (point == 8)
			{//8
				if (this.flipFlag == 1)
				{
					G.gameObject.SetActive(true);
					E.gameObject.SetActive(true);
					B.gameObject.SetActive(true);
				}
				else if (this.flipFlag == 2)
				{
					H.gameObject.SetActive(true);
					G.gameObject.SetActive(true);
					B.gameObject.SetActive(true);
				}
			}
			else if (point == 9)
			{//9
				G.gameObject.SetActive(true);
				F.gameObject.SetActive(true);
				A.gameObject.SetActive(true);
			}
			else if (point == 10)
			{//10
				G.gameObject.SetActive(true);
				F.gameObject.SetActive(true);
				C.gameObject.SetActive(true);
			}
			else
			{
				// Any point outside 1 to 10 reaches here, so the counted sprites stay hidden and
				// only publicCard is given full alpha.
				publicCard.alpha = 1;
				setPublicFrameIndex(point, flowerIndex);
			}
			// The atlas is assigned even to hidden sprites. A flowerIndex outside the flower array
			// throws here, after the visibility has already changed.
			A.atlas = flower[flowerIndex];
			B.atlas = flower[flowerIndex];
			C.atlas = flower[flowerIndex];
			D.atlas = flower[flowerIndex];
			E.atlas = flower[flowerIndex];
			F.atlas = flower[flowerIndex];
			G.atlas = flower[flowerIndex];
			H.atlas = flower[flowerIndex];
		}

		public void setResult(int a_result, int cardIndex = 0)
		{
			int aResult = a_result; // 1~ 52
			// For a value of 14, flower is 14 % 4 = 2 and point is 1 + 13 / 4 = 4. For 52, flower
			// is 0 and point is 13. For 1, flower is 1 and point is 1. Stage and openType are
			// passed as 0, so the scenario gets no stage codes.
			int flower = aResult % 4;
			int point = 1 + (aResult - 1) / 4;
			setResult(point, flower, 0, flipFlag, 0);
		}

		public void hideAll()
		{
			A.gameObject.SetActive(false);
			B.gameObject.SetActive(false);
			C.gameObject.SetActive(false);
			D.gameObject.SetActive(false);
			E.gameObject.SetActive(false);
			F.gameObject.SetActive(false);
			G.gameObject.SetActive(false);
			H.gameObject.SetActive(false);
			publicCard.alpha = 0;
			publicCard.enabled = false;
		}

		private void setPublicFrameIndex(int point, int flower)
		{
			// For points 11 to 13, each flower maps to an offset that is a multiple of 20: point
			// 13 uses 0 to 60, point 12 uses 80 to 140 and point 11 uses 160 to 220. Any other
			// point or flower leaves the offset at 0.
			int frameIndex = 0;
			if (point == 13)
			{
				if (flower == 0)
				{
					frameIndex = 40;
				}
				else if (flower == 1)
				{
					frameIndex = 0;
				}
				else if (flower == 2)
				{
					frameIndex = 60;
				}
				else if (flower == 3)
				{
					frameIndex = 20;
				}
			}
			else if (point == 12)
			{
				if (flower == 0)
				{
					frameIndex = 120;
				}
				else if (flower == 1)
				{
					frameIndex = 80;
				}
				else if (flower == 2)
				{
					frameIndex = 140;
				}
				else if (flower == 3)
				{
					frameIndex = 100;
				}
			}
			else if (point == 11)
			{
				if (flower == 0)
				{
					frameIndex = 200;
				}
				else if (flower == 1)
				{
					frameIndex = 160;
				}
				else if (flower == 2)
				{
					frameIndex = 220;
				}
				else if (flower == 3)
				{
					frameIndex = 180;
				}
			}
			publicFrameIndex = frameIndex;
		}

		//1 A, 2 2, 3 3, 4 4, 5 5, 6 6, 7 7, 8 8, 9 9, 10 10, 11	J, 12 Q, 13	K
		private void addIndexToStage1(int point, int flower, int flipFlag)
		{
			// Adds exactly one code: 8 for point 11 or above, 9 for flower 2 or 3, and 10
			// otherwise.
			if (point >= 11)
			{
				scenarioIndex.Add(8);
			}
			else
			{
				if (flower == 2 || flower == 3)
				{
					scenarioIndex.Add(9);
				}
				else
				{
					scenarioIndex.Add(10);
				}
			}
		}

		private void addIndexToStage2(int point, int flower, int flipFlag)
		{
			// Adds at most one code. Point 2 with flower 3 gives 13 and point 4 with flower 0
			// gives 13. Points 6 to 8 give 12 only when flipFlag is 1 or 2. Point 0 or below adds
			// nothing.
			if (point >= 11)
			{
				scenarioIndex.Add(10);
			}
			else if (point == 1 || point == 2 || point == 3)
			{
				if (point == 1)
				{
					scenarioIndex.Add(12);
				}
				else if (point == 2 || point == 3)
				{
					if (flower == 3)
					{
						scenarioIndex.Add(13);
					}
					else
					{
						scenarioIndex.Add(14);
					}
				}
			}
			else if (point == 4 || point == 5)
			{
				if (flower == 3)
				{
					scenarioIndex.Add(12);
				}
				else
				{
					scenarioIndex.Add(13);
				}
			}
			else if (point > 5 && point <= 8)
			{
				if (flipFlag == 1)
				{
					if (flower == 3)
					{
						scenarioIndex.Add(12);
					}
					else
					{
						scenarioIndex.Add(12);
					}
				}
				else if (flipFlag == 2)
				{
					if (flower == 3)
					{
						scenarioIndex.Add(12);
					}
					else
					{
						scenarioIndex.Add(12);
					}
				}
			}
			else if (point == 9 || point == 10)
			{
				scenarioIndex.Add(11);
			}
		}

		private void addIndexToStage3(int point, int flower, int flipFlag)
		{
			// Point 1 and points 11 and above add nothing. Points 2 to 5 add 16 for flower 3 and
			// 17 otherwise. Points 6 to 10 add 14, except that points 6 to 8 need flipFlag 1 or 2.
			if (point == 2 || point == 3)
			{
				if (flower == 3)
				{
					scenarioIndex.Add(16);
				}
				else
				{
					scenarioIndex.Add(17);
				}
			}
			else if (point == 4 || point == 5)
			{
				if (flower == 3)
				{
					scenarioIndex.Add(16);
				}
				else
				{
					scenarioIndex.Add(17);
				}
			}
			else if (point == 6 || point == 7 || point == 8)
			{
				if (flipFlag == 1)
				{
					if (point == 6)
					{
						scenarioIndex.Add(14);
					}
					else if (point == 7 || point == 8)
					{
						scenarioIndex.Add(14);
					}
				}
				else if (flipFlag == 2)
				{
					if (point == 8)
					{
						scenarioIndex.Add(14);
					}
					else if (point == 6 || point == 7)
					{
						scenarioIndex.Add(14);
					}
				}
			}
			else if (point == 9 || point == 10)
			{
				scenarioIndex.Add(14);
			}
		}

		private void addIndexToStage4(int point, int flower, int flipFlag)
		{
			// Adds the pair 100 then 14, only for points 6 to 8. With flipFlag 1, point 6 needs
			// flower 0; with flipFlag 2, point 8 needs flower 0.
			if (point == 6 || point == 7 || point == 8)
			{
				if (flipFlag == 1)
				{
					if (flower == 0)
					{
						scenarioIndex.Add(100);
						scenarioIndex.Add(14);
					}
					else if (point == 7 || point == 8)
					{
						scenarioIndex.Add(100);
						scenarioIndex.Add(14);
					}
				}
				else if (flipFlag == 2)
				{
					if (flower == 0)
					{
						scenarioIndex.Add(100);
						scenarioIndex.Add(14);
					}
					else if (point == 6 || point == 7)
					{
						scenarioIndex.Add(100);
						scenarioIndex.Add(14);
					}
				}
			}
		}

		public void setScenario(int point, int flower, int stage, int flipFlag, int openType)
		{
			// Stages add up and run in order, so stage 3 runs stages 1, 2 and 3. For example,
			// point 7, flower 1, stage 4, flipFlag 1 and openType 2 give 10, 12, 14, 100, 14, 97.
			scenarioIndex.Clear();
			if (stage >= 1)
			{
				addIndexToStage1(point, flower, flipFlag);
			}
			if (stage >= 2)
			{
				addIndexToStage2(point, flower, flipFlag);
			}
			if (stage >= 3)
			{
				addIndexToStage3(point, flower, flipFlag);
			}
			if (stage >= 4)
			{
				addIndexToStage4(point, flower, flipFlag);
			}
			// The open-type code, 96 to 99 for openType 1 to 4, always comes last. openType 0 or
			// any other value appends nothing.
			if (openType == 0)
			{
			}
			else if (openType == 1)
			{
				scenarioIndex.Add(96);
			}
			else if (openType == 2)
			{
				scenarioIndex.Add(97);
			}
			else if (openType == 3)
			{
				scenarioIndex.Add(98);
			}
			else if (openType == 4)
			{
				scenarioIndex.Add(99);
			}
		}
	}
}
