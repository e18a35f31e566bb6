/*
 * Animates one floating damage label made of a player name, its background and a NumberDisplayer
 * score. play positions it and picks colors, scale cap and rise speed from the display and speed
 * types. Update then runs it frame by frame through a zoom step, a rise step and a fade step.
 * m_nStep holds the state, with -1 meaning idle, and m_nTimer counts frames within a step.
 * onStartInit must run before play, since it caches the Transform and UIWidget and stores the end
 * callback that stop and the fade step call to hand the item back.
 */
using UnityEngine;

namespace Dralano {
	public class HurtNumber : MonoBehaviour {

		public enum eDisplayType
		{
			ePlayerCommon,
			ePlayerSpecial,
			eOthersCommon,
			eOthersSpecial
		}

		public enum eColorType
		{
			eWhite,
			eRed,
			eGreen,
			eBlue,
			eYellow
		}

		public enum eSpeedType
		{
			eSlow,
			eFast
		}

		/// <summary>
		/// Called with the finished item when its fade ends or it is stopped; the owner uses it to
		/// return the item to its pool.
		/// </summary>
		public delegate void onCallBack( HurtNumber nurtNumber );
		
		
		/// <summary>
		/// Entries follow the order of eColorType, so getColor maps each enum value to the same
		/// index.
		/// </summary>
		private Color[] m_ColorData = new Color[]{
			new Color(1,1,1),
			new Color(1,0,0),
			new Color(0,1,0),
			new Color(0,0.7f,1),
			new Color(0.9f,1,0)
		};
		
		private onCallBack m_onEnd;

		public NumberDisplayer m_Number;
		public UILabel m_txtPlayerName;
		public UISprite m_NameBg;
		public UISprite m_sprStar;
		
		private Transform m_trans;
		private UIWidget m_widget;
		
		
		
		
		/// <summary>
		/// -1 idle, 0 zoom in, 1 rise, 2 fade out; Update does nothing while it is -1.
		/// </summary>
		private int m_nStep = -1;
		private int m_nTimer;
		
		private float m_fScale;
		private float m_fAlpha;
		
		
		/// <summary>
		/// Added to the scale on each frame of step 0. From 0.5 the scale goes 0.65, 0.8, 0.95,
		/// then 1.1, which is clamped to 1.0 on the fourth frame for common types; special types go
		/// on to 1.2 on the fifth frame.
		/// </summary>
		private float m_fZoomSpeed = 0.15f;
		
		private float m_fCommonMaxScale = 1.0f;
		private float m_fSpecialMaxScale = 1.2f;
		private float m_fMaxScale = 1.0f;
		
		private float m_fInitScale = 0.5f;

		private Vector3 m_vPos = Vector3.zero;
		private Vector3 m_vScale = Vector3.one;
		
		private float m_fPosX;
		private float m_fPosY;
		private float m_fPosZ;
		
		
		/// <summary>
		/// Units added to the local y on each frame of step 1; each play overwrites it through
		/// setUPSpeedAndTime.
		/// </summary>
		private float m_fUpSpeed = 1.0f;
		private int m_nUpTime = 10;
		
		private float upSpeed;
		private int upTime;
		
		private int width;
		
		private void setMaxScale( float value )
		{
			m_fMaxScale = value;
		}
		
		private void setUpSpeed( float value )
		{
			m_fUpSpeed = value;
		}
		
		private void setUpTime( int value )
		{
			m_nUpTime = value;
		}

	

		//--------------------------------------------------
		// MonoBehaviour.
		//--------------------------------------------------
		
		public void onStartInit( onCallBack onEnd )
		{
			m_trans = GetComponent<Transform>();
			
			m_widget = GetComponent<UIWidget>();
			
			m_onEnd = onEnd;
			
			m_Number.onStartInit();
			
			this.init();
		}
		
		/// <summary>
		/// Leaves the item hidden and at its initial scale; play sets alpha back to 1.
		/// </summary>
		public void init()
		{
			m_Number.hide();
			
			m_fScale = m_fInitScale;
			
			m_trans.localScale = new Vector3( m_fScale, m_fScale, m_fScale );
			
			m_widget.alpha = 0.0f;
		}
		
