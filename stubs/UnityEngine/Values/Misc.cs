// Stand-in for smaller engine helpers that src/ names: UnityException, ISerializationCallbackReceiver,
// Caching (the asset-bundle cache, which holds nothing here), Graphics (draws nothing) and
// ScreenCapture (nothing is rendered, so a screenshot is a blank image of the screen's size).
using System;
using System.IO;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() : base("A Unity Runtime error occurred!") { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class Caching
    {
        public static Cache defaultCache => new Cache();

        public static bool ClearCache() => new Cache().ClearCache();
    }

    // The cache stays empty: all of its space is free.
    public struct Cache
    {
        private const long DefaultMaximum = 4L * 1024 * 1024 * 1024;

        public long maximumAvailableStorageSpace => DefaultMaximum;
        public long spaceFree => maximumAvailableStorageSpace;

        public bool ClearCache() => true;
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public static class ScreenCapture
    {
        // A relative name lands in persistentDataPath, as on the devices the client is built for.
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            Color32[] pixels = new Color32[Screen.width * Screen.height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(0, 0, 0, 255);
            File.WriteAllBytes(path, PngCodec.Encode(Screen.width, Screen.height, pixels));
        }
    }
}
