namespace Game05
{
    /// <summary>Command bytes of this machine's packets (byte 0).</summary>
    public static class GlobalSocket
    {
        public enum GameReplyDefineValue : short
        {
            /// <summary>Answer to the bet (20): the round's result.</summary>
            on_game_run = 20,
            /// <summary>The history tables sent on entry.</summary>
            on_game_InitSaveData = 22,
            /// <summary>The history tables after a day change.</summary>
            on_game_updateSaveData = 184,
        }
    }

    /// <summary>Pages Game05Root.ChangePage switches between (2 and 3 are the wall and horse overlays).</summary>
    public enum EnGame05PageType
    {
        Main_Page = 0,
    }
}
