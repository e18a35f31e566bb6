/*
 * A test panel that builds a baccarat deal from six suit/rank popup pairs and plays it through the
 * game panel. Slots 0–2 are the player's cards and 3–5 the banker's. check first forces the third
 * cards to follow the drawing rules, filling defaults or clearing them. getCardIndexs then turns
 * each pair into a card id, and onClickStart passes these ids on.
 */
using UnityEngine;

namespace Game43
{
	public class TestPeepCard : MonoBehaviour
	{
		public GamePanel gamepanel;
		public UIPopupList[] listFlowers;
		public UIPopupList[] listPoints;
		public UIPopupList speed;

		public void onClickStart()
		{
			// Must run before getCardIndexs, because it rewrites popup values that are read there.
			check();

			int[] cardIndexs = new int[6];
			cardIndexs = getCardIndexs();
			gamepanel.setResultTest(cardIndexs);
			gamepanel.recvNormalStep4Test();
		}

		//只检查 若检查通过 do nothing ,检测不过，重新赋值。
		public void check()
		{
			bool playerThird = true;//是否输入闲第三张牌
			bool bankerThird = true;//是否输入庄第三张牌
			int[] points = new int[6];
			string point = "";
			for (int i = 0; i < 6; i++)
			{
				point = listPoints[i].value.Trim();
				points[i] = getPointNumber(point);
			}
			// Two cards sum to at most 18, so one subtraction gives the point: 5 and 8 make 3.
			int playerPoint = (points[0] + points[1]);
			if (playerPoint >= 10)
			{
				playerPoint -= 10;
			}
			int playerThirdPoint = points[2];
			int bankerPoint = (points[3] + points[4]);
			if (bankerPoint >= 10)
			{
				bankerPoint -= 10;
			}
			int bankerThirdPoint = points[5];
			// A total of 8 or 9 on either side means neither side draws.
			if (playerPoint >= 8 || bankerPoint >= 8)  //当有一方为天牌时 无第三张。
			{
				playerThird = false;
				bankerThird = false;
				playerThirdPoint = -1;
				bankerThirdPoint = -1;
			}

			if (playerPoint == 6 || playerPoint == 7) //闲方6点或7点时 不会出现补第三张的情况。
			{
				playerThird = false;
				playerThirdPoint = -1;
			}
			// -1 means "None" was picked while the rules require a draw, so the card defaults to J
			// of the suit that getFlowerIndex maps to 1. J counts 0 points.
			if (playerThird && playerThirdPoint == -1) 	//有第三张牌 且 未选择 第三张牌 。
			{
				if (listPoints[2].value == "None")
				{
					listPoints[2].value = "J";
				}
				if (listFlowers[2].value == "None")
				{
					listFlowers[2].value = "黑桃";
				}
				playerThirdPoint = getPointNumber(listPoints[2].value.Trim());
			}
			else if (playerThird && playerThirdPoint != -1) //有第三张牌 且 已选择 第三张牌 。
			{
				if (listFlowers[2].value == "None")
				{
					listFlowers[2].value = "黑桃";
				}
			}
			if (!playerThird)  //无第三张牌。
			{
				listPoints[2].value = "None";
				listFlowers[2].value = "None";
				// A standing player leaves playerThirdPoint at -1. Below, that makes a banker on 6
				// stand and a banker on 3–5 draw.
				playerThirdPoint = getPointNumber(listPoints[2].value.Trim());
			}


			// On banker 8 or 9, no case below matches and bankerThird stays false from the natural
			// check. When the player has a natural, this block is skipped.
			if (bankerPoint == 7)  //庄方7点时不会出现第三张的情况。
			{
				bankerThird = false;
				bankerThirdPoint = -1;
			}
			else if (playerPoint < 8)
			{
				if (bankerPoint == 6)
				{
					if (playerThirdPoint == 6 || playerThirdPoint == 7)
					{
						bankerThird = true;
					}
					else
					{
						bankerThird = false;
						bankerThirdPoint = -1;
					}
				}
				if (bankerPoint == 5)
				{
					// Banker on 5 stands against a player third card worth 0–3, 8 or 9. For
					// example, a player third card of 4 makes the banker draw.
					if (playerThirdPoint == 0 || playerThirdPoint == 1 || playerThirdPoint == 2 || playerThirdPoint == 3 || playerThirdPoint == 8 || playerThirdPoint == 9)
					{
						bankerThird = false;
						bankerThirdPoint = -1;
					}
					else
					{
						bankerThird = true;
					}
				}
				if (bankerPoint == 4)
				{
					if (playerThirdPoint == 0 || playerThirdPoint == 1 || playerThirdPoint == 8 || playerThirdPoint == 9)
					{
						bankerThird = false;
						bankerThirdPoint = -1;
					}
					else
					{
						bankerThird = true;
					}
				}
				if (bankerPoint == 3)
				{
					if (playerThirdPoint == 8)
					{
						bankerThird = false;
						bankerThirdPoint = -1;
					}
					else
					{
						bankerThird = true;
					}
				}
				if (bankerPoint == 2 || bankerPoint == 1 || bankerPoint == 0) //庄方0至2点时 是一定会补牌的
				{
					bankerThird = true;
				}
			}

			// Same defaulting as the player's third card, applied to slot 5.
			if (bankerThird && bankerThirdPoint == -1) 	//有第三张牌 且 未选择 第三张牌 。
			{
				if (listPoints[5].value == "None")
				{
					listPoints[5].value = "J";
				}
				if (listFlowers[5].value == "None")
				{
					listFlowers[5].value = "黑桃";
				}
				bankerThirdPoint = getPointNumber(listPoints[5].value.Trim());
			}
			else if (bankerThird && bankerThirdPoint != -1)
			{
				if (listFlowers[5].value == "None")
				{
					listFlowers[5].value = "黑桃";
				}
			}
			if (!bankerThird)
			{
				listPoints[5].value = "None";
				listFlowers[5].value = "None";
				bankerThirdPoint = getPointNumber(listPoints[5].value.Trim());
			}
		}


