/*
 * Marks one cell of a 5 by 4 grid with a single child widget. Awake caches the widget and hides
 * it. setSharkPos plays an effect sound, moves the widget to the cell's local position and shows
 * it, and Reset hides it again.
 */
using UnityEngine;

namespace Selmenex
{
    public class CShark : MonoBehaviour
    {
        private UIWidget m_Shark;

        private void Awake()
        {
            // Needs a child named icon_10_win that carries a UIWidget.
            m_Shark = gameObject.transform.Find("icon_10_win").GetComponent <UIWidget>();
            m_Shark.gameObject.SetActive(false);
        }

        /// <summary>
        /// The widget stays visible until Reset, so a second call only moves it to another cell.
        /// </summary>
        public void setSharkPos(int index)
        {
            CSoundManager.GetInstance.PlayFxSound(27);
            m_Shark.transform.localPosition = getSharkPos(index);
            m_Shark.gameObject.SetActive(true);
        }

        public void Reset()
        {
            m_Shark.gameObject.SetActive(false);
        }

        /// <summary>
        /// Maps index 0 to 19 row by row, five cells per row: x = -292 + 178 × column and y = 168 −
        /// 124 × row. For example, index 7 is row 1, column 2, which gives (64, 44, 0). Any other
        /// index matches no case and returns Vector3.zero.
        /// </summary>
        private Vector3 getSharkPos(int index)
        {
            Vector3 Pos = Vector3.zero;
            switch (index) 
            {
                case 0:
                    Pos = new Vector3(-292, 168, 0);
                    break;
                case 1:
                        Pos = new Vector3(-114, 168, 0);
                    break;
                case 2:
                        Pos = new Vector3(64, 168, 0);
                    break;
                case 3:
                        Pos = new Vector3(242, 168, 0);
                    break;
                case 4:
                        Pos = new Vector3(420, 168, 0);
                    break;
                case 5:
                        Pos = new Vector3(-292, 44, 0);
                    break;
                case 6:
                        Pos = new Vector3(-114, 44, 0);
                    break;
                case 7:
                        Pos = new Vector3(64, 44, 0);
                    break;
                case 8:
                        Pos = new Vector3(242, 44, 0);
                    break;
                case 9:
                        Pos = new Vector3(420, 44, 0);
                    break;
                case 10:
                        Pos = new Vector3(-292, -80, 0);
                    break;
                case 11:
                        Pos = new Vector3(-114, -80, 0);
                    break;
                case 12:
                        Pos = new Vector3(64, -80, 0);
                    break;
                case 13:
                        Pos = new Vector3(242, -80, 0);
                    break;
                case 14:
                        Pos = new Vector3(420, -80, 0);
                    break;
                case 15:
                        Pos = new Vector3(-292, -204, 0);
                    break;
                case 16:
                        Pos = new Vector3(-114, -204, 0);
                    break;
                case 17:
                        Pos = new Vector3(64, -204, 0);
                    break;
                case 18:
                        Pos = new Vector3(242, -204, 0);
                    break;
                case 19:
                        Pos = new Vector3(420, -204, 0);
                    break;
            }
            return Pos;
        }
    }
}
