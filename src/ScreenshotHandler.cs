/*
 * Save ignores the file name, yields one frame and ends without writing anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenshotHandler : MonoBehaviour 
{
	static public IEnumerator Save(string fileName) 
	{
		yield return 0;
	}
}
