namespace Public
{
    /// <summary>
    /// Default photo of a player by the gender code the server keeps (as BasicInfo reads it: 0 boy,
    /// 1 girl, 2 Facebook, 3 iOS, 4 Android). Unknow means not known yet; NULL, past Max, is a
    /// player with no photo.
    /// </summary>
    public enum PhotoGender
    {
        Unknow = -1,
        Boy = 0,
        Girl = 1,
        FB = 2,
        IOsimage = 3,
        Androidimage = 4,
        Max = 5,
        NULL = 6,
    }
}
