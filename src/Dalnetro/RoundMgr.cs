/*
 * Drives round indicator sprites. SetOutLight and SetStriketLight give each light in an array its
 * "0" or "1" sprite according to a count. LightIsShow switches a whole widget between alpha 0 and
 * 1, and Reset applies count 0 to both arrays.
 */
using UnityEngine;

namespace Dalnetro
{
	public class RoundMgr : MonoBehaviour
	{
		public UIWidget m_lightWidget;

		public UISprite isWinScore;

		public UISprite[] m_outLight = new UISprite[3];

		public UISprite[] m_strikeLight = new UISprite[3];

		private string m_sOutLightName = "outLight";

		private string m_sStrikeLightName = "outLight";

		public void Init()
		{
		}

		private void Update()
		{
		}

		public void SetOutLight(int count)
		{
			for (int i = 0; i < this.m_outLight.Length; i++)
			{
				// The first count lights get the "0" sprite and the rest "1"; count 0 gives all "1",
				// count 3 or more gives all "0".
				if (i <= count - 1)
				{
					this.m_outLight[i].spriteName = this.m_sOutLightName + "0";
				}
				else
				{
					this.m_outLight[i].spriteName = this.m_sOutLightName + "1";
				}
			}
		}

		public void SetStriketLight(int count)
		{
			for (int i = 0; i < this.m_strikeLight.Length; i++)
			{
				// Same count rule as the out lights: count 2 gives the first two entries "0" and
				// the third "1".
				if (i <= count - 1)
				{
					this.m_strikeLight[i].spriteName = this.m_sStrikeLightName + "0";
				}
				else
				{
					this.m_strikeLight[i].spriteName = this.m_sStrikeLightName + "1";
				}
			}
		}

		public void LightIsShow(bool isShow)
		{
			// The alpha is set at once, with no fade.
			this.m_lightWidget.alpha = ((!isShow) ? 0 : 1);
		}

		public void Reset()
		{
			this.SetStriketLight(0);
			this.SetOutLight(0);
		}
	}
}
