/*
 * Shows a percentage popup made of a sign sprite, up to three digit sprites and a percent sprite,
 * all drawn from a sprite set chosen by _isAdd. StartMagicShowNum picks the sprites, lays out only
 * the digits it needs and places the popup. Update then grows the popup from zero scale with a
 * small overshoot, holds it, and fades its widget alpha to zero.
 */
using UnityEngine;

namespace Game54
{
	public class MagicShowNum : MonoBehaviour
	{
		public UIWidget m_MagicNumWidget;
		public Transform m_MagicNumTrans;
		public UISprite m_PlusAndMinus;
		public UISprite[] m_Nums;
		public UISprite m_Percent;

		private bool m_isPlayingScale;
		private bool m_isPlayingAlpha;

		private int m_Num;
		private int m_TimerAlpha;
		private int m_TimerScale;

		private Vector3 SetPos = Vector3.zero;
		private Vector3 SetScale = Vector3.one;

		// Update is called once per frame
		void Update()
		{
			if (m_isPlayingScale)
			{
				m_TimerScale++;

				// Frames 1–7 grow the scale by 0.2 each, reaching 1.4. Frame 8 shrinks it to 1.2,
				// and frame 9 sets it to exactly 1 and hands over to the fade.
				if (m_TimerScale <= 7)
				{
					SetScale.x += 0.2f;
					SetScale.y += 0.2f;
					m_MagicNumTrans.localScale = SetScale;
				}
				else if (m_TimerScale > 7 && m_TimerScale < 9)
				{
					SetScale.x -= 0.2f;
					SetScale.y -= 0.2f;
					m_MagicNumTrans.localScale = SetScale;
				}
				else if (m_TimerScale == 9)
				{
					SetScale.x = 1f;
					SetScale.y = 1f;
					m_MagicNumTrans.localScale = SetScale;
					m_TimerScale = 0;
					m_isPlayingScale = false;
					// The alpha block below runs in this same Update, so the fade counter starts
					// on the frame the scale settles.
					m_isPlayingAlpha = true;
				}
			}
			if (m_isPlayingAlpha)
			{
				m_TimerAlpha++;

				// Alpha holds for frames 1–10, then drops 0.1 per frame over frames 11–19 (about
				// 1.0 → 0.1) and is forced to 0 on frame 20.
				if (m_TimerAlpha > 10 && m_TimerAlpha < 20)
				{
					m_MagicNumWidget.alpha -= 0.1f;
				}
				else if (m_TimerAlpha == 20)
				{
					m_MagicNumWidget.alpha = 0;
					m_TimerAlpha = 0;
					m_isPlayingAlpha = false;
				}
			}
		}

		public void StartMagicShowNum(bool _isAdd, float _posX, int _num)
		{
			SetSymbolSprite(_isAdd);
			m_Num = _num;

			// Only the magnitude is drawn; the sign sprite depends on _isAdd alone.
			if (m_Num < 0)
				m_Num *= -1;

			// Any value of 100 or more is drawn as "100".
			if (m_Num >= 100)
			{
				SetNumsPos(3);
				SetNumsSprite(_isAdd, 0, 1);
				SetNumsSprite(_isAdd, 1, 0);
				SetNumsSprite(_isAdd, 2, 0);
			}
			else if (m_Num >= 10 && m_Num < 100)
			{
				SetNumsPos(2);
				// Digits fill from the right: 47 puts 4 in slot 1 and 7 in slot 2, and slot 0 is
				// hidden.
				SetNumsSprite(_isAdd, 1, m_Num / 10);
				SetNumsSprite(_isAdd, 2, m_Num % 10);
			}
			else
			{
				SetNumsPos(1);
				SetNumsSprite(_isAdd, 2, m_Num);
			}

			m_TimerScale = 0;
			m_TimerAlpha = 0;
			m_isPlayingScale = true;
			m_isPlayingAlpha = false;
			// SetPos is shared with SetNumsPos, which writes it while laying out the digits, so
			// the popup position has to be set after that call.
			SetPos.x = _posX;
			SetPos.y = -220f;
			m_MagicNumTrans.localPosition = SetPos;
			SetScale.x = 0f;
			SetScale.y = 0f;
			m_MagicNumTrans.localScale = SetScale;
			m_MagicNumWidget.alpha = 1;
		}

		/// <summary>
		/// Slot 2 always holds the units digit, and unused slots are hidden by alpha 0. The sign
		/// and percent sprites move outward as digits are added. Values other than 1, 2 or 3 change
		/// nothing.
		/// </summary>
		private void SetNumsPos(int _digits)
		{
			SetPos.y = 0f;

			if (_digits == 1)
			{
				SetPos.x = -25f;
				m_PlusAndMinus.transform.localPosition = SetPos;

				SetPos.x = 0f;
				m_Nums[2].transform.localPosition = SetPos;

				SetPos.x = 30f;
				m_Percent.transform.localPosition = SetPos;

				m_Nums[0].alpha = 0f;
				m_Nums[1].alpha = 0f;
				m_Nums[2].alpha = 1f;
			}
			else if (_digits == 2)
			{
				SetPos.x = -37f;
				m_PlusAndMinus.transform.localPosition = SetPos;

				SetPos.x = -12f;
				m_Nums[1].transform.localPosition = SetPos;

				SetPos.x = 13f;
				m_Nums[2].transform.localPosition = SetPos;

				SetPos.x = 43f;
				m_Percent.transform.localPosition = SetPos;

				m_Nums[0].alpha = 0f;
				m_Nums[1].alpha = 1f;
				m_Nums[2].alpha = 1f;
			}
			else if (_digits == 3)
			{
				SetPos.x = -50f;
				m_PlusAndMinus.transform.localPosition = SetPos;

				SetPos.x = -25f;
				m_Nums[0].transform.localPosition = SetPos;

				SetPos.x = 0f;
				m_Nums[1].transform.localPosition = SetPos;

				SetPos.x = 25f;
				m_Nums[2].transform.localPosition = SetPos;

				SetPos.x = 55;
				m_Percent.transform.localPosition = SetPos;

				m_Nums[0].alpha = 1f;
				m_Nums[1].alpha = 1f;
				m_Nums[2].alpha = 1f;
			}
		}

		private void SetSymbolSprite(bool _isAdd)
		{
			if (_isAdd)
			{
				m_PlusAndMinus.spriteName = "p_+";
				m_Percent.spriteName = "p_%";
			}
			else
			{
				m_PlusAndMinus.spriteName = "b_-";
				m_Percent.spriteName = "b_%";
			}
		}

		private void SetNumsSprite(bool _isAdd, int _index, int _num)
		{
			if (_isAdd)
			{
				// Sprite name is the set prefix followed by the digit, e.g. digit 7 with _isAdd
				// true gives "p_7".
				m_Nums[_index].spriteName = "p_" + _num;
			}
			else
			{
				m_Nums[_index].spriteName = "b_" + _num;
			}
		}

		/// <summary>
		/// Hides the popup and stops both phases but leaves its current scale.
		/// </summary>
		public void ResetMagicShowNum()
		{
			m_MagicNumWidget.alpha = 0;
			m_isPlayingScale = false;
			m_isPlayingAlpha = false;
		}
	}
}
