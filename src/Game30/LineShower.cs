/*
 * Draws line sprites on a six-column grid. Show instantiates a horizontal or oblique prefab under
 * this object, then places and sizes it from its grid cell, and Hide destroys every drawn line.
 * m_iIndex is the next slot in aLineContent and has to match its count, so initLineShower must run
 * first, and Hide resets the list and the index together.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game30 {
    public class LineShower : MonoBehaviour {

        private List<GameObject> aLineContent;
        public GameObject aHorizontal;
        public GameObject aOblique;

        private  int m_iIndex;

        public void initLineShower() {
            aLineContent = new List<GameObject>();
            Hide();
        }

        public GameObject getHorizontal() {
            GameObject horizontal = GameObject.Instantiate(aHorizontal);
            horizontal.transform.parent = gameObject.transform;
            horizontal.transform.localScale = new Vector3(1, 1, 1);
            horizontal.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

            return horizontal;
        }

        public GameObject getOblique() {

            GameObject oblique = GameObject.Instantiate(aOblique);
            oblique.transform.parent = gameObject.transform;
            oblique.transform.localScale = new Vector3(1, 1, 1);
            oblique.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

            return oblique;
        }

        /// <summary>
        /// position picks the prefab and the layout: 0–11 use the horizontal prefab and 12–25 the
        /// oblique one, and 6–11 and 12–18 are turned by -90 degrees. Cells are 87 units apart; for
        /// start 8, start % 6 gives column 2 and start / 6 gives row 1. Only a position in 0–25
        /// adds the line that aLineContent[m_iIndex] then refers to.
        /// </summary>
        public void Show(int position, int start, long length) {
            int x = 0;
            int y = 0;

            if (position >= 0 && position <= 11) {
                aLineContent.Add(getHorizontal());
            } else if (position >= 12 && position <= 25) {
                aLineContent.Add(getOblique());
            }

            if (position >= 0 && position <= 5) {
                x = 42 + (start % 6) * 87;
                y = 45 + position * 87;
            } else if (position >= 6 && position <= 11) {
                x = 65 + (position - 6) * 87;
                y = 46 + (start / 6) * 87;
                aLineContent[m_iIndex].transform.localRotation = Quaternion.Euler(0, 0, -90);
            } else if (position >= 12 && position <= 18) {
                x = 65 + (start % 6) * 87;
                y = 46 + (start / 6) * 87;
                aLineContent[m_iIndex].transform.localRotation = Quaternion.Euler(0, 0, -90);
            } else if (position >= 19 && position <= 25) {
                x = 41 + (start % 6) * 87;
                y = 46 + (start / 6) * 87;
            }

            aLineContent[m_iIndex].gameObject.SetActive(true);
            // The sprite name comes from length: length 5 gives Line2 for a horizontal line and
            // Line6 for an oblique one.
            if (position >= 12) {
                aLineContent[m_iIndex].GetComponent<UISprite>().spriteName = "Line" + (length - 3 + 4);
            } else {
                aLineContent[m_iIndex].GetComponent<UISprite>().spriteName = "Line" + (length - 3);
            }
            

            aLineContent[m_iIndex].GetComponent<UISprite>().MakePixelPerfect();
            aLineContent[m_iIndex].GetComponent<UISprite>().depth = 5;
            // y grows with each row and is negated here, so later rows sit lower in local space.
            aLineContent[m_iIndex].transform.localPosition = new Vector3(x, -y, 0);
            m_iIndex += 1;
        }

        public void Hide() {
            for (int i = aLineContent.Count; i > 0; i--) {
                Destroy(aLineContent[0]);
                aLineContent.RemoveAt(0);
            }

            aLineContent.Clear();
            m_iIndex = 0;
        }
    }
}
