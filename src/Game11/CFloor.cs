/*
 * Shows a column of ten floor lights on a background that slides between floor positions. init
 * builds the background and the lights under it, and attaches a TweenPosition. setFloorBgPos
 * reveals the requested light and tweens the background. OnTweenFinish then hides the light below
 * it and settles the final position. m_tempFloor holds the current floor, with -1 meaning none.
 */
using UnityEngine;

namespace Game11
{
	public class CFloor : DrawBase
	{
		private DrawBase lightWidget;
		public DrawBase[] levelLights = null;
		private TweenPosition m_tween = null;
		private int m_tempFloor = -1;

		public void init (Game game, bool bOtherPlayer)
		{
			lightWidget = Game.m_Res.createDraw<DrawBase>("lightbg", Game.m_Res.m_atlas_01, "dark", 0, 0, gameObject, depth - 1);

			// 增加動畫組件
			m_tween = lightWidget.gameObject.AddComponent<TweenPosition>();
			m_tween.SetOnFinished(OnTweenFinish);

			levelLights = new DrawBase[10];
			for (int index = 0; index < 10; index++) {
				// Lights stack upward from y 253 in steps of 28, so index 0 sits at 253 and index
				// 9 at 1.
				DrawBase temp = Game.m_Res.createDraw<DrawBase>("Floor" + (index + 1), Game.m_Res.m_atlas_01, "light_r" + (index + 1), 0, 253 - 28 * index, lightWidget.gameObject, depth + 1);
				temp.MakePixelPerfect ();
				levelLights [index] = temp;
				temp.visible = false;
			}
		}

		//關掉所有燈
		public void darkenAllLevel ()
		{
			lightWidget.setLocal(0, 0);
			m_tempFloor = -1;
			for (int i = 0; i < 10; i++)
				levelLights [i].visible = false;
		}

		/// <summary>
		/// Repeating the current floor does nothing. ifoor indexes levelLights, so it must be 0 to
		/// 9. The tween's y values are negated because DrawBase.y stores local y with the opposite
		/// sign.
		/// </summary>
		public void setFloorBgPos(int ifoor)
		{
			if (m_tempFloor != ifoor) {				
				m_tempFloor = ifoor;
				levelLights [ifoor].visible = true;

				m_tween.from = new Vector3(lightWidget.x, -lightWidget.y, 1);
				m_tween.to = new Vector3(lightWidget.x, -getFloor(ifoor), 1);
				m_tween.duration = 0.1f;
				m_tween.enabled = false;
				m_tween.style = UITweener.Style.Once;
				m_tween.method = UITweener.Method.Linear;
				m_tween.PlayForward();
			}
		}

		/// <summary>
		/// Floors 0 to 5 map to 28 per floor, so floor 3 gives 84. Floor 6 and above stay at 168,
		/// and negative floors give 0.
		/// </summary>
		private int getFloor(int ifloor)
		{
			int iresult = 0;

			if (ifloor <= 5 && ifloor >= 0) {
				iresult = ifloor * 28;
			} else if (ifloor >= 6) {
				iresult = 168;
			} else {
				iresult = 0;
			}

			return iresult;
		}

		private void OnTweenFinish()
		{
			// 这里必须要把各种 Value 還原
			m_tween.SetStartToCurrentValue();
			m_tween.SetEndToCurrentValue();
			m_tween.ResetToBeginning();

			// 關掉舊的
			if (m_tempFloor >= 1)
				levelLights[m_tempFloor - 1].visible = false;
			
			lightWidget.setLocal (lightWidget.x, getFloor(m_tempFloor));
		}
	}
}
