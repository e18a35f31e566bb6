/*
 * Shows or hides forty line widgets to match a list of per-line flags, or all at once. The widgets
 * are found as children line_1 to line_40 and hidden in Awake.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Selmenex
{
    public class CLine : MonoBehaviour
    {
        UIWidget[] lineObj = new UIWidget[40];
        List<bool> m_tempLine;

        void Awake()
        {
            for (var i = 0; i < 40; i++)
            {
                // Index i holds child line_(i + 1), so flag 0 drives line_1.
                lineObj[i] = this.transform.Find("line_" + (i + 1)).GetComponent<UIWidget>();
                lineObj[i].gameObject.SetActive(false);
            }
        }

        public void PlayLine(List<bool> line)
        {
            m_tempLine = line;

            // Only the first line.Count widgets change, and a list longer than 40 throws. Sound 4
            // plays once per call even if every flag is false.
            for (var i = 0; i < m_tempLine.Count; i++)
            {
                if (m_tempLine[i] == true)
                {
                    lineObj[i].gameObject.SetActive(true);
                }
                else
                {
                    lineObj[i].gameObject.SetActive(false);
                }

            }

            CSoundManager.GetInstance.PlayFxSound(4);
        }

        public void PlayLineTest()
        {
            for (var i = 0; i < lineObj.Length; i++)
            {
                lineObj[i].gameObject.SetActive(true);
            }
        }

        public void CloseLine()
        {
            for (var i = 0; i < lineObj.Length; i++)
            {
                lineObj[i].gameObject.SetActive(false);
            }
        }
    }
}
