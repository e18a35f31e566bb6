using UnityEngine;

public partial class ClickOutsideDeactiveObject
{
	/// <summary>
	/// The widget's rectangle in its own local space (bottom-left corner to top-right), as Update
	/// tests the tap after moving it into that space; no widget gives an empty rectangle.
	/// </summary>
	private static void GetObjectRect(UIWidget widget, out Rect rect)
	{
		if (widget == null)
		{
			rect = new Rect();
			return;
		}
		Vector3[] corners = widget.localCorners;
		rect = new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
	}
}
