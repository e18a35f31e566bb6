/*
 * Converts between a transform and a slash-separated path of names. GetPathFrom lists names from
 * just below the stop transform down to the child, and GetRoot climbs back one level per slash to
 * reach that stop transform.
 */
using System.Text;
using UnityEngine;

public class TransformTool {

	public static string GetPath(Transform obj)
	{
		return GetPathFrom(obj,null);
	}

	public static string GetPathFrom(Transform child,Transform parent)
	{
		StringBuilder stringBuilder = new StringBuilder();
		bool first = true;
		while (child != parent && child != null) {

			if (first) {
				first = false;
				stringBuilder.Append (child.name);
			} else {
				// Prepends each ancestor, so the path reads from ancestor to child.
				stringBuilder.Insert (0, "/").Insert (0, child.name); 
			}
			
			child = child.parent;
		}
		
		return stringBuilder.ToString();
	}
	
	public static Transform GetRoot(Transform child,string path)
	{
		if(string.IsNullOrEmpty(path))
		{
			return child;
		}
		
		Transform root = child.parent;
		int pointIndex = -1;
		while(root != null && (pointIndex = path.IndexOf("/",pointIndex+1)) > 0)
		{
			root = root.parent;
		}
		return root;
	}
}
