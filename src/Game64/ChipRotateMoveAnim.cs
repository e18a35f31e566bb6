/*
 * Flies a spinning chip to a target after an optional frame delay, then reports the bet and
 * recycles itself through SelfChipMoveAnimMgr.recoveryRotate. show uses GameData.GetChipIndex on
 * the bet amount to choose one child of m_goChips, restarts that child's TweenRotation tweens and
 * starts the flight. Update first counts off the delay, then eases the chip with SmoothDamp.
 * Unlike the fading chip, this one fires its callback the moment it arrives and hides every chip
 * child at once.
 */
using UnityEngine;

namespace Game64 {
	public class ChipRotateMoveAnim : MonoBehaviour {
		private SelfChipMoveAnimMgr mother;
		public GameObject[] m_goChips = new GameObject[6];
		private Transform trans;
		private Vector3 posTarget;
		private float fSmoothTime = 0.15f;
		private bool bPlayFly;
		private Vector3 velovity = Vector3.zero;
		private int betAreaIndex;
		private int betMoney;
		private int m_nChipIndex;
		/// <summary>
		/// Loop counter shared by stop and flyFinished.
		/// </summary>
		private int i;
		public onFinished chipOutFinished;

		private int m_nTick;
		private int m_nDelay;

		public delegate void onFinished(int betAreaIndex, int betMoney);

		public void init(SelfChipMoveAnimMgr mother)
		{
			this.mother = mother;
			trans = gameObject.transform;
		}

		void Update()
		{
			if(bPlayFly) {

				// m_nDelay counts Update calls: with delay 3, the first three frames only raise
				// m_nTick to 3 and movement starts on the fourth; with delay 0 it moves on the
				// first frame.
				if (m_nTick < m_nDelay)
				{
					m_nTick++;
					return;
				}
				else
				{
					if (Vector3.Distance(trans.position, posTarget) < 0.1f)
					{
						flyFinished();
					}
					trans.position = Vector3.SmoothDamp(trans.position, posTarget, ref velovity, fSmoothTime);
				}

			}
		}

		public void show(int delay, int betAreaIndex, int betMoney, Vector2 init, Vector2 target, onFinished chipOutFinished) {
			this.betAreaIndex = betAreaIndex;
			this.betMoney = betMoney;

			m_nChipIndex = GameRoot.instance.m_GameMain.m_GameData.GetChipIndex(betMoney);
			m_goChips[m_nChipIndex].SetActive(true);
			TweenRotation[] tweenRotationArr = m_goChips[m_nChipIndex].GetComponentsInChildren<TweenRotation>();
			if(tweenRotationArr.Length > 0) {
				foreach(TweenRotation t in tweenRotationArr) {
					// ResetToBeginning before PlayForward restarts the spin from its start, even
					// if the chip was used before.
					t.ResetToBeginning();
					t.PlayForward();
				}
			}
			setChipOutFinished(chipOutFinished);
			playFly(delay, init,target);
		}

		private void setChipOutFinished(onFinished callBack = null) {
			if(callBack != null) {
				chipOutFinished = callBack;
			}
		}

		private void playFly(int delay, Vector3 init ,Vector3 target) {
			bPlayFly = true;
			m_nTick = 0;
			m_nDelay = delay;
			trans.position = init;
			posTarget = target;
		}

		public void stop() {
			if(chipOutFinished != null) {
				chipOutFinished = null;
			}
			for(i = 0; i < m_goChips.Length; i++) {
				m_goChips[i].SetActive(false);
			}

			recovery();
		}

		public void reset() {
			stop();
			bPlayFly = false;
		}

		public void setSmoothTime(float smoothTime) {
			if(smoothTime < 0) {
				smoothTime = 0;
			}
			fSmoothTime = smoothTime;
		}

		private void flyFinished() {
			if(bPlayFly) {
				bPlayFly = false;
				if(chipOutFinished != null) {
					chipOutFinished(betAreaIndex , betMoney);
					chipOutFinished = null;
				}

				for(i = 0; i < m_goChips.Length; i++) {
					m_goChips[i].SetActive(false);
				}

				recovery();
			}
		}

		private void recovery() {
			mother.recoveryRotate(gameObject);
		}
	}
}
