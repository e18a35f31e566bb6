/*
 * Stacks active child widgets in a column. CheckAllChild rebuilds mChildren from the direct
 * children that have a UIWidget and are active, and ResetChildPositions then places them downward
 * from y=0. Call CheckAllChild first, because positions follow the list as it was last gathered.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridByUIWidget : MonoBehaviour {

	public List<Item> mChildren = new List<Item>();
	public int itemSize = 10;
	// Use this for initialization
	void Start () {
	
	}

    public void CheckAllChild()
    {
        mChildren.Clear();
        foreach (Transform t in transform)
        {
            if (t.GetComponent<UIWidget>())
            {
                if(t.gameObject.activeSelf)
                {
                    Item Temp = new Item();
                    Temp.mUIWidget = t.GetComponent<UIWidget>();
                    Temp.mTrans = t;
                    mChildren.Add(Temp);
                }
            }
        }
    }
	
    public void ResetChildPositions()
    {
        float pos = 0;
        for (int i = 0, imax = mChildren.Count; i < imax; ++i)
        {
            Transform TargetTrans = mChildren[i].mTrans;
            TargetTrans.localPosition = new Vector3(0f, pos, 0f);
            // Each step is the widget's height plus itemSize. For example, heights 30 and 40 with
            // itemSize 10 put three children at y=0, -40 and -90.
            pos -= (mChildren[i].mUIWidget.height + itemSize);
        }
    }

	public class Item
	{
		public UIWidget mUIWidget;
		public Transform mTrans;
		public Item()
		{
		}
	}
}
