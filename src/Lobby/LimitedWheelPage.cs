/*
 * Runs a 20-slot prize wheel: RcvCardData takes the prize kind and a list of slot kinds, reorders
 * the list, and starts SetItemListRoteData, which lays out one sprite every 18 degrees, finds the
 * slot holding the prize and sets status to 1. Update then works as a per-frame state machine on
 * the shared fields status, force, totalSpin and hopeFinalDestination. Status 1 speeds up, plans a
 * stopping angle and slows down. Status 2 snaps the wheel to that angle. Status 3 starts
 * ExchangePrize, whose message box callback OnPrizeMsgOK destroys the slot sprites and closes the
 * job.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace Lobby
{
	public class LimitedWheelPage : MonoBehaviour
	{
		public GameObject Roultte;
		public GameObject ItemList;
		public GameObject CardItemPrefab;
		public GameObject PrizeItem;
		public GameObject MsgBox;
		public GameObject needle;
		public GameObject RoulettePanel;
		public UISprite selectIndex;

		/// <summary>
		/// Slot objects indexed by slot number; each object's name is its index as text, which
		/// StopIndex parses back.
		/// </summary>
		private GameObject[] UpCardItem;
		private float Timer;
		private float RoteDegree;
		private int PrizeIndex;
		private Transform InteriorLight;
		private static int fixedAngle;
		private int CardKindIndex;
		private int ListIndex;
		private int PrizeKind;
		private int RoultteStopIndex;
		public UILabel dayTxt;
		public UILabel msgTxt;

		private List<int> cardIndex = new List<int>();
		private string msg = string.Empty;
		private bool ccw;

		public GameObject pin;
		private float shmShakeDegree;
		/// <summary>
		/// Frames elapsed since the spin began; it selects the acceleration, coast, planning and
		/// braking phases.
		/// </summary>
		private int counter;
		/// <summary>
		/// 0 idle, 1 spinning, 2 settling, 3 award pending.
		/// </summary>
		private int status;
		/// <summary>
		/// Unsigned degrees turned in this spin; the direction sign is applied only when it is
		/// written to transforms.
		/// </summary>
		private float totalSpin;
		/// <summary>
		/// Speed scaled by 25, so each frame turns force/25 degrees, e.g. 596 gives 23.84 degrees.
		/// </summary>
		private float force;

		private float remainForce = 1;  //    剩餘的旋轉力
		private float acc = 5f;         // 外力參數
		private int accTimeUnder = 120;	//前段作用時間
		private int countStopAt = 150;  //中段作用時間
		private int minimumRotate = 2;  //  完整轉幾圈
		private float shmForceDec = 0.9f;
		/// <summary>
		/// Holds the target slot index from SetItemListRoteData, mirrored once for clockwise spins
		/// at the planning frame.
		/// </summary>
		private float destination = 90;
		
		private float shmDegree;
		private float shmForce;
		private float hopeFinalDestination;
		private float trimedDegree;
		private float delta = 999;
		private float difference;
		private Vector3 oyi = new Vector3(0, 0, 1);
		
		private Vector3 tempVector = new Vector3(0, 0, 0);
		private float difference1;

		public AudioClip backgroundSound;
		public AudioClip lightAudioClip;
		
		AudioSource bgMusic;
		
		public void Init()
		{
			// Starts the looping background clip; OnDestroy stops it.
			bgMusic = SoundPlayer.PlayOnlyOne(backgroundSound, true);
			bgMusic.volume = SoundPlayer.mSoundVolume;
			if (Roultte != null)
			{
				if (Roultte.transform != null)
				{
					// The inspector value of RoulettePanel is replaced only when a child with that
					// name exists.
					Transform RoulettePanelTransform = Roultte.transform.Find("RoulettePanel");
					if (RoulettePanelTransform != null)
					{
						RoulettePanel = RoulettePanelTransform.gameObject;
					}
				}
			}
		}

		void Update()
		{
			switch (status)
			{
				case 0:
					break;
				case 1:
					// From force 1, frames 1 to 119 each add 5, reaching 596; frames 120 to 149
					// match no branch, so the speed stays level until planning.
					counter++;
					if (counter < accTimeUnder)
					{
						force += acc;
					}
					else if (counter == countStopAt)
					{
						// Planning runs on exactly one frame, so destination is mirrored only once
						// per spin.
						trimedDegree = totalSpin % 360;
						
						// destination是設定的目標轉輪位置 
						// 如果 ccw = false，代表要往左轉、所以目標位置也會相異
						// 預設轉輪正位置是 - 9 到 9 度。
						if (!ccw)
						{ //非順時針
							// Slot i sits at -18i degrees on ItemList, so a clockwise turn of
							// (20-i)*18 ends where a counterclockwise turn of 18i does: for i=5,
							// -270 and +90 are the same angle.
							destination = 20 - destination;
						}

						// (轉輪上的位置 * 18度 - 轉輪的現在位置) 算出需轉動的角度差異
						difference = destination * 18 - trimedDegree;
						
						// 完整轉的圈數
						difference = difference + (minimumRotate * 360);
						
						// 轉盤目標
						hopeFinalDestination = 0 + totalSpin + difference;

						// With force 596 and difference 710, delta = 596 / (1420/596 + 1) ≈ 176;
						// it sets how much later frames brake.
						delta = force / ( difference * 2f / force + remainForce);
					}
					else if (counter > countStopAt)
					{
						// Each check predicts the next frame's position from a reduced force. More
						// than 90 degrees from the goal, braking is light and force never goes
						// below 150.
						if (totalSpin + (force - delta / 12f) / 25f < hopeFinalDestination - 90)
						{//90 = 目標對準,很重要
							if (force - delta / 15f > 150)
							{//150 = 停止轉動力
								force -= delta / 15f;
							}
						}
						else if (totalSpin + (force - delta / 8f) / 25f > (hopeFinalDestination - 90) &&
						         totalSpin + (force - delta / 8f) / 25f < hopeFinalDestination)
						{
							if (force - delta / 10f > 60)
							{
								force -= delta / 10f;
							}
						}
						else if (totalSpin + force / 25 >= hopeFinalDestination)
						{//修理不準的 
							// Sets the last step so this frame's rotation lands near the goal.
							// Status 2 then writes the exact angle, so a leftover error is
							// overwritten.
							force = (hopeFinalDestination - totalSpin) * 25f - force;
							status = 2;
						}
					}
					// Zero or negative force cannot turn the wheel backwards; it just moves to
					// settling.
					if (force > 0)
					{
						if (ccw)
						{
							oyi.z = force / 25f;
						}
						else
						{
							oyi.z = -1 * force / 25f;
						}
						
						// Both wheel and item ring turn by the same amount so the sprites stay on
						// their segments.
						Roultte.transform.Rotate(oyi);//真正旋轉
						ItemList.transform.Rotate(oyi);
						totalSpin += force/25f;//還是可以力/25
					
					}
					else
					{
						status = 2;
					}
					break;
				case 2:
					shmDegree += shmShakeDegree;
					shmForce *= shmForceDec;
					if (ccw)
					{
						// Angles here are absolute, not added, so each frame sets the wheel to the
						// goal plus a decaying cosine term.
						tempVector.z = hopeFinalDestination + shmForce * Mathf.Cos(shmDegree);
					}
					else
					{
						tempVector.z = hopeFinalDestination * -1 - shmForce * Mathf.Cos(shmDegree);
					}
					Roultte.transform.localEulerAngles = tempVector;
					ItemList.transform.localEulerAngles = tempVector;
					if (shmForce < 0.1)
					{
						status = 3;
						// Stores the exact goal so the next spin's setup starts from the rest
						// angle.
						totalSpin = hopeFinalDestination;
					}
					break;
				case 3:
					StartCoroutine(ExchangePrize());
					// Reset at once so the coroutine is not started again on the next frame.
					status = 0;
					break; 
			}
		}

		public void RcvCardData(int prizeKindData, List<int> indexNameData, int dayData, string msgTxtData)
		{

			Init();
			PrizeKind = prizeKindData;
			// Keeps a reference to the caller's list, which SetRandomIndex then reorders in place.
			cardIndex = indexNameData;
			dayTxt.text = dayData.ToString();
			msgTxt.text = msgTxtData;
			SetRandomIndex();

			StartCoroutine(SetItemListRoteData());
		}

		/// <summary>
		/// Draws 20 entries at random without replacement and moves them to the end of the list.
		/// With exactly 20 entries this is a full shuffle. With 25, slots 0 to 19 end up as the 5
		/// entries left undrawn followed by the first 15 drawn. Fewer than 20 entries makes the
		/// indexing fail.
		/// </summary>
		public void SetRandomIndex()
		{
			int randomNum = 0;
			int[] drawn = new int[20];

			for(int i=0; i<20; i++)
			{
				randomNum = UnityEngine.Random.Range(0, cardIndex.Count);
				drawn[i] = cardIndex[randomNum];
				cardIndex.RemoveAt(randomNum);
			}

			for(int i=0; i<20; i++)
			{
				cardIndex.Add(drawn[i]);
			}
		}

		IEnumerator ExchangePrize()
		{
			// The one-second pause lets the settled wheel be seen before the message covers it.
			yield return new WaitForSeconds(1f);

			// Kinds 1 to 23 append to a fixed prefix, and kinds 24 to 28 replace it. Any other
			// kind is looked up as an item and uses its name.
			if (PrizeKind > 0 && PrizeKind <= 28)
			{
				string prizeText = "星幣";

				switch (PrizeKind)
				{
					case 1:
						prizeText += "銘謝惠顧";
						break;
					case 2:
						prizeText += "200";
						break;
					case 3:
						prizeText += "300";
						break;
					case 4:
						prizeText += "500";
						break;
					case 5:
						prizeText += "800";
						break;
					case 6:
						prizeText += "1000";
						break;
					case 7:
						prizeText += "2000";
						break;
					case 8:
						prizeText += "3000";
						break;
					case 9:
						prizeText += "5000";
						break;
					case 10:
						prizeText += "8000";
						break;
					case 11:
						prizeText += "10000";
						break;
					case 12:
						prizeText += "15000";
						break;
					case 13:
						prizeText += "20000";
						break;
					case 14:
						prizeText += "30000";
						break;
					case 15:
						prizeText += "40000";
						break;
					case 16:
						prizeText += "50000";
						break;
					case 17:
						prizeText += "100000";
						break;
					case 18:
						prizeText += "200000";
						break;
					case 19:
						prizeText += "500000";
						break;
					case 20:
						prizeText += "1000000";
						break;
					case 21:
						prizeText += "2000000";
						break;
					case 22:
						prizeText += "3000000";
						break;
					case 23:
						prizeText += "5000000";
						break;
					case 24:
						prizeText = "摸彩券1張";
						break;
					case 25:
						prizeText = "摸彩券2張";
						break;
					case 26:
						prizeText = "摸彩券3張";
						break;
					case 27:
						prizeText = "摸彩券4張";
						break;
					case 28:
						prizeText = "摸彩券5張";
						break;
				}

				msg = RentetiaUtility.GetSystemMsg(247) + " " + prizeText;
			}
			else
			{
				msg = RentetiaUtility.GetSystemMsg(247) + " " + ItemInfo.getItemInfo(PrizeKind).itemName;
			}

			selectIndex.alpha = 1;
			
			// OnPrizeMsgOK runs when the Ok button is pressed and does the cleanup.
			UIMsgBox.Show(msg, OnPrizeMsgOK, null, MsgBoxType.MsgBoxType_Ok, 0f);
			
			UIMsgBox.setPanel(true);
			
			SoundPlayer.PlaySound(lightAudioClip, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound).volume =
				SoundPlayer.mSoundVolume;

			MissionAchieveNetwork.CheckEventStatus();
		}

		void OnPrizeMsgOK(GameObject obj)
		{
			if (XMain.instance.lobby != null)
			{
				if (XMain.instance.lobby.launchBar != null)
				{
					XMain.instance.lobby.launchBar.lockBag = false;
				}

			}

			// Only the first 20 entries are checked, and each is checked against the array length,
			// so a shorter array or empty slots are skipped.
			for (int i = 0; i < 20; i++)
			{
				if( i < UpCardItem.Length && UpCardItem[i] != null )
				{
					Destroy(UpCardItem[i]);
				}
			}

			selectIndex.alpha = 0;
			
			LobbyPreJobBase.delJob();
		}

		/// <summary>
		/// Needs PrizeKind among the first 20 list entries; otherwise PrizeIndexData[0] fails. When
		/// the prize appears more than once, the first slot holding it is the target.
		/// </summary>
		public IEnumerator SetItemListRoteData()
		{
			ReviseItemAngles();
			List<int> PrizeIndexData = new List<int>();
			for (int i = 0; i < 20; i++)
			{
				if (cardIndex[i] == PrizeKind)
				{
					PrizeIndexData.Add(i);
				}
			}
			PrizeIndex = PrizeIndexData[0];
			UpCardItem = new GameObject[20];

			// The array is always freshly created, so every slot passes the null check and gets
			// built.
			for (int i = 0; i < 20; i++)
			{
				if (UpCardItem[i] == null)
				{
					GameObject UpCardItemTemp = Instantiate(CardItemPrefab);
					UpCardItemTemp.transform.parent = ItemList.transform;
					UpCardItemTemp.transform.localScale = new Vector3(1, 1, 1);
					Vector3 pivot = new Vector3(0, 0, 0);
					Vector3 point = new Vector3(0, 340f, 0);
					// Slot 5 is rotated by -90 degrees, which moves (0, 340) to (340, 0).
					Vector3 angles = new Vector3(0, 0, -18*i);
					Vector3 rePoint = RotatePointAroundPivot(point, pivot, angles);
					UpCardItemTemp.transform.localPosition = new Vector3(rePoint.x, rePoint.y, rePoint.z);
					UpCardItemTemp.transform.localEulerAngles = new Vector3(0, 0, -18*i);
					UpCardItemTemp.name = i.ToString();

					UpCardItem[i] = UpCardItemTemp;

					if (i == PrizeIndex)
					{
						if (PrizeKind > 0 && PrizeKind <= 28)
						{
							// Kind 1 and kinds 24 to 28 use a sprite named by the number itself.
							// The other built-in kinds use "rentetia" plus the amount.
							if (PrizeKind == 1 || PrizeKind == 24 || PrizeKind == 25 || PrizeKind == 26 || PrizeKind == 27 || PrizeKind == 28)
								UpCardItem[i].GetComponent<UISprite>().spriteName = PrizeKind.ToString();
							else
							{
								UpCardItem[i].GetComponent<UISprite>().spriteName = SetUISpriteName(PrizeKind);
							}
						}
						else
						{
							UpCardItem[i].GetComponent<UISprite>().spriteName = ItemInfo.getItemInfo(PrizeKind).code;
						}
					}
					else
					{

						if (cardIndex[i] > 0 && cardIndex[i] <= 28)
						{
							if (cardIndex[i] == 1 || cardIndex[i] == 24 || cardIndex[i] == 25 || cardIndex[i] == 26 || cardIndex[i] == 27 || cardIndex[i] == 28)
								UpCardItem[i].GetComponent<UISprite>().spriteName = cardIndex[i].ToString();
							else
							{
								UpCardItem[i].GetComponent<UISprite>().spriteName = SetUISpriteName(cardIndex[i]);
							}
						}
						else
						{
							UpCardItem[i].GetComponent<UISprite>().spriteName = ItemInfo.getItemInfo(cardIndex[i]).code;
						}
					}

					// Builds one slot every 0.05 seconds, so laying out all 20 takes about one
					// second.
					yield return new WaitForSeconds(0.05f);
				}
			}
			RoultteStopIndex = PrizeIndex;
			PrizeIndexData.Clear();
			
			if(ccw)
			{
				// Applies last spin's unreduced angle with its direction sign before totalSpin is
				// cut to the range 0 to 360.
				tempVector.z = totalSpin;
			}else{
				tempVector.z = totalSpin *-1;
			}
			shmDegree = 0;
			counter = 0;
			force = 1;
			totalSpin = totalSpin % 360;
			// Planning in Update turns this slot number into a rest angle of 18 degrees per slot.
			destination = RoultteStopIndex;

			Roultte.transform.localEulerAngles = tempVector;
			ItemList.transform.localEulerAngles = tempVector;
			
			// Setting status last keeps Update from spinning before all slots exist and the
			// counters are reset.
			status = 1;
		}

		/// <summary>
		/// Kinds outside 2 to 23 return the bare prefix "rentetia".
		/// </summary>
		private string SetUISpriteName(int prizeKind)
		{
			string spriteName = "rentetia";
			
			// The amounts match those ExchangePrize appends for the same kinds, so sprite and
			// message agree.
			switch (prizeKind)
			{
				case 2: 
					spriteName += "200";
					break;
				case 3: 
					spriteName += "300";
					break;
				case 4: 
					spriteName += "500";
					break;
				case 5: 
					spriteName += "800";
					break;
				case 6: 
					spriteName += "1000";
					break;
				case 7: 
					spriteName += "2000";
					break;
				case 8: 
					spriteName += "3000";
					break;
				case 9: 
					spriteName += "5000";
					break;
				case 10: 
					spriteName += "8000";
					break;
				case 11: 
					spriteName += "10000";
					break;
				case 12: 
					spriteName += "15000";
					break;
				case 13: 
					spriteName += "20000";
					break;
				case 14: 
					spriteName += "30000";
					break;
				case 15: 
					spriteName += "40000";
					break;
				case 16: 
					spriteName += "50000";
					break;
				case 17: 
					spriteName += "100000";
					break;
				case 18: 
					spriteName += "200000";
					break;
				case 19: 
					spriteName += "500000";
					break;
				case 20: 
					spriteName += "1000000";
					break;
				case 21: 
					spriteName += "2000000";
					break;
				case 22: 
					spriteName += "3000000";
					break;
				case 23: 
					spriteName += "5000000";
					break;
			}
			
			return spriteName;
		}

		/// <summary>
		/// Rotating (0, 340) about the origin by (0, 0, -18) gives about (105.1, 323.4).
		/// </summary>
		public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
		{
			Vector3 dir = point - pivot; //Get vector from pivot to point
			dir = Quaternion.Euler(angles) * dir; //Rotate vector
			point = dir + pivot; //Add pivot point to vector offset

			return point;
		}

		/// <summary>
		/// 計算停滯的圖片Index
		/// </summary>
		public int StopIndex(int BoxKind)
		{
			int index = 0;
			int PrizeRange = -1;
			int[] PrizeIndexData = new int[20];

			// Collects the slot indices whose sprite equals the prize item's code, then picks one
			// at random and stores that object in PrizeItem.
			for (int i = 0; i < 20; i++)
			{
				if (UpCardItem[i] != null)
				{
					string spriteName = UpCardItem[i].GetComponent<UISprite>().spriteName;
					
					if (spriteName == ItemInfo.getItemInfo(PrizeKind).code)
					{
							PrizeRange++;
							index = int.Parse(UpCardItem[i].name);
							PrizeIndexData[PrizeRange] = index;			//c# 有這樣寫法，陣列內放自己的Index
					}
				}
			}

			index = PrizeIndexData[UnityEngine.Random.Range(0, PrizeRange + 1)];
			PrizeItem = UpCardItem[index];

			return index;
		}

		/// <summary>
		/// Keeps only the part of the wheel angle past the last 18-degree step and writes it to
		/// ItemList. For z=100 the part is 10, which is over 9, so ItemList gets -8; for z=95 it
		/// gets 5. A part of exactly 9 matches neither branch, and ItemList is left unchanged.
		/// </summary>
		private void ReviseItemAngles()
		{
			//很重要，下次bug再來會比較快
			if (Roultte.transform.localEulerAngles.z == 0)
			{
				ItemList.transform.localEulerAngles = new Vector3(0, 0, 0);
			}
			else if (Roultte.transform.localEulerAngles.z < 0)
			{
				int remainder = (int)(Roultte.transform.localEulerAngles.z / 18);
				float revise = Roultte.transform.localEulerAngles.z - (remainder * 18);

				if (revise < -9)
				{
					ItemList.transform.localEulerAngles = new Vector3(0, 0, revise + 9);
				}
				else if (revise > -9)
				{
					ItemList.transform.localEulerAngles = new Vector3(0, 0, revise);
				}
			}
			else if (Roultte.transform.localEulerAngles.z > 0)
			{
				int remainder = (int)(Roultte.transform.localEulerAngles.z / 18);
				float revise = Roultte.transform.localEulerAngles.z - (remainder * 18);
				if (revise > 9)
				{
					ItemList.transform.localEulerAngles = new Vector3(0, 0, revise - 18);
				}
				else if (revise < 9)
				{
					ItemList.transform.localEulerAngles = new Vector3(0, 0, revise);
				}
			}
		}
		
		void OnDestroy()
		{
			// Stops the single looping track and this page's own source, then resets the needle
			// rotation.
			SoundPlayer.StopOnlyOne();

			if( bgMusic != null )
			{
				bgMusic.Stop();
			}

			if (needle != null)
			{
				if (needle.transform != null)
				{
					needle.transform.eulerAngles = new Vector3(0, 0, 0);
				}
			}
		}
	}
}
