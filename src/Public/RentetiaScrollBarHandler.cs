/*
 * Pages a list of RentetiaScrollBarObject items through a fixed set of reused grid child rows,
 * driven by a UIScrollBar and optional up and down buttons. The objects list holds the data, and
 * startIndex is the object shown in the first row. Refresh hides every row, binds objects from
 * startIndex onward to rows in order, then writes the matching scroll bar value. Scroll bar
 * changes and button clicks both feed back into Refresh. AddObject does not redraw, so callers
 * must call Refresh afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Public
{
	public class RentetiaScrollBarHandler:MonoBehaviour
	{
		public UIGrid grid;
		/// <summary>
		/// Index in objects shown in the grid's first row; HideAll also uses it to find which
		/// objects currently own a row.
		/// </summary>
		int startIndex = 0;
		/// <summary>
		/// Set by the up and down buttons so that the onChange fired by their Refresh is skipped
		/// once, instead of re-deriving startIndex from the float value by truncation.
		/// </summary>
		bool refreshByUpDownButtons = false;
		public List<RentetiaScrollBarObject> objects = new List<RentetiaScrollBarObject>();
		public bool hideWhenStart = true;

		void Start()
		{
			initButtons();
			initScrollBar();
			if (this.hideWhenStart)
			{
				this.HideAll();
			}
		}

		void initButtons()
		{
			foreach (UIImageButton button in this.GetComponentsInChildren<UIImageButton>())
			{
				// Buttons are matched by GameObject name; any other UIImageButton children get no
				// handler.
				if (button.name == "ButtonDown")
				{
					UIEventListener.Get(button.gameObject).onClick = onClickButtonDown;
				}
				else if (button.name == "ButtonUp")
				{
					UIEventListener.Get(button.gameObject).onClick = onClickButtonUp;
				}
			}
		}

		void initScrollBar()
		{
			var scrollBar = this.GetComponent<UIScrollBar>();
			if (scrollBar == null)
			{
				return;
			}

			scrollBar.onChange.Add(new EventDelegate(onValueChange));
		}

		void onValueChange()
		{
			if (refreshByUpDownButtons)
			{
				refreshByUpDownButtons = false;
				return;
			}

			var scrollBar = this.GetComponent<UIScrollBar>();
			if (scrollBar == null)
			{
				return;
			}
			// Number of scroll steps: with 10 objects and 4 rows, count is 6 and startIndex ranges
			// from 0 to 6. A count of zero or less means everything fits, so scrolling does
			// nothing.
			int count = this.objects.Count - this.grid.transform.childCount;
			if (count <= 0)
			{
				return;
			}

			// The cast truncates: a value of 0.5 gives index 3 of 6, and only a value of 1 reaches
			// the last index.
			int tmpIndex = (int)(scrollBar.value * count);
			if (this.startIndex != tmpIndex)
			{
				this.Refresh(tmpIndex);
			}
		}

		void onClickButtonDown(GameObject go)
		{
			if (this.grid == null)
			{
				return;
			}
            if(this.grid.transform == null)
            {
                return;
            }
			int totalLinesInGrid = this.objects.Count - this.grid.transform.childCount;
			// Stops once the last row already shows the last object, which is when startIndex
			// equals the step count.
			if ( this.startIndex < totalLinesInGrid )
			{
				refreshByUpDownButtons = true;

				this.Refresh(this.startIndex + 1);
			}
		}

		void onClickButtonUp(GameObject go)
		{
			if (this.startIndex > 0)
			{
				refreshByUpDownButtons = true;

				this.Refresh(this.startIndex - 1);
			}
		}

		/// <summary>
		/// Adds the object.
		/// </summary>
		/// <returns><c>true</c>, if object was added, <c>false</c> otherwise.</returns>
		/// <param name="a_obj">A object.</param>
		public bool AddObject(RentetiaScrollBarObject a_obj)
		{
			if (a_obj == null)
			{
				return false;
			}
			
			// Names act as keys: a match updates the stored object in place and returns false,
			// leaving the list size unchanged.
			foreach (RentetiaScrollBarObject obj in objects)
			{
				if (obj.name == a_obj.name)
				{
					obj.ModifyByObject(a_obj);
					return false;
				}
			}

			// Only the list changes here; nothing is redrawn until Refresh is called.
			objects.Add(a_obj);
			return true;
		}

		/// <summary>
		/// Dels the object.
		/// </summary>
		/// <param name="obj">Object.</param>
		public void DelObject(RentetiaScrollBarObject obj)
		{
			if (obj == null)
			{
				return;
			}
			this.DelObject(obj.name);
		}

		/// <summary>
		/// Dels the object.
		/// </summary>
		/// <param name="a_name">Object name.</param>
		public void DelObject(string a_name)
		{
			// Removes only the first object with this name, and the break ends the foreach right
			// after the list is modified. The grid is then redrawn at the same startIndex.
			foreach (RentetiaScrollBarObject obj in objects)
			{
				if (obj.name == a_name)
				{
					objects.Remove(obj);
					break;
				}
			}

			this.Refresh(startIndex);
		}

		/// <summary>
		/// Clear this scroll bar handler and the grid.
		/// </summary>
		public void Clear()
		{
			// Emptying the data and rewinding to index 0 leaves every row hidden.
			this.objects.Clear();
			this.Refresh(0);
		}

		void HideAll()
		{
			if (this.grid == null)
			{
				return;
			}
            if (this.grid.transform == null)
            {
                return;
            }
            // Rows map to objects starting at the current startIndex, so this must run before
            // Refresh changes startIndex. Clearing _gameObject detaches each object from the row
            // it was drawn into.
            int tmpIndex = this.startIndex;
            foreach (Transform tran in this.grid.transform)
            {
                if (tran.gameObject == null)
                {
                    continue;
                }
				tran.gameObject.SetActive(false);

                if (tmpIndex < this.objects.Count)
                {
                    this.objects[tmpIndex]._gameObject = null;
                }
                ++tmpIndex;
            }
		}

		/// <summary>
		/// Refresh the scrollbar.
		/// </summary>
		/// <param name="newIndex">New scroll.</param>
		public void Refresh(int newIndex)
		{
			if (this.grid == null)
			{
				return;
            }

            this.HideAll();

			// -1 means redraw at the current position.
			if (newIndex == -1)
			{
				newIndex = this.startIndex;
			}
			this.startIndex = newIndex;

			int index = this.startIndex;
			// Binding stops at the first null object or when objects run out; rows after that stay
			// hidden from HideAll.
			foreach (Transform tran in this.grid.transform)
			{
				if (tran.gameObject == null)
				{
					break;
				}
				if (index >= this.objects.Count)
				{
					break;
				}

				RentetiaScrollBarObject obj = this.objects[index];
				if (obj == null)
				{
					break;
				}

				tran.gameObject.SetActive(true);
				obj.SetToGameObject(tran.gameObject);

				index++;
			}

			var scrollBar = this.GetComponent<UIScrollBar>();
			if (scrollBar != null)
			{
				int count = (this.objects.Count - this.grid.transform.childCount);
				// With fewer objects than rows the divisor would be negative; using 1 keeps the
				// value equal to startIndex, so startIndex 0 gives 0.
				if ( count < 0 )
				{
					count = 1;
				}

				float old_value = scrollBar.value;
				// Example: startIndex 3 with 6 steps gives 0.5, which onValueChange maps back to
				// 3.
				float new_value = (float)(this.startIndex) / (float)count;
				double diff_value = System.Math.Abs(new_value - old_value);
				// Differences of 0.01 or less are not written, so tiny float changes do not fire
				// another onChange.
				if (diff_value > 0.01)
				{
					scrollBar.value = new_value;
				}
			}
		}
	}

	/// <summary>
	/// RentetiaScrollBar objects.
	/// </summary>
	public abstract class RentetiaScrollBarObject
	{
		/// <summary>
		/// The row currently showing this object; HideAll sets it to null when that row is hidden.
		/// </summary>
		public GameObject _gameObject = null;
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string name { get; set; }

		/// <summary>
		/// Sets to game object.
		/// </summary>
		/// <param name="go">Go.</param>
		public abstract void SetToGameObject(GameObject go);

		/// <summary>
		/// Modifies from an object.
		/// </summary>
		/// <param name="a_obj">A object.</param>

		public abstract void ModifyByObject(RentetiaScrollBarObject a_obj);
	}

}
