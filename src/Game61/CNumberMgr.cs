/*
 * Shows the free-round or super-wild counter messages. Each one sets a from/to pair of numbers
 * that differ by one, restarts its burst animation, shows the message, plays a sound and lowers
 * the music volume. Reset hides both messages.
 */
using UnityEngine;

namespace Game61
{
    public class CNumberMgr : MonoBehaviour
    {
        public GameObject m_goFreeMsg = null;
        public GameObject m_goSuperMsg = null;
        public CSpriteNumber m_numFreeFrom = null;
        public CSpriteNumber m_numFreeTo = null;
        public UISpriteAnimation m_FreeBoom = null;
        public CSpriteNumber m_numSuperFrom = null;
        public CSpriteNumber m_numSuperTo = null;
        public UISpriteAnimation m_SuperBoom = null;

        public void Reset()
        {
            m_goFreeMsg.SetActive(false);
            m_goSuperMsg.SetActive(false);
        }
        public void PlayFreeNum(int iNum)
        {
            // The display steps from iNum to iNum - 1, for example 5 to 4.
            m_numFreeFrom.SetNumber(iNum);
            m_numFreeTo.SetNumber(iNum - 1);
            m_FreeBoom.ResetToBeginning();
            m_goFreeMsg.SetActive(true);
            CSoundMgr.GetInstance.PlaySound((int)Slot.Sound.FreeWord);
            CSoundMgr.GetInstance.SetMusicLowVolume(true);
        }
        public void PlaySuperWildNum(int iNum)
        {
            m_numSuperFrom.SetNumber(iNum);
            m_numSuperTo.SetNumber(iNum - 1);
            m_SuperBoom.ResetToBeginning();
            m_goSuperMsg.SetActive(true);
            CSoundMgr.GetInstance.PlaySound((int)Slot.Sound.SuperFree);
            CSoundMgr.GetInstance.SetMusicLowVolume(true);
        }
    }
}
