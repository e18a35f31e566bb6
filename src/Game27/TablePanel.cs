/*
 * Builds the table grid and relays table traffic. init clones m_nMaxTable tables under the grid
 * and numbers them by position. Incoming messages carry a table index in byte 1, or sixteen
 * per-table counts from byte 1 on, which are routed to the matching Table. enterOneTable, reached
 * from a table's click, sends a two-byte request and records the chosen table on the main object.
 */
using UnityEngine;

namespace Game27
{
    public class TablePanel : MonoBehaviour
    {
        public Game27 m_root;
        public UILabel m_txtTitleName;
        public GameObject m_prefabTable;
        public UIGrid m_Grid;
        public int m_nMaxTable = 16;
        /// <summary>
        /// Fixed at 16 slots; m_nMaxTable must not exceed this. recvTablePlayerNumber also needs
        /// all 16 filled.
        /// </summary>
        public Table[] m_Tables = new Table[16];

        public void init()
        {
            for (int index = 0; index < this.m_nMaxTable; ++index)
            {
                GameObject gameObject = Object.Instantiate<GameObject>(this.m_prefabTable);
                gameObject.name = "table" + index.ToString();
                gameObject.transform.parent = this.m_Grid.transform;
                gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                this.m_Tables[index] = gameObject.GetComponent<Table>();
                this.m_Tables[index].init(this, index);
            }
        }

        public void setTitle(string igameName, int color) => this.m_txtTitleName.text = igameName;

        /// <summary>
        /// Byte 1 indexes the table; the method always returns true.
        /// </summary>
        public bool recvPlayerOutTable(ref byte[] data)
        {
            this.m_Tables[data[1]].playerExit();
            return true;
        }

        public bool recvPlayerInTable(ref byte[] data)
        {
            this.m_Tables[data[1]].playerEnter();
            return true;
        }

        /// <summary>
        /// Skips byte 0 and reads one unsigned byte per table, so data needs at least 17 bytes.
        /// </summary>
        public void recvTablePlayerNumber(byte[] data)
        {
            ByteArray byteArray = new ByteArray(data);
            byteArray.position = 1;
            int number = 0;
            for (int index = 0; index < 16; ++index)
            {
                number = byteArray.readUnsignedByte();
                this.m_Tables[index].setNumber(number);
            }
        }

        /// <summary>
        /// With no service nothing happens, including the local setTableNo. The byte cast keeps
        /// only the low 8 bits of tableNo.
        /// </summary>
        public void enterOneTable(int tableNo)
        {
            if (this.m_root.m_Service == null)
                return;
            this.m_root.m_Service.Transmit(new byte[2]
            {
                11,
                (byte) tableNo
            });
            this.m_root.m_Main.setTableNo(tableNo);
        }
    }
}
