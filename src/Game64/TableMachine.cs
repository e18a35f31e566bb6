/*
 * Runs the table-selection screen for one game. Init stores the game id and shows its name, and
 * setupCommunication routes incoming packets to NetworkHandle. A full table-list packet and a
 * single-table update both end in addTable. addTable reuses the grid child named after the table
 * number, or creates one from tablePrefab, then sets its number and player count and repositions
 * the grid. The enter and exit responses close the loading screen, and exit removes the game's
 * service and loads the Lobby scene.
 */
using UnityEngine;

namespace Game64
{
    public class TableMachine : MonoBehaviour
    {
        public UIGrid grid;
        public GameObject tablePrefab;

        public UILabel m_txtTitleName;      // 遊戲標題名稱

        /// <summary>
        /// Game id from Init; exit adds it to the main service code to name the service it removes.
        /// </summary>
        private int m_mGameID = 0;

        private int m_nMaxShowNum = 2;      // 最大顯示角色數量

        // =================
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(byte gameID)
        {
            m_mGameID = gameID;
            setTitle(gameID);
        }

        public void setupCommunication()
        {
            // Adds the handler, which OnDestroy removes; calling this twice handles each packet
            // twice.
            GameNetworkMgr.OnRcvNetworkData.Add(NetworkHandle);
        }

        void OnDestroy()
        {
            GameNetworkMgr.OnRcvNetworkData.Remove(NetworkHandle);
        }

        /// <summary>
        /// 離開遊戲機台
        /// </summary>
        public void exit()
        {
            // 把該遊戲服務關掉
            XMain.instance.removeService(A.Link.MainServiceCode + m_mGameID);

            // 回到主畫面
            XMain.instance.LoadSceneWithLoading("Lobby");
        }

        // ================= 通訊 =================
        /// <summary>
        /// 收到封包解析
        /// </summary>
        private void NetworkHandle(ref byte[] Data)
        {
            // The first byte selects the message type; any other value is ignored.
            switch (Data[0])
            {
                case 0x01:
                    recvTableData(ref Data);
                    break;

                case 0x0D:
                    recvTablePeopleUpdate(ref Data);
                    break;
            }
        }

        public void recvTableData(ref byte[] Data)
        {
            // Layout after the command byte: one unsigned byte with the table count, then a
            // two-byte player count for each table, read by readInt(2). Tables are numbered from 1
            // in that order.
            ByteArray Reader = new ByteArray(Data);
            Reader.position = 1;

            int number = Reader.readUnsignedByte();
            int people = 0;

            for (int i = 0; i < number; i++)
            {
                people = Reader.readInt(2);
                addTable(i + 1, people);
            }
        }

        public void recvTablePeopleUpdate(ref byte[] Data)
        {
            // Layout after the command byte: the table number, then its two-byte player count.
            ByteArray Reader = new ByteArray(Data);
            Reader.position = 1;

            int number = Reader.readUnsignedByte();
            int people = Reader.readInt(2);

            addTable(number, people);
        }

        /// <summary>
        /// 回應給我前往台號
        /// </summary>
        public void OnRecvEnterMachineResponse(bool sucess)
        {
            // Closes the loading screen that Table.onSelectTable opened.
            XMain.instance.DestroyLoading();
        }

        /// <summary>
        /// 回應給我離開的模式
        /// </summary>
        public void OnRecvExitMachineResponse(bool sucess)
        {
            XMain.instance.DestroyLoading();
        }

        // ================= Logic =================
        private void addTable(int index, int number)
        {
            GameObject target = null;

            // Tables are found by GameObject name, which is set to the table number on creation,
            // so names must stay unique under the grid.
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                Transform t = grid.transform.GetChild(i);
                if (t.name.Equals(index.ToString()))
                {
                    target = t.gameObject;
                    break;
                }
            }

            if (target == null)
            {
                target = Instantiate(tablePrefab) as GameObject;
                target.transform.parent = grid.transform;
                target.transform.localScale = new Vector3(1, 1, 1);
                target.transform.localPosition = new Vector3(0, 0, 0);
                target.name = index.ToString();
                // A new table starts with all icons hidden, so the count set below draws each of
                // them.
                target.GetComponent<Table>().hidePlayerIcon();
            }

            // Sets the table label and then the count, which refreshes the icons; Table ignores
            // counts above 100.
            target.GetComponent<Table>().index = index;
            target.GetComponent<Table>().number = number;

            // Lays out the grid again so a newly added table takes its place.
            grid.Reposition();
        }

        /// <summary>
        /// 設定標題名稱
        /// </summary>
        private void setTitle(int gameID)
        {
            m_txtTitleName.text = Utility.RentetiaUtility.GetGameName(gameID);
        }
    }
}
