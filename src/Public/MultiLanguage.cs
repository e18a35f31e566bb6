/*
 * Hides its own GameObject on start, and SetDefault selects the popup item at the saved language
 * index.
 */
using UnityEngine;


namespace Public{
public class MultiLanguage : MonoBehaviour
{
    public UIPopupList popList;
    public UILabel txtLanguage;

    void Start()
    {
        gameObject.SetActive(false);
    }

    public void SetDefault()
    {
        if(XMain.instance.localSetting.language < popList.items.Count)
        {
            // Clearing first makes the next assignment a change even when that item was already
            // selected.
            popList.value = string.Empty;
            popList.value = popList.items[XMain.instance.localSetting.language];
        }	
    }

    public void onLanguageChanged()
    {
    }

}


}
