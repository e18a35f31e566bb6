/*
 * Makes each child of this object a clickable link. The child's name is passed to the operating
 * system to open, then to Internet Explorer as a fallback. If both attempts fail, a system message
 * box is shown.
 */
using UnityEngine;
using Utility;

namespace Lobby
{
    // 瀏覽器連線元件
    public class WebSite : MonoBehaviour
    {

        void Start()
        {
            foreach (Transform t in transform)
            {
                UIEventListener.Get(t.gameObject).onClick = onClickWeb;
            }
        }



        private void onClickWeb(GameObject go)
        {
            bool ok = false;
            // Any exception leaves ok false, which triggers the next attempt.
            try {
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(go.name);
                ok = true;
            }
            catch {
            }

            if(!ok)
            {
                try {
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start("iexplore.exe", go.name);
                    ok = true;
                }
                catch {
                }
            }

            if(!ok)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(1046));
            }
        }
    }

}