		/// <summary>
		/// Spaces items 20 depth units apart so each item's name, background and digits stay
		/// grouped above or below another item's. The background sits one below the name. Example:
		/// depth 3 gives 60 for digits and name and 59 for the background.
		/// </summary>
		public void SetDepth( int depth )
		{
			m_Number.SetDepth( depth * 20 );
			m_txtPlayerName.depth = depth * 20;
			m_NameBg.depth = depth * 20 - 1;
		}
		
		/// <summary>
		/// Resets the timer, step, scale and alpha before setting content, so a pooled item can be
		/// replayed from any state.
		/// </summary>
		public void play( eDisplayType displayType, eSpeedType speedType, string playerName, int score, Vector3 pos )
		{
			m_trans.localPosition = pos;
						
			// Cached so step 1 can rebuild the position from a fixed x and z and a growing y.
			m_fPosX = m_trans.localPosition.x;
			m_fPosY = m_trans.localPosition.y;
			m_fPosZ = m_trans.localPosition.z;
			
			
			m_nTimer = 0;
			
			m_nStep = 0;
			
			m_fScale = m_fInitScale;
			
			m_trans.localScale = new Vector3( m_fScale, m_fScale, m_fScale );
			
			m_fAlpha = 1.0f;
			
			m_widget.alpha = m_fAlpha;
			
			
			setUPSpeedAndTime( speedType );

			eColorType typePlayerName = getPlayerNameColorType( displayType );
			eColorType typeNumber = getNumberColorType( displayType );
			

			setMaxScaleByDisplayType( displayType );

			Color color = getColor( typePlayerName );
			
			setPlayerName( playerName );
			setPlayerNameColor( color );
			setPlayerNameBGWidth( playerName );
		
			
			color = getColor( typeNumber );
			
			m_Number.setNumber( score, color );
			
			m_Number.setActive( true );
			
			if( null != m_sprStar )
			{
				m_sprStar.alpha = 1.0f;	
			}
		}
		
		public void stop()
		{
			// Idle items are skipped, so stopping an item that is not playing does not call the
			// end callback and queue it again.
			if( -1 == m_nStep )
			{
				return;
			}
			
			m_nStep = -1;

			m_widget.alpha = 0.0f;

			m_nTimer = 0;

			if( null != m_onEnd )
			{
				m_onEnd( this );
			}
			
		}
		
		void Update()
		{
			if( -1 == m_nStep )
			{
				return;
			}
			else if( 0 == m_nStep )
			{
                // Step 0 lasts 8 frames: the timer is incremented before the check, so the eighth
                // call moves on to step 1. The star loses 0.1 alpha each frame and is then forced
                // to 0.
                m_nTimer++;
                
                m_fScale += m_fZoomSpeed;
                
                    if( m_fScale >= m_fMaxScale )
                    {
                            m_fScale = m_fMaxScale;
                    }

                    if( null != m_sprStar )
                    {
                        m_sprStar.alpha -= 0.1f;
                    }

					if( m_nTimer >= 8 )
					{
						if( null != m_sprStar )
						{
							m_sprStar.alpha = 0.0f;
						}

						m_nTimer = 0;
						m_nStep = 1;

					}

			}
			else if( 1 == m_nStep )
			{
				// Step 1 moves up on every frame with timer 0 through m_nUpTime. Slow moves 11
				// frames of 1 unit, 11 units in all; fast moves 6 frames of 2 units, 12 units,
				// before step 2.
				m_fPosY += m_fUpSpeed;
				
				m_vPos.x = m_fPosX;
				m_vPos.y = m_fPosY;
				m_vPos.z = m_fPosZ;
				
				m_trans.localPosition = m_vPos;
				
				if( m_nTimer >= m_nUpTime )
				{
					m_nTimer = 0;
					m_nStep = 2;
					// Returning skips the scale write below, which leaves the scale as it was.
					return;
				}
				else
				{
					m_nTimer++;
				}

			}
			else if( 2 == m_nStep )
			{
				// Fades from 1 by 0.1 a frame, taking about ten frames. At 0 the step goes idle
				// and the end callback hands the item back.
				m_fAlpha -= 0.1f;
				
				if( m_fAlpha <= 0.0f )
				{
					m_fAlpha = 0.0f;
					
					if( null != m_onEnd )
					{
						m_nStep = -1;
						
						m_onEnd( this );
					}
					
				}
				
				m_widget.alpha = m_fAlpha;
			}
			
			// Reapplied on every active frame, so the scale reached in step 0 is held through the
			// rise and fade.
			m_vScale.x = m_fScale;
			m_vScale.y = m_fScale;
			m_vScale.z = m_fScale;
			
			m_trans.localScale = m_vScale;
		}
		
		
		
