/*
 * Wraps one NGUI sprite used as a page indicator for SelectScratchCard. The constructor takes an
 * already spawned copy, moves it under the prefab's parent and resets its scale. The other methods
 * switch its visibility, highlight, name, x position and size.
 */
using UnityEngine;

namespace Elmetra
{
    public class Tab
    {
        private UISprite m_tabSprite = null;
        /// <summary>
        /// Only x is ever changed, so SetPosX also puts the local y and z back to zero.
        /// </summary>
        private Vector3 m_vec3Pos = Vector3.zero;

        #region Basic
        public Tab(GameObject obj, GameObject tabPrefab)
        {
            m_tabSprite = obj.GetComponent<UISprite>();
            m_tabSprite.transform.parent = tabPrefab.transform.parent;
            m_tabSprite.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        /// <summary>
        /// 设置Tab是否启用
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActive(bool isActive)
        {
            m_tabSprite.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// 设置是否高亮
        /// </summary>
        /// <param name="isLight"></param>
        public void SetSprite(bool isLight)
        {
            // The atlas must contain sprites named "tab01" for the lit state and "tab00" for the
            // normal one.
            m_tabSprite.spriteName = isLight ? "tab01" : "tab00" ;
        }

        /// <summary>
        /// 设置名字
        /// </summary>
        /// <param name="index"></param>
        public void SetName(int index)
        {
            // Index 2 gives the name "tab2".
            m_tabSprite.name = "tab" + index.ToString();
        }

        /// <summary>
        /// 设置Tab的X位置
        /// </summary>
        /// <param name="x"></param>
        public void SetPosX(float x)
        {
            m_vec3Pos.x = x;
            m_tabSprite.transform.localPosition = m_vec3Pos;
        }

        /// <summary>
        /// 设置Sprite大小
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void SetSize(int x, int y)
        {
            m_tabSprite.width = x;
            m_tabSprite.height = y;
        }

        /// <summary>
        /// 重设
        /// </summary>
        public void Reset()
        {
            // Leaves the tab hidden and unlit; it stays hidden until SetActive(true) is called.
            m_tabSprite.gameObject.SetActive(false);
            SetSprite(false);
        }
        #endregion
    }
}
