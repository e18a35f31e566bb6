using UnityEngine;

namespace Public {
	/// <summary>
	/// Holds an inspector-assigned list of textures.
	/// </summary>
	public class DefaultPhotos : MonoBehaviour {
		
		/// <summary>
		/// The photos.
		/// </summary>
		public Texture2D[] photos; 
	}
}
