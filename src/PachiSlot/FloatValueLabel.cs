/*
 * Shows a float in a label using Format; the text is rewritten only when the value changes, so
 * Awake writes the initial 0 itself.
 */
using UnityEngine;

namespace PachiSlot
{
	namespace History
	{
		public class FloatValueLabel : MonoBehaviour
		{
			[SerializeField]
			private UILabel Label;
			[SerializeField]
			private string	Format;
			private float	mValue;

			public float Value {
				set { 
					if (mValue != value) {
						mValue = value;
						Label.text = value.ToString(Format);
					}
				}
				get { return mValue; }
			}

			void Awake () {
				mValue = 0f;
				Label.text = mValue.ToString (Format);
			}
		}
	}
}
