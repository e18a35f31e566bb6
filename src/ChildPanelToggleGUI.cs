/*
 * Draws one on-screen checkbox for each UIPanel found on this object and its active children, and
 * sets that panel's alpha to 1 when checked or 0 when not. Awake collects the panels and labels,
 * and OnGUI reapplies them on every GUI event.
 */
using UnityEngine;

public class ChildPanelToggleGUI : MonoBehaviour
{
    [SerializeField] private bool isCustomName;
    [SerializeField] private string prefixName;

    private UIPanel[] mPanels;
    private string[] mNames;
    private bool[] mVisable;

    void Awake()
    {
        mPanels = GetComponentsInChildren<UIPanel>(false);
        mVisable = new bool[mPanels.Length];
        mNames = new string[mPanels.Length];

        for (int i = 0, imax = mNames.Length; i < imax; i++)
        {
            // With isCustomName on, the label is prefixName plus the index, so prefix "P" gives
            // P0, P1 and so on.
            mNames[i] = isCustomName ? prefixName + i : mPanels[i].name;
            mVisable[i] = true;
        }
    }

    void OnGUI()
    {
        for (int i = 0, imax = mPanels.Length; i < imax; i++)
        {
            mVisable[i] = GUI.Toggle(new Rect(0f, i * 25f, 70, 20), mVisable[i], mNames[i]);
            mPanels[i].alpha = mVisable[i] ? 1f : 0f;
        }
    }
}
