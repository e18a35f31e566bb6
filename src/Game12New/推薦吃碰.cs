/*
 * Plain data holder with two flags, a byte and three strings; no behavior.
 */
namespace Game12New
{
    public class 推薦吃碰
    {
        public bool 吃;
        public bool 碰;
        public byte 支;
        public string 牌1;
        public string 牌2;
        public string 目標;
    }
}
