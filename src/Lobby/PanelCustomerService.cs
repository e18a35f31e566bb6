/*
 * Keeps a customer-service chat log as one label row per message under a table, and survives the
 * panel being hidden or destroyed by keeping pending text in static queues. Server messages enter
 * through rcvMsgFromServer: if the panel is active they become rows at once, otherwise they are
 * queued and the launch bar count goes up. OnEnable drains the queues into rows and zeroes that
 * count. OnDestroy turns every row back into queued text, so a new instance rebuilds the same log.
 * Clear empties the queues and seeds them with two system messages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lobby
{
    public class PanelCustomerService : MonoBehaviour
    {
        [SerializeField]
        UITable table;
        [SerializeField]
        GameObject prefabTextTime;		//时间
        [SerializeField]
        GameObject prefabTextPlayer;	//用户发送的内容
        [SerializeField]
        GameObject prefabTextService;	//客服发送的内容
        [SerializeField]
        UIInput input;
        [SerializeField]
        UIScrollBar scrollBar;
        [SerializeField]
        GameObject btnBilkReport;		//敏捷举报

        //存储客服消息
        private static Queue<string> msgsFromServer = new Queue<string>();
        /// <summary>
        /// Parallel to msgsFromServer: every enqueue on one is matched on the other, and readers
        /// dequeue both per message, so the counts must stay equal.
        /// </summary>
        private static Queue<Color> colorsFromServer = new Queue<Color>();	//客服消息背景颜色
        /// <summary>
        /// Counts messages queued while the panel was hidden; only OnEnable and Clear reset it.
        /// </summary>
        private static int launchBarNum = 0;	//主界面客服提示数字
        /// <summary>
        /// Static, so row names keep increasing across panel instances until Clear resets it.
        /// </summary>
        private static int displayCount = 0;	//要在屏幕上显示的数目
        // Each showing takes the messages kept while the panel was hidden (the launch bar shows the
        // same panel again).
        void OnEnable()
        {
            while(msgsFromServer.Count > 0)
            {
                var msg = msgsFromServer.Dequeue();
                var color = colorsFromServer.Dequeue();
                addServerMsg2UI(msg, color);
            }

            launchBarNum = 0;
            updateNumbers();
        }

        void Start()
        {
            table.onReposition += OnRespoition;

            if (btnBilkReport)
            {
                btnBilkReport.SetActive(false);
            }
        }

        private void OnRespoition()
        {
            if (table.transform.childCount > 0)
            {
                Transform lastTableObj = table.transform.GetChild(table.transform.childCount - 1);
                if (lastTableObj == null)
                {
                    return;
                }

                UIWidget lastTableObjWidget = lastTableObj.GetComponent<UIWidget>();
                if (lastTableObjWidget == null)
                {
                    return;
                }

                // The table grows downward, so content height is the last row's depth plus its
                // height: a last row at y = -300 with height 60 gives 360, which is over 340, so
                // the bar is moved to the end.
                float constrollTableHight = Mathf.Abs(lastTableObj.localPosition.y) + lastTableObjWidget.localSize.y;

                if (constrollTableHight > 340)//高度超过滚动条范围才设置滚动条为最终状态
                {
                    scrollBar.value = 1;
                }
            }
        }

        void OnDestroy()
        {
            table.onReposition -= OnRespoition;

            // Queued messages are turned into rows first so the loop below saves them together
            // with the rows already shown, in one order.
            while (msgsFromServer.Count > 0)
            {
                var msg = msgsFromServer.Dequeue();
                var color = colorsFromServer.Dequeue();
                addServerMsg2UI(msg, color);
            }

            while (table.transform.childCount > 0)
            {
                // Takes the oldest row each time, so the queues come out in display order.
                Transform obj = table.transform.GetChild(0);
                UILabel label = obj.GetComponent<UILabel>();
                string text = label.text;
                Color color = label.color;

                msgsFromServer.Enqueue(text);
                colorsFromServer.Enqueue(color);

                // DestroyImmediate is needed here: a deferred Destroy would leave childCount
                // unchanged and the loop would never end.
                DestroyImmediate(obj.gameObject);
            }
        }

        /// <summary>
        /// 收到客服消息后添加到UI的处理
        /// </summary>
        public void addServerMsg2UI(string msg, Color a_color)
        {
            // Skips the message silently while XMain is being destroyed or when there is no lobby.
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby == null)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            if (prefabTextService == null)
            {
                return;
            }

            GameObject obj = Instantiate(prefabTextService);
            // Zero-padded to eight digits, so 7 becomes "00000007" and names compare in the same
            // order as arrival.
            obj.name = displayCount.ToString("D8");
            displayCount++;
            obj.transform.parent = table.transform;

            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<UILabel>().text = msg;
            obj.GetComponent<UILabel>().color = a_color;
            updateTable();
        }

        /// <summary>
        /// 向客服发送消息的回调
        /// </summary>
        public void SendQuestion()
        {
            if (string.IsNullOrEmpty(input.value))
            {
                return;
            }

            if (XMain.isDestroy)
            {
                return;
            }

            //////////////////////////////////////////// 发送请求聊天消息 连接客服后才这样发
            if (XMain.instance.send(A.NetUtil.Concat(new byte[][] { new byte[] { 0x00, 0x1D },
                    System.Text.Encoding.Unicode.GetBytes(input.value) })))
            {
                // The input is cleared only when send reports success, so text that failed to go
                // out stays editable.
                input.value = string.Empty;
                updateTable();
            }
        }

        /// <summary>
        /// 点击敏捷举报
        /// </summary>
        public void onClickBilkReport()
        {
            PanelBilkReport.Open(string.Empty);
        }

        void updateTable()
        {
            // Removes at most one oldest row per call; since each added message calls this once,
            // the table stays near 50 rows.
            if (table.transform.childCount > 50)
            {
                DestroyImmediate(table.transform.GetChild(0).gameObject);
            }

            table.repositionNow = true;
        }

        //回到Lobby
        public void onClickBack()
        {
            if (XMain.instance.lobby != null)
            {
                if (XMain.instance.lobby.launchBar != null)
                {
                    //显示在线客服粉红色的数字
                    XMain.instance.lobby.launchBar.switchCustomerService(null);
                }
            }
        }

        /// <summary>
        /// 更新LaunchBar上的客服数量
        /// </summary>
        public static void updateNumbers()
        {
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.launchBar != null)
                    {
                        // Only queued customer-service messages make up the number shown on the
                        // launch bar.
                        int customerServiceMsgNUmber = launchBarNum;
                        int totalNumber = customerServiceMsgNUmber;
                        XMain.instance.lobby.launchBar.setCustomerServiceNumber(totalNumber);
                    }
                }
            }
        }

        //添加launchBarNumber
        public static void addLaunchBarNumber()
        {
            launchBarNum++;
            updateNumbers();
        }

        /// <summary>
        /// 接收服务器返回的客服聊天信息
        /// </summary>
        public static bool rcvMsgFromServer(ref byte[] Data)
        {
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby == null)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            // Bytes 2 to 4 are red, green and blue on a 0 to 255 scale, mapped to 0 to 1, so 255,
            // 215, 0 gives (1, 0.843, 0); the text is UTF-16 from byte 5 to the end.
            Color color = new Color(Data[2] / 255f, Data[3] / 255f, Data[4] / 255f);
            string msg = Public.TextTool.safeGetUTF16String(Data, 5, Data.Length - 5);
            //如果客服界面显示
            if (XMain.instance.lobby.panelCustomerService != null
                && XMain.instance.lobby.panelCustomerService.activeSelf == true)
            {
                PanelCustomerService customerService = XMain.instance.lobby.panelCustomerService.GetComponent<PanelCustomerService>();
                if (customerService == null)
                {
                    // Returns true even though the message is neither shown nor queued.
                    return true;
                }
                customerService.addServerMsg2UI(msg, color);
            }
            else//如果客服界面不显示,就把数据就在这里，等打开界面后显示
            {
                // The launch bar count rises only on this path, not when the message is shown
                // straight away.
                msgsFromServer.Enqueue(msg);
                colorsFromServer.Enqueue(color);
                addLaunchBarNumber();
            }
            return true;
        }

        public static void Clear()
        {
            msgsFromServer.Clear();
            colorsFromServer.Clear();

            // These two messages appear the next time the panel is enabled; the count is zeroed
            // below, so they raise no launch bar number.
            msgsFromServer.Enqueue(Utility.RentetiaUtility.GetSystemMsg(21171));
            colorsFromServer.Enqueue(new Color(255 / 255f, 215 / 255f, 0 / 255f));

            msgsFromServer.Enqueue(Utility.RentetiaUtility.GetSystemMsg(21172));
            colorsFromServer.Enqueue(new Color(255 / 255f, 215 / 255f, 0 / 255f));

            launchBarNum = 0;
            displayCount = 0;
        }
    }
}
