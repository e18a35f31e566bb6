/*
 * Reads the serial number typed into the input widget and sends it as a packet, then closes the
 * page. An empty entry shows system message 125003 instead, and the page stays open.
 */
using UnityEngine;

namespace Game01
{
    public class SerialNoPage : MonoBehaviour
    {
        public GameObject SerialNoInput;
        private string SerialNoInputString;

        public void OnClickSerialNoOK()
        {
            if (SerialNoInput == null)
                return;

            var objInput = SerialNoInput.GetComponent<UIInput>();
            if (objInput == null)
                return;

            // UIInput's value holds the text as typed.
            SerialNoInputString = objInput.value;
            if (string.IsNullOrEmpty(SerialNoInputString))
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(125003), null, null, MsgBoxType.MsgBoxType_Ok, 0.0f);
                return;
            }

            // 产生协议数据
            byte[] sendByte = new byte[2];
            sendByte[0] = (byte)eTea.Game01;
            sendByte[1] = 11;
            // The packet has two header bytes, the game id and then command 11, followed by the
            // serial number in UTF-16 little-endian, two bytes per character.
            byte[] send = ByteUtil.Combine(new byte[][] { sendByte, System.Text.Encoding.Unicode.GetBytes(SerialNoInputString) });
            // 发送
            var ret = XMain.instance.send(send);
            // The page closes right after the send call; its result is not checked.
            OnClickCancel();
            return;
        }

        public void OnClickCancel()
        {
            Destroy(gameObject);
        }
    }
}
