/*
 * Shows an integer as a row of digit sprites centred on this object, using one pooled CNumberUnit
 * child per digit, and can run a per-frame zoom pulse. SetWaysNumber sets the digits and may start
 * the pulse. Update then grows the scale to 1 + m_AnimZoomScale over m_AnimTime frames, shrinks it
 * back and goes idle. SetWaysNumber must run before Show, since it caches the widget.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Game54 {
	public class WaysMgr : MonoBehaviour {

		private UIWidget m_Widget;

		public	int				m_NowWaysNum;
		public	string			m_AnimState = "Idle";
		public	UIAtlas			m_WaysAtlas;
		public	string			m_sPreName;	// 素材名称のヘッダーの名前
		public	int				m_iWidth;	//数字の間隔
		
		private Transform		m_Trans;
		public	int				m_AnimTime;		//アニメーションにかかる時間　※フレーム
		public	float			m_AnimZoomScale;	//アニメーション時の拡大率

		private Vector3			setScale = new Vector3(1f,1f,1f);
		private float m_AnimSpeed;
		private int iStartPos;
		private int index;
		private int m_Timer;
		private List<CNumberUnit>	m_listNumber=new List<CNumberUnit>();//数字List
		
		void Update () {

			// A phase ends only when the timer equals m_AnimTime, so that value must be at least
			// 1. For example, a zoom of 0.5 over 10 frames steps 0.05 a frame up to 1.5, then back
			// down to 1.
			if(m_AnimState == "Idle") {
				return;
			} else if(m_AnimState == "ZoomIn") {
				m_Timer++;
				setScale.x = 1f+(m_AnimSpeed*m_Timer);
				setScale.y = 1f+(m_AnimSpeed*m_Timer);
				m_Trans.localScale = setScale;
				if(m_Timer == m_AnimTime) {
					m_AnimState = "ZoomOut";
					m_Timer = 0;
				}
			} else if(m_AnimState == "ZoomOut") {
				m_Timer++;
				setScale.x = 1f+m_AnimZoomScale-(m_AnimSpeed*m_Timer);
				setScale.y = 1f+m_AnimZoomScale-(m_AnimSpeed*m_Timer);
				m_Trans.localScale = setScale;
				if(m_Timer == m_AnimTime) {
					m_AnimState = "Idle";
					m_Timer = 0;
				}
			}
		}

		public void SetWaysNumber(bool _zoom, int _iWaysNum) {
			
			if(m_Widget == null) {
				m_Widget = this.GetComponent<UIWidget>();
			}
			if(m_Trans == null) {
				m_Trans = transform;
			}
			m_NowWaysNum = _iWaysNum;

			string sTemp=string.Empty;
			// Zero produces no digits, so nothing is shown.
			if(_iWaysNum != 0 ) sTemp = _iWaysNum.ToString();
			
			if(_zoom) {
				m_AnimState = "ZoomIn";
				m_Timer = 0;
				m_AnimSpeed = (float)m_AnimZoomScale/m_AnimTime;
			}

			while(m_listNumber.Count < sTemp.Length) m_listNumber.Add(new CNumberUnit(NGUITools.AddChild(gameObject), m_WaysAtlas,m_Widget.depth));
				
			// The pool has just grown to the digit count and never shrinks. The left edge uses
			// integer math: 3 digits with width 20 are placed at -20, 0 and 20.
			iStartPos=-(sTemp.Length-1)*m_iWidth/2;//左端の座標

			for(index = 0;index<sTemp.Length;index++) {
				m_listNumber[index].SetPosX(iStartPos+index*m_iWidth);
				m_listNumber[index].SetNumber(m_sPreName,sTemp.Substring(index,1));
			}
			// Pooled digits left over from a longer number are made transparent.
			for(index=sTemp.Length;index<m_listNumber.Count;index++) m_listNumber[index].SetAlpha(0);
		}

		public void Show(bool bShow) {
			if(bShow) {
				m_Widget.alpha = 1;
			} else m_Widget.alpha = 0;
		}
	}

	//数字１文字単位のクラス
	public class CNumberUnit{

		private UISprite				m_sprite;
		private Transform				m_tm;
		private Vector2					m_V2Pos;
		
		//コンストラクタ
		public CNumberUnit(GameObject obj,UIAtlas atlas,int iDepth){
			obj.name="NumberUnit";
			m_sprite									= obj.AddComponent<UISprite>();
			m_sprite.atlas								= atlas;
			m_sprite.depth= iDepth;
			m_tm										= obj.transform;

			// Starts inactive; SetNumber activates it.
			obj.SetActive(false);
		}

		//数字を変える
		public void SetNumber(string sName, string sNum) {
			SetAlpha(1.0f);
			m_sprite.gameObject.SetActive(true);
			m_sprite.spriteName = sName+sNum;
			m_sprite.MakePixelPerfect();
		}
		
		//X座標を設定する
		public void SetPosX(int X){
			// The position passes through a Vector2, so y is kept but z becomes 0.
			m_V2Pos					= m_tm.localPosition;
			m_V2Pos.x				= X;
			m_tm.localPosition	= m_V2Pos;
		}

		// 透明度を設定する
		public void SetAlpha(float fAlpha) {
			m_sprite.alpha=fAlpha;
		}
	}
}
