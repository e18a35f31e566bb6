namespace Game54
{
    /// <summary>Commands of game 54's packets (first byte): the spin start/result and the machine history.</summary>
    public enum NETWORK_CMD
    {
        PROTOCOL_54_START = 20,
        PROTOCOL_USER_MACHINEDETAIL = 184,
    }

    /// <summary>
    /// Reel types by the first entry of a reel's list ([count, symbols...]): a reel of one symbol is
    /// the wild bar, read as [1, 10, multiplier].
    /// </summary>
    public enum SlotIconType
    {
        _WildBar = 1,
    }

    /// <summary>SlotBar.SetIconBG_Black states: 0 clears, 1 dims a reel, 3 opens the listed rows.</summary>
    public enum SlotIconMappingType
    {
        _Nothig = 0,
        _Black = 1,
        _BlackOpen = 3,
    }

    /// <summary>Cell marks in the bonus boom/reverse maps.</summary>
    public class BonusInGrid
    {
        public enum enuGridIcon
        {
            None = 0,
            Boom = 1,
            CrystalBall = 3,
            GoldSword = 5,
        }
    }

    /// <summary>
    /// Indices into SoundMgr.Sounds (the scene's clip list) named by GameMain; the numbers the other
    /// files use directly (0 base music, 1 free music, 2 bonus music...) are left as they are.
    /// </summary>
    public enum SndIndex
    {
        BG_BASE = 0,
        WINNER_RESULT_01 = 9,
    }

    /// <summary>Bonus-grid sound indices into SoundMgr.Sounds.</summary>
    public enum eSoundName
    {
        BonusGame_ReverseOut = 22,
        SpecialGameIcon_InNormalGame = 30,
        BonusGame_Medal = 31,
        BonusGame_Bomb = 33,
        BonusGame_Nian_Effect2 = 34,
        BonusGame_Gimmick_Effect1 = 35,
        WinActMagic = 36,
        CrystalBall_Decision = 41,
        LionMouseProcess_Lion = 42,
        LionMouseProcess_Mouse = 45,
        BonusGame_BigWin = 46,
        BonusGame_MissAttack = 51,
    }

    /// <summary>Loop channels of SoundMgr (0-7) named by the bonus grid.</summary>
    public enum eMusicName
    {
        BonusGame_Effect_Pop = 3,
    }
}
