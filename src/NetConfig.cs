/// <summary>Which game server the build logs in to: the test server takes login version "520".</summary>
public static class NetConfig
{
    public static bool isTestServer = false;
}
