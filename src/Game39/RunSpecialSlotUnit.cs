/*
 * Animates a special reel column built from a list of SlotIcon rows spaced height pixels apart,
 * all scrolled by one shared head offset. Spin fades the rows in and starts GridStatus; each
 * SlotUpdate call nudges and accelerates the column (1, 2). After Stop, the column lays in the
 * aryiTarget icons (3), runs to rest (4), fades the other rows and bounces (5), then notifies
 * slotMachine and plays specialSlotAni. Rows rotate in the list when the head wraps, and
 * ChangeIcon fills the row entering at the top. In tree-house mode icon 21 spans two consecutive
 * rows, shown as variant 2 then variant 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Game39 {
	public class RunSpecialSlotUnit : MonoBehaviour {
	
		/// <summary>
		/// Result icons for the stop; ChangeIcon reads them from last to first because each new
		/// icon enters at the top.
		/// </summary>
		public List<long> aryiTarget = new List<long>();
		public int slotIconCount;

		[HideInInspector]
		public int GridStatus;
		private float currentHead;
		private float currentSpeed = 1;
		private Vector3 fixPos = Vector3.zero;

		private int height = 102;
		private int endCount;
		private float stopDegree;
		public List<SlotIcon> slotIconList = new List<SlotIcon> ();
		private int randomIndex = -1;

		private static float speed;
		private static float maxSpeed;

		public List<Animator> boneAni = new List<Animator>();
		public List<UISprite> rateWildSprit = new List<UISprite>();
		public List<Animator> rateWildAni = new List<Animator>();

		public UISprite picIconBigSprite;
		public SlotMachine slotMachine;

		/// <summary>
		/// Extra rows created by Init; in tree-house mode they are left out of the result index.
		/// </summary>
		public int additionalIconCound;
		public bool isTreeHouse;

		public int index;
		/// <summary>
		/// Set after the first half of a two-row icon 21 is placed, so the next row becomes the
		/// second half; state 2 will not begin stopping while it is set.
		/// </summary>
		private bool isBeforeTreeHouse;
		private bool isStop;

		public SpecialSlotUnitAni specialSlotAni;

		private ObjAlphaManager iconAlphaManager;

		public UIWidget boneIcon;

		private int boneEyeIndex = -1;
		private UIWidget rateWildIcon;
		/// <summary>
		/// Creates slotIconCount + 2 + additionalIconCound rows from children PicIcon0, PicIcon1
		/// and so on. Each gets an added ObjAlphaManager and sits at -height*i, so row 0 is on top.
		/// Run before Spin or SlotUpdate; a missing child throws.
		/// </summary>
		public void Init () {
			GameObject _obj;
			Vector2 _vec1 = Vector2.zero;

			iconAlphaManager = gameObject.GetComponent<ObjAlphaManager>();

			rateWildIcon = transform.Find ("RateWildIcon").GetComponent<UIWidget> ();

			for(int i = 0; i < slotIconCount + 2 + additionalIconCound; i++)
			{
				_obj = base.transform.Find (string.Format ("PicIcon{0}", i)).gameObject;
				ObjAlphaManager _mrg = _obj.gameObject.AddComponent<ObjAlphaManager> ();
				slotIconList.Add (new SlotIcon (_obj));
				slotIconList [i].alphaMgr = _obj.GetComponent<ObjAlphaManager> ();
				_vec1.y = -height * i;
				_obj.transform.localPosition = _vec1;
			}
		
		}


		/// <summary>
		/// specialSlotAni advances every frame, even while idle.
		/// </summary>
		public void SlotUpdate(){
			specialSlotAni.SlotUpdate ();

			switch (GridStatus) {
			case 0:
				return;
			// Spin sets speed 1, so this step raises the head by 1.5; from a head of 0 it switches
			// to state 2 at once.
			case 1:
				currentSpeed *= 1.5f;
				currentHead += currentSpeed;
			
				if (currentHead >= 0) {
					GridStatus = 2;
				}
				fixPositioning ();
				break;
			// Speed grows 1.5× per frame up to 45. When the head drops to 0 it gains one row
			// height, and the bottom row moves to the top of the list with a random icon.
			case 2:
				currentSpeed *= 1.5f;
				if (currentSpeed > 45) {
					currentSpeed = 45;
				}
			
				currentHead -= currentSpeed;
			
				if (currentHead <= 0) {
					currentHead = currentHead + height;
					slotIconList.Insert (0, slotIconList[slotIconList.Count - 1]);
					slotIconList.RemoveAt (slotIconList.Count - 1);
				
					ChangeIcon (0, false);
				}
				fixPositioning ();
				if (isStop && !isBeforeTreeHouse) {
					GridStatus = 3;
				}
				break;
			
			// Each wrap now places the next result icon; once every aryiTarget entry is placed,
			// the column runs to rest.
			case 3:
				currentHead -= currentSpeed;
			
				if (currentHead <= 0) {
					currentHead = currentHead + height;
					slotIconList.Insert (0, slotIconList[slotIconList.Count - 1]);
					slotIconList.RemoveAt (slotIconList.Count - 1);
				
					ChangeIcon (0, true);
				
					if (endCount >= aryiTarget.Count) {
						GridStatus = 4;
					}
				}
				fixPositioning ();

				break;
			// When the head reaches 0, every row but the first fades out; for index 1 the second
			// row stays as well.
			case 4:
				currentHead -= currentSpeed;
			
				if (currentHead <= 0) {
					for (int i = 0; i < slotIconList.Count; i++) {
						if (i != 0) {
							if(index == 1 && i == 1)
							{
								continue;
							}
							slotIconList [i].alphaMgr.alphaDuration = 5;
							slotIconList [i].alphaMgr.FadeOutPlay (null);
						}
					}
					GridStatus = 5;
					stopDegree = 0;
				}
			
				fixPositioning ();
				break;
			// The speed halves per frame and the head swings as a cosine scaled by half the speed.
			// From 45 it goes 22.5, 11.25, 5.625, so it stops on the third frame with the head
			// snapped to 0.
			case 5:
				currentSpeed *= 0.5f;
				if (currentSpeed < 6) {
					if(index == 1)
					{
						slotMachine.SetBottomEffectDepth(true);
						slotMachine.SetIconStopCount(true);
					}
					specialSlotAni.Play ();
					currentHead = 0;
					fixPositioning ();
					slotMachine.SetIconStopCount(true);
					
					GridStatus = 0;
					return;
				}
				currentHead = -currentSpeed * Mathf.Cos (stopDegree) * 0.5f;
				stopDegree += 0.8f;
				fixPositioning ();
				break;
			}
		
		}

		/// <summary>
		/// Row i is drawn i row heights below the head.
		/// </summary>
		public void fixPositioning() {
			for (int i = 0; i < slotIconList.Count; i++) {
				fixPos.y = currentHead - i * height;
				slotIconList [i].trans.localPosition = fixPos;
			}
		}

		public void SpecialSlotShow(){
			specialSlotAni.ShowBigIcon ();
		}

		/// <summary>
		/// Non-end calls draw a random icon with an exclusive upper bound: 22–34 normally, and
		/// 21–34 in tree-house mode before Stop, where a 21 forces 21 on the next row. End calls
		/// place results: with 5 rows, no extra rows and endCount 0, 1, 2, tempIndex is 2, 1, 0.
		/// Any exception goes to onErrorPacket instead of propagating.
		/// </summary>
		private void ChangeIcon(int index, bool isEnd)
		{
			try{
				if (!isEnd) {
					if (isTreeHouse) {
						if (!isBeforeTreeHouse) {
							if (!isStop) {
								randomIndex = UnityEngine.Random.Range (21, 35);
								if (randomIndex == 21) {
									isBeforeTreeHouse = true;
								} else {
									isBeforeTreeHouse = false;
								}
							} else {
								randomIndex = UnityEngine.Random.Range (22, 35);
							}
						} else {
							randomIndex = 21;
							isBeforeTreeHouse = false;
						}
					} else {
						randomIndex = UnityEngine.Random.Range (22, 35);
					}

					if (randomIndex == 21) {
						if(isBeforeTreeHouse)
						{
							slotIconList [index].SetIcon (randomIndex, 2);
						}
						else
						{
							slotIconList [index].SetIcon (randomIndex, 1);
						}
					} else {
						slotIconList [index].SetIcon (randomIndex, 0);
					}
				
				} else {
					int tempIndex = 0;
					if (!isTreeHouse) {
						tempIndex = (slotIconList.Count - 2) - endCount - 1;
					} else {
						tempIndex = (slotIconList.Count - 2 - additionalIconCound) - endCount - 1;
					}
					if (!isBeforeTreeHouse) {
						if (aryiTarget [tempIndex] == 21) {
							slotIconList [index].SetIcon (21, 2);
							isBeforeTreeHouse = true;
							endCount++;
							return;
						}
					}
					if (isBeforeTreeHouse) {
						if (aryiTarget [tempIndex] == 21) {
							slotIconList [index].SetIcon (21, 1);
							isBeforeTreeHouse = false;
							endCount++;
							return;
						}
					}
				
					slotIconList [index].SetIcon (aryiTarget [tempIndex], 0);
					endCount++;
				}
			}
			catch
			{
				XMain.instance.onErrorPacket();
			}
		}

		/// <summary>
		/// Fades the rows back in, skipping the rows the stop keeps visible, stops specialSlotAni
		/// and starts state 1.
		/// </summary>
		public void Spin ()
		{

			for (int i = 0; i < slotIconList.Count; i++) {
				if (i != 0) {
					if(index == 1 && i == 1)
					{
						continue;
					}
					slotIconList [i].alphaMgr.alphaDuration = 15;
					slotIconList [i].alphaMgr.FadeInPlay (null);
				}
			}



			specialSlotAni.Stop ();
			currentSpeed = 1;
			GridStatus = 1;
		}
		/// <summary>
		/// Arms the stop and restarts the result counter; state 2 moves to state 3 on its next
		/// frame unless a two-row 21 is half placed.
		/// </summary>
		public void Stop ()
		{
			endCount = 0;
			isStop = true;
			currentSpeed = 75;
		}

		/// <summary>
		/// Index 14 uses the second animator and sprite with aryiTarget[1]; any other value uses
		/// the first with aryiTarget[0].
		/// </summary>
		public void RateWildIsShow(bool isShow, int Index = -1){
			rateWildIcon.alpha = isShow ? 1 : 0;
			if(Index == 14){
				rateWildAni[1].gameObject.SetActive(true);
				rateWildSprit[1].spriteName = "icon_" + aryiTarget[1];
				rateWildSprit[1].alpha = 1;
			}else{
				rateWildAni[0].gameObject.SetActive(true);
				rateWildSprit[0].spriteName = "icon_" + aryiTarget[0];
				rateWildSprit[0].alpha = 1;
			}
		}

		public void RateWildClose(){
			for(int i = 0; i < rateWildSprit.Count; i++){
				rateWildAni[i].gameObject.SetActive(false);
				rateWildSprit[i].alpha = 0;
			}
		}

		/// <summary>
		/// Applies SetAlpha0 only to rows currently showing icon 22.
		/// </summary>
		public void SetSingleIconAlpha0(bool isShow)
		{
			for(int i=0;i<slotIconList.Count;i++)
			{
				if(slotIconList[i].GetIconIndex() == 22)
				{
					
					slotIconList[i].SetAlpha0(isShow);				
				}
		
			}
		}
	
		public void SetIconAlpha (float alphaValue)
		{
			iconAlphaManager.SetAlpha(alphaValue);
		}
		public void BoneEyeIconIsShow(bool isShow, int Index = -1){
			boneEyeIndex = Index;
			boneIcon.alpha = isShow ? 1 : 0;

			if(boneEyeIndex == 14){
				boneAni[1].gameObject.SetActive(true);
			}else{
				boneAni[0].gameObject.SetActive(true);
			}
		}

		public void BoneEyeIconClose(){
			for(int i = 0; i < boneAni.Count; i++){
				boneAni[i].gameObject.SetActive(false);
			}
		}

		public void IconRootFadeOutPlay()
		{
			iconAlphaManager.FadeOutPlay(IconRootFinishedFadeOut);
		}
		
		public void IconRootFinishedFadeOut()
		{
 			slotMachine.IconRootFinishedFadeOut();
		}

		public void IconRootFadeInPlay()
		{
			iconAlphaManager.FadeInPlay(IconRootFinishedFadeIn);
		}

		public void IconRootFinishedFadeIn()
		{
			slotMachine.IconRootFinishedFadeIn();
		}


		public List<SlotIcon> GetSlotIconListValue(){
			return slotIconList;
		}

		/// <summary>
		/// Copies sprite names row by row; the argument needs at least as many entries as
		/// slotIconList.
		/// </summary>
		public void SetIconListValue (List<SlotIcon> iconSpriteName) {
			for (int i=0; i<slotIconList.Count; i++) {
				slotIconList [i].SetIconSpriteName (iconSpriteName [i].GetIconSpriteName ());
			}
		}

		#region Reset
		public void Reset ()
		{
			BothReset ();			
		}
		
		public void ReSpinReset ()
		{
			BothReset ();
		}
		
		/// <summary>
		/// Clears only the stop request; endCount is reset by Stop.
		/// </summary>
		void BothReset ()
		{
			isStop = false;
		}
		#endregion
		
	}
}//namespace
