using UnityEngine;

namespace Game12
{
	/// <summary>The table's background: type 1 the normal round, 0 the big max round ("bg" + type).</summary>
	public class PlayBg : MonoBehaviour
	{
		public UISprite bg;

		public void NormalBgType(int type)
		{
			if (bg == null)
			{
				bg = GetComponent<UISprite>();
			}
			if (bg != null)
			{
				bg.spriteName = "bg" + type;
			}
		}
	}
}
