// The tests drive one engine stand-in (static frame loop, scene, time): they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The tests keep their device files (PlayerPrefs, downloaded bundles) in a folder of their checkout's
// own, so that test runs of other checkouts at the same time don't write and delete them.
static class RunDataPath
{
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Set()
    {
        if (System.Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") == null)
            System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(),
                "DorleNexTests" + System.AppContext.BaseDirectory.Replace(System.IO.Path.DirectorySeparatorChar, '_')));
    }
}
