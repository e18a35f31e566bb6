using System.IO;

namespace Game01
{
    public static class ByteUtil
    {
        /// <summary>Joins the parts into one packet, in order.</summary>
        public static byte[] Combine(byte[][] parts)
        {
            MemoryStream ms = new MemoryStream();
            foreach (byte[] part in parts)
                ms.Write(part, 0, part.Length);
            return ms.ToArray();
        }
    }
}
