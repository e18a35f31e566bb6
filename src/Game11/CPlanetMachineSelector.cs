/*
 * Builds and keeps the seat grid: 72 table views of 8 machine units each, over a record array with
 * one SeatData per machine. setupMachineFormate must run first, since it creates the views,
 * records and light effect the other methods use. Server messages go through the parse methods,
 * which change a record and repaint the table at seat / 8. Presses come back through clickEnter
 * and nameAsk, and Update sends a pending name request after 7 frames.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game11{
// 슬롯의 유니트 리스트를 정리.
    public class CPlanetMachineSelector : MonoBehaviour {
	    public UIAtlas atlas;
	    private int type;
	    
        public UIScrollBar myScrollBar = null;
        public UIGrid grid = null;
        public GameObject subUnitPrefab = null;
        public UILabel titleText = null;
        public UIButton leaveButton = null;

        /// <summary>
        /// Indexed by seat number; the parse methods index it directly with server values, so seats
        /// must lie in 0 to totalMachine - 1.
        /// </summary>
        private SeatData[] record;
        private float currentPosition = 0f;
        private GameObject[] displayer;
        private int totalMachine = 2340;
        private int m_iTotalTable = 72;
        private int visibleH = 1;			//세로줄을 삭제.
        private int fixedWidth = 480;		//그룹의 가로폭
        private int fixedHeight = 388;		//그룹의 세로폭
        private int middleDelta = -38;
        private int init = 0;

        void OnEnable () {
        }

        private A.NetworkHandler m_Service = null;

        /// <summary>
        /// Table views are fixed at 72 whatever the quantity, while m_iTotalTable is quantity / 8
        /// rounded down; 2340 machines give 292 data tables, of which only the first 72 get a view.
        /// </summary>
        public void setupMachineFormate(byte igameID, string igameName, int quantity, int color, UIAtlas iuniqueSeatpic)
        {
            atlas = iuniqueSeatpic;
            totalMachine = quantity;
            m_iTotalTable = totalMachine / 8;

            type = color;

            displayer = new GameObject[72];
            aryTableUnit = new CTableUnit[72];

            for (int i = 0; i < 72; i++)
            {
                ///////////////////////////////////////////////////////////////////////////////////

                GameObject subUnit = Instantiate(subUnitPrefab);
                subUnit.name = "table_" + (i + 1);

                UISprite sprTable = subUnit.transform.Find("T01").GetComponent<UISprite>();
                sprTable.name = (i + 1).ToString();
                CTableUnit tableUnit = sprTable.gameObject.AddComponent<CTableUnit>();

                string[] spriteNames = new string[10];
                for (int a = 0; a < 10; a++)
                {
                    spriteNames[a] = "table_n" + (a);
                }

                CImgNum imgNumber = Game.m_Res.createWidget<CImgNum>("imgNum", 0, 50, sprTable.gameObject, 5);
                imgNumber.init(iuniqueSeatpic, spriteNames, new Vector2(36f, 48f), i + 1, false, CImgNum.Align.Center, 2);
                imgNumber.transform.localPosition = new Vector3(0, 76);

                CPlanetMachineUnit[] aryUnit = new CPlanetMachineUnit[8];
                for (int j = 0; j < 8; j++)
                {
                    // Each table prefab needs children planetMachineUnit_01 to
                    // planetMachineUnit_08 under T01; slot j of a table shows seat dataIndex * 8 +
                    // j.
                    aryUnit[j] = sprTable.transform.Find("planetMachineUnit_" + (j + 1).ToString("00")).GetComponent<CPlanetMachineUnit>();
                    aryUnit[j].basicSetup(type, atlas, this);
                }

                subUnit.transform.parent = grid.transform;
                subUnit.transform.localScale = baseScale;
                subUnit.transform.localPosition = Vector3.zero;
                displayer[i] = subUnit;

                tableUnit.init(aryUnit, imgNumber, sprTable);
                aryTableUnit[i] = tableUnit;
            }
            myScrollBar.value = 0f;


            // Setup code.
            record = new SeatData[totalMachine];
            for (int i = 0; i < totalMachine; i++)
            {

                record[i] = new SeatData(i);
            }

            init = 0;
            //전체머신 리스트
            for (int i = 0; i < m_iTotalTable; i++)
            {
                addAUnitDataOnly(i);
            }

            // The light effect must exist before the repaint loop below, because repaintAsk calls
            // its updateSeatLight.
            m_machineMachineLight = gameObject.AddComponent<CMachineMachinLightEffect>();
            List<CMachineLightUnit> listColor = new List<CMachineLightUnit>();
            // Gathers light units table by table, slot by slot, so list entry t * 8 + s belongs to
            // view t, slot s.
            for (int i = 0; i < aryTableUnit.Length; i++)
            {
                CPlanetMachineUnit[] aryMachineUnits = aryTableUnit[i].m_aryMachineUnit; 
                for (int j = 0; j < aryMachineUnits.Length; j++)
                {
                    listColor.Add(aryMachineUnits[j].m_lightUnit);
                }
            }
            m_machineMachineLight.m_listMachineLightUnit = listColor;
            
            // Data index and view index are equal here; repaintAsk skips a table number above 71,
            // which has no view among the 72.
            for (int i = 0; i < m_iTotalTable; i++)
            {
                repaintAsk(i, i);  
            }
        }

        public void setupCommunication(A.NetworkHandler iservice)
        {
            m_Service = iservice;
        }
	    
	    public void ClearAll()
        {
            for (int i = 0; i < record.Length; i++)
            {
                record[i].ownerName = string.Empty;
                record[i].reserveSeconds = 0;
                record[i].seatStatus = 0;
            }

            for (int i = 0; i < m_iTotalTable; i++)
            {
                repaintAsk(i,i);
            }
        }

        /// <summary>
        /// Marks each listed seat as status 1 and repaints its table, once per listed seat; seat 19
        /// repaints table 2, where it is slot 3.
        /// </summary>
        public void parseSeatData(int[] seats)
        {
            for (int i = 0; i < seats.Length; i++)
            {
                record[seats[i]].seatStatus = 1;
                repaintAsk(seats[i] / 8, seats[i] / 8);
            }
        }

        /// <summary>
        /// seconds is read in step with seats, so it needs at least as many entries; each listed
        /// seat gets status 2 and its own time.
        /// </summary>
        public void parseReserveData(int[] seats, int[] seconds)
        {
            for (int i = 0; i < seats.Length; i++)
            {
                record[seats[i]].seatStatus = 2;
                record[seats[i]].reserveSeconds = seconds[i];
                repaintAsk(seats[i] / 8, seats[i] / 8);
            }
        }

        /// <summary>
        /// Status values set here: parseLeave 0, parseSeet 1, parseReserve 2;
        /// CPlanetMachineUnit.redrawSetup draws from these.
        /// </summary>
        public void parseLeave(int seat)
        {
            record[seat].seatStatus = 0;
            repaintAsk(seat / 8, seat / 8);
        }

        public void parseSeet(int seat)
        {
            record[seat].seatStatus = 1;
            repaintAsk(seat / 8, seat / 8);
        }

        public void parseReserve(int seat, int seconds)
        {
            record[seat].seatStatus = 2;
            record[seat].reserveSeconds = seconds;
            repaintAsk(seat / 8, seat / 8);
        }

        public void parsePlayerName(int seat, string name)
        {
            record[seat].ownerName = name;
            // forceDraw is back to false before repaintAsk runs, so a name change alone does not
            // pass the change check in redrawSetup.
            forceSeat = seat;
            forceDraw = true;
            forceDraw = false;
            repaintAsk(seat / 8, seat / 8);
        }

        private void enterOneMachine(int machineNumber)
        {

            byte[] send = null;
            int seatGroup = 0;
            int seatNumber = 0;

            // The group sent is 1-based and the seat within it 0-based: machine 19 gives group 3,
            // seat 3, message {11, 3, 3, 1}.
            seatGroup = machineNumber / 8 + 1;
            seatNumber = machineNumber % 8;
            send = new byte[4]{ 11, (byte)seatGroup, (byte)seatNumber, 1 };
            if (m_Service == null)
            {
                return;
            }
            m_Service.Transmit(send);
        }

        private float lastClick;

        public void clickEnter(int seat)
        {
            // A click cancels any pending name request started by nameAsk.
            pressDetectionStart = false;
            // Enter requests are limited to one per second; lastClick starts at 0, so clicks in
            // the first second of play are ignored too.
            if (Time.time - lastClick < 1.0f)
                return; 
            lastClick = Time.time;
            enterOneMachine(seat);
        }
        private bool pressDetectionStart;
        private int pressCount;
        private int pressSeat;

        /// <summary>
        /// Starts a frame count instead of sending at once; a clickEnter within 7 frames cancels
        /// it, and another nameAsk restarts it for the new seat.
        /// </summary>
        public void nameAsk(int seat)
        {
            pressSeat = seat;
            pressCount = 0;
            pressDetectionStart = true;
        }

        private bool forceDraw = false;
        public int forceSeat = 0;

	    void Update () {
		
            // For the first three frames after setup the scroll bar is set to 1 once, then to 0
            // twice; setupMachineFormate resets init so this repeats on each setup.
            if(init<3){
                if (init==0)
                {
                    myScrollBar.value = 1.0f;
                }else{
                    myScrollBar.value = 0.0f;
                
                }
                init++;
            }
            if (pressDetectionStart)
            {
                pressCount++;
                // After 7 frames the request goes out as {3, group, seat}, numbered as in
                // enterOneMachine.
                if (pressCount >= 7)
                {
                    pressDetectionStart = false;
                    if (m_Service == null)
                    {
                        return;
                    }
                    byte[] send = new byte[3];
                    byte seatGroup = (byte)(pressSeat / 8 + 1);
                    byte seatNumber = (byte)(pressSeat % 8);
                    send[0] = 3;
                    send[1] = seatGroup;
                    send[2] = seatNumber;
                    m_Service.Transmit(send);
                }
            }
	    }

        void OnDestroy()
        {

        }

        public void clear()
        {
            objectLocations.Clear();
            myScrollBar.value = 0.0f;
        }
	    
	    public class SeatData
        {
            public int seatNumber;
            public int seatStatus;
            public int reserveSeconds;
            public string ownerName;
            
            public SeatData(int iseatNumber)
            {
                seatNumber = iseatNumber;
            }
        }
	    
	    private List<Vector3> objectLocations = new List<Vector3>();
	    private Vector3 baseScale = Vector3.one;
        
        private CTableUnit[] aryTableUnit;

        public CMachineMachinLightEffect m_machineMachineLight = null;

	    /// <summary>
	    /// With visibleH at 1 every entry sits in one row: x = 480 * sequence and y = middleDelta,
	    /// so sequence 3 gives (1440, -38).
	    /// </summary>
	    private void addAUnitDataOnly(int sequence){
            Vector3 location = subUnitPrefab.transform.localPosition;
            location.x = fixedWidth * (sequence / visibleH);
            location.y = -fixedHeight * (sequence % visibleH) + middleDelta;

            objectLocations.Add(location);
        }

        /// <summary>
        /// dataIndex picks the 8 records and iTableIdx the view showing them: dataIndex 5 sends
        /// records 40 to 47 to slots 0 to 7.
        /// </summary>
        private void repaintAsk(int dataIndex, int iTableIdx)
        {
            if (iTableIdx >= aryTableUnit.Length) return;
            aryTableUnit[iTableIdx].setTableNumber(dataIndex);
            int startMachine = dataIndex * 8;
           // 현재 프리펩으로 셋업된 머신유닛에 정보만 보내줌.
           for (int i = 0; i < 8; i++)
           {
               SeatData infoForMachineUnit = record[startMachine + i];
               aryTableUnit[iTableIdx].m_aryMachineUnit[i].redrawSetup(infoForMachineUnit, forceDraw);
	        }

            // Redrawing can change which light units are shown, so the lights are refreshed after
            // every repaint.
            m_machineMachineLight.updateSeatLight();    
	    }
    }
}
