/*
 * Private enums choose which walker is taking its landing pass and which landing event RunMary
 * plays for the current cell.
 */
using UnityEngine;

namespace Game39{
	public partial class MaryGame : MonoBehaviour {
		
		private enum MaryGameMode{
			Non,
			Peter,
			Genius
		};

		private enum IconEventMode{
			Non,
			Icon0,
			Icon1_0,
			Icon1_1,
			Icon3,	
			Icon7,
			Icon8_0,
			Icon8_1,
			Icon9_0,
			Icon9_1,
			Icon12_0,
			Icon12_1,
			Icon13_0,
			Icon13_1
		};
	}
}
