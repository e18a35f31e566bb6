/*
 * Fills the attached UILabel with the system message for systemCode on Start and each time the
 * component is enabled.
 */
using UnityEngine;

namespace Public{
public class SystemLabel : MonoBehaviour {
    public int systemCode;

    // Use this for initialization
    void Start () {
        refreshText();
    }

    void OnEnable()
    {
        refreshText();
    }

    public void refreshText()
    {
        //show real content
        var  label = GetComponent<UILabel>();
        if (label)
        {
            label.text = Utility.RentetiaUtility.GetSystemMsg(systemCode);
            // An empty or single-space message is shown as @Error.
            if (string.IsNullOrEmpty(label.text) || label.text.Equals(" "))
                label.text = "@Error";
        }
    }
}
}
