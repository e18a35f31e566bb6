/*
 * Renders an event leaderboard with three tabs (a current ranking, an award list and a second
 * ranking list) from data that the static rcvMsgFromServer parses out of server packets. Packet
 * type 1 fills the event dates, three game indices, the awards and the current ranking; type 2
 * fills the player's own score; type 3 fills the second ranking list. After parsing, an active
 * panel redraws only the part that packet changed, while OnEnable rebuilds everything. Each grid
 * is rebuilt by destroying and re-instantiating rows, and a grid that is inactive at rebuild time
 * has its sort deferred through a flag until onClickTab shows it.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Lobby
{
    /// <summary>
    /// Event leaderboard panel. Packet data lives in static fields so it survives the panel being
    /// destroyed and recreated; an open instance is refreshed from rcvMsgFromServer, a shown one
    /// fills itself in OnEnable (the launch bar shows the same panel again).
    /// </summary>
    public class PanelRank : MonoBehaviour
    {
        /// <summary>
        /// Every label in this array gets the same player-name-and-score text in updateSelfInfo.
        /// </summary>
        [SerializeField]
        UILabel[] lblSelfInfo;
        /// <summary>
        /// Receives a two-line text: the event date range, then the three game names with their
        /// days.
        /// </summary>
        [SerializeField]
        UILabel lblPanelInfo;
        /// <summary>
        /// All of these labels show the same strUpdateTime text.
        /// </summary>
        [SerializeField]
        UILabel[] lblUpdateTime;
        /// <summary>
        /// Each tab button is both the click target wired in OnEnable and the holder of the
        /// UISprite and child UILabel that onClickTab restyles.
        /// </summary>
        [SerializeField]
        GameObject btnRank;
        [SerializeField]
        GameObject btnAward;
        [SerializeField]
        GameObject btnOldRank;
        /// <summary>
        /// Row template shared by both ranking grids: it holds two entries as children named
        /// "Rank1" and "Rank2", each with a UISprite on itself and rank, name and score labels at
        /// child indices 0, 1 and 2.
        /// </summary>
        [SerializeField]
        GameObject prefabRank;
        /// <summary>
        /// Award row template with the same two-entry layout, but each entry has only a rank label
        /// (child 0) and a text label (child 1).
        /// </summary>
        [SerializeField]
        GameObject prefabAward;
        /// <summary>
        /// The third ancestor of each grid is the tab page that onClickTab shows or hides.
        /// </summary>
        [SerializeField]
        UIBetterGrid grid;
        [SerializeField]
        UIBetterGrid gridAwards;
        [SerializeField]
        UIBetterGrid gridOLD;
        /// <summary>
        /// Set when a grid is rebuilt while inactive so its SortAlphabetically is skipped;
        /// onClickTab runs the sort and clears the flag the next time that tab is selected.
        /// </summary>
        bool mShouldSortRank = false;
        bool mShouldSortAward = false;
        bool mShouldSortOldRank = false;
        /// <summary>
        /// unSelectColor tints the labels of the two unselected tabs and textColor the selected
        /// one.
        /// </summary>
        Color unSelectColor = new Color(0.494f, 0.318f, 0.008f);
        Color textColor = new Color(0.247f, 0.082f, 0.0f);
        /// <summary>
        /// Sprite names swapped onto the tab buttons for the selected and unselected states.
        /// </summary>
        string selectSpName = "tab_1";
        string unSelectSpName = "tab_2";
        /// <summary>
        /// Shown as received; strStartDay must be slash-separated year/month/day for updateUI to
        /// add days to the game names.
        /// </summary>
        static string strUpdateTime = string.Empty;
        static string strStartDay = string.Empty;
        static string strEndDay = string.Empty;
        /// <summary>
        /// Single bytes from a type-1 packet, turned into display names by GetGameName in updateUI.
        /// </summary>
        static int gameIndex0 = 0;
        static int gameIndex1 = 0;
        static int gameIndex2 = 0;
        /// <summary>
        /// Each award is a 3-byte value read by rcvMsgFromServer; updateUI treats it either as a
        /// card id or as an amount.
        /// </summary>
        static List<int> awards = new List<int>();
        /// <summary>
        /// names and scores are parallel lists: they are cleared and appended together, so index k
        /// in both is the same ranked entry.
        /// </summary>
        static List<string> names = new List<string>();
        static List<int> scores = new List<int>();
        /// <summary>
        /// Filled by type-3 packets, with the same parallel-list rule as names and scores.
        /// </summary>
        static List<string> namesOLD = new List<string>();
        static List<int> scoresOLD = new List<int>();
        /// <summary>
        /// Set by type-2 packets and shown by updateSelfInfo.
        /// </summary>
        static int curScore = 0;
        /// <summary>
        /// Selecting the rank tab before rebuilding means the rank grid is active and sorts at
        /// once, while the award and second-ranking grids are inactive and get deferred sorts that
        /// run when their tabs are clicked.
        /// </summary>
        void OnEnable()
        {
            UIEventListener.Get(btnRank).onClick = onClickTab;
            UIEventListener.Get(btnAward).onClick = onClickTab;
            UIEventListener.Get(btnOldRank).onClick = onClickTab;
            onClickTab(btnRank);
            updateUI();
            updateOldUI();
            updateSelfInfo();
        }

        /// <summary>
        /// Writes the static player name and curScore into every self-info label; a type-2 packet
        /// calls this on an open panel.
        /// </summary>
        public void updateSelfInfo()
        {
            for (int i = 0; i < lblSelfInfo.Length; i++)
            {
                lblSelfInfo[i].text = BasicInfo.playerName
                    + " 積分:" + curScore.ToString();
            }
        }
        /// <summary>
        /// Rebuilds the header text and both the ranking and award grids from the static type-1
        /// data; any exception inside ends in XMain.instance.onErrorPacket.
        /// </summary>
        public void updateUI()
        {
            try
            {
                string strGameName0 = Utility.RentetiaUtility.GetGameName(gameIndex0);
                string strGameName1 = Utility.RentetiaUtility.GetGameName(gameIndex1);
                string strGameName2 = Utility.RentetiaUtility.GetGameName(gameIndex2);
                // If the start day does not split into at least three numeric parts, the game
                // names are shown without days and without highlighting.
                string[] strDatesStart = strStartDay.Split('/');
                if (strDatesStart.Length >= 3)
                {
                    int year = 0;
                    if (int.TryParse(strDatesStart[0], out year))
                    {
                        int month = 0;
                        if (int.TryParse(strDatesStart[1], out month))
                        {
                            int day = 0;
                            if (int.TryParse(strDatesStart[2], out day))
                            {
                                // A year, month or day outside the valid range makes the DateTime
                                // constructor throw, which is caught below and reported through
                                // onErrorPacket.
                                System.DateTime tFirst = new System.DateTime(year, month, day);
                                // The three games are assigned to three consecutive days: the
                                // start day D, then D+1 and D+2, each as MM/dd.
                                string strFirstDay = tFirst.ToString("MM/dd");
                                string strSecondDay = tFirst.AddDays(1).ToString("MM/dd");
                                string strThirdDay = tFirst.AddDays(2).ToString("MM/dd");
                                strGameName0 = strFirstDay + " " + strGameName0;
                                strGameName1 = strSecondDay + " " + strGameName1 + "(積分↑)";
                                strGameName2 = strThirdDay + " " + strGameName2 + "(積分↑↑)";
                                // Highlighting needs a live lobby to supply ServerDateTime;
                                // without it the names are shown unhighlighted.
                                if (!XMain.isDestroy)
                                {
                                    if (XMain.instance.lobby != null)
                                    {
                                        string strServerDay = XMain.instance.lobby.ServerDateTime.ToString("MM/dd");
                                        // Only month and day are compared, so the year of the
                                        // server date plays no part; at most one game is wrapped
                                        // in the NGUI colour tag.
                                        if (strFirstDay.Equals(strServerDay))
                                        {
                                            strGameName0 = "[FAF100]" + strGameName0 + "[-]";
                                        }
                                        else if (strSecondDay.Equals(strServerDay))
                                        {
                                            strGameName1 = "[FAF100]" + strGameName1 + "[-]";
                                        }
                                        else if (strThirdDay.Equals(strServerDay))
                                        {
                                            strGameName2 = "[FAF100]" + strGameName2 + "[-]";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The raw start and end strings are used here even when the date parse above
                // failed.
                lblPanelInfo.text = "活動日期: " + strStartDay + " 00:00 ~ " + strEndDay + " 23:59 (活動時間截止後即時給獎)"+System.Environment.NewLine
                    +"活動館別: " + strGameName0 + "、" + strGameName1 + "、" + strGameName2;
                for (int i = 0; i < lblUpdateTime.Length; i++)
                {
                    lblUpdateTime[i].text = "更新時間:" + strUpdateTime;
                }
                // Old rows are destroyed first, so each call fully replaces the grid's content.
                NGUITools.DestroyChildren(grid.transform);
                for (int i = 0; i < names.Count; i++)
                {
                    // Each row shows two entries, so rows are created only for even indices: 5
                    // names give rows for i = 0, 2 and 4.
                    if (i % 2 != 0) continue;
                    GameObject go = Instantiate(prefabRank) as GameObject;
                    go.SetActive(true);
                    go.transform.parent = grid.transform;
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    go.transform.localScale = new Vector3(1, 1, 1);
                    // Zero-padded names such as "00", "02" and "10" keep SortAlphabetically in
                    // numeric order for two-digit indices.
                    go.name = i.ToString("D2");
                    UIDragScrollView drag_sv1 = go.AddComponent<UIDragScrollView>();
                    for (int j = 0; j < go.transform.childCount; j++)
                    {
                        Transform t = go.transform.GetChild(j);
                        if (t == null) continue;
                        UISprite bgSprite = t.GetComponent<UISprite>();
                        // Background alternates by row: i = 0 and 4 get no sprite, i = 2 and 6 get
                        // "ranking_bar".
                        bgSprite.spriteName = (i % 4 == 0) ? string.Empty : "ranking_bar";
                        UILabel lblRank = t.GetChild(0).GetComponent<UILabel>();
                        UILabel lblName = t.GetChild(1).GetComponent<UILabel>();
                        UILabel lblScore = t.GetChild(2).GetComponent<UILabel>();
                        // Children not named Rank1 or Rank2 keep -1 and fail the range check
                        // below, so they are left untouched.
                        int curIndex = -1;
                        if (t.name.Equals("Rank1"))
                        {
                            curIndex = i;
                        }
                        else if (t.name.Equals("Rank2"))
                        {
                            curIndex = i + 1;
                        }
                        if (lblRank != null && lblName != null)
                        {
                            // With an odd count the last row's Rank2 points past the list (index 5
                            // for 5 names) and keeps the prefab's default content.
                            if (lblScore != null && curIndex < names.Count && curIndex >= 0)
                            {
                                string strName = names[curIndex];
                                // An empty name is replaced by a fixed placeholder string rather
                                // than left blank.
                                if (string.IsNullOrEmpty(strName)) strName = "從缺";
                                lblRank.text = (curIndex + 1).ToString();
                                lblName.text = strName;
                                lblScore.text = "積分:" + scores[curIndex].ToString();
                                UISprite iconRank = lblRank.GetComponentInChildren<UISprite>();
                                if (iconRank != null)
                                {
                                    iconRank.gameObject.SetActive(false);
                                    // Indices 0 to 2 hide the rank number and show the sprites
                                    // "prize1" to "prize3"; every later rank keeps its icon hidden
                                    // and shows its number.
                                    if (curIndex <= 2)
                                    {
                                        lblRank.text = string.Empty;
                                        iconRank.gameObject.SetActive(true);
                                        iconRank.spriteName = "prize" + (curIndex + 1).ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                // Sorting is done now only if the grid is visible; otherwise the flag defers it to
                // onClickTab.
                if (grid.gameObject.activeInHierarchy)
                {
                    grid.SortAlphabetically();
                }
                else
                {
                    mShouldSortRank = true;
                }
                NGUITools.DestroyChildren(gridAwards.transform);
                // Same two-entries-per-row layout as the ranking grid, driven by the awards list.
                for (int i = 0; i < awards.Count; i++)
                {
                    if (i % 2 != 0) continue;
                    GameObject go = Instantiate(prefabAward) as GameObject;
                    go.SetActive(true);
                    go.transform.parent = gridAwards.transform;
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    go.transform.localScale = new Vector3(1, 1, 1);
                    go.name = i.ToString("D2");
                    UIDragScrollView drag_sv1 = go.AddComponent<UIDragScrollView>();
                    for (int j = 0; j < go.transform.childCount; j++)
                    {
                        Transform t = go.transform.GetChild(j);
                        UISprite bgSprite = t.GetComponent<UISprite>();
                        bgSprite.spriteName = (i % 4 == 0) ? string.Empty : "ranking_bar";
                        UILabel lblRank = t.GetChild(0).GetComponent<UILabel>();
                        UILabel lblText = t.GetChild(1).GetComponent<UILabel>();
                        int curIndex = -1;
                        if (t.name.Equals("Rank1"))
                        {
                            curIndex = i;
                        }
                        else if (t.name.Equals("Rank2"))
                        {
                            curIndex = i + 1;
                        }
                        if (lblRank != null)
                        {
                            if (lblText != null)
                            {
                                if (curIndex < awards.Count && curIndex >= 0)
                                {
                                    lblRank.text = (curIndex + 1).ToString();
                                    UISprite iconRank = lblRank.GetComponentInChildren<UISprite>();
                                    if (iconRank != null)
                                    {
                                        iconRank.gameObject.SetActive(false);
                                        if (curIndex <= 2)
                                        {
                                            lblRank.text = string.Empty;
                                            iconRank.gameObject.SetActive(true);
                                            iconRank.spriteName = "prize" + (curIndex + 1).ToString();
                                        }
                                    }
                                    string strIndex = awards[curIndex].ToString();
                                    // A 5-digit value starting with 6, for example 61234, is
                                    // looked up as a card name and falls back to the number plus "
                                    // 星幣" if no name is found; any other value, for example 500,
                                    // is shown as the number plus " 星幣".
                                    if (strIndex.Length == 5 && strIndex.StartsWith("6"))
                                    {
                                        strIndex = ItemInfo.GetCardName(awards[curIndex]);
                                        if (string.IsNullOrEmpty(strIndex))
                                            strIndex = awards[curIndex].ToString() + " 星幣";
                                    }
                                    else
                                    {
                                        strIndex += " 星幣";
                                    }
                                    lblText.text = "獎勵: " + strIndex;
                                }
                            }
                        }
                    }
                }
                if (gridAwards.gameObject.activeInHierarchy)
                {
                    gridAwards.SortAlphabetically();
                }
                else
                {
                    mShouldSortAward = true;
                }
            }
            catch (System.Exception ex)
            {
                // The exception itself is dropped; the only reaction is the error call on XMain.
                XMain.instance.onErrorPacket();
            }
        }

        /// <summary>
        /// Rebuilds the second ranking grid from namesOLD and scoresOLD with the same row pairing,
        /// naming, backgrounds and prize icons as updateUI, but outside any try/catch; a type-3
        /// packet calls this on an open panel.
        /// </summary>
        public void updateOldUI()
        {
            NGUITools.DestroyChildren(gridOLD.transform);
            for (int i = 0; i < namesOLD.Count; i++)
            {
                {
                    if (i % 2 != 0) continue;
                    GameObject go = Instantiate(prefabRank) as GameObject;
                    go.SetActive(true);
                    go.transform.parent = gridOLD.transform;
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    go.transform.localScale = new Vector3(1, 1, 1);
                    go.name = i.ToString("D2");
                    UIDragScrollView drag_sv1 = go.AddComponent<UIDragScrollView>();
                    for (int j = 0; j < go.transform.childCount; j++)
                    {
                        Transform t = go.transform.GetChild(j);
                        if (t == null) continue;
                        UISprite bgSprite = t.GetComponent<UISprite>();
                        bgSprite.spriteName = (i % 4 == 0) ? string.Empty : "ranking_bar";
                        UILabel lblRank = t.GetChild(0).GetComponent<UILabel>();
                        UILabel lblName = t.GetChild(1).GetComponent<UILabel>();
                        UILabel lblScore = t.GetChild(2).GetComponent<UILabel>();
                        int curIndex = -1;
                        if (t.name.Equals("Rank1"))
                        {
                            curIndex = i;
                        }
                        else if (t.name.Equals("Rank2"))
                        {
                            curIndex = i + 1;
                        }
                        if (lblRank != null)
                        {
                            if (lblName != null)
                            {
                                if (lblScore != null)
                                {
                                    if (curIndex < namesOLD.Count && curIndex >= 0)
                                    {
                                        string strName = namesOLD[curIndex];
                                        if (string.IsNullOrEmpty(strName)) strName = "從缺";
                                        lblRank.text = (curIndex + 1).ToString();
                                        lblName.text = strName;
                                        lblScore.text = "積分:" + scoresOLD[curIndex].ToString();
                                        UISprite iconRank = lblRank.GetComponentInChildren<UISprite>();
                                        if (iconRank != null)
                                        {
                                            iconRank.gameObject.SetActive(false);
                                            if (curIndex <= 2)
                                            {
                                                lblRank.text = string.Empty;
                                                iconRank.gameObject.SetActive(true);
                                                iconRank.spriteName = "prize" + (curIndex + 1).ToString();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Sorts now if the grid is visible, otherwise leaves the sort to onClickTab through
            // mShouldSortOldRank.
            if (gridOLD.gameObject.activeInHierarchy)
            {
                gridOLD.SortAlphabetically();
            }
            else
            {
                mShouldSortOldRank = true;
            }
        }

        /// <summary>
        /// Hands this panel's GameObject to the launch bar's switchPanelRank; does nothing if the
        /// lobby or its launch bar is missing.
        /// </summary>
        public void onClickBack()
        {
            if (XMain.instance.lobby == null) return;
            if (XMain.instance.lobby.launchBar == null) return;
            XMain.instance.lobby.launchBar.switchPanelRank(gameObject);
        }
        /// <summary>
        /// Shows the page for the clicked tab button, hides the other two, gives the selected tab
        /// textColor and selectSpName and the others the unselected style, and runs any sort that
        /// was deferred for the shown grid.
        /// </summary>
        public void onClickTab(GameObject go)
        {
            // Each page root is taken as the grid's third ancestor, so this depends on the prefab
            // hierarchy depth.
            GameObject rank = grid.transform.parent.parent.parent.gameObject;
            GameObject award = gridAwards.transform.parent.parent.parent.gameObject;
            GameObject oldRank = gridOLD.transform.parent.parent.parent.gameObject;
            UILabel rankLabel = btnRank.GetComponentInChildren<UILabel>();
            UILabel awardLabel = btnAward.GetComponentInChildren<UILabel>();
            UILabel oldRankLabel = btnOldRank.GetComponentInChildren<UILabel>();
            UISprite rankSprite = btnRank.GetComponent<UISprite>();
            UISprite awardSprite = btnAward.GetComponent<UISprite>();
            UISprite oldRankSprite = btnOldRank.GetComponent<UISprite>();
            // A GameObject that is none of the three buttons matches no branch and changes
            // nothing.
            if (go.Equals(btnRank))
            {
                rank.SetActive(true);
                award.SetActive(false);
                oldRank.SetActive(false);
                rankLabel.color = textColor;
                awardLabel.color = unSelectColor;
                oldRankLabel.color = unSelectColor;
                rankSprite.spriteName = selectSpName;
                awardSprite.spriteName = unSelectSpName;
                oldRankSprite.spriteName = unSelectSpName;
                // The grid's page was just activated, so the deferred sort can run now.
                if (mShouldSortRank)
                {
                    grid.SortAlphabetically();
                    mShouldSortRank = false;
                }
            }
            else if (go.Equals(btnAward))
            {
                rank.SetActive(false);
                award.SetActive(true);
                oldRank.SetActive(false);
                rankLabel.color = unSelectColor;
                awardLabel.color = textColor;
                oldRankLabel.color = unSelectColor;
                rankSprite.spriteName = unSelectSpName;
                awardSprite.spriteName = selectSpName;
                oldRankSprite.spriteName = unSelectSpName;
                if (mShouldSortAward)
                {
                    gridAwards.SortAlphabetically();
                    mShouldSortAward = false;
                }
            }
            else if (go.Equals(btnOldRank))
            {
                rank.SetActive(false);
                award.SetActive(false);
                oldRank.SetActive(true);
                rankLabel.color = unSelectColor;
                awardLabel.color = unSelectColor;
                oldRankLabel.color = textColor;
                rankSprite.spriteName = unSelectSpName;
                awardSprite.spriteName = unSelectSpName;
                oldRankSprite.spriteName = selectSpName;
                if (mShouldSortOldRank)
                {
                    gridOLD.SortAlphabetically();
                    mShouldSortOldRank = false;
                }
            }
        }

        /// <summary>
        /// Parses one leaderboard packet into the static fields by its type byte at index 2, fields
        /// starting at offset 3, then redraws an open panel; every path returns true, including
        /// truncated or unknown packets.
        /// </summary>
        public static bool rcvMsgFromServer(ref byte[] Data)
        {
            // Packets of three bytes or fewer have no field after the type byte, and nothing is
            // parsed once XMain is being destroyed.
            if (Data.Length <= 2) return true;
            if (XMain.isDestroy) return true;
            //[2]type
            //type = 1
            //[x]len_high [x+1]len_low [x+2]string[] ->update_time
            //[x]len_high [x+1]len_low [x+2]string[] ->start_day
            //[x]len_high [x+1]len_low [x+2]string[] ->end_day
            //[x]game_index0 [x+1]game_index1 [x+2]game_index2
            //[x]award_count (award_1 award_2 award_3)
            //[x]rank_count ([x]namelen_high [x+1]namelen_low [x+2]namestring[] score_1 score_2 score_3 score_4)
            //type = 2
            //score_1 score_2 score_3 score_4
            //type = 3
            //插入上期的榜單
            int sizeSeperator = 3;
            // Read cursor starts right after the type byte; each read below first checks that its
            // bytes lie inside Data.
            int size = 0;
            // Type 1: three length-prefixed UTF-16 strings, three game bytes, the award list, then
            // the ranking list.
            if (Data[2] == 1)//shown data
            {
                // A failed check returns at once, leaving earlier fields of this packet stored and
                // later ones as before; for example a packet cut off after end_day updates the
                // dates but keeps the previous game indices, awards and ranking, and the panel is
                // not redrawn.
                if (sizeSeperator + 2 > Data.Length) return true;
                // Each string is a 2-byte length from ReadLength followed by that many bytes
                // decoded as UTF-16.
                size = A.NetUtil.ReadLength(Data, sizeSeperator);
                sizeSeperator += 2;
                if (sizeSeperator + size > Data.Length) return true;
                strUpdateTime = Public.TextTool.safeGetUTF16String(Data, sizeSeperator, size);
                sizeSeperator += size;

                //start
                if (sizeSeperator + 2 > Data.Length) return true;
                size = A.NetUtil.ReadLength(Data, sizeSeperator);
                sizeSeperator += 2;
                if (sizeSeperator + size > Data.Length) return true;
                strStartDay = Public.TextTool.safeGetUTF16String(Data, sizeSeperator, size);
                sizeSeperator += size;

                //end
                if (sizeSeperator + 2 > Data.Length) return true;
                size = A.NetUtil.ReadLength(Data, sizeSeperator);
                sizeSeperator += 2;
                if (sizeSeperator + size > Data.Length) return true;
                strEndDay = Public.TextTool.safeGetUTF16String(Data, sizeSeperator, size);
                sizeSeperator += size;

                // The three game indices are one byte each, so they range from 0 to 255.
                if (sizeSeperator + 3 > Data.Length) return true;
                gameIndex0 = Data[sizeSeperator];
                gameIndex1 = Data[sizeSeperator + 1];
                gameIndex2 = Data[sizeSeperator + 2];
                sizeSeperator += 3;

                // Awards are cleared before the count is checked, so a packet that ends here
                // leaves the award list empty.
                awards.Clear();
                if (sizeSeperator + 1 > Data.Length) return true;
                size = (int)Data[sizeSeperator];
                sizeSeperator += 1;
                for (int i = 0; i < size; i++)
                {
                    if (sizeSeperator + 3 > Data.Length) return true;
                    // Each award is 3 bytes, prefixed with a zero byte to make the four bytes
                    // ReadInt reads.
                    byte[] galoot = new byte[4] { 0, Data[sizeSeperator], Data[sizeSeperator + 1], Data[sizeSeperator + 2] };
                    int galoot2 = A.NetUtil.ReadInt(galoot, 0);
                    sizeSeperator += 3;
                    awards.Add(galoot2);
                }

                names.Clear();
                scores.Clear();
                if (sizeSeperator + 1 > Data.Length) return true;
                // Counts are single bytes, so a packet carries at most 255 awards and 255 ranked
                // entries.
                int nameCount = (int)Data[sizeSeperator];
                sizeSeperator += 1;
                for (int i = 0; i < nameCount; i++)
                {
                    if (sizeSeperator + 2 > Data.Length) return true;
                    size = A.NetUtil.ReadLength(Data, sizeSeperator);
                    sizeSeperator += 2;
                    if (sizeSeperator + size > Data.Length) return true;
                    names.Add(Public.TextTool.safeGetUTF16String(Data, sizeSeperator, size));
                    sizeSeperator += size;

                    if (sizeSeperator + 4 > Data.Length) return true;
                    // Each rank entry is a length-prefixed UTF-16 name followed by a 4-byte score
                    // read with ReadInt.
                    byte[] baba3 = new byte[4] { Data[sizeSeperator], Data[sizeSeperator + 1], Data[sizeSeperator + 2], Data[sizeSeperator + 3] };
                    scores.Add(A.NetUtil.ReadInt(baba3, 0));
                    sizeSeperator += 4;
                }
            }
            else if (Data[2] == 2)
            {
                // Type 2 carries only the player's 4-byte score.
                if (sizeSeperator + 4 > Data.Length) return true;
                byte[] baba3 = new byte[4] { Data[sizeSeperator], Data[sizeSeperator + 1], Data[sizeSeperator + 2], Data[sizeSeperator + 3] };
                curScore = A.NetUtil.ReadInt(baba3, 0);
                sizeSeperator += 4;
            }
            else if (Data[2] == 3)
            {
                // Type 3 replaces namesOLD and scoresOLD using the same name-and-score record
                // layout as the type-1 ranking list.
                namesOLD.Clear();
                scoresOLD.Clear();
                if (sizeSeperator + 1 > Data.Length) return true;
                int oldCount = (int)Data[sizeSeperator];
                sizeSeperator += 1;
                for (int i = 0; i < oldCount; i++)
                {
                    if (sizeSeperator + 2 > Data.Length) return true;
                    size = A.NetUtil.ReadLength(Data, sizeSeperator);
                    sizeSeperator += 2;
                    if (sizeSeperator + size > Data.Length) return true;
                    namesOLD.Add(Public.TextTool.safeGetUTF16String(Data, sizeSeperator, size));
                    sizeSeperator += size;

                    if (sizeSeperator + 4 > Data.Length) return true;
                    byte[] baba3 = new byte[4] { Data[sizeSeperator], Data[sizeSeperator + 1], Data[sizeSeperator + 2], Data[sizeSeperator + 3] };
                    scoresOLD.Add(A.NetUtil.ReadInt(baba3, 0));
                    sizeSeperator += 4;
                }
            }
            // The open panel is redrawn only for the part the packet changed; a closed panel picks
            // the data up in OnEnable.
            if (XMain.instance.lobby != null && XMain.instance.lobby.panelRank != null)
            {
                // Only an active panel is redrawn, and only for the type just parsed; other type
                // values redraw nothing.
                if (XMain.instance.lobby.panelRank.activeSelf)
                {
                    var panel = XMain.instance.lobby.panelRank.GetComponent<PanelRank>();
                    // The lobby's panel object has no PanelRank component, so there is nothing to
                    // redraw.
                    if (panel == null) return true;
                    if (Data[2] == 1)
                    {
                        panel.updateUI();
                    }
                    if (Data[2] == 2)
                    {
                        panel.updateSelfInfo();
                    }
                    if (Data[2] == 3)
                    {
                        panel.updateOldUI();
                    }
                }
            }
            // Reached after any type byte, including values other than 1, 2 and 3, which leave
            // every field unchanged.
            return true;
        }

        /// <summary>
        /// Resets every static field to its initial value; widgets of an open panel keep showing
        /// the old content until they are next rebuilt.
        /// </summary>
        public static void Clear()
        {
            strUpdateTime = string.Empty;
            strStartDay = string.Empty;
            strEndDay = string.Empty;
            gameIndex0 = 0;
            gameIndex1 = 0;
            gameIndex2 = 0;
            awards.Clear();
            names.Clear();
            scores.Clear();
            namesOLD.Clear();
            scoresOLD.Clear();
            curScore = 0;

        }
    }
}
