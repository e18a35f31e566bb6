/*
 * An empty marker component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Public {
	public class DisableOnIOS : MonoBehaviour {
		
	}
}
