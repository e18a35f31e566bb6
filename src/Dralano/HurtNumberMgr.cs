/*
 * Pools HurtNumber items under this transform and shows a score either at a given spot or at a
 * randomly chosen spot around the center. show takes an idle item from the queue and picks its
 * display type from the player name and the Game52Root score thresholds. It picks the speed from
 * how many items are playing, then plays the item. When an item ends it calls endCallBack, which
 * puts it back in the queue. The list keeps every item created, so stopAll can reach items that
 * are out of the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dralano {
	public class HurtNumberMgr : MonoBehaviour {
		
		public enum eHurtPosition
		{
			eCenter,
			eRightTop,
			eRightBottom,
			eLeftTop,
			eLeftBottom
		}
		
	
		
		public GameObject				m_prefabHurtNumber;
		
		private Transform				m_trans;
		
		/// <summary>
		/// Idle items ready to play; an item leaves on show and comes back through endCallBack.
		/// </summary>
		private Queue<HurtNumber>		m_queueItems = new Queue<HurtNumber>();
		private List<HurtNumber>		m_listCurrentItems = new List<HurtNumber>();
		
		private int						m_nPosXRange = 5;
		private int						m_nPosYRange = 5;
		
		/// <summary>
		/// Number of items currently playing; it drives the speed choice and the depth given to
		/// each new item.
		/// </summary>
		private int						m_nCurrentCount;
		
		/// <summary>
		/// Set only by setRandomPosRange; they stay 0 until it is called, and they form the upper
		/// bounds of the quadrant ranges in getRandomPos.
		/// </summary>
		private int						m_nDoubleXRange;
		private int						m_nDoubleYRange;
		
		private float					posX;
		private float					posY;
		

		//--------------------------------
		// MonoBehaviour.
		//--------------------------------
		
		// Use this for initialization
		public void onStartInit()
		{
			// Creates 20 items up front; show adds more when the queue is empty.
			m_trans = GetComponent<Transform>();

			for( int i = 0; i < 20; i++ )
			{
				createItem();
			}
		}

		public void init()
		{
			m_nCurrentCount = 0;

			stopAll();
		}
		
		/// <summary>
		/// stop only calls back for items that are playing, so only those go back into the queue.
		/// </summary>
		public void stopAll()
		{
			for( int i = 0, max = m_listCurrentItems.Count; i < max; i++ )
			{
				m_listCurrentItems[i].stop();
			}
		}

		
		
		public void setRandomPosRange( int xRange, int yRange )
		{
			m_nPosXRange = xRange;
			m_nPosYRange = yRange;
			
			m_nDoubleXRange = m_nPosXRange * 2;
			m_nDoubleYRange = m_nPosYRange * 2;
		}
		
		public void show( eHurtPosition ePos, string playerName, int score )
		{
			show( getRandomPos( ePos ), playerName, score );
		}
		
		public void show( string playerName, int score )
		{
			// Int Random.Range excludes the upper bound, so this picks one of the five positions,
			// 0 to 4.
			eHurtPosition ePos = (eHurtPosition)UnityEngine.Random.Range( 0, 5 );
			
			show( ePos, playerName, score );
		}
		
		public void show( Vector3 initPos, string playerName, int score )
		{
			
			if( m_queueItems.Count <= 0 )
			{
				createItem ();
			}
			
			if( null != m_queueItems )
			{
				
				if( 0 < m_queueItems.Count )
				{
					// Scores below SCORE_LEVEL_1 keep eOthersCommon, even for the local player.
					HurtNumber.eDisplayType typeDisplay = HurtNumber.eDisplayType.eOthersCommon;

					if( playerName.Equals( Game52Root.m_sPlayerName ) )
					{
						if( score >= Game52Root.SCORE_LEVEL_2 )
						{
							typeDisplay = HurtNumber.eDisplayType.ePlayerSpecial;
						}
						else if( score >= Game52Root.SCORE_LEVEL_1 )
						{
							typeDisplay = HurtNumber.eDisplayType.ePlayerCommon;
						}
					}
					else
					{
						if( score >= Game52Root.SCORE_LEVEL_2 )
						{
							typeDisplay = HurtNumber.eDisplayType.eOthersSpecial;
						}
						else if( score >= Game52Root.SCORE_LEVEL_1 )
						{
							typeDisplay = HurtNumber.eDisplayType.eOthersCommon;
						}
					}

					HurtNumber item = m_queueItems.Dequeue();

					m_nCurrentCount++;

					HurtNumber.eSpeedType typeSpeed = HurtNumber.eSpeedType.eSlow;

					// From the fifth concurrent item on, items use the fast rise, which lasts 6
					// frames instead of 11.
					if( m_nCurrentCount >= 5 )
					{
						typeSpeed = HurtNumber.eSpeedType.eFast;
					}
					else
					{
						typeSpeed = HurtNumber.eSpeedType.eSlow;
					}

					item.play( typeDisplay, typeSpeed, playerName, score, initPos );

					// Later items get higher depths, so the newest number draws on top. With 2
					// items playing the depth is 3, which HurtNumber turns into 60.
					item.SetDepth( m_nCurrentCount + 1 );
				}

			}

		}
		
		public void endCallBack( HurtNumber go  )
		{
			m_queueItems.Enqueue( go );

			// Clamped at 0 so an extra callback cannot make the count negative.
			m_nCurrentCount--;
			if( m_nCurrentCount <= 0 )
			{
				m_nCurrentCount = 0;
			}
		}
		
		
		
		private void createItem()
		{
			HurtNumber item = null;
			
			item = (GameObject.Instantiate( m_prefabHurtNumber ) as GameObject).GetComponent< HurtNumber >();
			
			item.transform.parent = m_trans;
			
			item.transform.localPosition = new Vector3( 1.0f, 1.0f, 1.0f );
			item.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			
			// Hooking the callback here also caches the item's components, which play needs.
			item.onStartInit( endCallBack );
			
			m_queueItems.Enqueue( item );
			
			m_listCurrentItems.Add( item );
		}
		
		/// <summary>
		/// Int Random.Range excludes the max. Center gives each axis a value in [-range, range-1];
		/// the quadrants give [range, 2*range-1], with the sign set by the corner. With range 5
		/// after setRandomPosRange, eRightTop yields x and y from 5 to 9.
		/// </summary>
		private Vector3 getRandomPos( eHurtPosition ePos )
		{
			posX = 0.0f;
			posY = 0.0f;

			if( eHurtPosition.eCenter == ePos )
			{
				posX += UnityEngine.Random.Range( -m_nPosXRange, m_nPosXRange );
				posY += UnityEngine.Random.Range( -m_nPosYRange, m_nPosYRange );
			}
			else if( eHurtPosition.eRightTop == ePos )
			{
				posX += UnityEngine.Random.Range( m_nPosXRange, m_nDoubleXRange );
				posY += UnityEngine.Random.Range( m_nPosYRange, m_nDoubleYRange );
			}
			else if( eHurtPosition.eRightBottom == ePos )
			{
				posX += UnityEngine.Random.Range( m_nPosXRange, m_nDoubleXRange );
				posY -= UnityEngine.Random.Range( m_nPosYRange, m_nDoubleYRange );
			}
			else if( eHurtPosition.eLeftTop == ePos )
			{
				posX -= UnityEngine.Random.Range( m_nPosXRange, m_nDoubleXRange );
				posY += UnityEngine.Random.Range( m_nPosYRange, m_nDoubleYRange );
			}
			else if( eHurtPosition.eLeftBottom == ePos )
			{
				posX -= UnityEngine.Random.Range( m_nPosXRange, m_nDoubleXRange );
				posY -= UnityEngine.Random.Range( m_nPosYRange, m_nDoubleYRange );
			}
			
			return new Vector3( posX , posY ,0.0f );
		}
		
		
	}
}
