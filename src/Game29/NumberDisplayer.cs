/*
 * Shows an integer as a row of NGUI digit sprites. initNumberDisplayer must run first: it stores
 * the sprite-name prefix, width, spacing and alignment, and builds a fixed pool of sprites under
 * the parent. SetNumber hides the pool, sets one sprite per character of the number's text to that
 * digit, and positions them by alignment. Every method shares the counter field i and the vector
 * ver3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game29
{
	public class NumberDisplayer:MonoBehaviour
	{
		public  List<UISprite> digit;
		public string currentNum;
		/// <summary>
		/// Width that the digits are placed within. It is read only when align is not 0.
		/// </summary>
		public int totelWidth;
		public int xdelta;
		public int align;//ui: 0f左對齊; 1f=置中; 2f=右對齊//vector:  左對齊 = 為正常顯示; 置中；右對齊 
		public int countWidth;
		public int startPoint;
		public int  i;
		public int str;

		/// <summary>
		/// Atlas that initNumberDisplayer passes to NGUITools.AddSprite for each digit sprite.
		/// </summary>
		public UIAtlas m_atlas;     
		public Vector3 ver3;

		private string m_PicName;

		public NumberDisplayer()
		{
		}

		/// <summary>
		/// init number displayer
		/// </summary>
		/// <param name="mother">Mother.</param>
		/// <param name="name">Name.</param>
		/// <param name="picName">Pic name.</param>
		/// <param name="idigit">Idigit.</param>
		/// <param name="iTotalWidth">I total width. 置中或右對齊才會生效</param>
		/// <param name="ixdelta">Ixdelta.</param>
		/// <param name="ialign">Ialign. ui: 0f左對齊; 1f=置中; 2f=右對齊//vector:  左對齊 = 為正常顯示; 置中；右對齊 </param>
		public void initNumberDisplayer(GameObject mother,string name,string picName,int idigit, int iTotalWidth,int ixdelta, int ialign = 0)
		{			         
			m_PicName = picName;  
			i = 0;
			str =0;
			digit = new List<UISprite>();
			currentNum = "0";
			totelWidth = iTotalWidth;
			xdelta = ixdelta;
			align = ialign;
			                                                                                                           
			ver3 = new Vector3();
			            
			// With a count of zero or less, the pool stays empty.
			if (idigit <= 0)return;

			for (i = 0 ; i < idigit; i ++) {
				UISprite numSprite = NGUITools.AddSprite(mother, m_atlas, i.ToString (), int.MaxValue);
				numSprite.name = name + "_" + i;
				numSprite.spriteName = m_PicName + 0;
				// One depth above the parent widget, so each digit draws over it.
				numSprite.depth = mother.GetComponent<UIWidget> ().depth + 1;
				numSprite.MakePixelPerfect ();
				digit.Add(numSprite);
			}                                                                                                 
                                                                                                         
		} 




		public void SetNumber (int num)
		{                                                                                
			//先清空包
			str = 0;  
			// The decimal text decides how many sprites are used. For example, 305 uses three.
			currentNum = num.ToString (); 
			//清除
			for (i=0; i<digit.Count; i++) {
				if (digit.Contains (digit [i])) {
					digit [i].transform.gameObject.SetActive (false);                   
				} 
			}
			//一個個顯示出來
          
            for (i = 0; i < currentNum.Length; i++) {
				// Each character is appended to the prefix, so '5' selects the sprite named prefix
				// plus 5.
				str = int.Parse (currentNum.Substring (i, 1).ToString ());                                                                                    
				digit [i].spriteName = m_PicName + str;    
				digit [i].MakePixelPerfect (); 
				digit [i].transform.gameObject.SetActive (true);                                                                                                                           
			}   
			//ui: 0f左對齊; 1f=置中; 2f=右對齊//vector:  左對齊 = 為正常顯示; 置中；右對齊 
				if(align == 0){
					for (i = 0; i < currentNum.Length; i++) {
						ver3.x = xdelta * i;
						digit [i].transform.localPosition = ver3;                                                                                                                           
					} 
				}else if(align == 1){  
					// Example: xdelta 20 with three digits gives countWidth 60. With totelWidth
					// 100, startPoint is 50 - 30 = 20, so the digits sit at 20, 40 and 60.
					countWidth = xdelta* currentNum.Length;
					startPoint = int.Parse((totelWidth/2 - countWidth/2).ToString ());
                
					for (i = 0; i < currentNum.Length; i++) {
						ver3.x = xdelta * i + startPoint;
						digit [i].transform.localPosition = ver3;                                                                                                                           
					} 
				} else{  
					countWidth = xdelta* currentNum.Length;
					// With totelWidth 100 and countWidth 60, startPoint is 40 and the digits sit
					// at 40, 60 and 80.
					startPoint = int.Parse((totelWidth - countWidth).ToString ());
                
					for (i = 0; i < currentNum.Length; i++) {
						ver3.x = xdelta * i + startPoint;
						digit [i].transform.localPosition = ver3;                                                                                                                           
					} 
				}
				return;
		}


		public int getNumber{
			get{
				// Parses the text stored by SetNumber, so right after init it returns 0.
				return int.Parse (currentNum);
			}
		}
        
		public int setDepth{
			set{
				// Applies the same depth to every sprite in the pool, hidden ones included.
				for (i = 0; i < digit.Count; i ++) {
					digit[i].depth =value;
				}
				return;
			}
		}
	}
}
