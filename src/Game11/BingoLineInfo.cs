namespace Game11
{
    public class BingoLineInfo
    {
    }
}
