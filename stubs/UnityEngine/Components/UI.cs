// Stand-in for the engine's uGUI module (UnityEngine.UI, UnityEngine.EventSystems): the graphic
// components keep their text, color, sprite, texture and material, an InputField keeps its text,
// a Button keeps its click event, and a mesh effect is handed a VertexHelper that keeps the
// vertices it is given; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    // Keeps the vertices and triangles a mesh effect writes.
    public class VertexHelper
    {
        readonly List<(Vector3 position, Color32 color, Vector2 uv0)> mVerts = new List<(Vector3, Color32, Vector2)>();
        readonly List<int> mIndices = new List<int>();

        public void Clear() { mVerts.Clear(); mIndices.Clear(); }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) => mVerts.Add((position, color, uv0));

        public void AddTriangle(int idx0, int idx1, int idx2) { mIndices.Add(idx0); mIndices.Add(idx1); mIndices.Add(idx2); }
    }

    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }

        // Rebuilds the mesh at once through the mesh effects on the object, as the next canvas update would.
        public virtual void SetVerticesDirty()
        {
            var vh = new VertexHelper();
            foreach (var effect in GetComponents<BaseMeshEffect>())
                if (effect.enabled) effect.ModifyMesh(vh);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Selectable : UIBehaviour { }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }
}
