/*
 * Spins and fades one UI sprite frame by frame. StartRotateAnim picks the sprite and starts
 * rotation, and StartFadeOutAnim fades it over five frames and then stops the rotation too.
 * ResetTaiChiAnim halts both without touching alpha.
 */
using UnityEngine;

namespace Peldetix
{
	public class TaiChiAnim : MonoBehaviour 
	{
		//-------------------------------------------
		#region 開放欄位
		public UISprite m_Sprite;
		public float m_RotateSpeed = 20f;
		public Transform m_Trans;
		#endregion


		//-------------------------------------------
		#region 內部欄位
		bool m_isRotating;
		bool m_isFadeOut;
		int m_Tcik;
		Vector3 SetRot = Vector3.zero;
		#endregion





		//-------------------------------------------
		#region Function
		public float Alpha
		{
			set{ m_Sprite.alpha = value; }
			get{ return m_Sprite.alpha; }
		}


		void Update()
		{
			if(m_isRotating)
			{
				// Frame-based: 20 degrees per frame by default, regardless of frame time.
				SetRot.z += m_RotateSpeed;
				m_Sprite.transform.localEulerAngles = SetRot;
			}
			if(m_isFadeOut)
			{
				m_Tcik ++;
				// From full alpha, 5 steps of 0.2 reach 0; the final assignment clears any
				// rounding.
				m_Sprite.alpha -= 0.2f;
				if(m_Tcik == 5)
				{
					m_Tcik = 0;
					m_isFadeOut = false;
					m_isRotating = false;
					m_Sprite.alpha = 0f;
				}			
			}
		}

		/// <summary>開始旋轉太極</summary>
		public void StartRotateAnim(int _TaiChiType)	//1陰2陽
		{
			//Sprite變陰陽
			if(_TaiChiType == 1)
			{
				m_Sprite.spriteName = "BG_AddLife_A";
			}
			else if(_TaiChiType == 2)
			{
				m_Sprite.spriteName = "BG_AddLife_B";
			}					

			// Any other type keeps the current sprite name but still rotates.
			m_isRotating = true;

			// The angle restarts at 0 on every start.
			SetRot.z = 0f;
			m_Trans.localEulerAngles = SetRot;
		}

		/// <summary>開始淡出動畫</summary>
		public void StartFadeOutAnim()
		{
			m_Tcik = 0;
			m_isFadeOut = true;
		}

		/// <summary>Reset 旋轉停止淡出動畫</summary>
		public void ResetTaiChiAnim()
		{
			m_isRotating = false;
			m_isFadeOut = false;
		}
		#endregion
	}

}
