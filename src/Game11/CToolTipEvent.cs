using UnityEngine;

namespace Game11
{
	/// <summary>
	/// Empty component; anything relying on it only needs it attached.
	/// </summary>
	public class CToolTipEvent : MonoBehaviour {
		// Use this for initialization
		void Start () {
			
		}
	}
}
