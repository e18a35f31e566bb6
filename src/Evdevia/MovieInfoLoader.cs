/*
 * Parses a tab-separated movie rule table into MovieInfo records, one per 18 fields, which
 * MovieInfoManager groups. Each record holds a serial number, a prize number and a type. It also
 * holds bet and start cutscenes with optional extra arguments, three stop cutscenes and up to nine
 * follow-up entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evdevia
{
    public class MovieInfoLoader : MonoBehaviour
    {
        /// <summary>
        ///     Loads the movie info.
        /// </summary>
        /// <returns>The movie info.</returns>
        /// <param name="asset">Asset.</param>
        public MovieInfo[] Load(TextAsset asset)
        {
            List<MovieInfo> list = new List<MovieInfo>();
            List<MovieInfo.NextCutscene> nextlist = new List<MovieInfo.NextCutscene>(9); // 9 is maximum;

            string[] strCutscene = new string[0];
            // Each record spans 18 fields, split on tab, newline or character code 23; the loop
            // runs while at least 18 more fields remain, so a trailing partial record is dropped.
            string[] fields = asset.text.Split(Convert.ToChar(23), '\t', '\n');
            // For example, 37 fields give records at index 0 and 18 only, since 36 <= 37 - 18
            // fails.
            for (int index = 0; index <= fields.Length - 18; index += 18)
            {
                MovieInfo info = new MovieInfo();
                info.SerialNumber = fields[index];
                info.PrizeNumber = fields[index + 1];
                // Field index + 3 is never read, and parsing resumes at index + 4.
                info.type = fields[index + 2];

                // A bet field such as "A-B" gives cutscene A and extra args B. Without a dash only
                // the cutscene is set, and parts after a second dash are ignored.
                strCutscene = fields[index + 4].Split('-');
                if (strCutscene.Length >= 2)
                {
                    info.BetCutscene = strCutscene[0];
                    info.BetExtraArgs = strCutscene[1];
                }
                else
                {
                    info.BetCutscene = strCutscene[0];
                }

                strCutscene = fields[index + 5].Split('-');
                if (strCutscene.Length >= 2)
                {
                    info.StartCutscene = strCutscene[0];
                    info.StartExtraArgs = strCutscene[1];
                }
                else
                {
                    info.StartCutscene = strCutscene[0];
                }

                info.Stop1Cutscene = fields[index + 6];
                info.Stop2Cutscene = fields[index + 7];
                info.Stop3Cutscene = fields[index + 8];

                // The one list is reused across records; ToArray below copies it, so each
                // MovieInfo keeps its own array.
                nextlist.Clear();
                // Fields index + 9 through index + 17 each hold one follow-up written as
                // serial-condition-probability, for example "12-3-0.5".
                for (int i = index + 9, imax = i + 9; i < imax; i++)
                {
                    strCutscene = fields[i].Split('-');
                    // Entries with fewer than three parts, or whose serial is "0", are skipped, so
                    // empty slots add nothing.
                    if (strCutscene.Length >= 3)
                    {
                        if (strCutscene[0].Equals("0"))
                        {
                            continue;
                        }
                        MovieInfo.NextCutscene next = new MovieInfo.NextCutscene();
                        next.SerialNumber = strCutscene[0];
                        next.Condition = strCutscene[1];
                        // float.Parse throws on a non-numeric third part, which stops the whole
                        // Load call.
                        next.Probability = float.Parse(strCutscene[2]);
                        nextlist.Add(next);
                    }
                }

                info.NextCutscenes = nextlist.ToArray();
                list.Add(info);
            }

            return list.ToArray();
        }
    }
}
