/*
 * Feeds a mirror shader on an NGUI widget: each time the widget renders, its material receives the
 * widget's edges, the range and scale vectors, two perspective factors and a fade power. The edges
 * are measured in screen space from the main camera, or from a UICamera when no XMain instance
 * exists, and only when the component is enabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MatMirror : MonoBehaviour {
    [SerializeField, Range(-2f, 2f)]
    private float perspX;
    [SerializeField, Range(-2f, 2f)]
    private float perspY;
    [SerializeField, Range(0f, 2f)]
    private float fadePower;
    [SerializeField]
    private Vector4 range = Vector4.zero;
    [SerializeField]
    private Vector4 scale = Vector4.zero;
    private Vector4 innerEdge = Vector4.zero;

    public void OnEnable() {
        UIWidget widget = GetComponent<UIWidget>();
        widget.onRender += onRender;
        // The edges are computed once here, so moving the widget or resizing the screen takes
        // effect only after re-enabling.
        CaculateInnerEdge(widget);
    }

    private void CaculateInnerEdge(UIWidget widget) {
        var mainCam = GetMainCamera();
        if (mainCam != null) {
            Vector3[] corners = widget.worldCorners;
            // corners[1] and corners[3] are NGUI's top-left and bottom-right corners; y is flipped
            // to count from the top and shifted by range.
            Vector3 a = mainCam.WorldToScreenPoint(corners[1]);
            Vector3 b = mainCam.WorldToScreenPoint(corners[3]);
            // 设计分辨率的调整
            innerEdge[0] = (mainCam.pixelHeight - (a.y - this.range[0])) / mainCam.pixelHeight * 720;
            // Same mapping as the top edge, which for pixelHeight 1080, a.y 900 and range[0] 0
            // gives (1080 - 900) / 1080 * 720 = 120.
            innerEdge[1] = (mainCam.pixelHeight - (b.y + this.range[1])) / mainCam.pixelHeight * 720;
            innerEdge[2] = (a.x + this.range[2]) / mainCam.pixelWidth * 1280;
            innerEdge[3] = (b.x - this.range[3]) / mainCam.pixelWidth * 1280;
        }
    }

    public void OnDisable() {
        UIWidget widget = GetComponent<UIWidget>();
        widget.onRender -= onRender;
    }

	// Update is called once per frame
	public void Update () {
    }

    public void OnDestroy() {
        // Assigning null removes every onRender handler on the widget, not only this component's.
        UIWidget widget = GetComponent<UIWidget>();
        // Make Null is avoid some exception called next render queue
        widget.onRender = null;
    }

    private void onRender(Material mat) {
        mat.SetVector("_UDLRCoord", innerEdge);
        mat.SetVector("_UDLRRange", range);
        mat.SetVector("_UDLRScale", scale);
        mat.SetFloat("_PerspX", perspX);
        mat.SetFloat("_PerspY", perspY);
        mat.SetFloat("_FadePower", fadePower);
    }

    private Camera GetMainCamera()
    {
        Camera camera;
        if (XMain.instance != null)
        {
            camera = XMain.instance.mainCamera;
        }
        else
        {
            camera = UnityEngine.Object.FindObjectOfType<UICamera>().GetComponent<Camera>();
        }
        return camera;
    }
}
