namespace Galnevik
{
    /// <summary>Builds outgoing packets by joining byte parts in order.</summary>
    public class PacketUtility
    {
        public static readonly PacketUtility Instance = new PacketUtility();

        public byte[] Combine(byte[][] parts)
        {
            int length = 0;
            foreach (byte[] part in parts) length += part.Length;
            byte[] result = new byte[length];
            int pos = 0;
            foreach (byte[] part in parts)
            {
                System.Buffer.BlockCopy(part, 0, result, pos, part.Length);
                pos += part.Length;
            }
            return result;
        }
    }
}
