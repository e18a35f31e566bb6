/*
 * Holds a byte and three byte lists, each created empty so callers can add immediately.
 */
using System.Collections.Generic;
namespace Game12New
{
    internal sealed class 胡法
    {
        public byte 雀頭;

        public List<byte> 順子 = new List<byte>();
        public List<byte> 數字刻子 = new List<byte>();
        public List<byte> 文字刻子 = new List<byte>();
    }
}
