namespace Game11
{
    public class CBallClient
    {
    }
}
