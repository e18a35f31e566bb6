namespace Game11
{
    /// <summary>
    /// One point of a ball's path as the server sends it (11 bytes, read by
    /// PlateMachina.parsePathStruct): which ball, the hole it lands in (0 none, 1-25, 26 centre),
    /// the frame the point belongs to, the position, the heading (radians) and the drive.
    /// </summary>
    public class CBallPacket
    {
        public int 第幾球;
        public int 進洞號碼;
        public int 影格;
        public float x;
        public float y;
        public float 徑度;
        public float 衝力;
    }
}
