/*
 * Holds one reel cell. init takes the sprite, sets its atlas and size and shows icon 2. setIcon
 * records an index and shows the matching sprite name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Public
{
public class CSlotUnit : MonoBehaviour 
{
	public Transform _Trans ;
	
	protected UISprite m_sprite ;
	protected int m_iIconIndex ;
	protected string[] m_arySName ;
	
	public virtual void init(int iWidth, int iHeight, UIAtlas atlas, string[] arySName)
	{
		m_sprite = GetComponent<UISprite>() ;
		_Trans = transform ;
		
		m_sprite.atlas = atlas ;
		m_arySName = arySName ;
		
		m_sprite.width = iWidth ;
		m_sprite.height = iHeight ;
		
		setIcon(2) ;
	}
	
	public virtual void setIcon(int index)  
	{
		if (m_sprite == null) return ;
		m_iIconIndex = index ;
		if (m_sprite.enabled == false) m_sprite.enabled = true ;
		// An out-of-range index is still stored and re-enables the sprite, but the previous sprite
		// name stays. Before init, setIcon does nothing.
		if (m_iIconIndex >= 0 && m_iIconIndex < m_arySName.Length)
			m_sprite.spriteName = m_arySName[m_iIconIndex] ;
	}
	
	public int getIconIndex()
	{
		return m_iIconIndex ;
	}
	
	public void setEnable(bool b)
	{
		m_sprite.enabled = b ;
	}
	
	public virtual void setLineIcon(int index)
	{
	}
};
}
