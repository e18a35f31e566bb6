namespace Game11
{
    public class CBallEffectManager : UIWidget
    {
    }
}
