/*
 * Fills the active-code panel from a server packet and closes it through the launch bar.
 * onRecvData decodes the bytes after the first two into a comma-separated string and hands
 * consecutive label/content pairs to the fields in order.
 */
using System;
using UnityEngine;
using Public;
using XNetwork;

namespace Lobby
{
    public class PanelActiveCode : MonoBehaviour
    {
        // panel field
        public ActiveCodeField[] activeCodeField;

        /// <summary>
        /// 收到的封包處理.
        /// </summary>
        /// <param name="data">Data.</param>
        public bool onRecvData(ref byte[] data)
        {
            // split server input to array
            string message = TextTool.safeGetUTF16String(data, 2, data.Length - 2);
            string[] msgArray = message.Split(',');
            // Each field uses two entries, so three fields need at least six, and extra entries
            // are ignored. A short packet leaves every field untouched and does not re-enable the
            // launch-bar button.
            if( msgArray.Length < activeCodeField.Length * 2 )
            {
                Debug.LogError( "ActiveCode Data length is wrong");
                return false;
            }

            // set text one by one
            string label;
            string content;
            for (int i = 0; i < activeCodeField.Length; i++)
            {
                label = msgArray[i*2];
                content = msgArray[i*2+1];

                // An empty content entry, as in "Gold,,Silver,5", selects the label-only overload
                // for the first field.
                if (string.IsNullOrEmpty(content))
                {
                    activeCodeField[i].set(label);
                }
                else
                {
                    activeCodeField[i].set(label, content);
                }
            }

            // release waiting state
            XMain.instance.lobby.launchBar.enableACodeBtn();

            return true;
        }

        /// <summary>
        /// 按po扭
        /// </summary>
        public void OnClickClose()
        {
            XMain.instance.lobby.launchBar.switchACode(null);
        }
    }
}
