/*
 * Shows icons on six child quads by rewriting their mesh UVs so that each quad displays one cell
 * of a shared icon texture grid. Awake collects the children Object1 to Object6, reads base UVs
 * from the first one, builds the cell-offset table and wraps each child in a CPlane. Start then
 * gives every plane a random cell. CPlane gets each vertex's UV from GetIconUV and keeps the
 * chosen cell index, so SetBonusCubeIcon can copy the icons to another manager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game22
{
	public class CubeIconMgr : MonoBehaviour {

		[HideInInspector]
		private Vector2[] m_BaseUVs;
		[HideInInspector]
		private List<Vector2> m_listIconUV = new List<Vector2>();

		private List<GameObject> p_listObj = new List<GameObject>();
		/// <summary>
		/// Divisor that turns grid offsets plus base UVs into texture coordinates.
		/// </summary>
		public int m_iSideLength = 2;	// 纵向几个图标

		private List<CPlane> m_listPlane = new List<CPlane>();

		public Material mat1;
		public Material mat2;
		public Material mat3;

		// ------ 私有变量 ------
		private int setIndexI;
		private CubeIconMgr GoalIconMgr;

		// ------ 基礎函式 ------
		void Awake()
		{
			m_listPlane.Clear();

			// --- 初始化贴图 ---
			GameObject tempObj = null;
			for( setIndexI=0; setIndexI<6; setIndexI++ )
			{
				// A missing child makes Find return null, and the .gameObject access then throws.
				tempObj = transform.Find( string.Format( "Object{0}", setIndexI+1 ) ).gameObject;
				p_listObj.Add( tempObj );
			}
			// Order matters: InitUV reads p_listObj[0], so the children must be collected first,
			// and both tables must exist before any plane calls SetIcon.
			InitUV();
			InitUVData();
			for( setIndexI=0; setIndexI<p_listObj.Count; setIndexI++ )
			{
				CPlane plane = new CPlane( p_listObj[setIndexI], this );
				m_listPlane.Add( plane );
			}
		}
		// Use this for initialization
		void Start () {
			for( setIndexI=0; setIndexI<p_listObj.Count; setIndexI++ )
			{
				// Random.Range with ints excludes the upper bound, so only cells 0 to 3 are picked
				// here.
				m_listPlane[setIndexI].SetIcon( UnityEngine.Random.Range(0,4) );
			}
		}

		/// <summary>
		/// iconindex picks the plane (0 to 5); uvIndex is the cell number passed on to
		/// CPlane.SetIcon.
		/// </summary>
		public void SetIcon( int iconindex, int uvIndex )
		{
			m_listPlane[iconindex].SetIcon( uvIndex );
		}

		/// <summary>
		/// A matNum other than 1, 2 or 3 changes nothing, and mat3 is skipped when it is
		/// unassigned.
		/// </summary>
		public void SetMat( int iconindex, int matNum )
		{

			if( matNum == 1 )
			{
				p_listObj[iconindex].GetComponent<Renderer>().material = mat1;
			}
			else if( matNum == 2 )
			{
				p_listObj[iconindex].GetComponent<Renderer>().material = mat2;
			}
			else if( matNum == 3 )
			{
				if( mat3 != null )
				{
					p_listObj[iconindex].GetComponent<Renderer>().material = mat3;
				}
			}

		}

		/// <summary>
		/// 小方塊轉換為紅利區小方塊
		/// </summary>
		/// <param name="_Target">_ target.</param>
		public void SetBonusCubeIcon( Transform _Target )
		{
			// The target needs a CubeIconMgr whose Awake has already run, because its planes
			// receive the icons.
			GoalIconMgr = _Target.GetComponent<CubeIconMgr>();
			_Target.localPosition = transform.localPosition;
			for( setIndexI=0; setIndexI<6; setIndexI++ )
			{
				GoalIconMgr.SetIcon( setIndexI, m_listPlane[setIndexI].GetIconIndex() );
			}
		}

		public Vector2 GetIconUV( int iconindex, int uvIndex )
		{
			// iconindex selects the cell offset and uvIndex the vertex. For example, base UV (1,1)
			// plus cell 1 offset (1,0) with side length 2 gives (2,1)/2 = (1,0.5).
			return ( m_BaseUVs[uvIndex] + m_listIconUV[iconindex] ) / m_iSideLength;

		}

		private void InitUV()
		{
			MeshFilter filter = p_listObj[0].GetComponent<MeshFilter>();
			// MeshFilter.mesh gives this object its own mesh instance, so UV edits do not reach
			// the shared asset.
			Mesh mesh = filter.mesh;
			m_BaseUVs = mesh.uv;
		}

		private void InitUVData( )
		{
			Vector2 tempVec = new Vector2( 0f, 0f );
			m_listIconUV.Add( tempVec );

			tempVec = new Vector2( 1f, 0f );
			m_listIconUV.Add( tempVec );

			tempVec = new Vector2( 0f, 1f );
			m_listIconUV.Add( tempVec );

			tempVec = new Vector2( 1f, 1f );
			m_listIconUV.Add( tempVec );

			tempVec = new Vector2( 0f, 2f );
			m_listIconUV.Add( tempVec );

			tempVec = new Vector2( 1f, 2f );
			m_listIconUV.Add( tempVec );

			tempVec = new Vector2( 0f, 3f );
			m_listIconUV.Add( tempVec );

			tempVec = new Vector2( 1f, 3f );
			m_listIconUV.Add( tempVec );

			tempVec = new Vector2( 2f, 0f );
			m_listIconUV.Add( tempVec );

			tempVec = new Vector2( 3f, 0f );
			m_listIconUV.Add( tempVec );

			tempVec = new Vector2( 2f, 1f );
			m_listIconUV.Add( tempVec );

			tempVec = new Vector2( 3f, 1f );
			m_listIconUV.Add( tempVec );

			tempVec = new Vector2( 2f, 2f );
			m_listIconUV.Add( tempVec );
		}

		public class CPlane
		{
			// ------ 私有變數 ------
			CubeIconMgr m_mother;
			Mesh m_Mesh;
			Vector2[] m_UVs;
			private int IconIndex;

			private int setIndexI;


			public CPlane( GameObject obj, CubeIconMgr mother )
			{
				// --- 初始化貼圖 ---
				MeshFilter filter = obj.GetComponent<MeshFilter>(); 
				if( filter != null )
				{
					m_Mesh = filter.mesh;
				}
				// Mesh.uv returns a copy, so SetIcon edits this array and must assign it back to
				// take effect.
				m_UVs = m_Mesh.uv;
				m_mother = mother;
			}

			public void SetIcon( int iconIndex )
			{
				IconIndex = iconIndex;
				for( setIndexI=0; setIndexI<m_UVs.Length; setIndexI++ )
				{
					m_UVs[setIndexI] = m_mother.GetIconUV( iconIndex, setIndexI );
				}
				m_Mesh.uv = m_UVs;
			}

			public int GetIconIndex()
			{
				return IconIndex;
			}
		}
	}
}
