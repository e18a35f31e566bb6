/*
 * A test panel that feeds slider values into the other-player chip animation manager and shows how
 * many bets are queued in it. Each change method is a slider callback that converts the value and
 * passes it to one setter. onClickShow toggles a target object.
 */
using UnityEngine;

namespace Game43
{
	public class TestChipAnim : MonoBehaviour
	{
		public OtherPlayerChipMag otherPlayerChipMag;
		public UISlider basicTick;
		public UISlider ranTick;
		public UISlider speed;
		public UISlider slowSpeed;
		public UISlider chipDelay;
		public UISlider playerNameDelay;
		public UISlider chipFadeAlpha;
		public UISlider playerNameFadeAlpha;
		public UILabel count;
		public GameObject go;
		bool isShow = true;

		void Update()
		{
			// Refreshed every frame from the manager's list.
			count.text = "" + otherPlayerChipMag.listPlayerBetData.Count;
		}


		public void changeBasicTick()
		{
			// The slider's 0–1 value is scaled to 0–100 and truncated, with a floor of 1: 0.004
			// becomes 1, and 0.5 becomes 50.
			int val = (int)(basicTick.value * 100);
			if (val <= 0)
				val = 1;
			otherPlayerChipMag.setBasicTick(val);
		}

		public void changeRanTick()
		{
			int val = (int)(ranTick.value * 100);
			otherPlayerChipMag.setRanTick(val);
		}

		public void changeSpeed()
		{
			float val = speed.value;
			otherPlayerChipMag.setAnimSpeed(val);
		}

		public void changeChipDelay()
		{
			int val = (int)(chipDelay.value * 100);
			otherPlayerChipMag.setChipDelay(val);
		}

		public void changePlayerNameDelay()
		{
			int val = (int)(playerNameDelay.value * 100);
			otherPlayerChipMag.setPlayerNameDelay(val);
		}

		public void changeChipFadeAlpha()
		{
			float val = chipFadeAlpha.value;
			otherPlayerChipMag.setChipFadeAlpha(val);
		}

		public void changePlayerNameFadeAlpha()
		{
			float val = playerNameFadeAlpha.value;
			otherPlayerChipMag.setPlayerNameFadeAlpha(val);
		}

		public void onClickShow()
		{
			isShow = !isShow;
			go.SetActive(isShow);
		}
	}
}
