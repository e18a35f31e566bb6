/*
 * Counts a ball award up on screen with one sprite digit per place, raising the ball count and the
 * score as it goes. SetScore records the starting values, grows the digit pool and starts
 * RunScorePlay, which sets isRunScoreSuccess when the count reaches the award. Reset hides
 * everything for the next award.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game16 {
	public class RunScore : MonoBehaviour {
		public GameM gameM;
		public GameObject numPrefab;
		public int spacing = 80;
		public string spriteNameFront = string.Empty;

		[HideInInspector]
		public int addBall;
		[HideInInspector]
		public bool isRunScoreSuccess;

		private List<NumObj> numObjs = new List<NumObj>();
		private UIWidget objUIWidget;
		private float fWaitTime = 0.03f;
		private int currentAniState;
		private long beforeScore;
		private int beforeBall;

		void Start() {
			numPrefab.SetActive(false);
			objUIWidget = gameObject.GetComponent<UIWidget>();
		}

		public void SetScore(int ball) {
			beforeScore = gameM.controlPanel.scoreValue;
			beforeBall = gameM.samurai.GetBallNum();
			string digits = ball.ToString();
			addBall = ball;
			while (numObjs.Count < digits.Length) {
				numObjs.Add(new NumObj(NGUITools.AddChild(gameObject, numPrefab), numPrefab, spriteNameFront));
			}
			SetNumReset();
			PlayBonusScoreAni();
		}

		public void PlayBonusScoreAni() {
			objUIWidget.alpha = 1;
			CoroutineMgr.GetInstance.StartCoroutine(RunScorePlay());
		}

		public IEnumerator RunScorePlay() {
			int count;
			int aa;
			float posX;
			aa = 0;
			count = 0;
			while (true) {
				if (addBall > 0) {
					// Steps by a fiftieth of the award, at least 1, so an award of 1234 advances
					// by 24 per wait. The last step clamps to the award and sets the ball count
					// absolutely, so the running AddBallNum calls cannot overshoot.
					aa = Mathf.Max(1, addBall / 50);
					if (count >= addBall) {
						count = addBall;
					} else {
						if (count + aa > addBall) {
							count = addBall;
							gameM.samurai.SetBallNum(count + beforeBall);
							gameM.controlPanel.scoreValue = count * gameM.GetCurrentRentetiaMoney() + beforeScore;
						} else {
							count += aa;
							gameM.samurai.AddBallNum(aa);
							gameM.controlPanel.scoreValue = count * gameM.GetCurrentRentetiaMoney() + beforeScore;
						}
					}
					// Centres the digits: three digits at spacing 80 sit at -80, 0 and 80.
					posX = -(count.ToString().Length - 1f) / 2f * spacing;
					for(int i = 0; i < count.ToString().Length; i++) {
						numObjs[i].SetPosX(posX);
						posX += spacing;
						numObjs[i].SetText(count.ToString().Substring(i,1));
						numObjs[i].Show();
					}
					// Clearing addBall makes the loop exit after one more wait; an award of 0
					// never sets the success flag.
					if (count == addBall) {
						isRunScoreSuccess = true;
						addBall = 0;
					}
					yield return new WaitForSeconds(fWaitTime);
				}
				else {
					break;
				}
			}
		}

		public bool GetIsRunScoreSuccess() {
			return isRunScoreSuccess;
		}

		private void SetNumReset() {
			for (int i = 0; i < numObjs.Count; i++) {
				numObjs[i].ReSet();
			}
		}

		public void Reset() {
			isRunScoreSuccess = false;
			objUIWidget.alpha = 0;
			SetNumReset();
		}
	}
}
