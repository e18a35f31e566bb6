/*
 * Feeds a set of inspector-tunable shader parameters into the material of a UIWidget on the same
 * GameObject. Start registers onRender as the widget's render callback and OnDestroy clears it
 * again. Each time the widget calls back, every field value is written to the material by shader
 * property name. [ExecuteInEditMode] makes Start run in the editor as well, so slider changes show
 * without entering Play mode.
 */
using UnityEngine;

[ExecuteInEditMode]

public class BlastCtrl_Pan : MonoBehaviour {

    [SerializeField]bool sw_Rect = false;
    public bool Sw_Rect
    {
        get { return sw_Rect; }
        set { sw_Rect = value; }
    }

    [SerializeField]
    bool sw_UseTexValue;
    public bool Sw_UseTexValue
    {
        get { return sw_UseTexValue; }
        set { sw_UseTexValue = value; }
    }

    [SerializeField, Range(-1f, 1f)]
    float texStrength;
    /// <summary>
    /// Range only bounds the inspector slider; this setter and the others store any value
    /// unchanged, so _TexStrength = 3 reaches the shader as 3.
    /// </summary>
    public float _TexStrength
    {
        get { return texStrength; }
        set { texStrength = value; }
    }

    [SerializeField]
    Color colorA = Color.white;
    public Color ColorA
    {
        get { return colorA; }
        set { colorA = value; }
    }

    [SerializeField]
    Color colorB = Color.white;
    public Color ColorB
    {
        get { return colorB; }
        set { colorB = value; }
    }

    [SerializeField, Range(0f, 4f)]
    float colorStrength;
    public float _ColorStrength
    {
        get { return colorStrength; }
        set { colorStrength = value; }
    }

    [SerializeField, Range(-1f, 1f)]
    float phase = 0f;
    public float Phase
    {
        get { return phase; }
        set { phase = value; }
    }

    [SerializeField, Range(-5f, 5f)]
    float timespeed;
    public float _Timespeed
    {
        get { return timespeed; }
        set { timespeed = value; }
    }

    [SerializeField, Range(0f, 2f)]
    float thickness;
    public float _Thickness
    {
        get { return thickness; }
        set { thickness = value; }
    }

    [SerializeField, Range(-5f, 5f)]
    float twist;
    public float Twist
    {
        get { return twist; }
        set { twist = value; }
    }


    void Start()
    {
        UIWidget uiwidget = this.GetComponent<UIWidget>();
        if (uiwidget != null)
        {
            // Plain assignment replaces any callback the widget already had rather than adding to
            // it.
            uiwidget.onRender = onRender;
        }

    }
    public void OnDestroy()
    {
        UIWidget uiwidget = this.GetComponent<UIWidget>();
        if (uiwidget != null)
        {
            uiwidget.onRender = null;
        }
    }

    /// <summary>
    /// Called by the widget with the material it draws with. All values are pushed on every call,
    /// so changes made through the properties show on the next call.
    /// </summary>
    void onRender(Material mat)
    {
        // Booleans go out as 1 or 0 floats. The strings must match the shader's property names for
        // a value to take effect.
        mat.SetFloat("_Sw_Rect", sw_Rect ? 1 : 0);
        mat.SetFloat("_Sw_UseTexValue", sw_UseTexValue ? 1 : 0);
        mat.SetColor("_ColorA", colorA);
        mat.SetColor("_ColorB", colorB);
        mat.SetFloat("_ColorStrength", colorStrength);
        mat.SetFloat("_TexStrength", texStrength);
        mat.SetFloat("_Phase", phase);
        mat.SetFloat("_Timespeed", timespeed);
        mat.SetFloat("_Thickness", thickness);
        mat.SetFloat("_Twist", twist);
    }
}
