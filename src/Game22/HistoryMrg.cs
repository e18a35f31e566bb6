/*
 * Plays one of three named clips on m_UnderHistoryBox, each from its own method; Animation.Play
 * returns false when the named clip cannot be played.
 */
using UnityEngine;

namespace Game22
{
    public class HistoryMrg : MonoBehaviour
    {
        public Animation m_UnderHistoryBox;

        public void FirstStartGameAnim()
        {
            m_UnderHistoryBox.Play("UnderHistoryBox_NG");
        }

        public void ClickHistory()
        {


        }

        public void CloseTopPanel()
        {
        }

        public void SetIntoBonusAnim()
        {
            m_UnderHistoryBox.Play("UnderHistoryBox_toBG");
        }

        public void SetBackIntoNormalAnim()
        {
            bool isOK = m_UnderHistoryBox.Play("UnderHistoryBox_toNG");
        }
    }
}
