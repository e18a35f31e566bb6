/*
 * Manages a scrolling grid of player rows cloned from the playerContent prefab. init removes every
 * row. AddPlayer returns the row with a matching name, or else creates and positions a new one.
 * updatePosition then lays out the grid again and switches dragging off when the rows fit one page
 * of m_nMaxOnePageNum, or on when they do not.
 */
using UnityEngine;

namespace Game43
{
	public class PlayerListPanel : MonoBehaviour
	{
		public GameObject playerContent;
		public UIGrid grid;
		public UIScrollView m_ScrollView;
		public UIScrollBar m_ScrollBar;

		public int m_nMaxOnePageNum = 3;

		// Use this for initialization
		public void init()
		{
			int k = grid.transform.childCount;
			// Walks backward because each detach shifts the indices of the remaining children.
			// Detaching drops the child from childCount immediately, while Destroy waits until the
			// end of the frame, so updatePosition sees an empty grid.
			for (int i = k - 1; i >= 0; i--)
			{
				GameObject go = grid.transform.GetChild(i).gameObject;
				go.transform.parent = null;
				Object.Destroy(go);
			}

			updatePosition();
			m_ScrollView.ResetPosition();
		}

		public PlayerContent AddPlayer(string a_name)
		{
			PlayerContent player = null;
			GameObject go = null;

			// Linear search by name, so a second AddPlayer with the same name reuses the existing
			// row. Every child must carry a PlayerContent.
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				go = grid.transform.GetChild(i).gameObject;
				player = go.GetComponent<PlayerContent>();
				if (player.cName.Equals(a_name))
				{
					return player;
				}
			}

			go = (GameObject)Object.Instantiate(playerContent);
			// Names new rows by their one-based position, so with two rows present the new one is
			// named "3".
			go.name = (grid.transform.childCount + 1).ToString();

			//params on parent and position of child must be after instantiate
			go.transform.parent = grid.transform;
			go.transform.localPosition = new Vector3(0f, 0f, 0f);
			go.transform.localScale = new Vector3(1f, 1f, 1f);

			player = go.GetComponent<PlayerContent>();
			player.cName = a_name;

			updatePosition();

			return player;
		}

		public void updatePosition()
		{
			UIPanel panel = NGUITools.FindInParents<UIPanel>(grid.gameObject);
			// Zeroing the clip offset and panel position before Reposition puts the view back at
			// the start of the list.
			panel.clipOffset = new Vector2(0f, 0f);
			panel.transform.localPosition = new Vector3(0f, 0f, 0f);

			grid.Reposition();

			// With the default of 3, three rows disable dragging; a fourth row turns on the scroll
			// bar, its colliders and dragging on every row.
			if (grid.transform.childCount <= m_nMaxOnePageNum)
			{
				m_ScrollView.ResetPosition();

				for (int i = 0; i < grid.transform.childCount; i++)
				{
					GameObject tObjContent = grid.transform.GetChild(i).gameObject;
					tObjContent.GetComponent<UIDragScrollView>().enabled = false;
				}
			}
			else
			{
				m_ScrollBar.foregroundWidget.alpha = 1.0f;
				m_ScrollBar.backgroundWidget.alpha = 1.0f;
				BoxCollider tCollider = null;

				tCollider = m_ScrollBar.foregroundWidget.GetComponent<BoxCollider>();
				tCollider.enabled = true;

				tCollider = m_ScrollBar.backgroundWidget.GetComponent<BoxCollider>();
				tCollider.enabled = true;

				m_ScrollView.UpdatePosition();

				//Set Control
				for (int i = 0; i < grid.transform.childCount; i++)
				{
					GameObject tObjContent = grid.transform.GetChild(i).gameObject;
					tObjContent.GetComponent<UIDragScrollView>().enabled = true;
				}
			}
		}
	}
}
