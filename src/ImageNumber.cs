/*
 * Draws an integer as a row of NGUI sprites, one digit per sprite, taking each sprite name from
 * numberSpriteName indexed by the digit. setNumber and setNumberStr store the value and call show.
 * show keeps a pool of maxLen child sprites, makes the first len of them visible and hides the
 * rest with zero alpha. In zero-fill mode len stays as set and the number is left-padded with
 * zeros. Otherwise len is recomputed from the digit count on every show.
 */
using UnityEngine;

public class ImageNumber : MonoBehaviour {
	
	[SerializeField] bool isZeroFill = false;
	[SerializeField] float width;
	[SerializeField] Align align;
	
	[SerializeField] UIAtlas atlas;
	[SerializeField] Vector2 size;
	[SerializeField] int padding;
	[SerializeField] string[] numberSpriteName;
	
	[SerializeField] long value = 1;
	
	public int len = 8;		//数字的长度
	public int maxLen = 10;	//数据的最大长度
	
	UISprite[] numberObj = new UISprite[0];
	
	
	void Awake () {
		setNumberStr(value+"");
	}
	
	public void setNumber(long num) {
		value = num;
		if (isZeroFill) {
			// Zero fill caps the value at the largest len-digit number; with len 3, 1234 becomes
			// 999.
			if (value > (long)Mathf.Pow(10, len) - 1) value = (long)Mathf.Pow(10, len) - 1;
		}
		show();
	}
	
	public void setNumberStr(string str) {
		// long.Parse throws on an empty or non-numeric string, and on values outside the long range.
		value = long.Parse(str);
		// The string length, not the digit count, sets len, so in zero-fill mode "007" keeps len 3
		// and shows its leading zeros.
		len = str.Length;
		show();
	}
	
	private void show() {
		
		if (!isZeroFill) len = (value+"").Length;
		
		if (len > maxLen) len = maxLen;
		
		// The pool is rebuilt only when its size differs from maxLen: the old sprites are
		// destroyed and maxLen new ones are added.
		if (numberObj.Length != maxLen) {
			UISprite[] newSprites = new UISprite[maxLen];
			
			for (int i = 0; i < numberObj.Length; i++) {
				GameObject.Destroy(numberObj[i].gameObject);
			}
			
			for (int i = 0; i < maxLen; i++) {
				
				UISprite sprite = AddSprite(this.gameObject);
				newSprites[i] = sprite;
			}
			
			numberObj = newSprites;
		}
		
		for (int i = 0; i < numberObj.Length; i++) {
			
			if (i < len) {
				numberObj[i].alpha = 1;
				numberObj[i].spriteName = numberSpriteName[getStringNumber(i)];
				numberObj[i].MakePixelPerfect();
				
				if (align == Align.Left) {
					numberObj[i].transform.localPosition = new Vector2((size.x + padding) * (i-1), 0);
				} else if (align == Align.Center) {
					numberObj[i].transform.localPosition = new Vector2(width/2 - (size.x+padding)*len/2 + (size.x + padding) * (i-1), 0);
				} else {
					// Right alignment ends the row at width: digit i sits len-i steps of
					// size.x+padding to the left of that edge.
					numberObj[i].transform.localPosition = new Vector2(width-(size.x + padding) * (len-i), 0);
				}
			} else {
				numberObj[i].alpha = 0;
			}
		}
	}
	
	/// <summary>
	/// 获得字符串下标对应的值
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	int getStringNumber(int index) {
		// Digits are read from the left of the zero-padded string, so index 0 is the most
		// significant digit.
		string numStr = value.ToString().PadLeft(len, '0');
		return int.Parse(numStr.Substring(index , 1));
	}
	
	UISprite AddSprite(GameObject go)
	{
		UISprite sprite = NGUITools.AddWidget<UISprite>(go, int.MaxValue);
		sprite.name = "NumberObj";
		sprite.atlas = this.atlas;
		if (sprite.atlas != null)
		{
			if (!string.IsNullOrEmpty(sprite.spriteName))
			{
				UISpriteData sp = sprite.atlas.GetSprite(sprite.spriteName);
				if (sp != null)
				{
					if (sp.hasBorder)
					{
						sprite.type = UIBasicSprite.Type.Sliced;
					}
				}
			}
		}
		
		sprite.pivot = UIWidget.Pivot.Center;
		sprite.width = (int)size.x;
		sprite.height = (int)size.y;
		
		return sprite;
	}
	
	enum Align {
		Left,
		Center,
		Right
	}
}
