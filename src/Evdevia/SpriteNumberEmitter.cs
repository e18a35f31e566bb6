/*
 * Renders an integer as a particle mesh of textured quads, one per digit. Each digit's UVs come
 * from a sprite in an NGUI atlas named mSpritePrefix followed by that digit. Setting Number flags
 * a change; LateUpdate then builds a mesh with createNewMesh, swaps it into the particle renderer
 * and destroys the previous mesh, so the component holds one generated mesh at a time. GetDigits
 * splits the number into digits, and GetLeftDigitCenter places the first quad according to the
 * alignment.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evdevia
{
    /// <summary>
    /// 아틀라스의 숫자 스프라이트로 메쉬를 만들어 파티클로 표시함.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(ParticleSystem))]
    public class SpriteNumberEmitter : MonoBehaviour
    {
        // 숫자 스프라이트가 들어있는 아틀라스
        [SerializeField]
        private UIAtlas mAtlas;
        // 숫자 스프라이트 이름 앞부분
        [SerializeField]
        private string mSpritePrefix;
        // 정렬
        [SerializeField]
        private NGUIText.Alignment mAlignment;
        // 숫자 하나의 크기
        [SerializeField]
        private Vector2 mNumberSize;
        // 숫자 사이 간격
        [SerializeField]
        private Vector2 mNumberInterval;
        // 숫자 회전
        [SerializeField]
        private Vector3 mNumberRotation;
        // 표시할 숫자
        [SerializeField]
        private int mNumber;

        private ParticleSystemRenderer mRenderer;
        /// <summary>
        /// Set by the Number setter and cleared by LateUpdate once it rebuilds the mesh.
        /// </summary>
        private bool mChanged;

        /// <summary>
        /// 표시할 숫자.
        /// </summary>
        public int Number
        {
            get { return mNumber; }
            set
            {
                // Assigning the value already held leaves mChanged false, so no mesh is rebuilt.
                if (mNumber != value)
                {
                    mChanged = true;
                    mNumber = value;
                }
            }
        }

        public void Awake()
        {
            mRenderer = GetComponent<ParticleSystemRenderer>();
            // The particle renderer must be in mesh mode for the generated mesh to be drawn.
            mRenderer.renderMode = ParticleSystemRenderMode.Mesh;
        }

        public void LateUpdate()
        {
            // A missing mesh also forces a build, so the first LateUpdate creates one even if
            // Number was never set.
            if (mChanged || mRenderer.mesh == null)
            {
                mChanged = false;
                Mesh oldMesh = mRenderer.mesh;
                mRenderer.mesh = createNewMesh(mNumber);
                // The old mesh is destroyed only after the new one is assigned; DestroyImmediate
                // is used because Destroy is not allowed in edit mode, where this component also
                // runs.
                if (oldMesh != null)
                    DestroyImmediate(oldMesh);
                mRenderer.sharedMaterial = mAtlas != null ? mAtlas.spriteMaterial : null;
            }
        }

        /// <summary>
        /// 숫자 메쉬를 생성.
        /// </summary>
        private Mesh createNewMesh(int number)
        {
            int[] digits = GetDigits(number);
            int digitCount = digits.Length;
            Vector3[] vertices = new Vector3[4 * digitCount];
            Vector2[] uvs = new Vector2[vertices.Length];
            int[] triangles = new int[digitCount * 6];

            Vector3 center = GetLeftDigitCenter(digitCount);
            // Builds one quad of mNumberSize centred on the first digit; each later quad is the
            // same rectangle shifted by mNumberInterval.
            float left = center.x - mNumberSize.x * 0.5f;
            float bottom = center.y - mNumberSize.y * 0.5f;
            float right = left + mNumberSize.x;
            float top = bottom + mNumberSize.y;

            int vertexIndex = 0;
            int triangleIndex = 0;
            Texture texture = mAtlas != null ? mAtlas.texture : null;
            for (int i = 0; i < digitCount; i++)
            {
                vertices[vertexIndex] = new Vector3(left, bottom);
                vertices[vertexIndex + 1] = new Vector3(left, top);
                vertices[vertexIndex + 2] = new Vector3(right, top);
                vertices[vertexIndex + 3] = new Vector3(right, bottom);

                // Looks up the sprite named by the prefix followed by the decimal digit, for
                // example the prefix plus "7".
                UISpriteData sprite = mAtlas != null ? mAtlas.GetSprite(mSpritePrefix + digits[i]) : null;
                if (sprite != null && texture != null)
                {
                    Rect rect = new Rect(sprite.x, sprite.y, sprite.width, sprite.height);
                    rect = NGUIMath.ConvertToTexCoords(rect, texture.width, texture.height);
                    float uvLeft = rect.x;
                    float uvBottom = rect.y;
                    float uvRight = uvLeft + rect.width;
                    float uvTop = uvBottom + rect.height;
                    uvs[vertexIndex] = new Vector2(uvLeft, uvBottom);
                    uvs[vertexIndex + 1] = new Vector2(uvLeft, uvTop);
                    uvs[vertexIndex + 2] = new Vector2(uvRight, uvTop);
                    uvs[vertexIndex + 3] = new Vector2(uvRight, uvBottom);
                }
                else
                {
                    // Without an atlas, sprite or texture, the quad maps the whole texture.
                    uvs[vertexIndex] = new Vector2(0f, 0f);
                    uvs[vertexIndex + 1] = new Vector2(0f, 1f);
                    uvs[vertexIndex + 2] = new Vector2(1f, 1f);
                    uvs[vertexIndex + 3] = new Vector2(1f, 0f);
                }

                // Two triangles per quad: bottom-left, top-left, bottom-right, then bottom-right,
                // top-left, top-right.
                triangles[triangleIndex] = vertexIndex;
                triangles[triangleIndex + 1] = vertexIndex + 1;
                triangles[triangleIndex + 2] = vertexIndex + 3;
                triangles[triangleIndex + 3] = vertexIndex + 3;
                triangles[triangleIndex + 4] = vertexIndex + 1;
                triangles[triangleIndex + 5] = vertexIndex + 2;

                left += mNumberInterval.x;
                bottom += mNumberInterval.y;
                right += mNumberInterval.x;
                top += mNumberInterval.y;
                vertexIndex += 4;
                triangleIndex += 6;
            }

            // Rotation is applied about the mesh origin after layout, so the alignment offsets
            // rotate with the quads.
            if (mNumberRotation.sqrMagnitude > 0f)
            {
                Quaternion rotation = Quaternion.Euler(mNumberRotation);
                for (int i = 0; i < vertices.Length; i++)
                {
                    vertices[i] = rotation * vertices[i];
                }
            }

            Mesh mesh = new Mesh();
            mesh.name = "DynamicMesh";
            // DontSave keeps the generated mesh out of saved scenes, which matters because the
            // mesh is also built in edit mode.
            mesh.hideFlags = HideFlags.DontSave;
            mesh.vertices = vertices;
            mesh.uv = uvs;
            mesh.triangles = triangles;
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            return mesh;
        }

        /// <summary>
        /// 숫자를 자릿수 배열로 나눔.
        /// </summary>
        private int[] GetDigits(int value)
        {
            // Zero yields a single 0 digit, since the loop below would produce no digits.
            if (value == 0)
                return new int[1];

            List<int> digits = new List<int>();
            // A negative number uses its absolute value, so no sign is drawn; for example, -405
            // gives 4, 0, 5.
            for (int rest = value > 0 ? value : -value; rest > 0; rest /= 10)
            {
                digits.Add(rest % 10);
            }
            digits.Reverse();
            return digits.ToArray();
        }

        /// <summary>
        /// 정렬에 따른 가장 왼쪽 숫자의 중심.
        /// </summary>
        private Vector3 GetLeftDigitCenter(int digitsLength)
        {
            // Returns the first digit's centre. With an interval of 10, Left gives 5; Center gives
            // -10 for three digits and -15 for four; Right gives -25 for three digits, which
            // centres the last digit at -5.
            switch (mAlignment)
            {
            case NGUIText.Alignment.Left:
                return new Vector3(mNumberInterval.x * 0.5f, 0f);
            case NGUIText.Alignment.Center:
                if ((digitsLength & 1) == 0)
                    return new Vector3(-(digitsLength / 2 - 0.5f) * mNumberInterval.x, 0f);
                return new Vector3(-(digitsLength / 2) * mNumberInterval.x, 0f);
            case NGUIText.Alignment.Right:
                return new Vector3(-mNumberInterval.x * (digitsLength - 0.5f), 0f);
            default:
                return new Vector3(0f, 0f);
            }
        }

        private void OnDestroy()
        {
            // Destroys the generated mesh along with the component, so the mesh does not outlive
            // it.
            if (mRenderer.mesh != null)
            {
                Mesh mesh = mRenderer.mesh;
                mRenderer.mesh = null;
                DestroyImmediate(mesh);
            }
        }
    }
}
