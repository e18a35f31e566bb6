/// <summary>
/// The codes MGObject's 狀態/m_狀態 and 種類 hold, as the mahjong code reads them (src/Test.cs builds
/// hands with 1 for a chow and 2 for a pong). STATUS is the judge's view of a tile, MG_STATUS the
/// game data's; both give 0 to a loose tile in hand, so one list can go from the data to Judger.
/// </summary>
public partial class MGObject
{
    public static class STATUS
    {
        public const int MAHJONG = 0;   // 手上的牌
        public const int 吃 = 1;
        public const int 碰 = 2;
        public const int 明槓 = 3;
        public const int 暗槓 = 4;
    }

    public static class MG_STATUS
    {
        public const int 手牌 = STATUS.MAHJONG;
        public const int 吃 = STATUS.吃;
        public const int 碰 = STATUS.碰;
        public const int 被碰 = STATUS.明槓;    // 碰過再槓 / 槓別人的牌
        public const int 我杠 = STATUS.暗槓;    // 自己摸到四張開槓
    }

    /// <summary>種類 of the three suits; 種類 3 and up are the honours (24 + 種類 in Judger).</summary>
    public static class TYPE
    {
        public const int D1 = 0;
        public const int D2 = 1;
        public const int D3 = 2;
    }
}
