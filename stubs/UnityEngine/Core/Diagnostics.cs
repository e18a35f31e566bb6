// Stand-in for UnityEngine.Assertions, UnityEngine.Profiling and UnityEngine.Playables, which src/
// names in using lines: assertions log through Debug, the profiler records nothing, the director plays nothing.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition) { if (!condition) Debug.LogError("Assertion failed. Value was False"); }
        public static void IsTrue(bool condition, string message) { if (!condition) Debug.LogError("Assertion failed. " + message); }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public void Play() { }
        public void Stop() { }
    }
}
