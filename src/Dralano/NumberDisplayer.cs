/*
 * Draws a non-negative integer as a row of digit sprites under m_widParent, one sprite per digit,
 * from a pool that grows as needed. setNumber splits the number's decimal text and places sprite 0
 * at the ones digit. Each following sprite sits one m_nSpaceX further left, and the alignment
 * picks the start x. show and hide only touch the sprites for the current digit count, so
 * onStartInit hides the whole initial pool itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dralano {
	/// <summary>
	/// Number displayer.
	/// </summary>
	public class NumberDisplayer : MonoBehaviour {
		
		public enum eAlignment
		{
			eCenter,
			eLeft,
			eRight
		}
			
		
		public eAlignment m_eAlignment;
		
		public GameObject m_prefabNumber;
		public UIWidget m_widParent;

		/// <summary>
		/// Indexed by digit value, so it needs one name for each digit from 0 to 9.
		/// </summary>
		public string[] m_sSpriteNames;

		public int m_nSpaceX = 25;
		

		public int m_nTexWidth = 25;
		public int m_nTexHeight = 30;

		public int m_nInitDigit = 2;


		private List<UISprite> m_sprNumbers = new List<UISprite>();


		private string sNumString = string.Empty;
		
		private int m_nNumber;
		private int m_nDigit;

		private float fPos0X;
		private float fOtherPosX;
		private float fPosY;
		private int nNum;
		private int listIndex;
		

		//--------------------------------------------------
		// 
		// MonoBehaviour.
		//
		//--------------------------------------------------
		
		// Use this for initialization
		public void onStartInit()
		{
			createNumber( m_nInitDigit );

			for( int i = 0; i < m_sprNumbers.Count; i++ )
			{
				setHideNumberPic( i );
			}
		}
		
		public void show()
		{
			for( int i = 0; i < m_nDigit; i++ )
			{
				setShowNumberPic( i );
			}
		}
		
		public void hide()
		{
			for( int i = 0; i < m_nDigit; i++ )
			{
				setHideNumberPic( i );
			}
		}
		
		public void setActive( bool isEnable )
		{
			if( isEnable )
			{
				show();
			}
			else
			{
				hide();
			}
		}
		
		public void setNumber( int number, Color color )
		{
			// A negative number clears the display and resets the digit count, so later show calls
			// draw nothing.
			if( 0 > number )
			{
				hide();
				
				m_nDigit = 0;
				
				sNumString = string.Empty;
				
				return;
			}
			
			sNumString = number.ToString();
			
			m_nDigit = sNumString.Length;
		
			
			// The pool only grows; extra sprites left over from a longer earlier number are hidden
			// by the next loop.
			if( m_nDigit > m_sprNumbers.Count )
			{
				createNumber( m_nDigit - m_sprNumbers.Count );
			}
			
			for( int i = 0; i < m_sprNumbers.Count; i++ )
			{
				setHideNumberPic( i );
			}
			


			if( eAlignment.eCenter == m_eAlignment )
			{
				// m_nDigit / 2 is integer division. With spacing 25, an odd count of 3 digits
				// starts at 25, giving 25, 0 and -25. An even count of 4 digits starts at 25*1+12
				// = 37, giving 37, 12, -13 and -38.
				if( 0 != ( m_nDigit % 2))
				{
					fPos0X = m_nSpaceX * ( Mathf.Floor( m_nDigit / 2 ) );
				}
				else
				{
					fPos0X = m_nSpaceX * ( Mathf.Floor( m_nDigit / 2 ) - 1 ) + ( m_nSpaceX / 2 );
				}
			}
			else if( eAlignment.eLeft == m_eAlignment )
			{
				// The ones digit starts furthest right, so the highest digit lands at x 0; 3
				// digits give 50, 25 and 0.
				fPos0X = ( m_nSpaceX * ( m_nDigit - 1 ) );
			}
			else if( eAlignment.eRight == m_eAlignment )
			{
				// The ones digit sits at x 0 and the other digits extend to the left.
				fPos0X = 0.0f;
			}
			
			
			nNum = int.Parse( sNumString.Substring( m_nDigit - 1, 1 ) );
			listIndex = 0;
	
			setNumberPic( listIndex, fPos0X, fPosY, nNum );
		
			setShowNumberPic( listIndex );
			
			
			
			for( int i = 1; i < m_nDigit; i++ )
			{
				listIndex = i;

				fOtherPosX = fPos0X - m_nSpaceX * i;
				
				// Sprite i shows the i-th digit from the right: for 358, sprite 0 gets 8 and
				// sprite 1 gets 5.
				nNum = int.Parse( sNumString.Substring( m_nDigit - listIndex - 1, 1 ) );

				setNumberPic( listIndex, fOtherPosX, fPosY, nNum );
				
				setShowNumberPic( listIndex );
			}



			for( int i = 0; i < m_nDigit; i++ )
			{
				setShowNumberColor( i, color );
			}
		}

		/// <summary>
		/// Sets every pooled sprite, shown or not, and replaces the parent+1 depth given at
		/// creation.
		/// </summary>
		public void SetDepth( int depth )
		{
			for( int i = 0; i < m_sprNumbers.Count; i++ )
			{
				m_sprNumbers[ i ].depth = depth;
			}
		}

		public int getNumber()
		{
			return m_nNumber;
		}
		
		
		private void setNumberPic( int listIndex, float posX, float posY, int number )
		{
			// Out-of-range indexes are ignored here and in the show, hide and color helpers.
			if( 0 > listIndex || listIndex > ( m_sprNumbers.Count - 1 ) )
			{
				return;
			}
			m_sprNumbers[ listIndex ].transform.localPosition = new Vector2( posX, posY );
			m_sprNumbers[ listIndex ].spriteName = m_sSpriteNames[ number ];
		}
		
		private void setShowNumberPic( int listIndex )
		{

			if( 0 > listIndex || listIndex > ( m_sprNumbers.Count - 1 ) )
			{
				return;
			}
			
			m_sprNumbers[ listIndex ].alpha = 1.0f;
		}
		
		private void setHideNumberPic( int listIndex )
		{
			if( 0 > listIndex || listIndex > ( m_sprNumbers.Count - 1 ) )
			{
				return;
			}
			
			m_sprNumbers[ listIndex ].alpha = 0.0f;
		}

		private void setShowNumberColor( int listIndex, Color color )
		{
			if( 0 > listIndex || listIndex > ( m_sprNumbers.Count - 1 ) )
			{
				return;
			}

			m_sprNumbers[ listIndex ].color = color;
		}
		
		private void createNumber( int count )
		{
			GameObject go = null;
			UISprite sprNumber = null;

			for( int i = 0; i < count; i++ )
			{
				go = (GameObject.Instantiate( m_prefabNumber ) as GameObject);
				// New sprites start at the parent's origin; setNumber moves them into place.
				go.transform.parent = m_widParent.transform;
				go.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
				go.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
				
				
				sprNumber = go.GetComponent< UISprite >();
				
				sprNumber.width = m_nTexWidth;
				sprNumber.height = m_nTexHeight;
				
				sprNumber.depth = m_widParent.depth + 1;

				m_sprNumbers.Add( sprNumber );
			}
		}
		
	}
}
