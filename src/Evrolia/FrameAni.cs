using UnityEngine;

namespace Evrolia
{
    /// <summary>
    /// Frames over the 15 cells: a dimming mask on the cells off a winning line, a looping frame
    /// on the cells on it, and a one-shot frame where a cell explodes.
    /// </summary>
    public class FrameAni : MonoBehaviour
    {
        public UISprite[] m_Mask;
        public GameObject[] m_LoopFrame;
        public GameObject[] m_ExplodeFrame;

        public void SetMask(bool[] lines)
        {
            for (int i = 0; i < m_Mask.Length && i < lines.Length; i++)
                m_Mask[i].alpha = lines[i] ? 0f : 1f;
        }

        public void SetFrameLoopAni(bool[] lines)
        {
            for (int i = 0; i < m_LoopFrame.Length && i < lines.Length; i++)
                m_LoopFrame[i].SetActive(lines[i]);
        }

        public void SetFrameExplodeAni(int index)
        {
            m_ExplodeFrame[index].SetActive(false);
            m_ExplodeFrame[index].SetActive(true);
        }

        public void CloseMask()
        {
            for (int i = 0; i < m_Mask.Length; i++)
                m_Mask[i].alpha = 0f;
            for (int i = 0; i < m_LoopFrame.Length; i++)
                m_LoopFrame[i].SetActive(false);
        }
    }
}
