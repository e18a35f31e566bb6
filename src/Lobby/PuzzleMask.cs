/*
 * Masks one puzzle card's pieces. Start finds the card sprite as its parent's first child and
 * shows every mask. Each frame it then hides the masks whose pieces are collected for that sprite
 * name, and leaves them as they are while no entry exists.
 */
using System;
using UnityEngine;

namespace Lobby
{ 
	[Obsolete("Deprecated")]
	public class PuzzleMask : MonoBehaviour 
	{ 
		public UISprite[] Mask;
		
		private UISprite itemSprite;
		
		private void Start()
		{
			itemSprite = transform.parent.GetChild(0).gameObject.GetComponent<UISprite>();			
			for (int i = 0; i < Mask.Length; i++)
				Mask[i].gameObject.SetActive(true);
		}
		
		private void Update()
		{
			if (!PuzzlePanel.puzzleDatas.ContainsKey(itemSprite.spriteName))
				return;
			
			PuzzleData puzzleData = PuzzlePanel.puzzleDatas[itemSprite.spriteName];
			for (int i = 0; i < Mask.Length; i++)
				Mask[i].gameObject.SetActive(!puzzleData.collected[i]);
		}
	}
}
