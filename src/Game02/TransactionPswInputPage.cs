/*
 * Sets the password page's labels for status types 13 and 14. Type 14 uses message 102025 and type
 * 13 uses 102026, for both the title and the input label, and the two buttons get messages 167 and
 * 168. Any other type leaves the page unchanged.
 */
using UnityEngine;
using Utility;

namespace Game02
{
    public class TransactionPswInputPage : MonoBehaviour
    {
        public void SetType(int Type)
        {
            if (Type == 13 || Type == 14)
            {

                UILabel Title = transform.Find("Title").GetComponent<UILabel>();
                UILabel PswInput = transform.Find("PswInput").GetComponentInChildren<UILabel>();
                Title.text = (Type == 14) ? RentetiaUtility.GetSystemMsg(102025) : RentetiaUtility.GetSystemMsg(102026);
                PswInput.text = (Type == 14) ? RentetiaUtility.GetSystemMsg(102025) : RentetiaUtility.GetSystemMsg(102026);

                UILabel SureLabel = transform.Find("SureBtn/Caption").GetComponent<UILabel>();
                SureLabel.text = RentetiaUtility.GetSystemMsg(167);

                SureLabel = transform.Find("CancelBtn/Caption").GetComponent<UILabel>();
                SureLabel.text = RentetiaUtility.GetSystemMsg(168);
            }
        }
    }
}
