/*
 * Test helper that, whenever the popup list changes, passes the chosen item's position to
 * GameSamurai as resultType and turns on random mode only for the item at index 15.
 */
using UnityEngine;

namespace Game16
{
public class Game16Test : MonoBehaviour {

    public GameSamurai mother;
    public UIPopupList m_PopupList;

	// Use this for initialization
	void Start () {
        EventDelegate.Add(m_PopupList.onChange, OnSlotTypeChange);
    }

    public void OnSlotTypeChange()
    {
        // IndexOf returns -1 when the value is not among the items, and that -1 is passed on as
        // is.
        int resultType = m_PopupList.items.IndexOf(m_PopupList.value);
        mother.resultType = resultType;

        if (resultType == 15)
            mother.isRandomType = true;
        else
            mother.isRandomType = false;
    }
}
}
