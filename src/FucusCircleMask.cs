/*
 * Sends a circular mask's position, size, edge smoothing, opacity and screen size to the material
 * of a UIWidget on the same GameObject, each time that widget renders. Start installs onRender as
 * the widget's render callback and OnDestroy clears it again. Because of ExecuteInEditMode, this
 * also happens while editing.
 */
using UnityEngine;
[ExecuteInEditMode]
public class FucusCircleMask : MonoBehaviour
{

    [SerializeField]
    float position_X, position_Y, screen_Width, screen_Height;
    /// <summary>
    /// Range limits size, smooth and opacity only in the Inspector; the public properties below
    /// store any value unchecked.
    /// </summary>
    [Range(0.0f, 1.0f)]
    [SerializeField]
    float size, smooth, opacity;

    public float Position_X { get => position_X; set => position_X = value; }
    public float Position_Y { get => position_Y; set => position_Y = value; }

    public float Screen_Width { get => screen_Width; set => screen_Width = value; }
    public float Screen_Height { get => screen_Height; set => screen_Height = value; }

    public float _Size { get => size; set => size = value; }
    public float _Smooth { get => smooth; set => smooth = value; }
    public float _Opacity { get => opacity; set => opacity = value; }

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
        // The quoted names must match the shader's property names exactly for the values to reach
        // it.
        mat.SetFloat("_Position_X", position_X);
        mat.SetFloat("_Position_Y", position_Y);
        mat.SetFloat("_Size", size);
        mat.SetFloat("_Smooth", smooth);
        mat.SetFloat("_Opacity", opacity);
        mat.SetFloat("_Screen_Width", screen_Width);
        mat.SetFloat("_Screen_Height", screen_Height);
    }
}
