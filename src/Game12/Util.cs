namespace Game12
{
    public static class Util
    {
    }
}
