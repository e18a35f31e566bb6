/*
 * Sends a rectangular mask's position, per-axis scale, size, edge smoothing, opacity and screen
 * size to the material of a UIWidget on the same GameObject, each time that widget renders. The
 * hook is the same as the circle mask's: Start sets the widget's onRender and OnDestroy clears it.
 * Because of ExecuteInEditMode, this also runs while editing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FucusSquareMask : MonoBehaviour
{
    [SerializeField]
    float position_X, position_Y, scale_X, scale_Y;

    [SerializeField]
    float screen_Width, screen_Height;

    /// <summary>
    /// Size may go up to 2 in the Inspector, while smooth and opcity stop at 1.
    /// </summary>
    [Range(0.0f, 2.0f)]
    [SerializeField]
    float size;
    [Range(0.0f, 1.0f)]
    [SerializeField]
    float smooth;
    /// <summary>
    /// The field, the property and the shader name at the end all use the spelling opcity, so any
    /// rename must change all three together.
    /// </summary>
    [Range(0.0f, 1.0f)]
    [SerializeField]
    float opcity;

    public float Position_X { get => position_X; set => position_X = value; }
    public float Position_Y { get => position_Y; set => position_Y = value; }

    public float Scale_X { get => scale_X; set => scale_X = value; }
    public float Scale_Y { get => scale_Y; set => scale_Y = value; }

    public float Screen_Width { get => screen_Width; set => screen_Width = value; }
    public float Screen_Height { get => screen_Height; set => screen_Height = value; }

    public float _Size { get => size; set => size = value; }
    public float _Smooth { get => smooth; set => smooth = value; }
    public float _Opcity { get => opcity; set => opcity = value; }

    void Start()
    {
        UIWidget render = this.GetComponent<UIWidget>();
        if (render != null)
            render.onRender = onRender;
    }

    public void OnDestroy()
    {
        UIWidget render = GetComponent<UIWidget>();
        if (render != null)
            render.onRender = null;
    }

    void onRender(Material mat)
    {
        // Position uses the _Square_ prefix, unlike the circle mask's _Position_X. _Size, _Smooth
        // and the screen values share their names with the circle mask's properties.
        mat.SetFloat("_Square_Position_X", position_X);
        mat.SetFloat("_Square_Position_Y", position_Y);
        mat.SetFloat("_Scale_X", scale_X);
        mat.SetFloat("_Scale_Y", scale_Y);
        mat.SetFloat("_Size", size);
        mat.SetFloat("_Smooth", smooth);
        mat.SetFloat("_Opcity", opcity);
        mat.SetFloat("_Screen_Width", screen_Width);
        mat.SetFloat("_Screen_Height", screen_Height);
    }
}
