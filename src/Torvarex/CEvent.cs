/*
 * Lets other code subscribe to a finish signal, with or without a string, raised through
 * onEventFinish or onEventFinishStr; raising one with no subscriber does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Torvarex
{
    public class CEvent:MonoBehaviour
    {

        public delegate void FUNDEF_FINISH();
        public delegate void FUNDEF_FINISHStr(string str);
        public event FUNDEF_FINISH m_FUNFinish;
        public event FUNDEF_FINISHStr m_FUNFinishStr;
        public void onEventFinish()
        {
            if (m_FUNFinish != null)
                m_FUNFinish();
        }
        public void onEventFinishStr(string str)
        {
            if (m_FUNFinishStr != null)
                m_FUNFinishStr(str);
        }



    }

}
