/*
 * Shows one derived-road cell as a sprite: eNone hides it, red and blue pick between two sprite
 * names, and reset hides it. Alpha is set to 1 first, so a red or blue mark shows even after a
 * reset.
 */
using UnityEngine ;

namespace Game43
{
	public class SmallRoadUnit : MonoBehaviour
	{
		public UISprite sprResult ;     // 路之图示

		public
		void
		setShowResult( eSmallRoadMark smallRoadMark )
		{
			sprResult.alpha = 1.0f ;               // 解除隐藏

			switch ( smallRoadMark )
			{
				case eSmallRoadMark.eNone:
					sprResult.alpha = 0.0f ;       // 隐藏
					break ;
				case eSmallRoadMark.eRed:         // 画红色
					sprResult.spriteName = "s1" ;
					break ;
				case eSmallRoadMark.eBlue:        // 画蓝色
					sprResult.spriteName = "s2" ;
					break ;
			}
		}

		public
		void
		reset()
		{
			sprResult.alpha = 0.0f ;               // 隐藏
		}
	}
}
