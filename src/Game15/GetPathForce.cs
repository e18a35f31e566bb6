using System;
using Game26;

namespace Game15
{
    /// <summary>
    /// Picks the launch strength for a ball that should land in a hole: forceLevel holds, per hole
    /// 0..15, the strengths PureCounter's sweep found for it.
    /// </summary>
    public class GetPathForce
    {
        public Random random = new Random();
        public int[][] forceLevel = new int[16][];

        /// <summary>
        /// force (0..1, how far the plunger was pulled) picks the entry at that position of the
        /// hole's list. Without a list the strength is spread over the range that clears the top
        /// curve: the curve takes 8% of the speed a step, so a ball needs some 13 units a step to
        /// leave it for the board (less falls back to the plunger).
        /// </summary>
        public int getForce(float force, int hole)
        {
            if (force < 0)
                force = 0;
            else if (force > 1)
                force = 1;
            int[] forces = (hole >= 0 && hole < forceLevel.Length) ? forceLevel[hole] : null;
            if (forces != null && forces.Length > 0)
                return forces[(int)(force * (forces.Length - 1))];
            int min = (int)(13 * PhysicsCounter.ratial);
            return min + (int)(min * 0.2f * force) + random.Next(1000);
        }
    }
}
