/*
 * Shows one icon from a texture atlas on this object's mesh by rewriting the mesh UVs. Awake reads
 * the mesh's original UVs, builds the table of atlas cell offsets, then wraps the mesh in CPlane.
 * That order matters, because CPlane.SetIcon calls back into GetIconUV, which reads both tables.
 * Every UV is computed from the base UVs, which are never written, so repeated SetIcon calls do
 * not pile up offsets.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game22
{
    public class NumberIconMgr : MonoBehaviour
    {

        [HideInInspector]
        public Vector2[] m_BaseUVs;

        public GameObject p_Obj;

        [HideInInspector]
        public List<Vector2> m_listIconUV = new List<Vector2>();

        private CPlane m_Plane;

        public int m_iSideLength = 2;
        private void Awake()
        {
            p_Obj = gameObject;
            InitUV();
            InitUVData();
            m_Plane = new CPlane(p_Obj,this);
        }
        /// <summary>
        /// The argument is passed on as an index into m_listIconUV.
        /// </summary>
        public void SetIcon(int uvIndex)
        {
            m_Plane.SetIcon(uvIndex);
        }
        /// <summary>
        /// Adds the icon's cell offset to the original vertex UV, then scales by the grid side.
        /// Example: base (1,1) and icon 3, cell (0,1), with side 2 give (1,2) / 2 = (0.5,1).
        /// </summary>
        public Vector2 GetIconUV(int iconindex, int uvIndex)
        {
            return (m_BaseUVs[uvIndex] + m_listIconUV[iconindex]) / m_iSideLength;
        }
        /// <summary>
        /// init base uv
        /// </summary>
        private void InitUV()
        {
            MeshFilter mf = p_Obj.GetComponent<MeshFilter>();
            Mesh m = mf.mesh;
            m_BaseUVs = m.uv;

        }
        private void InitUVData()
        {
            // Eleven cell offsets in grid units, in icon-index order; index 0 is cell (3,0). uv is
            // reused, but Vector2 is a struct, so each Add stores its own copy.
            Vector2 uv = Vector2.zero;
            uv.x = 3;
            m_listIconUV.Add(uv);
            uv.x = 0;
            m_listIconUV.Add(uv);
            uv.x = 1;
            m_listIconUV.Add(uv);

            uv.x = 0;
            uv.y = 1;
            m_listIconUV.Add(uv);
            uv.x = 1;
            uv.y = 1;
            m_listIconUV.Add(uv);

            uv.x = 0;
            uv.y = 2;
            m_listIconUV.Add(uv);
            uv.x = 1;
            uv.y = 2;
            m_listIconUV.Add(uv);

            uv.x = 0;
            uv.y = 3;
            m_listIconUV.Add(uv);
            uv.x = 1;
            uv.y = 3;
            m_listIconUV.Add(uv);

            uv.x = 2;
            uv.y = 0;
            m_listIconUV.Add(uv);

            uv.x = 2;
            uv.y = 3;
            m_listIconUV.Add(uv);

        }

        public class CPlane
        {
            private NumberIconMgr m_mother;
            public CPlane(GameObject obj,NumberIconMgr mother)
            {

                MeshFilter mf = obj.GetComponent<MeshFilter>();
                if (mf != null)
                {
                    m_Mesh = mf.mesh;
                }
                m_UVs = m_Mesh.uv;
                m_mother = mother;
            }
            private Mesh m_Mesh;
            private Vector2[] m_UVs;

            private int IconIndex;
            /// <summary>
            /// Rewrites every vertex UV for the chosen icon, then assigns the array back to the
            /// mesh, which is what makes the new UVs take effect.
            /// </summary>
            public void SetIcon(int iconIndex)
            {
                IconIndex = iconIndex;
                for (setIndexI = 0; setIndexI < m_UVs.Length; setIndexI++)
                {
                    m_UVs[setIndexI] =  m_mother.GetIconUV(iconIndex, setIndexI);
                }
                m_Mesh.uv = m_UVs;
            }
            public int GetIconIndex()
            {
                return IconIndex;
            }
            private int setIndexI;
        }
    }
}
