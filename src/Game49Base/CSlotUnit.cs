/*
 * Shows one reel icon as an NGUI sprite, chosen by index into the sprite-name array given to init.
 */
using UnityEngine;

namespace Game49Base
{
/// <summary>
/// 卷軸隻單元.
/// </summary>
public class CSlotUnit : MonoBehaviour
{
	#region 參數
	public Transform _Trans;

	protected UISprite m_sprite;

	protected int m_iIconIndex;

	/// <summary>
	/// 裝配圖片編號按照陣列內容設置.
	/// </summary>
	protected string[] m_arySName;
	#endregion

	public void init( int iWidth, int iHeight, UIAtlas atlas, string[] arySName )
	{
		m_sprite = GetComponent<UISprite>();
		_Trans = transform;
		m_sprite.atlas = atlas;
		m_arySName = arySName;
		m_sprite.width = iWidth;
		m_sprite.height = iHeight;
		// Starts on index 2, so the name array needs at least three entries.
		setIcon(2);
	}

	/// <summary>
	/// 切換圖片
	/// </summary>
	/// <param name="index"></param>
	public virtual void setIcon( int index )
	{
		m_iIconIndex = index;
		if(!m_sprite.enabled)
		{
			m_sprite.enabled = true;
		}
		// Showing an icon re-enables a sprite hidden by setEnable; an index outside the array
		// throws.
		m_sprite.spriteName = m_arySName[m_iIconIndex];
	}

	public int getIconIndex()
	{
		return m_iIconIndex;
	}

	public void setEnable( bool b )
	{
		m_sprite.enabled = b;
	}
}
}
