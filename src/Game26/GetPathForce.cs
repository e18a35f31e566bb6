using System;

namespace Game26 {
	/// <summary>
	/// Picks the launch strength for a ball that should land in a hole. forceLevel holds, per hole
	/// 0..19 and 20 for the bottom, the strengths that PureCounter's sweep found for it.
	/// </summary>
	public class GetPathForce {
		public Random random = new Random ();
		public int[][] forceLevel = new int[21][];

		/// <summary>
		/// suggestForce (0..1, how far the player pulled) picks the entry at that position of the
		/// hole's list. Without a list the strength is spread over the range that clears the top of
		/// the chute: rising 410 units against a gravity of 0.1 a step needs sqrt(2*0.1*410), and
		/// half as much again for the 8% a step the top arc takes off.
		/// </summary>
		public int getForce (float suggestForce, int hole) {
			if (suggestForce < 0) {
				suggestForce = 0;
			} else if (suggestForce > 1) {
				suggestForce = 1;
			}
			int[] forces = (hole >= 0 && hole < forceLevel.Length) ? forceLevel [hole] : null;
			if (forces != null && forces.Length > 0) {
				return forces [(int) (suggestForce * (forces.Length - 1))];
			}
			int min = (int) (Math.Sqrt (2 * 0.1 * 410) * 1.5 * PhysicsCounter.ratial);
			return min + (int) (min * 0.2f * suggestForce) + random.Next (1000);
		}
	}
}