		//获取花色的ID
		public int getFlowerIndex(string flower)
		{
			int flowerID = 0;
			if (flower == "黑桃")
			{
				flowerID = 1;
			}
			else if (flower == "愛心")
			{
				flowerID = 3;
			}
			else if (flower == "方塊")
			{
				flowerID = 4;
			}
			else if (flower == "梅花")
			{
				flowerID = 2;
			}
			return flowerID;
		}

		//获取牌号下标 1-13
		public int getPointIndex(string point)
		{
			int pointID = 0;
			if (point == "A")
			{
				pointID = 1;
			}
			else if (point == "2")
			{
				pointID = 2;
			}
			else if (point == "3")
			{
				pointID = 3;
			}
			else if (point == "4")
			{
				pointID = 4;
			}
			else if (point == "5")
			{
				pointID = 5;
			}
			else if (point == "6")
			{
				pointID = 6;
			}
			else if (point == "7")
			{
				pointID = 7;
			}
			else if (point == "8")
			{
				pointID = 8;
			}
			else if (point == "9")
			{
				pointID = 9;
			}
			else if (point == "10")
			{
				pointID = 10;
			}
			else if (point == "J")
			{
				pointID = 11;
			}
			else if (point == "Q")
			{
				pointID = 12;
			}
			else if (point == "K")
			{
				pointID = 13;
			}
			else if (point == "None")
			{//表示不出牌
				pointID = -1;
			}
			return pointID;
		}

		//获取牌点数
		public int getPointNumber(string point)
		{
			int pointNumber = 0;
			if (point == "A")
			{
				pointNumber = 1;
			}
			else if (point == "2")
			{
				pointNumber = 2;
			}
			else if (point == "3")
			{
				pointNumber = 3;
			}
			else if (point == "4")
			{
				pointNumber = 4;
			}
			else if (point == "5")
			{
				pointNumber = 5;
			}
			else if (point == "6")
			{
				pointNumber = 6;
			}
			else if (point == "7")
			{
				pointNumber = 7;
			}
			else if (point == "8")
			{
				pointNumber = 8;
			}
			else if (point == "9")
			{
				pointNumber = 9;
			}
			else if (point == "10")
			{
				// Tens and face cards count 0, "None" gives -1, and any other text falls through
				// to 0.
				pointNumber = 0;
			}
			else if (point == "J")
			{
				pointNumber = 0;
			}
			else if (point == "Q")
			{
				pointNumber = 0;
			}
			else if (point == "K")
			{
				pointNumber = 0;
			}
			else if (point == "None")
			{//表示不出牌
				pointNumber = -1;
			}
			return pointNumber;
		}

		//获取牌id
		//牌号1-13  1-黑桃 2-梅花 3-红心 4-方块
		//A  1-4
		//2  5-8
		//3  9-12
		//4  13-16
		//5  17-20
		//6  21-24
		//7  25-28
		//8  29-32
		//9  33-36
		//10 37-40
		//J  41-44
		//Q  45-48
		//K  49-52

		public int[] getCardIndexs()
		{
			int[] indexs = new int[6];
			string flower = "";
			string point = "";
			int id = 0;
			int flowerID = 0;
			int pointID = 0;
			for (int i = 0; i < 6; i++)
			{
				flower = listFlowers[i].value.Trim();
				point = listPoints[i].value.Trim();
				flowerID = getFlowerIndex(flower);
				pointID = getPointIndex(point);
				// Ids run four per rank in suit order: J (11) with suit 1 gives 41, and an A with
				// suit 4 gives 4. A slot with "None" in either popup gets 0.
				id = (pointID - 1) * 4 + flowerID;
				if (flower == "None" || point == "None")
				{
					id = 0;
				}
				indexs[i] = id;
			}
			return indexs;
		}
	}
}
