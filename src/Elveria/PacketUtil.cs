using System.IO;

namespace Elveria
{
    public class PacketUtil
    {
        private static PacketUtil m_Instance;

        public static PacketUtil Instance
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = new PacketUtil();
                return m_Instance;
            }
        }

        /// <summary>Joins the parts into one packet, in order.</summary>
        public byte[] Combine(byte[][] parts)
        {
            MemoryStream ms = new MemoryStream();
            foreach (byte[] part in parts)
                ms.Write(part, 0, part.Length);
            return ms.ToArray();
        }
    }
}
