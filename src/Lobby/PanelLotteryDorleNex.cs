/*
 * Shows star-lottery tickets as a grid of prefab rows and marks the numbers drawn for the current
 * issue, using static state that PanelLottery.rcvMsgFromServer fills. Static setters store data
 * and then call a refresh method. That method looks for this component among the children of
 * lobby.panelLottery, inactive ones included, and redraws only the part that changed. OnEnable
 * redraws text and tickets, so changes made while hidden appear when the panel is shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Lobby
{
    public class PanelLotteryDorleNex : MonoBehaviour
    {
        public UILabel lblAward;
        public UILabel lblDate;
        public UITextList listLog;
        public GameObject LotteryDataPrefab;
        public UIGrid grid;

        public struct LotteryData
        {
            public int issue;
            public int[] numbers;
        }

        /// <summary>
        /// Tickets in arrival order. add does not check the issue, so one issue may appear more
        /// than once.
        /// </summary>
        static List<LotteryData> LotteryList = new List<LotteryData>();
        /// <summary>
        /// Drawn numbers, without duplicates. Only rows whose issue equals currentIssue are
        /// compared against them.
        /// </summary>
        static List<int> openNumbers = new List<int>();

        // raw data
        public static string title = string.Empty;
        public static string content = string.Empty;
        public static int award = 0;
        public static int currentIssue = 0;

        void OnEnable()
        {
            UpdateContent();
            UpdateNumbers();
        }

        public static void clearLotteryList()
        {
            LotteryList.Clear();
        }

        public static void add(LotteryData data, bool updateUI = true)
        {
            LotteryList.Add(data);
            if (updateUI) refreshNumbers();
        }

        public static void del(int issue)
        {
            // Walking backwards lets RemoveAt drop every ticket of that issue without skipping the
            // entry after a removed one.
            for( int i = LotteryList.Count - 1; i >= 0; i-- )
            {
                if (LotteryList[i].issue == issue)
                {
                    LotteryList.RemoveAt(i);
                }               
            }
            refreshNumbers();
        }

        public static void clear()
        {
            // Resets all static data but redraws nothing; the panel shows the reset at its next
            // refresh or OnEnable.
            LotteryList.Clear();
            openNumbers.Clear();
            title = string.Empty;
            content = string.Empty;
            award = 0;
            currentIssue = 0;
        }

        public static void refreshNumbers()
        {
            if (XMain.isDestroy) return;
            if (XMain.instance.lobby == null)
                return;

            GameObject go = XMain.instance.lobby.panelLottery;
            if (go == null)
                return;
            // The true argument finds the component even while its object is inactive, so a hidden
            // panel is updated too.
            PanelLotteryDorleNex script = go.GetComponentInChildren<PanelLotteryDorleNex>(true);
            if (script == null)
                return;
            script.UpdateNumbers();
        }

        public static void refreshOpenNumbers()
        {
            if (XMain.isDestroy) return;
            if (XMain.instance.lobby == null)
                return;

            GameObject go = XMain.instance.lobby.panelLottery;
            if (go == null)
                return;
            PanelLotteryDorleNex script = go.GetComponentInChildren<PanelLotteryDorleNex>(true);
            if (script == null)
                return;
            script.UpdateOpenNumbers();
        }

        public static void refreshContent()
        {
            if (XMain.isDestroy) return;
            if (XMain.instance.lobby == null)
                return;

            GameObject go = XMain.instance.lobby.panelLottery;
            if (go == null)
                return;
            PanelLotteryDorleNex script = go.GetComponentInChildren<PanelLotteryDorleNex>(true);
            if (script == null)
                return;
            script.UpdateContent();
        }

        public static void addLog(string log)
        {
            PanelLotteryDorleNex script = null;
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.panelLottery != null)
                    {
                        script = XMain.instance.lobby.panelLottery.GetComponentInChildren<PanelLotteryDorleNex>(true);
                    }
                }
            }
            // With no panel the line is dropped. UpdateContent clears listLog, so a line added
            // here lasts only until the next content redraw.
            if (script == null) return;
            script.listLog.Add(log);
        }

        public static void setTitleAndContent(string a_title, string a_content)
        {
            title = a_title;
            content = a_content;
            refreshContent();
        }

        public static void addOpenNumber(int a_number)
        {
            // Because 0 empties the list, 0 itself is never kept as a drawn number.
            if (a_number == 0)
                openNumbers.Clear();
            else
            {
                if (!openNumbers.Contains(a_number))
                    openNumbers.Add(a_number);
            }
        }

        public void UpdateContent()
        {
            // title
            listLog.Clear();
            lblDate.text = title;
            // static
            listLog.Add(Utility.RentetiaUtility.GetSystemMsg(21263));
            // content
            if (string.IsNullOrEmpty(content)) return;
            // Both separators give the same lines for CRLF and LF text, and
            // StringSplitOptions.None keeps blank lines.
            string[] val = content.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            foreach (string s in val)
                listLog.Add(s);
            listLog.scrollValue = 1f;
        }

        public void UpdateNumbers()
        {
            // Every row is rebuilt from LotteryList on each call.
            NGUITools.DestroyChildren(grid.transform);

            // Row colliders, where the prefab has one, are on only with more than 9 tickets: on at
            // 10, off at 9.
            bool useCollider = LotteryList.Count > 9;

            for (int i = 0; i < LotteryList.Count; i++)
            {
                LotteryData data = LotteryList[i];
                GameObject go = GameObject.Instantiate(LotteryDataPrefab) as GameObject;
                if (go == null) continue;
                DorleNexLotteryUnit script = go.GetComponent<DorleNexLotteryUnit>();
                if (script == null) continue;

                go.gameObject.SetActive(true);
                go.transform.parent = grid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(0f, 0f, 0f);

                script.issue.text = data.issue.ToString();
                BoxCollider collider = go.GetComponent<BoxCollider>();
                if (collider != null)
                    collider.enabled = useCollider;

                // Expects the prefab to hold at least as many number labels and red points as the
                // ticket has numbers.
                for( int j = 0; j < data.numbers.Length; j++ )
                {
                    script.numbers[j].text = data.numbers[j].ToString();
                    script.redPoints[j].enabled = false;
                    // Red points show only on rows of currentIssue whose number has been drawn;
                    // every other row has them off.
                    if( data.issue == currentIssue )
                    {
                        script.redPoints[j].enabled = openNumbers.Contains(data.numbers[j]);
                    }
                }
            }

            grid.repositionNow = true;
        }

        public void UpdateOpenNumbers()
        {
            // Grid child i is paired with LotteryList[i], matching the order in which
            // UpdateNumbers adds rows. The grid must not hold more rows than the list holds
            // tickets.
            for( int i = 0; i < grid.transform.childCount; i++ )
            {
                LotteryData data = LotteryList[i];
                DorleNexLotteryUnit script = grid.transform.GetChild(i).GetComponent<DorleNexLotteryUnit>();
                if (script == null) continue;

                for (int j = 0; j < data.numbers.Length; j++)
                {
                    script.redPoints[j].enabled = false;
                    if (data.issue == currentIssue)
                    {
                        script.redPoints[j].enabled = openNumbers.Contains(data.numbers[j]);
                    }
                }
            }
        }
    }
}
