/*
 * Animates a UISprite by stepping through the atlas sprite names that start with a prefix, sorted
 * by name, showing one name every m_iDelayTick Update calls. Play rebuilds the name list when
 * needed, shows the first frame and turns playback on. Update then advances the index, either
 * wrapping to m_iLoopIndex or calling Reset and raising m_funEnd once the list runs out. With
 * m_bReversion set, the same index is read from the end of the list.
 */
namespace Game46 {
using System;
using System.Collections.Generic;
using UnityEngine;
	
	public class CSpPlayer : MonoBehaviour {
		public delegate void FUNDEF_EndEvent();
		public event FUNDEF_EndEvent m_funEnd;
		
		public string m_sNamePrefix;
		
		public int m_iDelayTick = 1;
		
		public bool m_bLoop;
		public bool m_bReversion;
		public int m_iLoopIndex;
		
		[HideInInspector]public UISprite m_sprite;
		public bool m_bPlay;
		
		int m_iTickTime;
		int m_iIndex;
		List<string> m_listSpriteName = new List<string>();

		//--------------------------------------------------
		void Awake() {
			if( m_sprite == null ) {
				m_sprite = GetComponent<UISprite>();
			}
		}
		
		//--------------------------------------------------
		void Update() {
			if( !m_bPlay ) {
				return;
			}
			
		    // m_iDelayTick must be positive. With a value of 3, frames change on ticks 0, 3, 6 and
		    // so on.
		    if( m_iTickTime % m_iDelayTick == 0 ) {
				
		        if( m_iIndex >= m_listSpriteName.Count ) {
		            // A non-looping run stops playback before the end event fires, so a handler
		            // can call Play again right away.
		            if( !m_bLoop ) {
						Reset();
						
		                if( m_funEnd != null ) {
		                    m_funEnd();
		                }
		                return;
		            }
					
		            // m_iLoopIndex must be below the list count. When reversed, it counts back
		            // from the last name.
		            m_iIndex = m_iLoopIndex;
		        }
				
				if( m_bReversion ) {
					m_sprite.spriteName = m_listSpriteName[m_listSpriteName.Count -1 - m_iIndex];
				} else {
		        	m_sprite.spriteName = m_listSpriteName[m_iIndex];
				}
				
		        m_iIndex++;
		    }
			
		    m_iTickTime++;
		}

		//--------------------------------------------------
		public void Init() {
			// Lets a caller fetch the sprite when Play might run before Unity calls Awake.
			Awake();
		}

		//--------------------------------------------------
		public void SetAtlas( UIAtlas atlas ) {
			m_sprite.atlas = atlas;
		}
		
		//--------------------------------------------------
		public void Reset() {
			// Stops playback but leaves the current frame showing.
			m_iIndex = 0;
			m_iTickTime = 0;
			
			m_bPlay = false;
		}
		
		//--------------------------------------------------
		public void Play( string sPrefix, int iTick = 1, bool bReSize = false, bool bLoop = false, bool bReversion = false ) {
			// The list is rebuilt only when the prefix changes or the list is empty, so a new atlas
			// set with the same prefix keeps the old names.
			if( m_sNamePrefix != sPrefix || m_listSpriteName.Count == 0 ) {
				m_sNamePrefix = sPrefix;
				RebuildSpriteList();
			}
			
			m_iIndex = 0;
			m_iTickTime = 0;
			m_iDelayTick = iTick;
			m_bLoop = bLoop;
			m_bReversion = bReversion;

			if( m_bReversion ) {
				// Needs at least one matching sprite name. An empty list makes this index throw.
				m_sprite.spriteName = m_listSpriteName[m_listSpriteName.Count - 1 - m_iIndex];
			} else {
	       		m_sprite.spriteName = m_listSpriteName[m_iIndex];
			}
			
			if( bReSize ) {
				m_sprite.MakePixelPerfect();
			}
			
			m_bPlay = true;
			
			// Activating the object lets Update run and advance the frames.
			gameObject.SetActive(true);
		}
		
		//--------------------------------------------------
		void RebuildSpriteList() {
			if( m_sprite == null ) {
				m_sprite = GetComponent<UISprite>();
			}
			
			m_listSpriteName.Clear();
			
			if( m_sprite != null ) {
				if( m_sprite.atlas != null ) {
					List<UISpriteData> list = m_sprite.atlas.spriteList;
					for( int i = 0, imax = list.Count; i < imax; ++i ) {
						UISpriteData sp = list[i];
						
						// An empty prefix takes every sprite in the atlas.
						if( !string.IsNullOrEmpty(m_sNamePrefix) ) {
							if( !sp.name.StartsWith(m_sNamePrefix) ) continue;
						}
						
						m_listSpriteName.Add( sp.name );
					}
					
					// Frames play in string order, so "run_10" comes before "run_2" unless the
					// numbers are zero-padded.
					m_listSpriteName.Sort();
				}
			}
		}
		
	}
}
