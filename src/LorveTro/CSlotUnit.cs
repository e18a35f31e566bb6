/*
 * Shows one reel icon as a UISprite by mapping an index in the shared name array to a sprite name,
 * and holds an alpha tween that starts disabled.
 */
using UnityEngine;
using LorveTro;

namespace LorveTro
{
	public class CSlotUnit : MonoBehaviour
	{
		public bool m_blur;
		
		public Transform _Trans;
		protected UISprite m_sprite;
		protected int m_iIconIndex;
		
		protected string[] m_arySName;
		protected TweenAlpha m_Alpha;
		
		public void init(int iWidth,int iHeight,UIAtlas atlas,string[] arySName)
		{
			m_sprite = GetComponent<UISprite>();	
			_Trans = transform;
			
			m_Alpha = GetComponent<TweenAlpha>();
			m_Alpha.to = 1;
			m_Alpha.duration = 1;
			m_Alpha.enabled = false;
			m_Alpha.style = UITweener.Style.Once;
			m_Alpha.method = UITweener.Method.Linear;
			m_Alpha.ResetToBeginning();
			// After each fade, the tween's start becomes its current value, so the next run fades
			// on from where the last one ended.
			m_Alpha.SetOnFinished(OnAlphaFinish);
			
			m_sprite.atlas = atlas;
			m_arySName = arySName;
			
			setIcon(2);	//要initial用的图片
		}
		
		public virtual void setIcon(int index)
		{
			m_iIconIndex = index;

			// Undoes a setEnable(false), so giving the slot a new icon always shows it again.
			if(!m_sprite.enabled)
			{
				m_sprite.enabled = true;
			}
			
			// The sprite's width selects the name form: width 166 adds "a"; widths 108 and 270 use
			// the plain name, or a bonus_props_ name with the index when the index is past the end
			// of the array; every other width adds "b".
			if(m_sprite.width == 166)
			{
				m_sprite.spriteName = m_arySName[m_iIconIndex]+"a";
			}
			else if(m_sprite.width == 108 || m_sprite.width == 270)
			{
				if(m_iIconIndex>=m_arySName.Length)
				{
					m_sprite.spriteName = "bonus_props_"+m_iIconIndex;
				}
				else
				{
					m_sprite.spriteName = m_arySName[m_iIconIndex];
				}
			}
			else
			{
				if(m_blur)
				{
					m_sprite.spriteName = m_arySName[m_iIconIndex]+"b";
				}
				else
				{
					m_sprite.spriteName = m_arySName[m_iIconIndex]+"b";
				}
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
		
		private void OnAlphaFinish()
		{
			m_Alpha.SetStartToCurrentValue();
		}
	}
}
