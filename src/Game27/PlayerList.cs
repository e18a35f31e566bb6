/*
 * Keeps a scrollable list of player names. Each distinct name gets a PlayerUnit clone under the
 * grid, tracked in a dictionary keyed by that name. add and remove re-lay the grid and call fresh.
 * fresh turns the scroll view, scroll bar and two button sprites on only when there are more
 * entries than one page holds. show and hide only change alpha and scroll position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game27
{
    public class PlayerList : MonoBehaviour
    {
        public UIWidget m_widPlayerList;
        public GameObject m_prefabPlayerUnit;
        public UIGrid m_Grid;
        public UIScrollView m_UIScrollView;
        public UIScrollBar m_SpeUIScrollBar;
        public UISprite m_BGButton;
        public UISprite m_MiddleButton;

        /// <summary>
        /// One entry per name; adding a name that is already present is ignored.
        /// </summary>
        public Dictionary<string, PlayerUnit> m_dicPlayerInfos = new Dictionary<string, PlayerUnit>();
        /// <summary>
        /// Page size: scrolling is turned on only when the grid holds more children than this.
        /// </summary>
        public int m_nOnePageItemNum = 6;

        /// <summary>
        /// Re-enables scrolling and resets to the top before fresh decides whether scrolling is
        /// needed at all.
        /// </summary>
        public void init()
        {
            this.m_UIScrollView.enabled = true;
            this.m_SpeUIScrollBar.enabled = true;
            this.m_SpeUIScrollBar.value = 0.0f;
            this.m_UIScrollView.ResetPosition();
            this.fresh();
        }

        public void show()
        {
            this.m_widPlayerList.alpha = 1f;
            this.m_SpeUIScrollBar.value = 0.0f;
            this.m_UIScrollView.ResetPosition();
        }

        public void hide() => this.m_widPlayerList.alpha = 0.0f;

        public void add(string playerName)
        {
            if (this.m_dicPlayerInfos.ContainsKey(playerName))
                return;
            // The unit's scale and position are reset so that Reposition alone decides where it
            // sits.
            PlayerUnit unit = Object.Instantiate<GameObject>(this.m_prefabPlayerUnit).GetComponent<PlayerUnit>();
            unit.m_Trans.parent = this.m_Grid.transform;
            unit.m_Trans.localScale = new Vector3(1f, 1f, 1f);
            unit.m_Trans.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            unit.setName(playerName);
            this.m_dicPlayerInfos.Add(playerName, unit);
            this.m_Grid.Reposition();
            this.fresh();
        }

        public void remove(string playerName)
        {
            if (!this.m_dicPlayerInfos.ContainsKey(playerName))
                return;
            PlayerUnit unit = this.m_dicPlayerInfos[playerName];
            this.m_dicPlayerInfos.Remove(playerName);
            // DestroyImmediate detaches the child at once, so the following Reposition and fresh
            // already see the reduced child count.
            Object.DestroyImmediate(unit.gameObject);
            this.m_Grid.Reposition();
            this.fresh();
        }

        /// <summary>
        /// Removes every PlayerUnit under the grid, even ones missing from the dictionary. It does
        /// not reposition the grid or call fresh.
        /// </summary>
        public void removeAll()
        {
            PlayerUnit[] units = this.m_Grid.GetComponentsInChildren<PlayerUnit>();
            for (int index = 0; index < units.Length; ++index)
                Object.DestroyImmediate(units[index].gameObject);
            this.m_dicPlayerInfos.Clear();
        }

        private void fresh()
        {
            // Counts the grid's transform children, not dictionary entries. Example: with a page
            // of 6, six entries turn scrolling off and a seventh turns it on.
            if (this.m_Grid.transform.childCount <= this.m_nOnePageItemNum)
            {
                this.m_UIScrollView.ResetPosition();
                this.m_UIScrollView.enabled = false;
                this.m_BGButton.enabled = false;
                this.m_MiddleButton.enabled = false;
                this.m_SpeUIScrollBar.enabled = false;
            }
            else
            {
                this.m_UIScrollView.UpdatePosition();
                this.m_UIScrollView.enabled = true;
                this.m_BGButton.enabled = true;
                this.m_MiddleButton.enabled = true;
                this.m_SpeUIScrollBar.enabled = true;
            }
        }
    }
}
