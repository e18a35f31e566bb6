/*
 * Pushes a glow color and three path parameters into the material of a UIWidget on the same
 * GameObject. It uses the same callback arrangement as BlastCtrl_Pan: register in Start, clear in
 * OnDestroy. Through [ExecuteInEditMode] this also runs while editing.
 */
using UnityEngine;

namespace Game39
{
    [ExecuteInEditMode]

    public class PathCtrl : MonoBehaviour
    {

        [SerializeField]
        Color colorGlow = Color.white;
        public Color ColorGlow
        {
            get { return colorGlow; }
            set { colorGlow = value; }
        }

        /// <summary>
        /// The Range limits apply only to the inspector; the setters accept any value.
        /// </summary>
        [SerializeField, Range(-20f, 20f)]
        float position;
        public float Position
        {
            get { return position; }
            set { position = value; }
        }

        [SerializeField, Range(0f, 10f)]
        float softness;
        public float Softness
        {
            get { return softness; }
            set { softness = value; }
        }

        [SerializeField, Range(0f, 14f)]
        float length;
        public float Length
        {
            get { return length; }
            set { length = value; }
        }



        void Start()
        {
            UIWidget uiwidget = this.GetComponent<UIWidget>();
            if (uiwidget != null)
            {
                // Assignment replaces any render callback already set on the widget.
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
        /// Writes all four values on every widget callback, by shader property name.
        /// </summary>
        void onRender(Material mat)
        {
            mat.SetColor("_ColorGlow", colorGlow);
            mat.SetFloat("_Position", position);
            mat.SetFloat("_Softness", softness);
            mat.SetFloat("_Length", length);
        }
    }
}
