/*
 * Card widget for the puzzle list. Start hooks hover so that leaving the card stops the tween on
 * its first child and sets that child's alpha to zero. A click looks two levels up for a
 * PuzzlePanel and a child named PuzzleContent, then parses the number that follows the first two
 * characters of textureName.
 */
using System;
using UnityEngine;
using Public;

namespace Lobby
{ 
	[Obsolete("Deprecated")]
	public class PuzzleCard : MonoBehaviour 
	{ 
		public string textureName = string.Empty;
		
		private void Start()
		{
			UIEventListener.Get(this.gameObject).onHover = stopLight;
		}

		private void OnClick()
		{
			PuzzlePanel gp = transform.parent.parent.GetComponent<PuzzlePanel>();
			if (gp == null)
				return;
			
			foreach( Transform child in transform.parent.parent )
			{
				if ( child.gameObject.name == "PuzzleContent" )
				{
					int puzzleStatus;
					if (int.TryParse(textureName.Substring(2), out puzzleStatus))
					{
					}
				}
			}
		}
		
		public void stopLight(GameObject go, bool state)
		{
			if (state)
				return;

			go.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = false;
			go.transform.GetChild(0).GetComponent<UIRect>().alpha = 0;
		}
	}
}
