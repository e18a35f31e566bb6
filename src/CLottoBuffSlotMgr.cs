/*
 * Spins three slot bars and stops them on the digits of a number, one bar after another. Play(int)
 * splits the number into per-bar digits and stop ticks, then hands the digits to the base play
 * call. Awake lays the bars out, sizes the panel clip and resets every bar.
 */
using UnityEngine;
using System;
using Public;

public class CLottoBuffSlotMgr : CBarManager
{
	public int m_iBarWidth;
	
	public void Play(int iNum,int iStopTick = 30,int iSpacingTime = 60){
		int[] data = new int[3];
		// Walks from the last bar to the first, peeling off the lowest digit each pass. For
		// example, 472 with stop 30 and spacing 60 gives bar 2 digit 2 at tick 30, bar 1 digit 7
		// at 90 and bar 0 digit 4 at 150. Digits above the third are dropped, and at least three
		// bars are needed.
		for ( int i = 2 ; i >= 0 ; --i ){			
			int iDigit = iNum % 10 ;
			iNum /= 10 ;
			data[i] = iDigit ;
			m_listBarUnit[i].m_iAutoStopTick = iStopTick;
			iStopTick += iSpacingTime ;
		}
		play( 1 , data );
	}
	public void Play(){
		for ( int i = 0 ; i < m_listBarUnit.Count ; ++i ){
			m_listBarUnit[i].m_iAutoStopTick = -1;
		}
		
		play( 1 , null );
	}
	public void Stop(int iNum,int iSpacingTime = 60){

		// A stop tick of 0 puts the first bar's stop at tick 0, and the others follow at each
		// spacing.
		Play( iNum , 0 , iSpacingTime);
	}
	
	public void Reset(){
		int[] data = new int[1];
		for ( int i = 0 ; i < m_listBarUnit.Count ; ++i ){
			m_listBarUnit[i].ResetAssign( data );
		}
	}
	
	public void ResetIdle(){
		for ( int i = 0 ; i < m_listBarUnit.Count ; ++i ){
			m_listBarUnit[i].ResetIdle();
		}
	}
	
	protected override void Awake(){
		if ( m_iBarWidth == 0 )
			m_iBarWidth = m_listBarUnit[0].m_iWidth;
		Vector3 myVector3 = Vector3.zero;
		for ( int i = 0 ; i < m_listBarUnit.Count ; ++i ){
			m_listBarUnit[i].init(this,m_atlas,m_arySName);
			int[] aryOrder = new int[m_listBarUnit[i].m_iUnitConut];
			m_listLineTarget.Add(aryOrder);
			if ( m_bAutoAdjust ){
				myVector3.x = m_iBarWidth * i;
				m_listBarUnit[i].transform.localPosition = myVector3 ;
			}
		}
		UIPanel myUIPanel = this.GetComponent<UIPanel>();
		if ( myUIPanel  != null && m_bAutoAdjust ){
			// The clip spans every bar side by side and one bar's full column height, and the
			// offset centres it on bars whose positions run from 0 to (count-1)*width.
			myUIPanel.baseClipRegion = new Vector4( 0 , 0 , m_iBarWidth*m_listBarUnit.Count , m_listBarUnit[0].m_iHeight*m_listBarUnit[0].m_iUnitConut );
			myUIPanel.clipOffset = new Vector2((myUIPanel.baseClipRegion.z - m_iBarWidth)/2,-myUIPanel.baseClipRegion.w/2);
		}	
		Reset();
	}
}
