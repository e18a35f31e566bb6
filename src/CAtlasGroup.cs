/*
 * Maps a sprite name to the atlas in m_listAtlas that contains it. Lookups go through a
 * name-to-list-position dictionary that is built on first use. AddAtlas refuses any atlas that
 * shares a sprite name with an atlas already listed. RemoveAtlas empties the dictionary so that
 * the next lookup rebuilds it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class CAtlasGroup : MonoBehaviour
{
	// アトラスデータ
	public List< UIAtlas > m_listAtlas = new List< UIAtlas >() ;

	// スプライト名　インデックス
	private Dictionary< string,int > m_dicSpriteIndex = new Dictionary< string ,int >() ;

	/// <summary>
	///  スプライトを含むアトラスの取得
	/// </summary>
	/// <param name="sName">スプライト名</param>
	/// <param name="BaseAtlas">基準となるアトラス</param>
	/// <returns>UIAtlas</returns>
	public UIAtlas GetAtlas( string sName, UIAtlas BaseAtlas )
	{
		// An empty dictionary means no index has been built yet, or it was cleared by a removal,
		// so the whole list is indexed before looking up the name.
		if( m_dicSpriteIndex.Count == 0 )
		{
			CreateSpriteIndex() ;
		}

		if( m_dicSpriteIndex.ContainsKey( sName ) == true )
		{
			return m_listAtlas[ m_dicSpriteIndex[ sName ] ] ;
		}
		else
		{
			// Names not in the dictionary fall back to a linear scan that returns the first atlas
			// whose GetSprite finds the name.
			for( int i = 0; i < m_listAtlas.Count; i++ )
			{
				if( m_listAtlas[ i ].GetSprite( sName ) != null )
				{
					return m_listAtlas[ i ];
				}
			}

			// 見つからない場合ベースのアトラスを渡す
			return BaseAtlas ;
		}
	}

	/// <summary>
	///  アトラスの追加
	/// </summary>
	/// <param name="newAtlas">追加するアトラス</param>
	/// <returns>重複したスプライト名（重複がなければ空文字）</returns>
	public string AddAtlas( UIAtlas newAtlas )
	{
		// 新規のスプライトリストを作る
		List<string > NewSprites = new List<string>() ;
		for( int i = 0; i < newAtlas.spriteList.Count; i++ )
		{
			NewSprites.Add(  newAtlas.spriteList[ i ].name ) ;
		}

		// 名前で重複を見る
		for( int i = 0; i < m_listAtlas.Count; i++ )
		{
			for( int j = 0; j < m_listAtlas[ i ].spriteList.Count; j++ )
			{
				// The first clashing name is returned and the atlas is not added, so callers treat
				// a non-empty result as a rejection.
				if( NewSprites.Contains( m_listAtlas[ i ].spriteList[ j ].name ) )
				{
					// 同じ名前がある
					return m_listAtlas[ i ].spriteList[ j ].name ;
				}
			}
		}

		// 重複がなければ追加
		m_listAtlas.Add( newAtlas ) ;
		
		return string.Empty;
	}
	/// <summary>
	///  追加されたアトラスの削除
	/// </summary>
	public void RemoveAtlas(UIAtlas atlas)
    {
		if ( m_listAtlas.Contains(atlas) != false )
        {
			bool bRes = m_listAtlas.Remove(atlas);
			// Removing an atlas shifts later list positions, so cached indices would point at the
			// wrong atlas until the dictionary is rebuilt.
			m_dicSpriteIndex.Clear() ;
        }
    }
	/// <summary>
	///  SpriteのIndex作成
	/// </summary>
	private void CreateSpriteIndex()
	{
		m_dicSpriteIndex.Clear() ;

		for( int i = 0; i < m_listAtlas.Count; i++ )
		{
			for( int j = 0; j < m_listAtlas[ i ].spriteList.Count; j++ )
			{
				string n = m_listAtlas[ i ].spriteList[ j ].name ;

				// キーがかぶったらログを出して無視
				if( m_dicSpriteIndex.ContainsKey( n ) == false )
				{
					// The earliest atlas wins. For example, if "icon" is in atlases 0 and 2, it
					// maps to 0 and atlas 2 is only logged.
					m_dicSpriteIndex.Add( n, i ) ;
				}
				else
				{
					Debug.Log( "\"" + n + "\" (spriteName) is repeat!!" ) ;
				}
			}
		}
	}
}
