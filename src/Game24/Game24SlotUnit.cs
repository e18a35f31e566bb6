/*
 * Wraps one UISprite reel icon: init sets its size, atlas and name table, then shows icon 2, and
 * setIcon picks the sprite by index, adding "x" to the name in state 1.
 */
using UnityEngine;

namespace Game24
{
	public class Game24SlotUnit : MonoBehaviour
	{
		public Transform _Trans;
		protected UISprite m_sprite;
		public int m_iIconIndex;
		public string[] m_arySName;

		public void init(int iWidth, int iHeight, UIAtlas atlas, string[] arySName)
		{
			m_sprite = GetComponent<UISprite>();
			_Trans = transform;
			m_sprite.atlas = atlas;
			m_arySName = arySName;
			m_sprite.width = iWidth;
			m_sprite.height = iHeight;
			setIcon(2, 0);
		}

		public virtual void setIcon(int index, int State)
		{
			m_iIconIndex = index;
			if (!m_sprite.enabled)
			{
				m_sprite.enabled = true;
			}
			// Any State other than 0 or 1 keeps the previous sprite name but still records the
			// index and re-enables the sprite.
			switch (State)
			{
			case 0:
				m_sprite.spriteName = m_arySName[m_iIconIndex];
				break;
			case 1:
				m_sprite.spriteName = m_arySName[m_iIconIndex] + "x";
				break;
			}
		}

		public int getIconIndex()
		{
			return m_iIconIndex;
		}

		public void setEnable(bool b)
		{
			m_sprite.enabled = b;
		}

		public void setColor(Color color)
		{
			m_sprite.color = color;
		}
	}
}
