using System.Collections.Generic;

namespace Game61
{
    /// <summary>
    /// One of the three boards of a spin: its 20 icons (reel by reel, 4 each) and its won lines.
    /// </summary>
    public class GameSlotSet
    {
        public List<int> ListIcons = new List<int>();
        public List<SLineData> ListLines = new List<SLineData>();
    }
}
