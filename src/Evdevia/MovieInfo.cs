/*
 * Holds, as public fields with no logic, a cutscene name and extra-argument string for each of a
 * bet step, a start step and three stop steps, plus candidate follow-up cutscenes.
 */
namespace Evdevia
{
    public class MovieInfo
    {
        public string SerialNumber;
        public string PrizeNumber;
        public string type;
        public string BetCutscene;
        public string BetExtraArgs;
        public string StartCutscene;
        public string StartExtraArgs;
        public string Stop1Cutscene;
        public string Stop1ExtraArgs;
        public string Stop2Cutscene;
        public string Stop2ExtraArgs;
        public string Stop3Cutscene;
        public string Stop3ExtraArgs;
        /// <summary>
        /// Resolves to the nested MovieInfo.NextCutscene below, not the top-level
        /// Evdevia.NextCutscene; the two are not interchangeable.
        /// </summary>
        public NextCutscene[] NextCutscenes;

        /// <summary>
        /// Each candidate pairs a serial number and condition string with a float probability;
        /// nothing here checks its range or sum.
        /// </summary>
        public sealed class NextCutscene
        {
            public string SerialNumber;
            public string Condition;
            public float Probability;
        }
    }
}
