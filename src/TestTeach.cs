/*
 * Debug panel drawn with immediate-mode GUI, where each button calls Utility.TeachMgr.LoadTeach
 * with a fixed index. OnGUI runs several times per frame, but GUILayout.Button returns true only
 * for the event in which the click happens, so each press triggers one load.
 */
using UnityEngine;

public class TestTeach : MonoBehaviour {

	void OnGUI()
	{
		if(GUILayout.Button("Load-----0"))
		{
			
			bool  b = Utility.TeachMgr.LoadTeach(0);
		}
		
		if(GUILayout.Button("Load-----1"))
		{
			Utility.TeachMgr.LoadTeach(1);
		}

		// The three buttons for index 2 differ only in the GameDemoNum they assign, and each
		// assigns it before calling LoadTeach(2), so the value is already in place when that load
		// runs.
		if(GUILayout.Button("Load-----2----俠盜"))
		{
			Utility.TeachMgr.GameDemoNum  = 45;
			bool  b =Utility.TeachMgr.LoadTeach(2);
		}
		
		if(GUILayout.Button("Load-----2----奧汀"))
		{
			Utility.TeachMgr.GameDemoNum  = 17;
			bool  b =Utility.TeachMgr.LoadTeach(2);
		}
		
		if(GUILayout.Button("Load-----2----福祿壽"))
		{
			Utility.TeachMgr.GameDemoNum  = 61;
			bool  b =Utility.TeachMgr.LoadTeach(2);
		}
		
		if(GUILayout.Button("Load-----3"))
		{
			bool b = Utility.TeachMgr.LoadTeach(3);
		}
		
		if(GUILayout.Button("Load-----4"))
		{
			bool b = Utility.TeachMgr.LoadTeach(4);
		}
		
		if(GUILayout.Button("Load-----5"))
		{
			bool b = Utility.TeachMgr.LoadTeach(5);
		}
		
		if(GUILayout.Button("Load-----6"))
		{
			bool b = Utility.TeachMgr.LoadTeach(6);
		}
		
		if(GUILayout.Button("Load-----7"))
		{
			bool  b = Utility.TeachMgr.LoadTeach(7);
		}
		
		
		if(GUILayout.Button("Load-----8"))
		{
			bool b = Utility.TeachMgr.LoadTeach(8);
		}
		
		if(GUILayout.Button("Load-----9"))
		{
			
			Utility.TeachMgr.LoadTeach(9);
		}
		
		
		if(GUILayout.Button("Load-----10"))
		{
			bool b = Utility.TeachMgr.LoadTeach(10);
		}
		
		if(GUILayout.Button("Load-----11"))
		{
			bool b = Utility.TeachMgr.LoadTeach(11);
		}
		
		if(GUILayout.Button("Load-----12"))
		{
				Utility.TeachMgr.LoadTeach(12);
		}
		
		if(GUILayout.Button("Load-----13"))
		{
			Utility.TeachMgr.LoadTeach(13);
		}
		
		if(GUILayout.Button("Load-----22"))
		{
			bool b = Utility.TeachMgr.LoadTeach(22);
		}
		
		if(GUILayout.Button("Load-----15"))
		{
			Utility.TeachMgr.LoadTeach(15);
		}
		
		if(GUILayout.Button("Load-----16"))
		{
			bool b = Utility.TeachMgr.LoadTeach(16);
		}
		
		if(GUILayout.Button("Load-----17"))
		{
			bool b = Utility.TeachMgr.LoadTeach(17);
		}
		
		if(GUILayout.Button("Load-----18"))
		{
			
			bool b= Utility.TeachMgr.LoadTeach(18);
		}
	}
}
