/// <summary>
/// Services a link holds open beside the main one (A.Link.MainServiceCode, 60000), by service code. The
/// lottery's is the one XMain.addService opens without the ten-second timeout report: main + 19.
/// </summary>
public enum MultiServer
{
    Lottery = 60000 + 19,
}
