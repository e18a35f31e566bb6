/*
 * Makes a camera on this object render into a new texture of m_iWidth by m_iHeight with a 24-bit
 * depth buffer. That texture is shown in m_UITexture and released when the object is destroyed.
 */
using UnityEngine;

namespace Public
{
    public class RenderTextureBuilder : MonoBehaviour
    {
        public int m_iWidth;
        public int m_iHeight;
        public UITexture m_UITexture;
        Camera m_Camera;
        RenderTexture m_RenderTex;

        private void Awake()
        {
            m_Camera = GetComponent<Camera>();
            if (m_Camera == null)
            {
                m_Camera = gameObject.AddComponent<Camera>();
            }
            m_RenderTex = new RenderTexture(m_iWidth, m_iHeight, 24);
            m_UITexture.mainTexture = m_RenderTex;
            m_Camera.targetTexture = m_RenderTex;
        }

        private void OnDestroy()
        {
            m_RenderTex.Release();
        }
    }
}
