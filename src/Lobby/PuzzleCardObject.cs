/*
 * Scroll-bar entry that holds a puzzle card's sprite name, texture name and hint. SetToGameObject
 * copies these onto a card's sprite and PuzzleCard component. It also sets the hover text to the
 * hint plus the count of collected pieces out of nine, looked up by sprite name in
 * PuzzlePanel.puzzleDatas.
 */
using System;
using Public;
using UnityEngine;

namespace Lobby
{
	[Obsolete("Deprecated")]
	public class PuzzleCardObject : RentetiaScrollBarObject
	{
		public PuzzleCardObject(string a_spriteName, string a_textureName, string a_hint)
		{
			name = a_spriteName;
			textureName = a_textureName;
			hint = a_hint;
		}
		
		public string textureName { get; set; }
		public string hint { get; set; }
		
		public override void SetToGameObject(GameObject go)
		{
			if (go == null)
				return;
			go.GetComponent<UISprite>().spriteName = name;
			go.GetComponent<PuzzleCard>().textureName = textureName;			
			// With no entry for this sprite name, the text keeps zero collected.
			string s = hint +  "已取得0/9";
			if (PuzzlePanel.puzzleDatas.ContainsKey(name))
			{
				PuzzleData data = PuzzlePanel.puzzleDatas[name];
				s =  hint + "已取得" + data.GetCollectNumber() + "/9";
			}
			go.GetComponent<HoveredString>().hoveredString = s;
			_gameObject = go;	
		}
		
		public override void ModifyByObject(RentetiaScrollBarObject a_obj)
		{
		}
	}
}
