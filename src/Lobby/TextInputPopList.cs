/*
 * Turns the UIInput on this object into a combo box: a table of label rows inside a scroll view,
 * opened and closed by clicking this object or dropColliderObject. addItem adds a labeled row or
 * returns the existing row with the same text. Clicking a row copies its text into the UIInput and
 * closes the list. Every open and close goes through setScrollView, which also reports the new
 * state to onScrollViewChanged.
 */
using UnityEngine;


namespace Lobby 
{
	public class TextInputPopList : MonoBehaviour
	{
		public delegate void OnScrollViewChanged (bool a_enabled);

		public UIScrollView m_scrollView;
		public UITable			m_table;

		public GameObject itemPrefab;

		public GameObject m_scrollViewBG;

		public GameObject dropColliderObject;    //(Optional)cliking on this will drop down/dropup the item list table, if null, use self

		//dropdown menu callback for dynamic changing. 
		public OnScrollViewChanged onScrollViewChanged;


		
		void Start ()
		{
			// Without a scroll view, no click handler is installed and the list never opens.
			if (m_scrollView) {

				GameObject go = (dropColliderObject == null) ? gameObject : dropColliderObject;

				UIEventListener.Get(go).onClick = delegate(GameObject goOnClick)
				{
					if(m_table == null){
						return;
					}
					
					// An empty table does not open, so no blank dropdown appears.
					if(m_table.transform.childCount == 0){
						return;
					}
					
					setScrollView(!m_scrollView.gameObject.activeSelf);
				};			

				// The list starts closed; this also calls onScrollViewChanged(false) once.
				setScrollView(false);
			}
		}

		void setScrollView (bool a_enabled)
		{
			if(m_scrollView){
				m_scrollView.gameObject.SetActive(a_enabled);
			}

			if(m_scrollViewBG){
				m_scrollViewBG.SetActive(a_enabled);
			}

			if(onScrollViewChanged != null)
			{
				onScrollViewChanged(a_enabled);
			}
		}

		/// <summary>
		/// Adds the item.
		/// </summary>
		/// <returns>null if fails</returns>
		/// <param name="text">Text.</param>
		public GameObject addItem(string text)
		{
			if(itemPrefab == null){
				return null;
			}

			if(m_table == null){
				return null;
			}

			// Duplicates are matched by exact label text. Rows without a UILabel never match, so
			// they never block a new row.
			for (int i = 0; i < m_table.transform.childCount; i++) {
				Transform t = m_table.transform.GetChild(i);
				if(t == null){
					continue;
				}

				UILabel label = t.GetComponent<UILabel>();
				if(label == null){
					continue;
				}

				if(label.text.Equals(text)){
					return t.gameObject;
				}
			}


			GameObject instance = Object.Instantiate (itemPrefab) as GameObject;

			UIEventListener.Get(instance).onClick = onClickItem;

			UIInput input = GetComponent<UIInput> ();
			if (input != null) {
				if (input.label != null) {
					UIWidget itemWidget = instance.GetComponent<UIWidget> ();
					if (itemWidget != null) {
						// Rows take the width of the input's label so that the list matches the
						// field.
						itemWidget.width = input.label.width;
					}
				}
			}

			UILabel tableItemLabel = instance.GetComponent<UILabel>();
			if(tableItemLabel != null){
				tableItemLabel.text = text;
			}


			Transform trans = instance.transform;
			trans.parent = m_table.transform;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;

			// Setting repositionNow has the UITable lay out the new row on its next update.
			m_table.repositionNow = true;
			return instance;
		}

		



		void onClickItem (GameObject go)
		{
			if(m_scrollView == null){
				return;
			}

			UILabel label = go.GetComponent<UILabel>();
			if(label == null){
				return;
			}

			UIInput input = GetComponent<UIInput> ();
			if (input == null) {
				return;
			}

			input.value = label.text;

			setScrollView(false);
		}
	}
}
