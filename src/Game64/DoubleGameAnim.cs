/*
 * Relays the end of each animation phase (start, cover, shake, open) to the assigned
 * SelectRedOrWhiteMgr, and plays clips through the shared SoundMgr instance; it keeps no state of
 * its own.
 */
using UnityEngine;

namespace Game64
{
	public class DoubleGameAnim : MonoBehaviour  
	{    
		/// <summary>
		/// Must be assigned before any On…End method runs, since each one dereferences it.
		/// </summary>
		public SelectRedOrWhiteMgr m_SelectRedOrWhiteMgr;
		
		public void OnStartEnd() 
		{
			m_SelectRedOrWhiteMgr.OnStartEnd();
		}
		
		public void OnCoverEnd() 
		{
			m_SelectRedOrWhiteMgr.OnCoverEnd();
		}
		
		public void OnShakeEnd()
		{
			m_SelectRedOrWhiteMgr.OnShakeEnd();
		}
		
		public void OnOpenEnd() 
		{
			m_SelectRedOrWhiteMgr.OnOpenEnd();
		}
		
		public void PlaySound_glass()
		{
			// Each sound method needs SoundMgr.m_Instance already set.
			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.glass);
		}
		
		public void PlaySound_drop()
		{
			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.drop);
		}	 
		
		public void PlaySound_DoubleShake() 
		{		
			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.DoubleShake);	
		}	  
		
		public void PlaySound_DoubleOpen() 
		{		
			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.DoubleOpen);	
		}	 
		
		public void PlaySound_DoubleClose() 
		{			
			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.DoubleClose);	
		}	 
	}
}
