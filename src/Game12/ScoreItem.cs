/*
 * Shows one of three score sprites on a UI item, choosing the sprite name from a short code
 * string. initScoreItem must run first: it finds the child sprites Score1, Score2 and Score3,
 * fills each one's list of sprite names, sets each to its first name and hides it. SelectScore
 * then sets a name on one sprite and leaves only that sprite visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game12
{
    public class ScoreItem : MonoBehaviour
    {
        public UISprite ScoreBg;

        public PlayGame mother;

        public List<string> Score1Pic;
        public UISprite Score1;

        public List<string> Score2Pic;
        public UISprite Score2;

        public List<string> Score3Pic;
        public UISprite Score3;

        public void initScoreItem(GameObject mom)
        {
            // GetComponentInChildren also checks mom itself, and mother stays null if no PlayGame
            // is found.
            mother = mom.GetComponentInChildren<PlayGame>();
            Score1Pic = new List<string>();
            // Builds 17 names, "0101" to "0117"; digits up to 9 get an extra 0 so every name is
            // four characters, and index k holds the name ending in k+1.
            for (int i = 1; i < 18; i++)
            {
                if (i <= 9)
                {
                    Score1Pic.Add("010" + i.ToString());
                }
                else
                {
                    Score1Pic.Add("01" + i.ToString());
                }
            }
            // Find only searches direct children, so a missing Score1 child makes this line throw.
            Score1 = gameObject.transform.Find("Score1").gameObject.GetComponent<UISprite>();
            Score1.spriteName = Score1Pic[0];
            Score1.gameObject.SetActive(false);

            Score2Pic = new List<string>();
            // Builds 14 names, "0201" to "0214".
            for (int i = 1; i < 15; i++)
            {
                if (i <= 9)
                {
                    Score2Pic.Add("020" + i.ToString());
                }
                else
                {
                    Score2Pic.Add("02" + i.ToString());
                }
            }
            Score2 = gameObject.transform.Find("Score2").gameObject.GetComponent<UISprite>();
            Score2.spriteName = Score2Pic[0];
            Score2.gameObject.SetActive(false);

            Score3Pic = new List<string>();
            // Builds 38 names, "0301" to "0338".
            for (int i = 1; i < 39; i++)
            {
                if (i <= 9)
                {
                    Score3Pic.Add("030" + i.ToString());
                }
                else
                {
                    Score3Pic.Add("03" + i.ToString());
                }
            }
            Score3 = gameObject.transform.Find("Score3").gameObject.GetComponent<UISprite>();
            Score3.spriteName = Score3Pic[0];
            Score3.gameObject.SetActive(false);
        }

        /// <summary>
        /// str needs at least four characters or Substring throws; characters 0–1 pick the category
        /// and 2–3 give the number.
        /// </summary>
        public void SelectScore(string str)
        {
            string category = str.Substring(0, 2);
            string numberText = str.Substring(2, 2);
            int number = 0;
            // If the number does not parse, number stays 0, and a category that subtracts 1 then
            // indexes -1 and throws.
            int.TryParse(numberText, out number);

            if (category == "01")
            {
                // "0112" gives index 11, which is "0112", so the name matches the code; numbers
                // above 17 run past the list.
                Score1.spriteName = Score1Pic[number-1];
                Score1.gameObject.SetActive(true);
                Score2.gameObject.SetActive(false);
                Score3.gameObject.SetActive(false);
            }
            else if (category == "02")
            {
                Score2.spriteName = Score2Pic[number-1];
                Score1.gameObject.SetActive(false);
                Score2.gameObject.SetActive(true);
                Score3.gameObject.SetActive(false);
            }
            else
            {
                // Score3 is shown for any other category, and an unlisted one keeps its previous
                // name.
                if (category == "03")
                {
                    Score3.spriteName = Score3Pic[number - 1];
                }
                else if (category == "05")
                {
                    // "05" and "06" ignore the number and use "0304" and "0305".
                    Score3.spriteName = Score3Pic[3];
                }
                else if (category == "06")
                {
                    Score3.spriteName = Score3Pic[4];
                }
                else if (category == "13")
                {
                    // "1301" gives index 5, "0306"; numbers up to 33 stay in range.
                    Score3.spriteName = Score3Pic[number + 4];
                }
                else if (category == "14")
                {
                    // "1401" gives index 21, "0322"; numbers up to 17 fit.
                    Score3.spriteName = Score3Pic[number + 20];
                }
                else if (category == "15")
                {
                    // "1501" gives index 23, "0324"; numbers up to 15 fit.
                    Score3.spriteName = Score3Pic[number + 22];
                }
                Score1.gameObject.SetActive(false);
                Score2.gameObject.SetActive(false);
                Score3.gameObject.SetActive(true);
            }
        }
    }
}
