/*
 * Holds a string and a whole-second wait, both public fields with defaults.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Public
{
public class HoveredString : MonoBehaviour 
{
	public string hoveredString = string.Empty;
	public int waitSeconds = 1;
}
}
