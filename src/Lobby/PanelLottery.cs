/*
 * Keeps lottery tickets, pending log lines and the draw date in static fields, so server messages
 * parsed by rcvMsgFromServer can change them while no panel exists. State changes end in
 * refreshUI. It first splits every ticket into the current or next draw by the day and hour
 * encoded in its number, compared with the draw date. It then sends the total ticket count to the
 * launch bar and redraws the panel if lobby.panelLottery carries this component. Log lines go
 * straight to the panel's list, or wait in LogList, which the panel drains one line per 0.1 s
 * tick.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Lobby
{
	public class PanelLottery : MonoBehaviour
    {
        public UILabel lblAward;
        public UILabel lblDate;
        public UITextList listLog;
        public UITextList listLottery;
        public UISprite[] speLotteryLine;
        public UILabel lblTicketNumber;
        /// <summary>
        /// Holds log lines received while no panel exists. addLog caps it at 71 lines and
        /// GraphicUpdate empties it.
        /// </summary>
        static List<string> LogList = new List<string>();
        static List<int> LotteryList = new List<int>();
        public static int award = 0;
        static DateTime date = new DateTime();
        static List<int> currentNumbers = new List<int>();
        static List<int> nextNumbers = new List<int>();
        static long m_date = 0;
        /// <summary>
        /// Day of the month of the draw date and of the four days after it, set by setDate. All of
        /// them are 0 until the first date arrives.
        /// </summary>
        static int dayOpen = 0;
        static int dayNext1 = 0;
        static int dayNext2 = 0;
        static int dayNext3 = 0;
        static int dayNext4 = 0;

        // Use this for initialization
        void Start()
        {
            CancelInvoke("GraphicUpdate");
            InvokeRepeating("GraphicUpdate", 0.2f, 0.1f);
            // 0.1 s after Start, adds system message 21173 only when the lobby exists and its
            // isUnderLottery flag is off.
            Invoke("addDefaultLog", 0.1f);
        }
        
        void OnDestroy()
        {
            CancelInvoke("GraphicUpdate");
            listLog.Clear();
            listLottery.Clear();
        }
        
        void GraphicUpdate()
        {
            // Moves one buffered line per tick, oldest first, so a backlog appears gradually. The
            // first tick comes 0.2 s after Start.
            if (LogList.Count > 0)
            {
                listLog.Add(LogList[0]);
                LogList.RemoveAt(0);
            }
        }
        
        void addDefaultLog()
        {
            if (XMain.isDestroy) return;
            if (XMain.instance.lobby != null)
            {
                if (!XMain.instance.lobby.isUnderLottery)
                {
                    addLog(Utility.RentetiaUtility.GetSystemMsg(21173));
                }
            }
        }

        /// <summary>
        /// The lottery service's answers, [0,173] kind then its data: 0 ticket numbers count(2)
        /// number(4)..., 1 draw date (8, file time) and award(4), 2 a log line (the rest is text),
        /// 3 the draw is over; for the star lottery (PanelLotteryDorleNex) 4 a ticket issue(4)
        /// count(1) number(1)..., 5 title and content (two strings), 6 a number drawn in issue(4)
        /// number(1), 0 clearing the drawn numbers.
        /// </summary>
        public static bool rcvMsgFromServer(ref byte[] data)
        {
            // A message with no kind byte at index 2 is accepted and ignored.
            if (data.Length <= 2)
                return true;
            int offset = 3;
            switch (data[2])
            {
                case 0:
                    // Ticket i is read at byte 5 + 4i; with a count of 2, at bytes 5 and 9. add
                    // skips duplicates and leaves the redraw to the single refreshUI after the
                    // loop.
                    int count = A.NetUtil.ReadLength(data, offset);
                    for (int i = 0; i < count; i++)
                        add(A.NetUtil.ReadInt(data, offset + 2 + i * 4), false);
                    refreshUI();
                    break;
                case 1:
                    // The award follows the 8-byte date, at byte 11. It is stored before setDate
                    // so the refreshUI inside setDate shows it.
                    award = A.NetUtil.ReadInt(data, offset + 8);
                    setDate(A.NetUtil.ReadLong(data, offset));
                    break;
                case 2:
                    addLog(Public.TextTool.safeGetUTF16String(data, offset, data.Length - offset));
                    break;
                case 3:
                    luckyFinish();
                    break;
                case 4:
                    PanelLotteryDorleNex.LotteryData ticket = new PanelLotteryDorleNex.LotteryData();
                    ticket.issue = A.NetUtil.ReadInt(data, offset);
                    // The count byte is at 7 and each number is one byte from byte 8 on; a count
                    // of 3 reads bytes 8, 9 and 10.
                    ticket.numbers = new int[data[offset + 4]];
                    for (int i = 0; i < ticket.numbers.Length; i++)
                        ticket.numbers[i] = data[offset + 5 + i];
                    PanelLotteryDorleNex.add(ticket);
                    break;
                case 5:
                    // The two strings are read in turn from byte 3 with
                    // readStringIncludeLength(2), and the first becomes the title.
                    ByteArray text = new ByteArray(data);
                    text.position = offset;
                    PanelLotteryDorleNex.setTitleAndContent(text.readStringIncludeLength(2), text.readStringIncludeLength(2));
                    break;
                case 6:
                    // The issue is read from bytes 3 to 6 and the number from byte 7. Only the red
                    // markers are redrawn, not the ticket rows.
                    PanelLotteryDorleNex.currentIssue = A.NetUtil.ReadInt(data, offset);
                    PanelLotteryDorleNex.addOpenNumber(data[offset + 4]);
                    PanelLotteryDorleNex.refreshOpenNumbers();
                    break;
            }
            return true;
        }

        public static void luckyFinish()
        {
            // This needs the panel: with no panel object or component, nothing is cleared and the
            // tickets stay as they are.
            GameObject go = XMain.instance.lobby.panelLottery;
            if (go == null)
                return;
            PanelLottery script = go.GetComponent<PanelLottery>();
            if (script == null)
                return;
            script.setLuckyFinish();
        }

        public void setLuckyFinish()
        {
            // Tickets of the finished draw are dropped and the next draw's tickets become the
            // whole list. refreshUI then sorts them again against the stored draw date.
            LotteryList.Clear();
            currentNumbers.Clear();
            for (int i = 0; i < nextNumbers.Count; i++)
            {
                LotteryList.Add(nextNumbers[i]);
            }
            nextNumbers.Clear();
            UpdateNumbers();
            refreshUI();
        }

        public static void add(int number, bool updateUI = true)
        {
            // Duplicates are ignored. When adding many tickets, pass updateUI false and call
            // refreshUI once afterwards.
            if (LotteryList.Contains(number)) return;
            LotteryList.Add(number);
            if (updateUI) refreshUI();
        }

        public static void del(int number)
        {
            if (!LotteryList.Contains(number)) return;
            LotteryList.Remove(number);
            currentNumbers.Remove(number);
            nextNumbers.Remove(number);
            updateTicketNumbers();
            refreshUI();
        }

        public static void clear()
        {
            LogList.Clear();
            LotteryList.Clear();
            currentNumbers.Clear();
            nextNumbers.Clear();
            refreshUI();
        }

        public static void refreshUI()
        {
            if (XMain.isDestroy) return;
            if (XMain.instance.lobby == null)
                return;

            // Runs before the panel checks, so the split lists and the launch-bar count stay
            // current even with no panel open.
            UpdateToBag();
            GameObject go = XMain.instance.lobby.panelLottery;
            if (go == null)
                return;
            PanelLottery script = go.GetComponent<PanelLottery>();
            if (script == null)
                return;
            script.UpdateToUI();
        }

        public static void addLog(string log)
        {
            PanelLottery script = null;
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.panelLottery != null)
                    {
                        script = XMain.instance.lobby.panelLottery.GetComponent<PanelLottery>();
                    }
                }
            }
            if (script == null)
            {
                // With over 70 lines waiting, the oldest is dropped before adding, so at most 71
                // lines wait.
                if (LogList.Count > 70)
                {
                    LogList.RemoveAt(0);
                }
                LogList.Add(log);
            }
            else
            {
                script.listLog.Add(log);
            }
        }

        public static void setDate(long a_date)
        {
            m_date = a_date;
            // FromFileTime reads a Windows file time and returns local time, so the day numbers
            // below follow the local calendar.
            date = DateTime.FromFileTime(m_date);
            dayOpen = int.Parse(date.ToString("dd"));
            // AddDays crosses month ends: a draw on the 30th of a 30-day month gives 1, 2, 3 and
            // 4.
            dayNext1 = int.Parse(date.AddDays(1).ToString("dd"));
            dayNext2 = int.Parse(date.AddDays(2).ToString("dd"));
            dayNext3 = int.Parse(date.AddDays(3).ToString("dd"));
            dayNext4 = int.Parse(date.AddDays(4).ToString("dd"));
            refreshUI();
        }
        
        public void UpdateToUI()
        {
            if (lblAward != null) lblAward.text = award.ToString();
            lblDate.text = (m_date == 0) ? string.Empty : Utility.RentetiaUtility.GetSystemMsg(12193) + ":" + string.Format("{0:MM/dd HH:mm}", date);

            int listCount = currentNumbers.Count;
            // Shows currentNumbers.Count + 1 lines, every line when that exceeds the array, and
            // none for no tickets. With 5 lines and 2 tickets, indices 0 to 2 show and 3 and 4
            // hide.
            if (listCount + 1 > speLotteryLine.Length)
            {
                for (int i = 0; i < speLotteryLine.Length; i++)
                {
                    speLotteryLine[i].alpha = 1;
                }
            }
            else if (listCount == 0)
            {
                for (int i = 0; i < speLotteryLine.Length; i++)
                {
                    speLotteryLine[i].alpha = 0;
                }
            }
            else
            {
                for (int i = 0; i < speLotteryLine.Length; i++)
                {
                    if (i > listCount)
                    {
                        speLotteryLine[i].alpha = 0;
                    }
                    else
                    {
                        speLotteryLine[i].alpha = 1;
                    }
                }
            }

            UpdateNumbers();
            if (lblTicketNumber != null)
                lblTicketNumber.text = "[fff33f]本期:" + currentNumbers.Count.ToString("D4") + "張" + System.Environment.NewLine + "下期:" + nextNumbers.Count.ToString("D4") + "張[-]";
        }

        void UpdateNumbers()
        {
            listLottery.Clear();
            for (int i = 0; i < currentNumbers.Count; i++)
                listLottery.Add(currentNumbers[i].ToString("D10"));
            listLottery.scrollValue = 0;
        }

        public static string GetAwardName(int money)
        {
            // This is checked first, so if award equals 1, the special-award name wins over the 1
            // case.
            if (money == award)
                return Utility.RentetiaUtility.GetSystemMsg("星城特別彩金獎");

            if (money == 1)
                return Utility.RentetiaUtility.GetSystemMsg("solroTix Sport 互動式娛樂健身車");

            return money.ToString() + " " + Utility.RentetiaUtility.GetSystemMsg("星幣獎");
        }

        public void onClickBack()
        {
            XMain.instance.lobby.launchBar.switchLottery(null);
        }

        /// <summary>
        /// Sorts every ticket again, so a ticket a new draw date moves is in one list only.
        /// </summary>
        public static void UpdateToBag()
        {
            currentNumbers.Clear();
            nextNumbers.Clear();
            for (int i = 0; i < LotteryList.Count; i++)
            {
                UpdateToBag(LotteryList[i]);
            }
        }

        static bool isCurrentNumber(int number)
        {
            // The day is the digits above 10^7 and the hour the two digits below them: 151912345
            // gives day 15, hour 19.
            int day = number / 10000000;
            int hour = number / 100000 % 100;
            // On the draw day, hours 0 to 19 go to this draw and hour 20 onward to the next. The
            // four following days also go to the next draw, and any other day, earlier ones
            // included, is current. With a draw on the 15th, day 15 hour 21 and day 17 are next,
            // and day 10 is current.
            if (day == dayOpen)
            {
                if (hour < 20)
                    return true;
                return false;
            }
            if (day == dayNext1 ||
                day == dayNext2 ||
                day == dayNext3 ||
                day == dayNext4)
                return false;
            // Before any setDate call, every day field is 0, so only tickets with day 0 can land
            // in nextNumbers.
            return true;
        }

        static void UpdateToBag(int number)
        {
            if (isCurrentNumber(number))
            {
                // Sorting after each insert keeps both lists ascending, which is the order
                // UpdateNumbers shows.
                if (!currentNumbers.Contains(number))
                {
                    currentNumbers.Add(number);
                    currentNumbers.Sort();
                }
            }
            else
            {
                if (!nextNumbers.Contains(number))
                {
                    nextNumbers.Add(number);
                    nextNumbers.Sort();
                }
            }
            // Called once per ticket, so during a rebuild the launch bar sees the count grow and
            // ends on the full total.
            updateTicketNumbers();
        }
        
        public static void updateTicketNumbers()
        {
            if (XMain.isDestroy)
                return;
            if (XMain.instance.lobby == null)
                return;
            if (XMain.instance.lobby.launchBar == null)
                return;

            int count = currentNumbers.Count + nextNumbers.Count;
            XMain.instance.lobby.launchBar.setLotteryTickets(count);
        }
    }
}
