// Stand-in for UnityEngine.Camera and UnityEngine.Canvas: cameras are found among the live
// objects, keep their settings and convert between screen, viewport and world space with plain
// projection math (a perspective camera sees 60 degrees high); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        const float fieldOfView = 60f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public bool allowMSAA { get; set; } = true;
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

        // Enabled cameras on active objects.
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled) list.Add(c);
                return list.ToArray();
            }
        }

        public static Camera main
        {
            get
            {
                foreach (var c in allCameras)
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Only set while a camera renders; nothing renders here.
        public static Camera current => null;

        // Half extents of the view at a distance in front of the camera.
        Vector2 HalfExtents(float distance)
        {
            float h = orthographic ? orthographicSize : distance * System.MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var half = HalfExtents(position.z);
            var local = new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var half = HalfExtents(local.z);
            float x = half.x == 0f ? 0.5f : (local.x / half.x + 1f) * 0.5f;
            float y = half.y == 0f ? 0.5f : (local.y / half.y + 1f) * 0.5f;
            return new Vector3(x, y, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
