/*
 * Animates a money label counting from the old balance to a new one while playing a coin particle
 * effect. Awake instantiates the effect prefab as a child. setFirstMoney must seed the balance
 * first, because an m_iOldMoney of -1 blocks both Update and setChangeMoney. A change starts a
 * run, and changes that arrive mid-run are queued. When Update's counter reaches zero, the next
 * queued change starts from the balance reached, or the run ends and the label shows
 * m_iCurrentMoney.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Game11
{
	public class CFollowCoinsEffect : MonoBehaviour
	{
		public int m_iCurrentMoney;
		private int m_iPlusMenoy;

		private CCoinsParticle m_conisEffect;
		public UILabel m_pDisplayerMoney;

		private Queue<int> m_qureChangeMoney = new Queue<int> ();

		bool m_bRun = false;

		Game m_game = null;

		void Awake()
		{
			CreatConisEffect ();
		}

		public void init(Game game)
		{
			m_game = game;
		}

		private void CreatConisEffect ()
		{
			Vector3 objPos = new Vector3 (68.0f, -29.0f);
			Vector3 objScale = new Vector3 (0.5f, 0.5f, 1);
			GameObject obj = GameObject.Instantiate (Game.m_Res.m_prefabMoneyEffect) as GameObject;

			obj.transform.parent = gameObject.transform;
			obj.transform.localPosition = objPos;
			obj.transform.localScale = objScale;

			m_conisEffect = obj.GetComponent<CCoinsParticle> ();

		}


		private void ShowPlusConis ()
		{			
			m_conisEffect.playPlusCoins ();
		}

		/// <summary>
		/// Loss coins play only when the game's m_bTween flag is set.
		/// </summary>
		private void ShowMinusConis ()
		{
			if (m_game.m_bTween) {
				m_conisEffect.playMinusConis ();
			}
		}

		private void setMoney (int iMoney)
		{
			if (m_pDisplayerMoney)
				m_pDisplayerMoney.text = (iMoney).ToString ();
		}

		float m_fTempPlusMoney;
		float m_fVelocity;
		int m_iTempPlusMoney;
		int m_iOldMoney = -1;

		/// <summary>
		/// The remaining distance eases toward zero over about 0.25 seconds and is floored each
		/// frame, so it reaches exactly 0. Example: old 100 and change +50. The remainder starts at
		/// 50 and the label shows 100 + (50 - remainder), ending at 150. For -50 the label shows
		/// 100 + (-50 + remainder), falling to 50.
		/// </summary>
		void Update ()
		{
			if (!m_bRun || m_iOldMoney == -1) 
				return;

			m_fTempPlusMoney = m_iTempPlusMoney;
			m_fTempPlusMoney = Mathf.SmoothDamp (m_fTempPlusMoney, 0, ref m_fVelocity, 0.25f);
			m_iTempPlusMoney = Mathf.FloorToInt (m_fTempPlusMoney);

			if (m_iPlusMenoy >= 0) {
				setMoney (m_iOldMoney + (m_iPlusMenoy - m_iTempPlusMoney));
			} else {
				setMoney (m_iOldMoney + (m_iPlusMenoy + m_iTempPlusMoney));
			}

			if (m_iTempPlusMoney == 0) {
				m_iOldMoney = m_iCurrentMoney;
				checkQueueChangeMoney ();
			}

		}

		private void checkQueueChangeMoney ()
		{
			if (m_qureChangeMoney.Count > 0) {
				int nextValue = m_qureChangeMoney.Dequeue ();
				int iPlusMoney = nextValue - m_iOldMoney;
				setStartConisEffect (iPlusMoney, nextValue);
			}else{
                endRunCoins();
			}
		}

		/**
		 * 在結算前如果還在累計錢，會有機會遺失累計錢
		 * 因此做一個累計盤存功能，當結算時發現還在累計錢，就會把錢先放到队列做排程
		 * 要當沒發生這種事。
		 * */
		private void setStartConisEffect (int iPlusMoney, int iCurrentMoney)
		{
			m_conisEffect.turnOnAll ();
			m_bRun = true;
			m_fVelocity = 0;
			m_iPlusMenoy = iPlusMoney;
			m_iCurrentMoney = iCurrentMoney;

			if (m_iPlusMenoy > 0) {
				ShowPlusConis ();
			} else {
				ShowMinusConis ();
			}

			// The counter always counts down a positive distance, and the sign is kept in
			// m_iPlusMenoy.
			m_iTempPlusMoney = Mathf.Abs (m_iPlusMenoy);
			m_fTempPlusMoney = m_iTempPlusMoney;
		}

		public void setFirstMoney (int iMoney)
		{
			m_iCurrentMoney = iMoney;
			m_iOldMoney = iMoney;
			setMoney (iMoney);
		}

		/// <summary>
		/// Does nothing before setFirstMoney has run, or when the target equals the balance. During
		/// a run the target is queued as an absolute balance, so its delta is computed later
		/// against the balance reached by then.
		/// </summary>
		public void setChangeMoney (int iMoney)
		{
			if (m_iOldMoney == -1)
				return;

			if (m_bRun) {
				m_qureChangeMoney.Enqueue (iMoney);
				return;
			}

			int iPlusMoney = iMoney - m_iOldMoney;

			if (iPlusMoney == 0)
				return;

			setStartConisEffect (iPlusMoney, iMoney);
		}

		public void setFinalMoney (int iMoney)
		{
			setChangeMoney (iMoney);

		}

		/// <summary>
		/// Returns the gain from the last settled balance to iMoney. It gives -1 if the balance was
		/// never seeded, and 0 for no change or a loss. Example: old 200 and iMoney 350 gives 150.
		/// </summary>
		public int changeWin (int iMoney)
		{
			int iReturnWin = 0;

			if (m_iOldMoney == -1)
				return -1;

			int iPlusMoney = iMoney - m_iOldMoney;

			if (iPlusMoney == 0) {
				return 0;
			} else if (iPlusMoney < 0) {
				return 0;
			}
				
			iReturnWin = iPlusMoney;


			return iReturnWin;
		}

		public void endRunCoins ()
		{
			m_bRun = false;

			m_conisEffect.stop ();
			setMoney (m_iCurrentMoney);
		}

		public void reset ()
		{
			m_bRun = false;
			m_iOldMoney = -1;	
			m_qureChangeMoney.Clear ();
			m_conisEffect.turnOffAll ();
			if (m_pDisplayerMoney)
				m_pDisplayerMoney.text = "";
		}
	}
}
