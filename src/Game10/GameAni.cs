using UnityEngine;

namespace Game10
{
    /// <summary>
    /// Icon animations over the 15 cells (cell i = column i % 5, row i / 5): setIconList picks the
    /// icon each cell shows, setAniPlay turns the animation on for the marked cells. A line show
    /// replaces what plays; an expectation show (a reel stopping on a hopeful icon) adds to it.
    /// </summary>
    public class GameAni : MonoBehaviour
    {
        public UISprite[] m_CellAni;
        public string IconName;

        private int[] m_Icons = new int[15];

        public void setIconList(int[] icons)
        {
            for (int i = 0; i < m_Icons.Length && i < icons.Length; i++)
                m_Icons[i] = icons[i];
        }

        public void setAniPlay(bool[] play, bool isLine)
        {
            for (int i = 0; i < m_CellAni.Length && i < play.Length; i++)
            {
                if (play[i])
                {
                    m_CellAni[i].spriteName = IconName + m_Icons[i];
                    m_CellAni[i].gameObject.SetActive(true);
                }
                else if (isLine)
                {
                    m_CellAni[i].gameObject.SetActive(false);
                }
            }
        }

        public void StopAni()
        {
            for (int i = 0; i < m_CellAni.Length; i++)
                m_CellAni[i].gameObject.SetActive(false);
        }
    }
}
