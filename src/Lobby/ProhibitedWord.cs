/*
 * Loads a word list from the "stop" TextAsset in Resources when the component starts, and reports
 * the first listed word found in a given text. If the asset is missing, the list stays null and
 * FindFromText returns an empty string, the same result as when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lobby
{
    public class ProhibitedWord : MonoBehaviour
    {
        private List<string> mProhibitedWordList;

        private void Start()
        {            
            TextAsset asset = Resources.Load("stop") as TextAsset;
            if (asset == null)
            {
                return;
            }

            mProhibitedWordList = new List<string>();

            // Splits on both Windows and Unix line breaks and drops empty lines. A line may hold
            // several words separated by tabs.
            string[] lines = asset.text.Split(new string[] { "\r\n", "\n" },
                System.StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                // Remove '\0'
                byte[] byteData = System.Text.Encoding.Unicode.GetBytes(line);
                byte[] bytes = new byte[byteData.Length / 2];
                for (int i = 0; i < bytes.Length; i++)
                {
                    bytes[i] = byteData[i * 2];
                }

                string remove0Line = System.Text.Encoding.Unicode.GetString(bytes);
                string[] words = remove0Line.Split('\t');
                mProhibitedWordList.AddRange(words);
            }
        }

        public string FindFromText(string text)
        {
            if (mProhibitedWordList == null)
            {
                return string.Empty;
            }

            // Tries words in file order, and the first hit wins. A one-character word matches only
            // when the whole text equals it, ignoring case. Longer words match anywhere inside the
            // text, using case-sensitive ordinal comparison. Empty entries from consecutive tabs
            // pass neither test.
            for (int i = 0, imax = mProhibitedWordList.Count; i < imax; ++i)
            {
                string w = mProhibitedWordList[i];
                if (w.Length == 1)
                {
                    // 單字比對
                    if (text.Equals(w, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return w;
                    }
                }

                if (w.Length > 1)
                {
                    // 詞語比對
                    if (text.Contains(w))
                    {
                        return w;
                    }
                }
            }

            return string.Empty;
        }

    }
}
