namespace Game11
{
    public class Ball : DrawBase
    {
    }
}
