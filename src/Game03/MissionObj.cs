using System.Collections.Generic;

namespace Game03
{
    /// <summary>
    /// One spin of a result code. A code is '-'-separated: a group of ten characters (run type
    /// digit, then the nine icons in hex), the won lines as digits, then the score; groups repeat
    /// after a jackpot header (X litchi, W bell, L logo), which is skipped.
    /// </summary>
    public class MissionObj
    {
        public enum RUN_TYPE
        {
            COMMON = 1,
            X_RANDOM7 = 2,
            W_RANDOMBAR = 3
        }

        public RUN_TYPE m_RunType;
        public int[] m_Icons = new int[9];
        public List<int> m_Lines = new List<int>();
        public long m_nScore;

        public static List<MissionObj> Parse(string code)
        {
            List<MissionObj> missions = new List<MissionObj>();
            string[] parts = code.Split('-');
            for (int i = 0; i + 2 < parts.Length; i++)
            {
                string group = parts[i];
                if (group.Length != 10 || group[0] < '1' || group[0] > '3')
                    continue;
                MissionObj mission = new MissionObj();
                mission.m_RunType = (RUN_TYPE)(group[0] - '0');
                for (int j = 0; j < 9; j++)
                    mission.m_Icons[j] = System.Convert.ToInt32(group[j + 1].ToString(), 16);
                foreach (char c in parts[i + 1])
                    mission.m_Lines.Add(c - '0');
                mission.m_nScore = long.Parse(parts[i + 2]);
                missions.Add(mission);
                i += 2;
            }
            return missions;
        }
    }
}
