/*
 * Plays the drop-in animation that marks a bonus line: one of the line objects under this object
 * is switched on, and marker objects spawned from a prefab fall from y 500 to row heights, bounce
 * and settle. Update ticks every listed marker while the animation runs. Each marker reports back
 * through onFuZhouEnd, and once the count reaches the marker list size the finish event fires.
 * Markers stay in the list until setDestroyFuZhou destroys and clears them.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

// フリーズライン

namespace Dalnetia
{
	public class CBonusLine : MonoBehaviour
	{
		// フィニッシュイベントデリゲート
		public delegate void FUNDEF_FinishEvent ();
		public event FUNDEF_FinishEvent m_funFinish;

		public GameObject m_panelEffect;					// フリーズライン演出プレハブ
		public GameObject m_prefabFuZhou;					// ライン化＆対戦演出

		public GameRoot p_gameRoot;

		/// <summary>
		/// Four row heights; a map value is reduced with % 4 to pick one, e.g. 6 % 4 = 2 gives
		/// -110.
		/// </summary>
		public int[] m_aryPosY = { 110, 0, -110, -220 };

		/// <summary>
		/// 0 means idle; 1 means Update ticks the markers every frame.
		/// </summary>
		private int m_iAniType;
		private int m_iEndCount;
		private List<GameObject> m_listGoLine = new List<GameObject> ();
		private List<CFuZhou> m_listFuZhou = new List<CFuZhou> ();

		private void Start ()
		{
			// Takes the first 25 children as line objects in child order, so setShowLine's index
			// is a child index and the object needs at least 25 children.
			for( int i = 0; i < 25; i++ )
			{
				m_listGoLine.Add( transform.GetChild( i ).gameObject );
			}
		}

		private void Update ()
		{
			if(m_iAniType == 0)		return;

			if(m_iAniType ==1)
			{
				for( int i=0; i < m_listFuZhou.Count; i++)
				{
					m_listFuZhou[ i ].tick ();
				}
			}
		}

		public void setShowLine(int index)
		{
			m_listGoLine[index].SetActive (true);
			m_iEndCount = 0;
			m_iAniType = 1;

			// Five markers, one per column, 132 apart starting at x 0; each column's row comes
			// from this line's entry in the bonus line map.
			for(int i = 0; i < 5; i++)
			{
				CFuZhou fuZhou = new CFuZhou (NGUITools.AddChild (gameObject, m_prefabFuZhou), this);
				fuZhou.m_trans.localPosition = new Vector3 (132*i, 500);
				fuZhou.m_fEndPosY = m_aryPosY [p_gameRoot.m_GameMapData.BonusLineMapData [index] [i] % 4];
				m_listFuZhou.Add (fuZhou);
				fuZhou.play ();
			}
		}

		public void reset()
		{
			for( int i = 0; i < m_listGoLine.Count; i++ )
			{
				m_listGoLine [i].SetActive (false);
			}
		}
			
		public void onFuZhouEnd()
		{
			m_iEndCount++;
			// Compares with the whole list size, so every marker in the list must report before
			// the finish event fires.
			if (m_iEndCount >= m_listFuZhou.Count) {
				m_iEndCount = 0;
				m_iAniType = 0;

				if (m_funFinish != null) {
					m_funFinish ();
				}
			}
		}

		public void setDestroyFuZhou()
		{
			for( int i = 0; i < m_listFuZhou.Count; i++ )
			{
				Destroy (m_listFuZhou[i].m_trans.gameObject);
			}
			m_listFuZhou.Clear ();
		}

		// ====================
		//    二人対戦モード
		// ====================
		public void setVersusFuZhou(System.Collections.Generic.List<int> iListIndex)
		{
			m_iEndCount = 0;
			m_iAniType = 1;	
			for( int i = 0; i < iListIndex.Count; i++ )
			{
				CFuZhou fuZhou = new CFuZhou (NGUITools.AddChild (gameObject, m_prefabFuZhou), this);
				// Versus markers take a cell index where index / 4 is the column and index % 4 the
				// row, e.g. 9 gives x 132 + 2 * 132 = 396 and y 0 + 15 = 15.
				fuZhou.m_trans.localPosition = new Vector3 (132 + iListIndex[i]/4 * 132, 500);
				fuZhou.m_fEndPosY = m_aryPosY [iListIndex[i] % 4] + 15;
				m_listFuZhou.Add (fuZhou);
				fuZhou.play ();
			}
		}
	}

	// ============================================
	//    フリーズライン化演出用付票クラス
	// ============================================
	public class CFuZhou
	{
		public UnityEngine.Transform	m_trans;
		private CBonusLine m_mother;
		public float m_fEndPosY;

		private int m_iAniType;
		private Vector3 m_v3Pos;
		private float m_fSpeed = 40.0f;
		private float m_fStopDegree;

		public CFuZhou(GameObject obj, CBonusLine mother)
		{
			m_trans = obj.transform;
			m_mother = mother;
		}

		public void tick()
		{
			if(m_iAniType ==0)		return;

			if(m_iAniType == 1)
			{
				updateMove ();
			}
			else if(m_iAniType == 2)
			{
				updateShock ();
			}
		}

		public void play()
		{
			m_iAniType = 1;
			m_v3Pos = m_trans.localPosition;
		}

		private void updateMove()
		{
			// Falls 40 units a frame; from 500 to a target of 110 it takes 10 frames and stops at
			// 100, past the target, which the shock step then pulls back.
			m_v3Pos.y -= m_fSpeed;

			if (m_v3Pos.y <= m_fEndPosY)
			{
				m_iAniType = 2;
				m_fStopDegree = 0;
			}
			m_trans.localPosition = m_v3Pos;
		}

		private void updateShock()
		{
			// Reuses the fall speed as a shrinking amplitude: 40 becomes 30 on the first shock
			// frame, giving y = end - 30, and after 10 frames it is 2.25, under the 3.0 cut-off,
			// so the marker snaps to its row and reports to the owner.
			m_fSpeed *= 0.75f;

			m_v3Pos.y = m_fEndPosY - m_fSpeed * Mathf.Cos (m_fStopDegree);
			m_fStopDegree += 0.8f;

			if (m_fSpeed <= 3.0f)
			{

				m_v3Pos.y = m_fEndPosY;
				m_iAniType = 0;

				m_mother.onFuZhouEnd ();
			}
			m_trans.localPosition = m_v3Pos;
		}
	}
}
