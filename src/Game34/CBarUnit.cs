/*
 * Extends the shared reel unit with a stop button, an animated hand sprite, and a picture range
 * that can leave out the first picture or the last two. Any stop, by the button or otherwise,
 * disables the button and the hand, and each tick swaps the hand picture.
 */
using UnityEngine;

namespace Game34
{
	public class CBarUnit : Public.CBarUnit
	{
		public bool m_bNoSnake;

        public Collider m_btnStop;

		public UISprite m_picHand;

        public override void setRun (int[] aryITarget)
		{
			if (null == aryITarget) {
				// With no target, the auto-stop tick is set to -1 before the base run starts.
				m_iAutoStopTick = -1;
			}

			base.setRun (aryITarget);
		}

		public void SetVisible(int index, bool bShow)
		{
			m_listSlotUnit [getIndex (index)].setEnable (bShow);
		}

		public void SetBtnStopEnabled(bool b)
		{
			if (null != m_btnStop) {
				m_btnStop.enabled = b;
			}
			if (null != m_picHand) {
				m_picHand.enabled = b;
			}
		}

		// UI button event
		public void OnStopClick()
        {
			setStop ();
		}

		public override void setStop ()
		{
			base.setStop ();

			SetBtnStopEnabled (false);
		}

		public override void tick ()
		{
			base.tick ();

			if (null != m_picHand) {
				UpdateHand ();
			}
		}

		protected override int getRandomPic()
		{
			int iNoSnake = (m_bNoSnake) ? 1 : 0;
			int iPicCount = m_mother.m_arySName.Length;
			int iBonusCount = (((CBarManager)m_mother)._bBonus) ? 2 : 0;
			 
			// The upper bound is exclusive: with 10 names, m_bNoSnake set and a bonus bar, this
			// draws 1 to 7.
			return Random.Range(iNoSnake, iPicCount - iBonusCount);
		}

		protected override void playStopSound()
		{
			((CBarManager)m_mother).m_Main.PlaySound (4, false);
		}

		void UpdateHand()
		{
			if (!m_picHand.enabled) {
				return;
			}

			// The hand picture alternates every 5 ticks.
			switch (m_iTickTime % 10) {
			case 5:
				m_picHand.spriteName = "hand_1";
				break;

			case 0:
				m_picHand.spriteName = "hand_2";
				break;
			}
		}
	}
}
