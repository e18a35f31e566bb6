namespace Game11
{
    public class CBallPacket
    {
    }
}
