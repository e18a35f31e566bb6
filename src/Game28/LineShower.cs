/*
 * Shows colored line overlays, ten per color in five colors, by switching prebuilt child sprites
 * on and off. initLineShower finds the Yellow, Purple, Red, Blue and Green children, collects each
 * one's ten line sprites into a list and hides them all. After that, Show turns on a single line
 * by color and position, and Hide turns all fifty off again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game28
{
    public class LineShower : MonoBehaviour
    {
        public Game28Main m_root;

        private List<UISprite> aYellowLines;
        private List<UISprite> aPurpleLines;
        private List<UISprite> aRedLines;
        private List<UISprite> aBlueLines;
        private List<UISprite> aGreenLines;

        /// <summary>
        /// Must run before Show or Hide. Yellow's children are named aYellowLines0–9 while the
        /// other four use Lines0–9; a missing child makes Find return null, and the chained call
        /// then throws.
        /// </summary>
        public void initLineShower()
        {
            UIWidget backG1 = gameObject.transform.Find("Yellow").gameObject.GetComponent<UIWidget>();
            UIWidget backG2 = gameObject.transform.Find("Purple").gameObject.GetComponent<UIWidget>();
            UIWidget backG3 = gameObject.transform.Find("Red").gameObject.GetComponent<UIWidget>();
            UIWidget backG4 = gameObject.transform.Find("Blue").gameObject.GetComponent<UIWidget>();
            UIWidget backG5 = gameObject.transform.Find("Green").gameObject.GetComponent<UIWidget>();

            aYellowLines = new List<UISprite>();
            aPurpleLines = new List<UISprite>();
            aRedLines = new List<UISprite>();
            aBlueLines = new List<UISprite>();
            aGreenLines = new List<UISprite>();
            for (int i = 0; i < 10; i++)
            {
                UISprite line = backG1.transform.Find("aYellowLines" + i).gameObject.GetComponent<UISprite>();
                line.depth = 9;
                aYellowLines.Add(line);

                UISprite line2 = backG2.transform.Find("Lines" + i).gameObject.GetComponent<UISprite>();
                line2.depth = 9;
                aPurpleLines.Add(line2);

                UISprite line3 = backG3.transform.Find("Lines" + i).gameObject.GetComponent<UISprite>();
                line3.depth = 9;
                aRedLines.Add(line3);

                UISprite line4 = backG4.transform.Find("Lines" + i).gameObject.GetComponent<UISprite>();
                line4.depth = 9;
                aBlueLines.Add(line4);

                UISprite line5 = backG5.transform.Find("Lines" + i).gameObject.GetComponent<UISprite>();
                line5.depth = 9;
                aGreenLines.Add(line5);
            }

            Hide();
        }

        /// <summary>
        /// Color 0–4 means yellow, purple, red, blue, green, the same order as Led.getName's
        /// prefixes. Any other color does nothing, and a position outside 0–9 throws. Lines already
        /// on stay on, so repeated calls add up until Hide.
        /// </summary>
        public void Show(int color, int position)
        {
            if (color == 0)
            {
                aYellowLines[position].gameObject.SetActive(true);
            }
            else if (color == 1)
            {
                aPurpleLines[position].gameObject.SetActive(true);
            }
            else if (color == 2)
            {
                aRedLines[position].gameObject.SetActive(true);
            }
            else if (color == 3)
            {
                aBlueLines[position].gameObject.SetActive(true);
            }
            else if (color == 4)
            {
                aGreenLines[position].gameObject.SetActive(true);
            }
        }

        public void Hide()
        {
            for (int i = 0; i < 10; i++)
            {
                aYellowLines[i].gameObject.SetActive(false);
                aPurpleLines[i].gameObject.SetActive(false);
                aRedLines[i].gameObject.SetActive(false);
                aBlueLines[i].gameObject.SetActive(false);
                aGreenLines[i].gameObject.SetActive(false);
            }
        }
    }
}
