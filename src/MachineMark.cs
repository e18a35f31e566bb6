/// <summary>The machine (game) id as it travels in game packets: two bytes, high byte first.</summary>
public static class MachineMark
{
    public static byte[] ToBytes(int gameID)
    {
        return new byte[] { (byte)(gameID >> 8), (byte)gameID };
    }
}
