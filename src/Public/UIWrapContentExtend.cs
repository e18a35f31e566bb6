/*
 * Watches the child count of an NGUI UIWrapContent every frame. When the count changes, it
 * re-sorts the items and lays them out top-down from a scroll position that matches the item
 * count. clear destroys all items and resets the tracked count.
 */
using UnityEngine;

namespace Public {
	public class UIWrapContentExtend : MonoBehaviour
	{
	    public UIWrapContent wrapContent;
	    private int contentCount;
        void Update()
	    {
	        if (wrapContent.transform.childCount != contentCount)
	        {
	            contentCount = wrapContent.transform.childCount;	           
	            wrapContent.SortBasedOnScrollMovement();
	            fixPosition();
	        }
	    }
	    
        // 정렬.
	    private void fixPosition()
	    {
	        // maxIndex is at least 2 even for a single item.
	        wrapContent.minIndex = 1;
            wrapContent.maxIndex = wrapContent.transform.childCount;
            
            if (wrapContent.maxIndex == 1)
                wrapContent.maxIndex = 2;
	        int temp = wrapContent.transform.childCount;
	        // With 3 children and an itemSize of 100, the height is 300: the panel moves to y =
	        // -300, and the children are placed at y = 300, 200 and 100 in child order.
	        float height = wrapContent.transform.childCount * wrapContent.itemSize;
	        var panel = NGUITools.FindInParents<UIPanel>(this.gameObject);
	        panel.clipOffset = new Vector2(0, height);
	        var widgetX = panel.transform.localPosition.x;
	        var widgetY = -1*height;
	        panel.transform.localPosition = new Vector3(widgetX, widgetY, 0);
	        for (int i = 0; i < wrapContent.transform.childCount; i++)
	        {
	            Transform item = wrapContent.transform.GetChild(i);
	            item.localPosition = new Vector3(0f, (temp * wrapContent.itemSize), 0f);
	            --temp;
	        }
	        wrapContent.WrapContent();
	       
        }

        public void clear()
	    {
	        int count = wrapContent.transform.childCount;
	        for (int i =count-1; i >= 0; i--)
	        {
	            var go = wrapContent.transform.GetChild(i).gameObject;
	            // Detaching first drops childCount at once, because Destroy only takes effect at
	            // the end of the frame. With contentCount also set to 0, Update then sees no
	            // change and skips the layout.
	            go.transform.parent = null;
	            Destroy(go);
	        }
	        wrapContent.SortBasedOnScrollMovement();
	        contentCount = 0;
	    }     
	}
}