		private void setMaxScaleByDisplayType( eDisplayType displayType )
		{
			switch( displayType )
			{
				case eDisplayType.ePlayerCommon:
			
					setMaxScale( m_fCommonMaxScale );

					break;
				case eDisplayType.ePlayerSpecial:
			
					setMaxScale( m_fSpecialMaxScale );
			
					break;
				case eDisplayType.eOthersCommon:
			
					setMaxScale( m_fCommonMaxScale );
			
					break;
				case eDisplayType.eOthersSpecial:
			
					setMaxScale( m_fSpecialMaxScale );
			
					break;
			}
		}
		
		/// <summary>
		/// Slow rises 1 unit per frame with upTime 10; fast rises 2 units per frame with upTime 5.
		/// </summary>
		private void setUPSpeedAndTime( eSpeedType speedType )
		{
			switch( speedType )
			{
				case eSpeedType.eSlow:
			
					upSpeed = 1.0f;
					upTime = 10;

					break;
				case eSpeedType.eFast:
			
					upSpeed = 2.0f;
					upTime = 5;
			
					break;
			}
			
			setUpSpeed( upSpeed );
			setUpTime( upTime );
		}
		
		
		private void setPlayerName( string playerName )
		{
			m_txtPlayerName.text = playerName;
		}
		
		private void setPlayerNameColor( Color color )
		{
			m_txtPlayerName.color = color;
		}
		
		/// <summary>
		/// Background width is the label width plus a 10 unit margin, never below 80. A 50 wide
		/// label gives 80; a 100 wide label gives 110.
		/// </summary>
		private void setPlayerNameBGWidth( string playerName )
		{
			width = m_txtPlayerName.width + 10;

			if( width < 80 )
			{
				width = 80;
			}

			if( null != m_NameBg )
			{
				m_NameBg.width = width;
			}
		}
		
		private Color getColor( eColorType colorType )
		{
			Color resultColor;
			
			switch( colorType )
			{
				case eColorType.eWhite:
			
					resultColor = m_ColorData[0];
			
					break;
				case eColorType.eRed:
			
					resultColor = m_ColorData[1];

					break;
				case eColorType.eGreen:
			
					resultColor = m_ColorData[2];

					break;
				case eColorType.eBlue:
			
					resultColor = m_ColorData[3];

					break;
				case eColorType.eYellow:
			
					resultColor = m_ColorData[4];

					break;
				default:
			
					resultColor = m_ColorData[0];

					break;
			}
			
			return resultColor;
		}
		
		/// <summary>
		/// Local player types get a yellow name; other players get white.
		/// </summary>
		private eColorType getPlayerNameColorType( eDisplayType displayType )
		{
			eColorType resultType = eColorType.eWhite;
			
			switch( displayType )
			{
				case eDisplayType.ePlayerCommon:
			
					resultType = eColorType.eYellow;

					break;
				case eDisplayType.ePlayerSpecial:
			
					resultType = eColorType.eYellow;

					break;
				case eDisplayType.eOthersCommon:
			
					resultType = eColorType.eWhite;
			
					break;
				case eDisplayType.eOthersSpecial:
			
					resultType = eColorType.eWhite;
			
					break;
			}
			
			return resultType;
		}

		/// <summary>
		/// Score digits use the same yellow and white split as the name.
		/// </summary>
		private eColorType getNumberColorType( eDisplayType displayType )
		{
			eColorType resultType = eColorType.eWhite;

			switch( displayType )
			{
			case eDisplayType.ePlayerCommon:

				resultType = eColorType.eYellow;
				
				break;
			case eDisplayType.ePlayerSpecial:

				resultType = eColorType.eYellow;
				
				break;
			case eDisplayType.eOthersCommon:

				resultType = eColorType.eWhite;
				
				break;
			case eDisplayType.eOthersSpecial:

				resultType = eColorType.eWhite;
				
				break;
			}
			
			return resultType;
		}
	}
}
