// Stand-in for UnityEngine.QualitySettings: nothing is rendered; the settings the code writes are kept.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
