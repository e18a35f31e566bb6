/*
 * Holds one symbol cell: a symbol sprite and a semi-transparent dark overlay, both cloned from
 * pabCube under this object. Types 0–4 map to the Star, Spade, Heart, Diamond and Club sprite
 * families with numbered frames. AssignPicture shows a static frame 0, while Initial followed by
 * repeated tick calls plays frames 0–8 twice and settles on frame 9. The cell also stores a
 * distance, an end level, a state and a start flag for its caller; it only keeps these values and
 * derives GetEndPosition from the end level.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;

namespace Game28
{
    public class SquareUnit : MonoBehaviour
    {
        public GameObject pabCube;

        private UISprite sDark;
        private UISprite dCurrentImage;

        private List<string> normalList;

        public int iNo;

        /////////////////////////////專用//////////////////////////////////////////////
        private int m_iEndLevel;

        //////////////////////////////Animate/////////////////////////////////////////
        private int m_iIndex;
        private int m_iRepeat;

        private float m_fDistance;
        private int m_iState;
        private bool m_bStart;

        /// <summary>
        /// idepth applies to the symbol only; the dark overlay is fixed at depth 5 and starts
        /// hidden.
        /// </summary>
        public void initSquareUnit(int idepth, int no)
        {
            iNo = no;
            GameObject temp = Instantiate(pabCube);
            temp.transform.parent = gameObject.transform;
            temp.transform.localScale = new Vector3(1f, 1f, 1f);
            temp.transform.localPosition = new Vector3(0f, 0f, 0f);
            dCurrentImage = temp.GetComponentInChildren<UISprite>();
            dCurrentImage.spriteName = "Club0";
            dCurrentImage.depth = idepth;

            // Frame-0 names in type order 0–4, so normalList[i] equals getTypeName(i) + "0".
            normalList = new List<string>();
            normalList.Add("Star0");
            normalList.Add("Spade0");
            normalList.Add("Heart0");
            normalList.Add("Diamond0");
            normalList.Add("Club0");

            GameObject temp2 = Instantiate(pabCube);
            temp2.name = "cubeDark";
            temp2.transform.parent = gameObject.transform;
            temp2.transform.localScale = new Vector3(1f, 1f, 1f);
            temp2.transform.localPosition = new Vector3(0f, 0f, 0f);
            sDark = temp2.GetComponentInChildren<UISprite>();
            sDark.depth = 5;
            sDark.name = "sDark";
            sDark.spriteName = "point";
            sDark.alpha = 0.47f;
            sDark.gameObject.SetActive(false);

            m_bStart = false;
            m_iState = 0;
        }

        public bool GetStart()
        {
            return m_bStart;
        }

        public bool SetStart
        {
            set { m_bStart = value; }
        }

        public int GetState()
        {
            return m_iState;
        }

        public int SetState
        {
            set { m_iState = value; }
        }

        public int GetEndLevel()
        {
            return m_iEndLevel;
        }

        public int SetEndLevel
        {
            set { m_iEndLevel = value; }
        }

        /// <summary>
        /// Target y for the end level at 129 units per level: level 1 gives 0, level 3 gives -258.
        /// </summary>
        public int GetEndPosition()
        {
            int temp = (m_iEndLevel - 1) * (-129);
            return temp;
        }

        /// <summary>
        /// The distance restarts at 5 and then grows by 2 per AddDistance or by 4 per
        /// AddDistanceDown.
        /// </summary>
        public void InitialDistance()
        {
            m_fDistance = 5;
        }

        public void AddDistance()
        {
            m_fDistance += 2f;
        }

        public void AddDistanceDown()
        {
            m_fDistance += 4f;
        }

        public float GetDistance()
        {
            return m_fDistance;
        }

        /// <summary>
        /// Reverses and damps the distance, e.g. 20 becomes -7.
        /// </summary>
        public void ReboundDistance()
        {
            m_fDistance *= -0.35f;
        }

        /// <summary>
        /// Only reactivates the symbol; its sprite name stays as it is.
        /// </summary>
        public void Set1stPicture()
        {
            if (!dCurrentImage.isVisible)
            {
                dCurrentImage.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Resets both counters so the next tick starts again from frame 0 of the first pass.
        /// </summary>
        public void Initial(int type)
        {
            m_iIndex = 0;
            m_iRepeat = 0;
            if (!dCurrentImage.isVisible)
            {
                dCurrentImage.gameObject.SetActive(true);
            }
            dCurrentImage.spriteName = getTypeName(type) + m_iIndex.ToString();
        }

        public void AssignPicture(int index)
        {
            dCurrentImage.spriteName = normalList[index];
        }

        public void ShowDark(bool show)
        {
            if (show)
            {
                sDark.gameObject.SetActive(true);
            }
            else
            {
                sDark.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the current frame, then advances. After Initial, calls 1–9 show frames 0–8 and
        /// calls 10–18 show them again; on call 18 the second wrap sets frame 9 and returns 1.
        /// Every later call keeps frame 9 and returns 1, and all earlier calls return 0.
        /// </summary>
        public int tick(int type)
        {
            dCurrentImage.spriteName = getTypeName(type) + m_iIndex.ToString();
            m_iIndex++;
            if (m_iIndex >= 9)
            {
                m_iRepeat++;
                if (m_iRepeat >= 2)
                {
                    m_iIndex = 9;
                    dCurrentImage.spriteName = getTypeName(type) + m_iIndex.ToString();
                    return 1;
                }
                else
                {
                    m_iIndex = 0;
                }
            }
            return 0;
        }

        /// <summary>
        /// Any type outside 0–3 gives Club.
        /// </summary>
        public string getTypeName(int iType)
        {
            string s_type = string.Empty;
            switch (iType)
            {
                case 0:
                    s_type = "Star";
                    break;
                case 1:
                    s_type = "Spade";
                    break;
                case 2:
                    s_type = "Heart";
                    break;
                case 3:
                    s_type = "Diamond";
                    break;
                default:
                    s_type = "Club";
                    break;
            }
            return s_type;
        }
    }
}
