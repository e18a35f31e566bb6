/*
 * Builds a 25-piece triangular board of Triangle objects and animates it through a state machine
 * that counts frames. CreateTriangles lays out five rows once. SwitchStatus then sets up each
 * phase, and Update runs the matching per-frame method. That method sends commands to the pieces
 * one column at a time and moves on once counters reach a target; those counters are fed by each
 * piece's start, stop and color-check events. Internal transitions run START to DOWN to CHECKDARK
 * to CHECKLINE, GROUPSTART to GROUPDOWN to CHECKDARK, CHECKBONUS to BONUS, and INIT or CHECKLIGHT
 * to IDLE. Public setters enter the other phases, and three events report back to outside code.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game41
{
    /// <summary>
    /// Expects its prefab to carry a Triangle component with triangle, down, wild-effect and
    /// bonus-effect child objects, and expects each per-piece material array to hold one entry per
    /// piece.
    /// </summary>
    public class TriangleMgr : MonoBehaviour
    {
        /// <summary>
        /// Read for the opening colors in INIT (m_IniTriangleData, one byte per piece) and for the
        /// m_bIsRecvBetReturn flag that holds START until it is true.
        /// </summary>
        public            GameCenter      m_GameCenter;
        // 翻转方块
        public            GameObject      m_TrianglePreFab;
        // 方块颜色材质
        public            Material[]      m_TriangleMaterials;
        /// <summary>
        /// Indexed by piece index like m_TriangleMaterials, so both need at least 25 entries;
        /// assigned to each piece's down object.
        /// </summary>
        public            Material[]      m_DownTriangleMaterials;
        /// <summary>
        /// Only the color tint is read, indexed by the color byte itself, including the wild and
        /// bonus values, so it must reach the largest color value used.
        /// </summary>
        public            Material[]      m_InitColorMaterials;
        /// <summary>
        /// Face texture for ordinary colors, indexed by the color byte; also stored on the piece as
        /// its down texture.
        /// </summary>
        public            Texture[]       m_TriangleColor;
        /// <summary>
        /// Indexed by the piece's rev value, 0 for upright and 1 for flipped pieces, so two entries
        /// are needed; the wild textures below are indexed the same way.
        /// </summary>
        public            Texture[]       m_TriangleBonusColor;
        public            Texture[]       m_TriangleWildColor;
        // 方块
        private           Triangle[]      m_Triangles = new Triangle[25];
        /// <summary>
        /// Maps an animation position to a piece index; it is the columns of LayerData laid end to
        /// end, so position 0 is the first piece to move and 24 the last. CovertOrderIndex reads it
        /// in reverse to sort winning pieces into that sequence.
        /// </summary>
        private           int[]           m_TrianglesOrder = new int[] { 24, 22, 20, 18, 16, 23, 21, 19, 17, 15, 13, 11, 9, 14, 12, 10, 8, 6, 4, 7, 5, 3, 1, 2, 0 };
        /// <summary>
        /// Filled in CreateTriangles: the start point sits 10 units above the rest point and the
        /// end point 10 units below, and only their Y values are handed to each Triangle.
        /// </summary>
        private           Vector3[]       m_StartPos = new Vector3[25];                                                                 // 開始的位置
        private           Vector3[]       m_StopPos = new Vector3[25];                                                                  // 中間的位置
        private           Vector3[]       m_EndPos = new Vector3[25];                                                                   // 結束的位置
        private           Vector3[]       m_TriangleScale = new Vector3[25];                                                            // 縮放
        private           Vector3[]       m_TriangleEulerAngles = new Vector3[25];                                                      // 角度
        // 方块動畫(總延迟数)
        private static    int             TrianglesBonusDelaytime;

        /// <summary>
        /// Set through SwitchStatus, which also resets the frame timer and group cursor and runs
        /// the phase setup; writing the field directly skips all of that.
        /// </summary>
        public            enuStatus       m_enuStatus;                                                                                  // 主狀態

        /// <summary>
        /// Frame counter for the current phase; the update methods act when it hits fixed values
        /// such as 1, 4 and 8, so timing follows the frame rate.
        /// </summary>
        private           int             m_TrianglesTimer    = 0;                                                                      // 等待時間
        /// <summary>
        /// Cursor into m_GroupDataOrderList in GROUPSTART and into m_LayerList in GROUPDOWN; -1
        /// means nothing has been handed out yet, and it advances by one per frame.
        /// </summary>
        private           int             m_TriangleIndex     = -1;                                                                     // 命令(哪個三角開始)
        /// <summary>
        /// Counts stop events from the pieces; INIT, DOWN and GROUPDOWN reset it and wait for it to
        /// reach their target.
        /// </summary>
        private           int             TriangleStopCount   = 0;                                                                      // 停止數
        /// <summary>
        /// Counts start events from the pieces; START waits for 25 and GROUPSTART for the number of
        /// winning pieces.
        /// </summary>
        private           int             TriangleStartCount  = 0;                                                                      // 開始數
        // 中奖方块
        private           byte[]          m_TrianglesData = new byte[25];
        /// <summary>
        /// All cell values of the winning groups, flattened in group order; duplicates are kept
        /// here and removed in CovertOrderIndex.
        /// </summary>
        private           List<int>       m_GroupDataList         = new List<int>();                                                    // 連線列表
        /// <summary>
        /// Sorted animation positions (indexes into m_TrianglesOrder) of the winning pieces, each
        /// listed once.
        /// </summary>
        private           List<int>       m_GroupDataOrderList    = new List<int>();                                                    // 連線清單
        /// <summary>
        /// Piece indexes already sent GROUPMOVE; this decides which pieces of a column drop in
        /// GROUPDOWN.
        /// </summary>
        private           List<int>       m_GroupDownList         = new List<int>();                                                    // 掉落列表
        /// <summary>
        /// Column indexes into LayerData, one entry per winning piece in that column, built when
        /// GROUPDOWN starts and walked one entry per frame.
        /// </summary>
        private           List<int>       m_LayerList             = new List<int>();                                                    // 高度列表
        // 依層數驅動三角形（左列低->右列高）
        private int[][] LayerData = new int[][]
        {
            new int[]{ 24, 22, 20, 18, 16 },                                                                // 第1列（0層～4層方塊）
            new int[]{ 23, 21, 19, 17 },                                                                    // 第2列（1層～3層方塊）
            new int[]{ 15, 13, 11, 9 },                                                                     // 第3列（0層～3層方塊）
            new int[]{ 14, 12, 10 },                                                                        // 第4列（1層～3層方塊）
            new int[]{ 8, 6, 4 },                                                                           // 第5列（0層～2層方塊）
            new int[]{ 7, 5 },                                                                              // 第6列（1層～2層方塊）
            new int[]{ 3, 1 },                                                                              // 第7列（0層～1層方塊）
            new int[]{ 2 },                                                                                 // 第8列（1層方塊）
            new int[]{ 0 }                                                                                  // 第9列（0層方塊）
        };                                                                                                  // 依layer製作的TranglesData索引
        // 其它參數
        public            int             TriangleColorCount  = 0;                                                                      // 方塊顯色顏色數量計數
        /// <summary>
        /// Number of pieces whose color is the bonus value, counted on entering CHECKBONUS;
        /// TrianglesCheckBonusUpdate waits for that many color-check events.
        /// </summary>
        private           int             m_iBonusTrianglesCount = 0;                                                                   // 中奬方塊數量
        /// <summary>
        /// True from the moment CHECKBONUS is entered until its 30-frame wait ends.
        /// </summary>
        private           bool            m_bIsStartBonus = false;
        /// <summary>
        /// Loop counters kept as fields and reused by most methods, so a loop must not call another
        /// method of this class that loops on the same field before it finishes.
        /// </summary>
        int i;
        int j;
        // 三角開始事件
        public event StartLine m_StartLine;
	    /// <summary>
	    /// Signature of m_StartLine, raised once on entering CHECKLINE after the dark phase's wait.
	    /// </summary>
	    public delegate void StartLine();
        // 三角數據設置
        public event StartSetTrianglesData m_StartSetTrianglesData;
        /// <summary>
        /// Signature of m_StartSetTrianglesData, raised when START ends after the bet reply flag,
        /// and again when GROUPSTART has moved all winning pieces.
        /// </summary>
        public delegate void StartSetTrianglesData();
        // 檢查中奬事件
        public event CheckBonusIcons m_CheckBonusIcons;
        /// <summary>
        /// Signature of m_CheckBonusIcons, raised on entering BONUS.
        /// </summary>
        public delegate void CheckBonusIcons();


        //===============================遊 戲 設 置===============================//

        /// <summary>
        /// 開始
        /// </summary>
        private void Start()
        {
            // Start runs before the first Update, so the pieces exist when Update first drives
            // them; m_enuStatus defaults to INIT, the enum's first member.
            CreateTriangles();
        }

        /// <summary>
        /// 初始化三角形
        /// </summary>
        public void CreateTriangles()
        {
            // Row i (0 to 4) holds 2i+1 pieces and starts at index i*i, so the rows cover 0, 1-3,
            // 4-8, 9-15 and 16-24.
            for (i = 0; i < 5; i++)
            {
                // The rest position is x = 1.3(i-j), y = 1.3 - 0.6i plus 0.3 for odd j, and z =
                // -4.17 + 2.25i; for i=2, j=1 (index 5) that gives (1.3, 0.4, 0.33).
                for (j = 0; j < i * 2 + 1; j++)
                {
                    // 初始化
                    m_StopPos[i * i + j] = new Vector3(i * 1.3f - j * 1.3f, 1.3f - i * 0.6f + j % 2 * 0.3f, -4.17f + i * 2.25f);
                    m_TriangleScale[i * i + j] = new Vector3(1f, 1f, 1f);
                    // Pieces with odd j are turned 180 degrees about Y, giving the flipped
                    // triangles between upright ones; rev below records the same parity for
                    // texture choice.
                    m_TriangleEulerAngles[i * i + j] = new Vector3(0f, -180 * (j % 2), 0f);
                    // 上下设置
                    m_StartPos[i * i + j] = new Vector3(m_StopPos[i * i + j].x, m_StopPos[i * i + j].y + 10f, m_StopPos[i * i + j].z);
                    m_EndPos[i * i + j] = new Vector3(m_StopPos[i * i + j].x, m_StopPos[i * i + j].y - 10f, m_StopPos[i * i + j].z);
                    // 实例化方塊
                    GameObject triangle = Instantiate(m_TrianglePreFab);
                    triangle.transform.parent = this.transform;
                    triangle.transform.localScale = m_TriangleScale[i * i + j];
                    triangle.transform.localPosition = m_StopPos[i * i + j];
                    triangle.transform.localEulerAngles = m_TriangleEulerAngles[i * i + j];
                    // 初始化設置
                    m_Triangles[i * i + j] = triangle.GetComponent<Triangle>();
                    m_Triangles[i * i + j].StartPosY = m_StartPos[i * i + j].y;
                    m_Triangles[i * i + j].StopPosY = m_StopPos[i * i + j].y;
                    m_Triangles[i * i + j].EndPosY = m_EndPos[i * i + j].y;
                    // Each piece gets its own entry of the material arrays, which SetTriangleColor
                    // later edits through sharedMaterial.
                    m_Triangles[i * i + j].m_gTriangle.GetComponent<Renderer>().material = m_TriangleMaterials[i * i + j];
                    m_Triangles[i * i + j].m_gTriangleDown.GetComponent<Renderer>().material = m_DownTriangleMaterials[i * i + j];
                    // These subscriptions feed the three counters that end each phase; all 25
                    // pieces report to the same counters.
                    m_Triangles[i * i + j].m_TriangleStop += new Triangle.TriangleStop(AddTriangleStopCount);
                    m_Triangles[i * i + j].m_TriangleStart += new Triangle.TriangleStart(AddTriangleStartCount);
                    m_Triangles[i * i + j].m_TriangleColorCheck += new Triangle.TriangleColorCheck(AddTriangleColorCount);
                    m_Triangles[i * i + j].m_enuStatus = Triangle.enuStatus.CREATE;
                    m_Triangles[i * i + j].rev = j % 2;
                }
            }
        }
        /// <summary>
        /// 重置動畫
        /// </summary>
        public void Reset()
        {
            for (i = 0; i < 5; i++)
            {
                for (j = 0; j < i * 2 + 1; j++)
                {
                    // Puts each piece at its start position, 10 units above rest, and back to
                    // CREATE; counters, timer and m_enuStatus are left unchanged.
                    m_Triangles[i * i + j].transform.localPosition = m_StartPos[i * i + j];
                    m_Triangles[i * i + j].m_enuStatus = Triangle.enuStatus.CREATE;
                }
            }
        }


        //===============================更 新 狀 態===============================//

        private void Update()
        {
            // States without a case here (CHECKLINE, BONUS, IDLE) do no per-frame work and stay
            // until a public method switches state.
            switch (m_enuStatus)
            {
                case enuStatus.INIT: TrianglesInitUpdate(); break;                      // 初始化三角
                case enuStatus.START: TrianglesStartUpdate(); break;                    // 全部三角消失
                case enuStatus.DOWN: TrianglesDownUpdate(); break;                      // 所有三角掉落
                case enuStatus.CHECKDARK: TrianglesCheckDarkUpdate(); break;            // 檢查方塊是否已全部變暗
                case enuStatus.GROUPSTART: TrianglesGroupStartUpdate(); break;          // 顯示中奬三角
                case enuStatus.GROUPDOWN: TrianglesGroupDownUpdate(); break;            // 中奬方塊掉落
                case enuStatus.CHECKBONUS: TrianglesCheckBonusUpdate(); break;          // 檢查Bouns奬勵動畫是否已播放完成
                case enuStatus.CHECKLIGHT: TrianglesCheckLightUpdate(); break;          // 檢查三角顯示是否完成
            }
        }

        /// <summary>
        /// 初始化三角方块动画
        /// </summary>
        private void TrianglesInitUpdate()
        {
            // The phase finishes only when all 25 pieces have reported a stop, not when the last
            // column is commanded at frame 32.
            if (TriangleStopCount >= 25)
            {
                SwitchStatus(enuStatus.IDLE);
                return;
            }

            m_TrianglesTimer++;

            // Columns follow LayerData order: frame 1 sends column 0, then frames 4, 8 and so on
            // up to 32 send one column each, ending with piece 0; the frames in between do
            // nothing.
            switch (m_TrianglesTimer)
            {
                case 1:
                    m_Triangles[24].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[22].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[20].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[18].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[16].SwitchStatus(Triangle.enuStatus.INIT);
                    break;
                case 4:
                    m_Triangles[23].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[21].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[19].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[17].SwitchStatus(Triangle.enuStatus.INIT);
                    break;
                case 8:
                    m_Triangles[15].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[13].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[11].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[9].SwitchStatus(Triangle.enuStatus.INIT);
                    break;
                case 12:
                    m_Triangles[14].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[12].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[10].SwitchStatus(Triangle.enuStatus.INIT);
                    break;
                case 16:
                    m_Triangles[8].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[6].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[4].SwitchStatus(Triangle.enuStatus.INIT);
                    break;
                case 20:
                    m_Triangles[7].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[5].SwitchStatus(Triangle.enuStatus.INIT);
                    break;
                case 24:
                    m_Triangles[3].SwitchStatus(Triangle.enuStatus.INIT);
                    m_Triangles[1].SwitchStatus(Triangle.enuStatus.INIT);
                    break;
                case 28:
                    m_Triangles[2].SwitchStatus(Triangle.enuStatus.INIT);
                    break;
                case 32:
                    m_Triangles[0].SwitchStatus(Triangle.enuStatus.INIT);
                    break;
            }
        }

        /// <summary>
        /// 全部三角形消失
        /// </summary>
        private void TrianglesStartUpdate()
        {
            // Waits for all 25 start events and then for the bet reply flag; while the flag is
            // false the method returns before the timer, so no frames are counted.
            if (TriangleStartCount >= 25)
            {
                if (!m_GameCenter.m_bIsRecvBetReturn)
                {
                    return;
                }

                if (m_StartSetTrianglesData != null)
                {
                    // Raised before switching to DOWN, so anything a listener sets here is in
                    // place before the first piece drops.
                    m_StartSetTrianglesData();
                }

                SoundMgr.m_Instance.StopLoopSound();
                SwitchStatus(enuStatus.DOWN);
                return;
            }

            m_TrianglesTimer++;

            // Same column order as INIT but faster: frames 1 and 3, then every 3 frames up to 24;
            // looping sound 2 starts with the first column and stops when DOWN begins.
            switch (m_TrianglesTimer)
            {
                // 第1列（1行）
                case 1:
                    SoundMgr.m_Instance.PlayLoopSound(2);
                    m_Triangles[24].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[22].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[20].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[18].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[16].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    break;
                // 第2列（1行）
                case 3:
                    m_Triangles[23].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[21].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[19].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[17].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    break;
                // 第3列（1行）
                case 6:
                    m_Triangles[15].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[13].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[11].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[9].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    break;
                // 第4列（1行）
                case 9:
                    m_Triangles[14].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[12].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[10].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    break;
                // 第5列（1行）
                case 12:
                    m_Triangles[8].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[6].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[4].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    break;
                // 第6列（1行）
                case 15:
                    m_Triangles[7].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[5].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    break;
                // 第7列（1行）
                case 18:
                    m_Triangles[3].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    m_Triangles[1].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    break;
                // 第8列（1行）
                case 21:
                    m_Triangles[2].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    break;
                // 第9列（1行）
                case 24:
                    m_Triangles[0].SwitchStatus(Triangle.enuStatus.DISPEAR);
                    break;
            }
        }

        /// <summary>
        /// 掉落动画
        /// </summary>
        private void TrianglesDownUpdate()
        {
            // The drop uses the INIT frame schedule; once all 25 pieces have stopped, CHECKDARK
            // darkens them all.
            if (TriangleStopCount >= 25)
            {
                SwitchStatus(enuStatus.CHECKDARK);
                return;
            }

            m_TrianglesTimer++;

            switch (m_TrianglesTimer)
            {
                // 第1列（1行）
                case 1:
                    m_Triangles[24].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[22].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[20].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[18].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[16].SwitchStatus(Triangle.enuStatus.DOWN);
                    break;
                // 第2列（1行）
                case 4:
                    m_Triangles[23].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[21].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[19].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[17].SwitchStatus(Triangle.enuStatus.DOWN);
                    break;
                // 第3列（1行）
                case 8:
                    m_Triangles[15].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[13].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[11].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[9].SwitchStatus(Triangle.enuStatus.DOWN);
                    break;
                // 第4列（1行）
                case 12:
                    m_Triangles[14].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[12].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[10].SwitchStatus(Triangle.enuStatus.DOWN);
                    break;
                // 第5列（1行）
                case 16:
                    m_Triangles[8].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[6].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[4].SwitchStatus(Triangle.enuStatus.DOWN);
                    break;
                // 第6列（1行）
                case 20:
                    m_Triangles[7].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[5].SwitchStatus(Triangle.enuStatus.DOWN);
                    break;
                // 第7列（1行）
                case 24:
                    m_Triangles[3].SwitchStatus(Triangle.enuStatus.DOWN);
                    m_Triangles[1].SwitchStatus(Triangle.enuStatus.DOWN);
                    break;
                // 第8列（1行）
                case 28:
                    m_Triangles[2].SwitchStatus(Triangle.enuStatus.DOWN);
                    break;
                // 第9列（1行）
                case 32:
                    m_Triangles[0].SwitchStatus(Triangle.enuStatus.DOWN);
                    break;
            }
        }

        /// <summary>
        /// 檢查方塊是否已經全部變成暗色了
        /// </summary>
        private void TrianglesCheckDarkUpdate()
        {
            // Nothing counts until all 25 pieces have reported a color check; 15 frames later
            // CHECKLINE is entered and m_StartLine fires.
            if (TriangleColorCount >= 25)
            {
                // 等待時間
                m_TrianglesTimer++;

                switch (m_TrianglesTimer)
                {
                    // 更新奬金
                    case 15:
                        SwitchStatus(enuStatus.CHECKLINE);
                        break;
                }
            }
        }

        /// <summary>
        /// 顯示中奬三角
        /// </summary>
        private void TrianglesGroupStartUpdate()
        {
            // Ends once as many start events have arrived as there are winning pieces; with an
            // empty list this holds on the first frame, and the group phase goes straight on.
            if (TriangleStartCount >= m_GroupDataOrderList.Count)
            {
                if (m_StartSetTrianglesData != null)
                {
                    m_StartSetTrianglesData();
                }

                SwitchStatus(enuStatus.GROUPDOWN);
                return;
            }

            // Hands out one winning piece per frame in sorted animation order, turning each
            // position back into a piece index through m_TrianglesOrder.
            if (m_TriangleIndex < m_GroupDataOrderList.Count - 1)
            {
                m_TriangleIndex++;
                m_Triangles[m_TrianglesOrder[m_GroupDataOrderList[m_TriangleIndex]]].SwitchStatus(Triangle.enuStatus.GROUPMOVE);
                m_GroupDownList.Add(m_TrianglesOrder[m_GroupDataOrderList[m_TriangleIndex]]);
            }
        }

        /// <summary>
        /// 中奬方塊掉落
        /// </summary>
        private void TrianglesGroupDownUpdate()
        {
            // Ends when as many stop events as winning pieces have arrived, then darkens the board
            // again through CHECKDARK.
            if (TriangleStopCount >= m_GroupDataOrderList.Count)
            {
                SwitchStatus(enuStatus.CHECKDARK);
                return;
            }

            // Takes one m_LayerList entry per frame and drops every winning piece in that column
            // together, with sound 23 per piece. Example: winning pieces 24 and 20 both sit in
            // column 0, so m_LayerList is [0, 0] and column 0 is handled on two frames in a row.
            if (m_TriangleIndex < m_LayerList.Count - 1)
            {
                m_TriangleIndex++;
                for (i = 0; i < LayerData[m_LayerList[m_TriangleIndex]].Length; i++)
                {
                    if (m_GroupDownList.Contains(LayerData[m_LayerList[m_TriangleIndex]][i]))
                    {
                        SoundMgr.m_Instance.PlaySound(23);
                        m_Triangles[LayerData[m_LayerList[m_TriangleIndex]][i]].SwitchStatus(Triangle.enuStatus.DOWN);
                    }
                }
            }
        }

        /// <summary>
        /// 檢查Bouns奬勵動畫是否已播放完成
        /// </summary>
        private void TrianglesCheckBonusUpdate()
        {
            // 動畫播放完成後
            if (m_bIsStartBonus)
            {
                // Holds the bonus highlight for 30 frames, then darkens only the bonus pieces and
                // starts counting their color checks.
                m_TrianglesTimer++;
                if (m_TrianglesTimer == 30)
                {
                    // 播放來源中獎背景
                    for (i = 0; i < m_TrianglesData.Length; i++)
                    {
                        if (m_TrianglesData[i] == MainGameData.BonusIndex)
                        {
                            m_Triangles[i].SwitchStatus(Triangle.enuStatus.DARK);
                        }
                    }

                    TriangleColorCount = 0;
                    m_TrianglesTimer = 0;
                    m_bIsStartBonus = false;
                }
            }
            // 判斷是否以方塊放入奬勵
            else
            {
                // Once each darkened bonus piece has reported, BONUS raises m_CheckBonusIcons;
                // with no bonus pieces this happens on the frame after the wait.
                if (TriangleColorCount >= m_iBonusTrianglesCount)
                {
                    SwitchStatus(enuStatus.BONUS);
                }
            }
        }

        /// <summary>
        /// 檢查三角顯示是否完成
        /// </summary>
        private void TrianglesCheckLightUpdate()
        {
            // Waits for all 25 pieces to report after CHECKLIGHT switched them to LIGHT.
            if (TriangleColorCount >= 25)
            {
                SwitchStatus(enuStatus.IDLE);
            }
        }


        //===============================更 改 開 關===============================//

        /// <summary>
        /// 更改現在狀態開關
        /// </summary>
        public void SwitchStatus(enuStatus e_enuStatus)
        {
            m_enuStatus = e_enuStatus;

            // Every switch resets the group cursor and frame timer, so each phase's schedule
            // counts from frame 1 again.
            m_TriangleIndex = -1;
            m_TrianglesTimer = 0;

            switch (e_enuStatus)
            {
                case enuStatus.INIT:                // 每個方塊上升
                    {
                        SoundMgr.m_Instance.PlaySound(3);
                        TriangleStopCount = 0;

                        // Colors come from the game center's opening data, one byte per piece
                        // index, before the pieces rise; the array must not hold more than 25
                        // entries.
                        for (i = 0; i < m_GameCenter.m_IniTriangleData.Length; i++)
                        {
                            SetTriangleColor(i, m_GameCenter.m_IniTriangleData[i]);
                        }
                    }
                    break;

                case enuStatus.START:               // 全部三角消失
                    TriangleStartCount = 0;
                    SoundMgr.m_Instance.PlaySound(1);
                    break;

                case enuStatus.DOWN:                // 顯示玩家押注三角掉落
                    SoundMgr.m_Instance.PlaySound(3);
                    TriangleStopCount = 0;
                    break;

                case enuStatus.CHECKDARK:           // 檢查方塊是否已經全部變成暗色了
                    // Uses m_TrianglesData.Length as the piece count, which is 25 when the data
                    // holds exactly one byte per piece.
                    for (i = 0; i < m_TrianglesData.Length; i++)
                    {
                        m_Triangles[i].SwitchStatus(Triangle.enuStatus.DARK);
                    }

                    m_TrianglesTimer = 0;
                    TriangleColorCount = 0;
                    break;

                case enuStatus.CHECKLINE:
                    if (m_StartLine != null)
                    {
                        m_StartLine();
                    }
                    break;

                case enuStatus.GROUPSTART:          // 顯示中奬三角
                    TriangleStartCount = 0;
                    SoundMgr.m_Instance.PlaySound(6);
                    m_GroupDownList.Clear();
                    m_LayerList.Clear();
                    break;

                case enuStatus.GROUPDOWN:           // 中奬方塊掉落
                    TriangleStopCount = 0;
                    int k = 0;
                    // for i=上到下層
                    for (i = 0; i < LayerData.Length; i++)
                    {
                        // for k=左到右層
                        for (k = 0; k < LayerData[i].Length; k++)
                        {
                            if (m_GroupDownList.Contains(LayerData[i][k]))
                            {
                                m_LayerList.Add(i);
                            }
                        }
                    }
                    break;

                case enuStatus.CHECKBONUS:          // 檢查Bouns奬勵動畫是否已播放完成
                    // Counts and highlights every piece whose data is the bonus value; line=true
                    // turns on its bonus effect object.
                    m_iBonusTrianglesCount = 0;
                    for (i = 0; i < m_TrianglesData.Length; i++)
                    {
                        if (m_TrianglesData[i] == MainGameData.BonusIndex)
                        {
                            SetTriangleColor(i, m_TrianglesData[i], true);
                            m_iBonusTrianglesCount++;
                        }
                    }
                    m_bIsStartBonus = true;
                    SoundMgr.m_Instance.PlaySound(9);
                    break;

                case enuStatus.BONUS:               // 更新奬衝
                    if (m_CheckBonusIcons != null)
                    {
                        m_CheckBonusIcons();
                    }
                    break;

                case enuStatus.CHECKLIGHT:          // 更換方塊反射效果
                    for (i = 0; i < 25; i++)
                    {
                        m_Triangles[i].SwitchStatus(Triangle.enuStatus.LIGHT);
                    }
                    TriangleColorCount = 0;
                    break;
            }
        }

        /// <summary>
        /// 设置三角
        /// </summary>
        public void SetTriangleColor(int e_Index, byte e_Color, bool line = false)
        {
            // Stored on the piece before any texture change, even for values that match none of
            // the texture branches below.
            m_Triangles[e_Index].m_ColorIndex = e_Color;

            // Effect objects are touched only when line is true: wild turns on the wild effect,
            // bonus turns on the bonus effect, and any other value hides both; a wild or bonus
            // call leaves the other effect as it was.
            if (line)
            {
                if (e_Color == MainGameData.WiildIndex)
                {
                    m_Triangles[e_Index].m_gWildEffect.SetActive(true);
                }
                else if (e_Color == MainGameData.BonusIndex)
                {
                    m_Triangles[e_Index].m_gBonusEffect.SetActive(true);
                }
                else
                {
                    m_Triangles[e_Index].m_gWildEffect.SetActive(false);
                    m_Triangles[e_Index].m_gBonusEffect.SetActive(false);
                }
            }

            // Branch order matters: any value below BonusIndex takes an ordinary texture indexed
            // by that value, and only other values reach the wild and bonus checks; a larger value
            // other than WiildIndex leaves the texture unchanged.
            if (e_Color < MainGameData.BonusIndex)
            {
                // sharedMaterial is the material object assigned in CreateTriangles, so the change
                // is made on it directly rather than on a copy per renderer, and it also shows on
                // anything else that uses that material.
                m_Triangles[e_Index].m_gTriangle.GetComponent<Renderer>().sharedMaterial.mainTexture = m_TriangleColor[e_Color];
                m_Triangles[e_Index].m_gTriangle.GetComponent<Renderer>().sharedMaterial.color = m_InitColorMaterials[e_Color].color;
                m_Triangles[e_Index].m_DownTextureColor = m_TriangleColor[e_Color];
            }
            else if (e_Color == MainGameData.WiildIndex)
            {
                // Wild and bonus textures are picked by rev, so flipped pieces use entry 1 and
                // upright pieces entry 0.
                m_Triangles[e_Index].m_gTriangle.GetComponent<Renderer>().sharedMaterial.mainTexture = m_TriangleWildColor[m_Triangles[e_Index].rev];
                m_Triangles[e_Index].m_gTriangle.GetComponent<Renderer>().sharedMaterial.color = m_InitColorMaterials[e_Color].color;
                m_Triangles[e_Index].m_DownTextureColor = m_TriangleWildColor[m_Triangles[e_Index].rev];
            }
            else if (e_Color == MainGameData.BonusIndex)
            {
                m_Triangles[e_Index].m_gTriangle.GetComponent<Renderer>().sharedMaterial.mainTexture = m_TriangleBonusColor[m_Triangles[e_Index].rev];
                m_Triangles[e_Index].m_gTriangle.GetComponent<Renderer>().sharedMaterial.color = m_InitColorMaterials[e_Color].color;
                m_Triangles[e_Index].m_DownTextureColor = m_TriangleBonusColor[m_Triangles[e_Index].rev];
            }
        }

        /// <summary>
        /// 設置三角開始
        /// </summary>
        public void SetTrianglesStart()
        {
            // Starts the disappearance one column at a time; entering START resets the start
            // counter and plays sound 1.
            SwitchStatus(enuStatus.START);
        }
        /// <summary>
        /// 设置动画数据
        /// </summary>
        public void SetTrianglesSetData(byte[] data)
        {
            // Keeps the caller's array reference, not a copy, so later changes to it show in
            // group, line and bonus lookups; it needs at least 25 entries.
            m_TrianglesData = data;

            for (i = 0; i < 25; i++)
            {
                // Every piece is recolored with line=true, which also sets whether its wild or
                // bonus effect shows.
                SetTriangleColor(i, m_TrianglesData[i], true);
            }
        }
        /// <summary>
        /// 設置三角閒置
        /// </summary>
        public void SetTrianglesIdle()
        {
            // Leads to IDLE once all 25 pieces have reported after being switched to LIGHT.
            SwitchStatus(enuStatus.CHECKLIGHT);
        }
        /// <summary>
        /// 增加三角開始計數
        /// </summary>
        private void AddTriangleStartCount()
        {
            // Handed to each piece's start event in CreateTriangles; all 25 pieces share this
            // counter.
            TriangleStartCount++;
        }
        /// <summary>
        /// 增加三角停止計數
        /// </summary>
        private void AddTriangleStopCount()
        {
            TriangleStopCount++;
        }
        /// <summary>
        /// 增加方塊顯示顏色計數
        /// </summary>
        private void AddTriangleColorCount()
        {
            TriangleColorCount++;
        }
        /// <summary>
        /// 塗色中奬線號的方格
        /// </summary>
        public void SetTrianglesLine(List<int> e_LineDataList, bool e_IsSetTrianglesLine)
        {
            // false darkens the listed pieces and zeroes TriangleColorCount so their color checks
            // can be counted; true restores their colors from m_TrianglesData, with effects.
            if (!e_IsSetTrianglesLine)
            {
                for (i = 0; i < e_LineDataList.Count; i++)
                {
                    m_Triangles[e_LineDataList[i]].SwitchStatus(Triangle.enuStatus.DARK);
                }
                TriangleColorCount = 0;
            }
            else
            {
                for (i = 0; i < e_LineDataList.Count; i++)
                {
                    // List entries are piece indexes from 0 to 24, used both to pick the piece and
                    // to look up its data byte.
                    SetTriangleColor(e_LineDataList[i], m_TrianglesData[e_LineDataList[i]], true);
                }
            }
        }
        /// <summary>
        /// 塗色全部中奬線號的方格
        /// </summary>
        public void SetAllTrianglesGroupShow(List<int> e_LineDataList)
        {
            for (i = 0; i < e_LineDataList.Count; i++)
            {
                // line=false recolors the pieces without changing their effect objects.
                SetTriangleColor(e_LineDataList[i], m_TrianglesData[e_LineDataList[i]], false);
            }
        }
        /// <summary>
        /// 设置组三角
        /// </summary>
        public bool SetTrianglesGroup(List<MainGameData.Group> e_GroupList)
        {
            // Flattens every group's cell list into one list; a cell shared by several groups
            // appears more than once until CovertOrderIndex removes the repeats.
            m_GroupDataList.Clear();

            for (i = 0; i < e_GroupList.Count; i++)
            {
                for (j = 0; j < e_GroupList[i]._DataList.Count; j++)
                {
                    m_GroupDataList.Add(e_GroupList[i]._DataList[j]);
                }
            }

            // CovertOrderIndex returns true on every path, so any call ends in GROUPSTART and
            // returns true.
            if (CovertOrderIndex(m_GroupDataList))
            {
                SwitchStatus(enuStatus.GROUPSTART);
                return true;
            }

            return false;
        }
        /// <summary>
        /// 将列表数据转换成动画的数据
        /// </summary>
        private bool CovertOrderIndex(List<int> e_GroupList)
        {
            m_GroupDataOrderList.Clear();

            // Finds the animation position that holds each value; values outside 0-24 match
            // nothing and are dropped, and Contains skips repeats.
            for (j = e_GroupList.Count - 1; j >= 0; j--)
            {
                for (i = 24; i >= 0; i--)
                {
                    if (m_TrianglesOrder[i] == e_GroupList[j])
                    {
                        if (!m_GroupDataOrderList.Contains(i))
                        {
                            m_GroupDataOrderList.Add(i);
                        }
                    }
                }
            }

            // Sorting puts the positions in animation order. Example: cells 0 and 24 sit at
            // positions 24 and 0, which sort to [0, 24], so piece 24 moves first and piece 0 last.
            m_GroupDataOrderList.Sort();
            return true;
        }

        /// <summary>
        /// 设置bounus独立动画
        /// </summary>
        public void SetTrianglesBonus()
        {
            // Enters CHECKBONUS, which counts and highlights the bonus pieces.
            SwitchStatus(enuStatus.CHECKBONUS);
        }

        //==============================狀   態   訊   息==============================//

        /// <summary>
        /// 主狀態
        /// </summary>
        public enum enuStatus
        {
            INIT,
            START,
            DOWN,
            CHECKDARK,
            CHECKLINE,
            GROUPSTART,
            GROUPDOWN,
            CHECKBONUS,
            BONUS,
            CHECKLIGHT,
            /// <summary>
            /// IDLE has no per-frame work; INIT and CHECKLIGHT both end here.
            /// </summary>
            IDLE,
        }
    }
}
