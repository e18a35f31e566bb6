/*
 * Drives a machine-seat selection screen. It shows one of three seat views (old grid, single,
 * multi-ratio), decodes seat-state packets into the per-seat record array, and sends enter,
 * name-query, exit and silver-exchange requests. For the old grid, setupMachineFormate builds a
 * pool of reusable display units and a list of grid positions. barMoved maps the scroll bar value
 * to a window of those positions and repaints the pooled units from record, and every packet
 * handler calls it after changing record. Click handlers share lastClick as a throttle, and the
 * silver-exchange flow subscribes to lobby events that OnRcvAMGMsg and OnDestroy later
 * unsubscribe.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lobby;
using Utility;
using enuMachineType = GameFramework.enuMachineType;
public	class	MachineSelector : MonoBehaviour {
	
		
		/// <summary>
		/// One entry per seat in record, indexed by seat number minus one; the parse methods set
		/// seatStatus to 1 when seated, 2 when reserved and 0 on leave or ClearAll.
		/// </summary>
		public class	SeatData
		{
			
			public	int	seatNumber;
			public	int	seatStatus;//0:free. 1:used  2:reserving
			public	int	reserveSeconds;
			public	string	ownerName;
			
			public SeatData(int iseatNumber){
				seatNumber =iseatNumber;
			}
		}
		
		/// <summary>
		/// Static, so it is shared by every instance; Awake and OnDestroy reset it, and
		/// sendEnterSilverSeat sets it so later enter clicks take the silver path.
		/// </summary>
		public static bool isSilverMode =false;

		
		private 	byte 	gameID;
		private bool oldType;
		/// <summary>
		/// Replaced by the quantity passed to setupMachineFormate; it bounds the packed seat decode
		/// and the random seat picks.
		/// </summary>
		private int totalMachine = 2340;
		private 	Lobby.GameEntry.Type	type;

		public 		SpeUIScrollBar		myScrollBar;
		public	UIPanel		myScrollView;
		public	GameObject  myuiGrid;
		public 	GameObject	subUnitPrefab;

		public	UIButton	randomButton;
		public	UILabel		gameName;

		private 	SeatData[]	record;
		private 	float 		currentPosition;
		private		float		vdelta;
		private		float		uplimit;
		private		float		downlimit;
		private		float		unitPercent;

		/// <summary>
		/// Grid geometry: visibleW columns and visibleH rows are on screen, fixedWidth and
		/// fixedHeight are the column and row spacing, and middleDelta is the y of the first row.
		/// </summary>
		private 	int			visibleW	=	8;
		private 	int			visibleH	=	3;
		private 	int			fixedWidth	=	122;
		private   	int			fixedHeight =   174;
		private   	int			middleDelta =   170;



		/// <summary>
		/// One Vector3 per seat in column-major order, filled by addAUnitDataOnly; barMoved scans
		/// it on every redraw.
		/// </summary>
		ArrayList 	objectLocations  = new ArrayList();
		/// <summary>
		/// Pool of display units that barMoved moves and reuses; only seats inside the scroll
		/// window get a unit.
		/// </summary>
		GameObject[]	displayer;
		private Vector3     	baseScale        = Vector3.one;
		Vector3 Pos = new Vector3(0, 0);
		
		bool bScrollBarPress = false;
		UIScrollView m_ScrollView;
		
		/// <summary>
		/// Frame counter for Update's three-frame scroll-bar sequence; setupMachineFormate resets
		/// it to restart that sequence.
		/// </summary>
		int	init =0;
		private 	bool	reseted	=	false;
		private		int		pc	=	0;

		[HideInInspector]	public	string  m_sFront="1:1000";
		[HideInInspector]	public	string  m_sBack="1:100";
		
		void	Awake()
		{
			this.myScrollBar.fixedBarSize   = 200;
			myScrollBar.totalLength = 900;
			
			isSilverMode =false;
		}

		private 	Public.RentetiaIOStream  _NetIO;
		/// <summary>
		/// Ignores null or empty packets, and the first byte selects the packet kind. For gameID
		/// 45, 10 or 14, kind 0x01 is a packed form that is decoded here and returns early.
		/// </summary>
		void	NetworkHandle(ref byte[] Data)
		{
			if(Data == null || Data.Length == 0)
				return;
			if(gameID==45 || gameID==10 || gameID==14)
			{
				if(Data[0] == 0x01)
				{
					List<int> seat=new List<int> ();
					List<int> reserved=new List<int> ();
					List<int> times=new List<int> ();

					// Each byte after the first holds five seats as base-3 digits, lowest first: 1
					// is seated, 2 is reserved with int.MaxValue seconds. For example, 196 = 1 +
					// 2*3 + 0*9 + 1*27 + 2*81 decodes to seats 1 and 4 seated, 2 and 5 reserved,
					// and 3 untouched. Seats coded 0 keep whatever status record already holds.
					int index =1;
					int s =1;
					while(index < Data.Length)
					{
						int val=Data[index];
						
						int code=val%3;
						if(code == 1)
						{
							seat.Add (s);
						}
						else if(code == 2)
						{
							reserved.Add (s);
							times.Add (int.MaxValue);
						}

						s++;//1
						if(s > totalMachine)
							break;

						code=(val/3)%3;
						if(code == 1)
						{
							seat.Add (s);
						}
						else if(code == 2)
						{
							reserved.Add (s);
							times.Add (int.MaxValue);
						}
						
						s++;//2
						if(s > totalMachine)
							break;
						
						code=(val/9)%3;
						if(code == 1)
						{
							seat.Add (s);
						}
						else if(code == 2)
						{
							reserved.Add (s);
							times.Add (int.MaxValue);
						}
						
						s++;//3
						if(s > totalMachine)
							break;
						
						code=(val/27)%3;
						if(code == 1)
						{
							seat.Add (s);
						}
						else if(code == 2)
						{
							reserved.Add (s);
							times.Add (int.MaxValue);
						}
						
						s++;//4
						if(s > totalMachine)
							break;
						
						// The last digit is the plain quotient, so byte values above 242 give 3,
						// which matches neither branch.
						code=(val/81);
						if(code == 1)
						{
							seat.Add (s);
						}
						else if(code == 2)
						{
							reserved.Add (s);
							times.Add (int.MaxValue);
						}
						
						s++;//5

						index ++;
						if(index >= Data.Length || s>totalMachine)
							break;
					}
					
					parseSeatData(seat.ToArray ());
					parseReserveData (reserved.ToArray (),times.ToArray ());
				return;
				}
				
			}
			// Every other case is a fixed-layout packet routed by its kind byte; unknown kinds are
			// ignored.
			switch(Data[0])
			{
				case 0x01:
				{
					parseSeatData(ref Data);
				} 
				break;
				case 0x02:
				{
					parseReserveData(ref Data);
				}
				break;
				case 0x03:
				{
					parsePlayerName(ref Data);
				}
				break;
				case 0x04:
				{
					RxOldReserveData(ref Data);
				}
				break;
				case 0x07:
				{
					RxReserveData(ref Data);
				}
				break;
				case 0x0d:
				{
					parseSeet(ref Data);
				}
				break;
				case 0x0e:
				{
					parseLeave(ref Data);
				}
				break;
				case 0x0f:
				{
					parseReserve(ref Data);
				}
				break;
			}
		}
				
				/// <summary>
				/// Passes the payload from offset 1 to the old view, then re-reads the payload
				/// start with readInt(2) into iKeepNo, which OldRandomSeat enters directly.
				/// Clearing lastClick lets the next click through the throttle.
				/// </summary>
				void	RxOldReserveData(ref byte[] Data)
				{
						ByteArray buf = new ByteArray(Data);
						buf.position = 1;
						m_OldMachine.ParseReserveData(buf);
						lastClick = 0;
						iKeepNo = 0;
						
						ByteArray buf2 = new ByteArray(Data);
						buf2.position = 1;
						iKeepNo = buf2.readInt(2);
						
						XMain.instance.DestroyLoading();
				}

		/// <summary>
		/// Routes the reserve payload to the active new-style view; with the old machine type this
		/// throws.
		/// </summary>
		void	RxReserveData(ref byte[] Data)
		{
			ByteArray buf = new ByteArray(Data);
			buf.position = 1;
			switch(m_MachineType)
			{
			case enuMachineType.SingleMachine:
				m_SingleMachine.ParseReserveData(buf);
				break;
				
			case enuMachineType.MultiRatioMachine:
				m_MultiRatioMachine.ParseReserveData(buf);
				break;
				
			default:
				throw new System.InvalidProgramException("Machine type must be single or multiRatio machine.");

			}
			lastClick = 0;
			XMain.instance.DestroyLoading();
		}
		
		//--------------MachineSelector Main--------------
		
		[HideInInspector]	public	bool m_bFull;
		public	GameObject		m_goOldMachine;
		public  UISingleMachine m_OldMachine;
		public  UISingleMachine m_SingleMachine;
		public  MultiRatioMachine m_MultiRatioMachine;

		/// <summary>
		/// Stays OldMachine until setupMachineFormate sets it; it selects the paths in
		/// RxReserveData, OnRecvEnterMachineResponse and the enter methods.
		/// </summary>
		enuMachineType m_MachineType = enuMachineType.OldMachine;
		public	int	m_iDivideNum  =  0;
		private	bool	m_bRenewInfo = false;

		/// <summary>
		/// Must run before seat packets arrive, because record stays null until the old-machine
		/// branch creates it; isSeatInRange makes the parse methods skip seats until then. Only the
		/// matching view is activated, and only the old view builds the scrolling grid.
		/// </summary>
		public	void	setupMachineFormate(byte igameID, string igameName,
		                                    int quantity,Lobby.GameEntry.Type gameType,
		                                    UIAtlas iuniqueSeatpic,
                                            enuMachineType eMachineType = enuMachineType.OldMachine,
                                            bool isSilverGame = false)
		{
			gameID		=	igameID;
			totalMachine=	quantity;

			if(gameID == 12)
				m_iDivideNum  =  1;
			type		=	gameType;
			m_MachineType=	eMachineType;

			switch(eMachineType)
			{
			case enuMachineType.SingleMachine:
				NGUITools.SetActive(m_OldMachine.gameObject ,false);
				NGUITools.SetActive(m_goOldMachine.gameObject ,false);
				NGUITools.SetActive(m_SingleMachine.gameObject ,true);
				NGUITools.SetActive(m_MultiRatioMachine.gameObject ,false);
				m_SingleMachine.Init(igameID, gameType, iuniqueSeatpic, isSilverGame);
				break;
				
			case enuMachineType.MultiRatioMachine:
				NGUITools.SetActive(m_OldMachine.gameObject ,false);
				NGUITools.SetActive(m_goOldMachine.gameObject ,false);
				NGUITools.SetActive(m_SingleMachine.gameObject ,false);
				NGUITools.SetActive(m_MultiRatioMachine.gameObject ,true);
				m_MultiRatioMachine.Init(gameID, type, iuniqueSeatpic, isSilverGame);
				break;
				
			case enuMachineType.OldMachine:
				NGUITools.SetActive(m_SingleMachine.gameObject ,false);
				NGUITools.SetActive(m_MultiRatioMachine.gameObject ,false);
				NGUITools.SetActive(m_goOldMachine.gameObject ,false);
				NGUITools.SetActive(m_OldMachine.gameObject ,true);
				//====old==================
				m_OldMachine.Init(gameID, type, iuniqueSeatpic, isSilverGame);
				if (gameName != null) {
					this.gameName.text = RentetiaUtility.GetGameName(gameID);
				}
				
				//randombutton repaint.
				randomButton.GetComponent<UISprite>().atlas =  iuniqueSeatpic;
				randomButton.GetComponent<UISprite>().width =  160;
				randomButton.GetComponent<UISprite>().height =52;
				randomButton.hoverSprite   	=	"btn_purple";
				randomButton.normalSprite	=	"btn_purple";
				randomButton.pressedSprite	=	"btn_purple2";
				
				
				//panel sub-unit setup
				displayer = new GameObject[visibleW*visibleH+2*visibleH];//space room for drag.
				for(int dx=0;dx<displayer.Length;++dx) 
				{
					GameObject     board                   = UnityEngine.Object.Instantiate(subUnitPrefab);

					if (iuniqueSeatpic != null) {
						board.GetComponent<MachineUnit>().basicSetup(iuniqueSeatpic, this);
					} else {
						board.GetComponent<MachineUnit>().basicSetup(iuniqueSeatpic, this);
					}

					board.transform.parent           = myuiGrid.transform;
					board.transform.localScale       = baseScale;
					board.transform.localPosition    = Vector3.zero;
					displayer[dx]=	board;
				}
				
				myScrollBar.value = 0;
				m_ScrollView = myScrollView.GetComponent<UIScrollView>();
				UIEventListener.Get(myScrollBar.foregroundWidget.gameObject).onPress += OnScrollBarPress;
				UIEventListener.Get(myScrollBar.backgroundWidget.gameObject).onPress += OnScrollBarPress;
				//sub-unit data setup
				this.record=new SeatData[totalMachine];
				for(int no=0;no<this.record.Length;++no)
				{
					this.record[no]=new SeatData(no+1);
				}
				
				// Precomputes a grid position for every seat, so objectLocations.Count equals
				// totalMachine here.
				for(int i=0; i<totalMachine; ++i)//dynamic fill entire data.
				{
					addAUnitDataOnly(i);
				}
				
				
				//calculate panel dimension
				int dimensionTimes = (int)Mathf.Ceil((objectLocations.Count)/(1.0f*(visibleH)));
				
				// With 780 columns, Pos.x = 780*122/2 + 122/2 = 47580 + 61 = 47641, using integer
				// division.
				Pos.x = dimensionTimes*fixedWidth/2+fixedWidth/2;
				myuiGrid.transform.localPosition = Pos;
				
				//4.Set up BasePanel size.
				currentPanelWidth					=	dimensionTimes*fixedWidth;
				halfFullWidth						=	currentPanelWidth/2;
				halfFixedWidth						=	fixedWidth/2;
				myuiGrid.GetComponent<UIWidget>().SetDimensions(currentPanelWidth,(int)myScrollView.GetComponent<UIPanel>().height);
				
				//5.Used for scrollView usage.
				vdelta	=	dimensionTimes*fixedWidth - visibleW*fixedWidth;
				
				resetTick();
				init =0;
				break;

			}
		}
		
		/// <summary>
		/// Choosing this overload sets oldType, so every later request is written to _NetIO instead
		/// of GameNetworkMgr.Current.
		/// </summary>
		public	void	setupCommunication(Public.RentetiaIOStream i_NetIO)
		{
			_NetIO=i_NetIO;
			oldType = true;
		}

		/// <summary>
		/// Registers NetworkHandle for game packets; OnDestroy removes it.
		/// </summary>
		public	void 	setupCommunication()
		{
			GameNetworkMgr.OnRcvNetworkData.Add(NetworkHandle);
		}
		
		
		/// <summary>
		/// In the old view, a successful entry wipes all seat states before the view is told.
		/// </summary>
		public	void 	OnRecvEnterMachineResponse(bool success)
		{
			switch(m_MachineType){
				case enuMachineType.OldMachine:
					if(success){
						ClearAll();
					}
					if(m_OldMachine.gameObject.activeSelf)
					{
						m_OldMachine.OnRecvEnterResponse(success);
					}
					break;

				case enuMachineType.SingleMachine:
					m_SingleMachine.OnRecvEnterResponse(success);
					break;

				case enuMachineType.MultiRatioMachine:
					m_MultiRatioMachine.OnRecvEnterResponse(success);
					break;
			}
		}

		public	void 	OnRecvExitMachineResponse(bool sucess)
		{
			if(sucess) {
				if(m_goOldMachine.activeSelf)
				{
					XMain.instance.DestroyLoading();
				}
			}
		}

		/// <summary>
		/// Resets every seat to free with no name and no reserve time, then redraws.
		/// </summary>
		public void ClearAll(){
			for(int i=0;i<record.Length;++i){
				record[i].ownerName = string.Empty;
				record[i].reserveSeconds = 0;
				record[i].seatStatus = 0;
			}
			barMoved();
		}

		/// <summary>
		/// Expects text like "NO:15-1:5". That example sets keepMachineNumber to 15 and shows 1:05
		/// in the message. Any malformed part returns silently, though keepMachineNumber may
		/// already have been overwritten. The old view enters at once; otherwise a 10-second
		/// OK/Cancel box calls onAutoSelectMachine on OK.
		/// </summary>
		public void AutoKeepMachine(string msgPacket)
		{
			string[] parts=msgPacket.Split('-');
			if(parts.Length<2)
			{
				return;
			}
			if(!int.TryParse(parts[0].Replace("NO:",string.Empty),out keepMachineNumber))
			{
				return;
			}
			if(keepMachineNumber<=0)
			{
				return;
			}
			string[] labelParts=parts[1].Split(':');
			if(labelParts.Length<2)
			{
				return;
			}
			int minutes;
			if(!int.TryParse(labelParts[1],out minutes))
			{
				return;
			}
			string message=RentetiaUtility.GetSystemMsg(327)+parts[0]+Environment.NewLine+
							  RentetiaUtility.GetSystemMsg(12229)+labelParts[0]+":"+minutes.ToString("D2")+Environment.NewLine+
							  RentetiaUtility.GetSystemMsg(12012);
			if(m_OldMachine.gameObject.activeSelf)
			{
				enterOneMachine(keepMachineNumber);
			}
			else
			{
				UIMsgBox.Show(message,onAutoSelectMachine,null,MsgBoxType.MsgBoxType_DurationOkCancel,10f);
			}
		}
		
		/// <summary>
		/// Reads two bytes per seat number from offset 1; an odd trailing byte is ignored.
		/// </summary>
		public      void parseSeatData(ref byte[] Data)
		{
			List<int> seats=new List<int> ();
			int  index =1;
			int  seat=0;
			while(index + 1 < Data.Length)
			{
				
				seat=ByteTool.ToInt(Data[index],Data[index+1]);
				seats.Add (seat);
				index +=2;
				if(index >= Data.Length)
					break;
			}
			parseSeatData(seats.ToArray ());
		}
		
		/// <summary>
		/// Reads four-byte entries from offset 1, a two-byte seat then two-byte seconds; an
		/// incomplete trailing entry is ignored.
		/// </summary>
		public		void parseReserveData(ref byte[] Data)
		{
			List<int> seats=new List<int> ();
			List<int> seconds=new List<int> ();
			
			int  index =1;
			int  seat=0;
			while(index + 3 < Data.Length)
			{
				seat=ByteTool.ToInt(Data[index],Data[index+1]);
				seats.Add (seat);
				index +=2;
				seconds.Add (ByteTool.ToInt(Data[index],Data[index+1]));
				index +=2;
				
				if(index >= Data.Length)
					break;
			}
			parseReserveData(seats.ToArray (),seconds.ToArray ());
		}
		
		/// <summary>
		/// The length checks guarantee the bytes read after them exist; shorter packets are
		/// dropped.
		/// </summary>
		public void parseLeave(ref byte[] Data)
		{	
			if(Data.Length < 3)
				return;
			parseLeave(ByteTool.ToInt(Data[1],Data[2]));
		}
		
		public void parseSeet(ref byte[] Data)
		{	
			if(Data.Length < 3)
				return;
			parseSeet(ByteTool.ToInt(Data[1],Data[2]));
		}
		
		public void parseReserve(ref byte[] Data)
		{
			if(Data.Length < 5)
				return;
			parseReserve(ByteTool.ToInt(Data[1],Data[2]),ByteTool.ToInt(Data[3],Data[4]));
		}
		
		public void parsePlayerName(ref byte[] Data)
		{
			if(Data.Length < 3)
				return;
			// The name is the UTF-16 text from byte 3 to the end of the packet.
			parsePlayerName(ByteTool.ToInt(Data[1],Data[2])                          ,Public.TextTool.safeGetUTF16String(Data,3,Data.Length-3));
		}
		
		/// <summary>
		/// Only marks the listed seats as used and redraws once for the whole batch; it never frees
		/// seats.
		/// </summary>
		public      void 	parseSeatData(int[] seats)
		{
			for(int i=0; i<seats.Length; ++i)
			{
				if(!isSeatInRange(seats[i]))
					continue;
				record[seats[i]-1].seatStatus =	1;
			}
			barMoved();
		}
		
		public	void	parseReserveData(int[] seats, int[] seconds)
		{
			for(int i=0; i<seats.Length && i<seconds.Length; ++i)
			{
				if(!isSeatInRange(seats[i]))
					continue;
				record[seats[i]-1].seatStatus =	2;
				record[seats[i]-1].reserveSeconds =	seconds[i];
			}
			barMoved();
		}
		
		public	void	parseLeave(int seat)
		{
			if(!isSeatInRange(seat))
				return;
			record[seat-1].seatStatus =	0;
			barMoved();
		}
		
		public	void	parseSeet(int seat)
		{
			if(!isSeatInRange(seat))
				return;
			record[seat-1].seatStatus =	1;
			barMoved();
		}
		
		public	void	parseReserve(int seat, int seconds)
		{
			if(!isSeatInRange(seat))
				return;
			record[seat-1].seatStatus =	2;
			record[seat-1].reserveSeconds =	seconds;
			barMoved();
		}
		private int forceSeat = 0;
		private bool forceDraw=false;

		/// <summary>
		/// Seat numbers are 1-based; this is also false before setup, while record is null.
		/// </summary>
		private bool isSeatInRange(int seat)
		{
			return record != null && seat >= 1 && seat <= record.Length;
		}

		/// <summary>
		/// forceDraw makes repaintAsk redraw only forceSeat during this barMoved call, and it is
		/// cleared so later redraws repaint every visible unit.
		/// </summary>
		public	void	parsePlayerName(int seat, string name)
		{
			if(!isSeatInRange(seat))
				return;
			record[seat-1].ownerName =	name;
			forceSeat = seat - 1;
			forceDraw = true;
			barMoved();
			forceDraw = false;
		}
		
		/// <summary>
		/// Throttled to one pick per 2 seconds. It draws random indexes until it finds a free seat
		/// or every index has been drawn at least once; in that case it sets m_bFull and still
		/// enters the last pick. Each miss rescans the whole state array.
		/// </summary>
		public	void	randomSeat()
		{
			m_bFull = false;
			
			defaultClickSound();
			
			if(Time.time - lastClick < 2f)
				return;
			
			lastClick = Time.time;
			int select;
			bool[] state = new bool[totalMachine];
			while(true)
			{
				select = UnityEngine.Random.Range(0, totalMachine);
				state[select] = true;
				if(record[select].seatStatus == 0)
					break;
				bool full = true;
				for(int i = 0; i < totalMachine; i++)
				{
					full &= state[i];
				}
				if(full)
				{
					m_bFull = true;
					break;
				}
			}

			enterOneMachine(select + 1);
		}
		
		/// <summary>
		/// The stream transport sends an exit packet. Otherwise it removes the mixed-game service
		/// if one exists, else the game's own service, and loads the Lobby scene.
		/// </summary>
		public	void	exit()
		{
			defaultClickSound();
			iKeepNo =0;
			if(oldType)
			{
				byte[] data = {0, 100, (byte)gameID};
				_NetIO.write(data);
			}
			else
			{
				int mixGameID = GameFramework.FindMixGameServiceID(gameID);
				if(mixGameID == -1){
					XMain.instance.removeService(RentetiaSocketConstValue.GAME_NET_SERVICE + gameID);
				}else{
					XMain.instance.removeService(RentetiaSocketConstValue.GAME_NET_SERVICE + mixGameID);
				}
				XMain.instance.LoadSceneWithLoading("Lobby");
			}
		}
		
		/// <summary>
		/// Machine numbers go out as high then low byte; for example, 300 becomes 1, 44. Games 28
		/// and 30 append two extra bytes, and nothing is sent without a current connection.
		/// </summary>
		private		void	enterOneMachine(int machineNumber)
		{
			if(oldType){
				byte[] data = {(byte)gameID, 11, (byte)(machineNumber/256), (byte)(machineNumber%256)};
				_NetIO.write(data);
			}else{
				if(GameNetworkMgr.Current == null)return;

				byte[] EnterGameBO=null;
				if(gameID == 28 || gameID == 30)
				{
					EnterGameBO=new byte[]{11, (byte)(machineNumber/256), (byte)(machineNumber%256),7,7};
				}
				else
				{
					EnterGameBO=new byte[]{11, (byte)(machineNumber/256), (byte)(machineNumber%256)};
				}
				GameNetworkMgr.Current.Write(EnterGameBO);
			}
		}
		
		/// <summary>
		/// Cancels any name query that nameAsk started, so a press released as a click does not
		/// also request a name; the throttle here is 1 second.
		/// </summary>
		public	void	clickEnter(int seat)
		{
			defaultClickSound();
			
			pressDetectionStart = false;

			if(Time.time - lastClick < 1f)
				return;
						
			lastClick = Time.time;
			
			enterOneMachine(seat);
		}

		/// <summary>
		/// Starts a 7-frame countdown in Update that sends the owner-name request for this seat
		/// unless clickEnter cancels it.
		/// </summary>
		public	void	nameAsk(int seat)
		{
			pressSeat = seat;
			pressCount = 0;
			pressDetectionStart = true;
		}
		
		private void	onAutoSelectMachine(GameObject go)
		{
			enterOneMachine(keepMachineNumber);
		}

		/// <summary>
		/// For the first six frames the scroll bar is set to a fixed value. The init block runs
		/// after it and overrides it: 1 on the first frame and 0 on the next two.
		/// </summary>
		void 	Update ()
		{
			if(!reseted)
			{
				pc++;
				this.myScrollBar.value	=	0.0004093029f;
				if(pc>5)
				{
					this.reseted				=	true;
				}
			}

			if(init < 3)
			{
				if(init == 0)
				{
					myScrollBar.value = 1;
				}
				else
				{
					myScrollBar.value = 0;
				}
				init ++;
			}
			
			if(pressDetectionStart)
			{
				pressCount ++;
				// Request code 3 carries the seat as high and low bytes, like the enter request.
				if(pressCount >= 7)
				{
					pressDetectionStart = false;
					if(oldType){
						byte[] data = {(byte)gameID, 3, (byte)(pressSeat/256), (byte)(pressSeat%256)};
						_NetIO.write(data);
					}else{
						if(GameNetworkMgr.Current == null)return;
						byte[] EnterGameBO=new byte[]{3, (byte)(pressSeat/256), (byte)(pressSeat%256)};
						GameNetworkMgr.Current.Write(EnterGameBO);
					}
				}
			}
		}
		/// <summary>
		/// Detaches every handler this class may have added, including the exchange handlers if an
		/// exchange is still pending, and resets the static silver flag.
		/// </summary>
		void OnDestroy()
		{
			UIInputMsgBox.ClearEvent(OnClickOk_InputMsgBox);
			UIInputMsgBox.ClearEvent(OnClickCanel_InputMsgBox);
			GameNetworkMgr.OnRcvNetworkData.Remove(NetworkHandle);

			if (myScrollBar != null) {
				if (myScrollBar.foregroundWidget != null) {
					UIEventListener.Get (myScrollBar.foregroundWidget.gameObject).onPress -= OnScrollBarPress;
				}
				
				if (myScrollBar.backgroundWidget != null) {
					UIEventListener.Get (myScrollBar.backgroundWidget.gameObject).onPress -= OnScrollBarPress;
				}
			}

			if (!XMain.isDestroy) {
				XMain.instance.onRcvAMGMsg -= OnRcvAMGMsg;
				if(XMain.instance.lobby != null){
					XMain.instance.lobby.onUpdateMoneyAndSilver -= OnUpdateMoneyAndSilver;
				}
			}
			isSilverMode =false;
		}
		
		/// <summary>
		/// Emptying objectLocations makes barMoved place nothing, so every pooled unit is hidden.
		/// </summary>
		public	void	clear()
		{
			objectLocations.Clear();
			myScrollBar.value = 0;
			resizeBasePanel();
			resetTick();
		}

		void resetTick()
		{
		}
		
		void 	resizeBasePanel()
		{
			barMoved();
		}

		/// <summary>
		/// Computes a 10-column x window around the scroll offset and gives each pooled unit the
		/// next seat inside it, then hides the unused units. For example, value 0.5 with vdelta
		/// 94184 gives 47092, a window of [46970, 48190), columns 385 to 394 and 30 units.
		/// </summary>
		public  void 	barMoved()
		{
			if(displayer == null){
				return;
			}

			if(displayer.Length == 0)
				return;
			
			if (myScrollBar == null)
				return;
			
			currentPosition = vdelta*myScrollBar.value;
			uplimit = currentPosition-fixedWidth;
			downlimit = currentPosition+fixedWidth*(visibleW+1);
			
			
			index=0;
			for(a=0; a<objectLocations.Count; ++a)
			{
				temp	=	(Vector3)objectLocations[a];
				
				if(temp.x>=uplimit && temp.x <downlimit)
				{
					//place
					localTrans.x =	temp.x-halfFullWidth+halfFixedWidth;
					localTrans.y =	temp.y;
					
					if(index<displayer.Length && displayer[index] != null)
					{
						displayer[index].transform.localPosition = localTrans;
						repaintAsk(a,displayer[index]);
						displayer[index].SetActive (true);
						index++;
					}
				}
			}
			
			if(index < displayer.Length)
			{
				for(a=index; a<displayer.Length; ++a)
				{
					if(displayer[a] != null){
							displayer[a].SetActive (false);
					}
				}
			}
			
		}

		/// <summary>
		/// Column-major layout: seat index 7 with 3 rows lands in column 2 and row 1, so x = 244
		/// and y = -174 + 170 = -4.
		/// </summary>
		void addAUnitDataOnly(int sequence)
		{
			Vector3 itemPosition = subUnitPrefab.transform.localPosition;
			
			itemPosition.x	=	fixedWidth*(sequence / visibleH);
			itemPosition.y	=	-fixedHeight*(sequence % visibleH)+middleDelta;
			
			objectLocations.Add(itemPosition);
		}

		public  void     resize()
		{
			resizeBasePanel();
			resetTick();
		}

		void OnScrollBarPress(GameObject Sender, bool bPress)
		{
			bScrollBarPress = bPress;
		}

		/// <summary>
		/// True while the scroll view is being dragged or the scroll bar is held.
		/// </summary>
		public bool IsScroll()
		{
			if ((m_ScrollView && m_ScrollView.isDragging) || bScrollBarPress)
				return true;

			return false;
		}

		public void UpdateToScrollBarPos()
		{
			m_ScrollView.UpdatePosition();
		}
		
		/// <summary>
		/// In normal mode it redraws every unit and also refreshes info when renewInfo asked for
		/// it. In forced mode it redraws only the unit showing forceSeat.
		/// </summary>
		private void	repaintAsk(int dataIndex, GameObject displayer)
		{
			MachineUnit askElement	=	displayer.GetComponent<MachineUnit>();
			SeatData	askData		=	record[dataIndex];

			if(forceDraw == false)
			{
				askElement.redrawSetup(askData, forceDraw);

				if(m_bRenewInfo)
				{
					askElement.setInfo();
				}
			}
			else
			{
				if(forceSeat == dataIndex)
				{
					askElement.redrawSetup(askData, forceDraw);
				}
			}
		}

		public	void	defaultClickSound()
		{
			if (XMain.isDestroy) return;
			if (XMain.instance.lobby != null) {
				if (XMain.instance.lobby.sounds != null) {
					XMain.instance.lobby.sounds.Play ("btnOpenInfo", false);
				}
			}
		}

		/// <summary>
		/// index, a, temp and localTrans are working fields that barMoved overwrites on each call.
		/// </summary>
		private int index=0;
		private int a=0;
		/// <summary>
		/// Kept machine number from RxOldReserveData; exit clears it, and while it is positive
		/// OldRandomSeat enters it instead of picking at random.
		/// </summary>
		private int iKeepNo=0;
		private int keepMachineNumber;
		private bool pressDetectionStart;
		private int pressCount;
		private int pressSeat;
		/// <summary>
		/// Shared click throttle time; the reserve packet handlers reset it to 0.
		/// </summary>
		private float lastClick;
		private int currentPanelWidth;
		private float halfFullWidth;
		private float halfFixedWidth;
		private Vector3 localTrans = new Vector3(0, 0, 0);
		private Vector3 temp = new Vector3(0, 0, 0);
		/// <summary>
		/// Same 2-second throttle and random pick as randomSeat, but a kept machine takes
		/// precedence, and entry goes through the overload that handles silver games.
		/// </summary>
		public void OldRandomSeat(GameObject go)
		{
			m_bFull = false;
			
			defaultClickSound();
			
			if(Time.time - lastClick < 2f)
				return;
			
			lastClick = Time.time;

			if(iKeepNo > 0)
			{
				enterOneMachine(iKeepNo, go);
			}
			else
			{
				int select;
				bool[] state = new bool[totalMachine];
				while(true)
				{
					select = UnityEngine.Random.Range(0, totalMachine);
					state[select] = true;
					if(record[select].seatStatus == 0)
						break;
					bool full = true;
					for(int i = 0; i < totalMachine; i++)
					{
						full &= state[i];
					}
					if(full)
					{
						m_bFull = true;
						break;
					}
				}

				enterOneMachine(select + 1, go);
			}
		}

		/// <summary>
		/// Disables the old view's enter button first. For silver games, when the silver-coin
		/// button or silver mode is active, silver is below 10,000 and money is positive, it opens
		/// the exchange input box and sends nothing. In the other cases it builds the usual enter
		/// packet; if the type is not OldMachine the packet stays null and nothing is written.
		/// </summary>
		private void	enterOneMachine(int machineNumber, GameObject go)
		{
			m_OldMachine.SetEnterButtonEnable(false);
			if(oldType){
				byte[] data = {(byte)gameID, 11, (byte)(machineNumber/256), (byte)(machineNumber%256)};
				_NetIO.write(data);
			}else{
				if(GameNetworkMgr.Current == null)return;
				byte[] EnterGameBO=null;
				if(m_OldMachine.GetIsSilverGame())
				{
					if(go.name =="BtnSilverCoin" || isSilverMode)
					{
						if(Lobby.BasicInfo.Silver < 10 * 1000L && Lobby.BasicInfo.Money > 0)
						{
							UIInputMsgBox.Show("兌換銀幣:請輸入星幣數量[1:100]",OnClickOk_InputMsgBox,OnClickCanel_InputMsgBox,UIInput.Validation.Integer,8);
						}
						else if (gameID == 28 || gameID == 30) { 
							EnterGameBO = new byte[] { 11, (byte)(machineNumber / 256), (byte)(machineNumber % 256), 7, 7 };
						} else {
							EnterGameBO = new byte[] { 11, (byte)(machineNumber / 256), (byte)(machineNumber % 256) };
						}
					}
					else if(gameID == 28 || gameID == 30)
					{
						EnterGameBO=new byte[]{11, (byte)(machineNumber/256), (byte)(machineNumber%256),7,7};
					}
					else
					{
						EnterGameBO=new byte[]{11, (byte)(machineNumber/256), (byte)(machineNumber%256)};
					}
				}
				else if(m_MachineType == enuMachineType.OldMachine)
				{
					if(gameID == 28 || gameID == 30)
					{
						EnterGameBO=new byte[]{11, (byte)(machineNumber/256), (byte)(machineNumber%256),7,7};
					}
					else
					{
						EnterGameBO=new byte[]{11, (byte)(machineNumber/256), (byte)(machineNumber%256)};
					}
				}
				if(EnterGameBO != null)
				{
					GameNetworkMgr.Current.Write(EnterGameBO);
				}
			}
		}
		
		/// <summary>
		/// The stream transport sends only the two-byte enter code. Otherwise the second byte flags
		/// mixed games with 1 or 0, silver requests go through the exchange prompt or
		/// sendEnterSilverSeat, and multi-ratio sends the ratio as high then low byte: 1000 gives
		/// 3, 232.
		/// </summary>
		public	void	EnterSingleMachine(GameObject go)
		{
			m_bFull = false;
			
			defaultClickSound();
			
			if(Time.time - lastClick < 2f)
				return;
			
			lastClick = Time.time;
			
			m_SingleMachine.SetEnterButtonEnable(false);
			if(oldType){
				byte[] data = {(byte)gameID, 11};
				_NetIO.write(data);
			}else{
				if(GameNetworkMgr.Current == null)return;

				byte[] EnterGameBO;
				if(m_SingleMachine.GetIsSilverGame())
				{
					if(go.name =="BtnSilverCoin" || isSilverMode)
					{
						// Skipped during teaching, so that flow goes straight to the silver seat
						// request.
						if(!TeachMgr.isTeaching () && Lobby.BasicInfo.Silver < 10 * 1000L && Lobby.BasicInfo.Money > 0)
						{
							UIInputMsgBox.Show("兌換銀幣:請輸入星幣數量[1:100]",OnClickOk_InputMsgBox,OnClickCanel_InputMsgBox,UIInput.Validation.Integer,8);
							return;
						}
						
						sendEnterSilverSeat();
					}
					else
					{
						EnterGameBO=new byte[]{11, (byte)(GameFramework.IsMixGame(gameID)?1:0)};
						GameNetworkMgr.Current.Write(EnterGameBO);
					}
				}
				else if(m_MachineType == enuMachineType.SingleMachine)
				{
					EnterGameBO=new byte[]{11,  (byte)(GameFramework.IsMixGame(gameID)?1:0)};
					GameNetworkMgr.Current.Write(EnterGameBO);
				}
				else if(m_MachineType == enuMachineType.MultiRatioMachine)
				{
					EnterGameBO=new byte[]{11,
								 (byte)(m_MultiRatioMachine.GetSelectedRatio() >> 8 &0xFF), 
								 (byte)(m_MultiRatioMachine.GetSelectedRatio()&0xFF)};

					GameNetworkMgr.Current.Write(EnterGameBO);
					m_MultiRatioMachine.OnClickEnterMulti();
				}
			}
		}
		
		/// <summary>
		/// The flag lasts for this one redraw, so each visible unit also gets setInfo.
		/// </summary>
		public void renewInfo()
		{
			m_bRenewInfo = true;
			barMoved();
			m_bRenewInfo = false;
		}
		
		/// <summary>
		/// Empty, non-numeric or non-positive input shows a message box and re-enables the enter
		/// button; a positive count starts the exchange.
		/// </summary>
		void OnClickOk_InputMsgBox(GameObject go,string InputValue)
		{
			if(string.IsNullOrEmpty(InputValue))
			{
				UIMsgBox.Show("未輸入數量",null,null,MsgBoxType.MsgBoxType_Ok);
				m_SingleMachine.SetEnterButtonEnable(true);
			}
			else
			{
				int iValue;
				if(int.TryParse(InputValue,out iValue))
				{
					if(iValue <=0)
					{
						UIMsgBox.Show("數量錯誤",null,null,MsgBoxType.MsgBoxType_Ok);
						m_SingleMachine.SetEnterButtonEnable(true);
					}
					else
					{
						sendExchangeSilverCoin(iValue);
					}
				}
				else
				{
					UIMsgBox.Show("數量錯誤",null,null,MsgBoxType.MsgBoxType_Ok);
					m_SingleMachine.SetEnterButtonEnable(true);
				}
			}
		}
		
		/// <summary>
		/// Cancelling the exchange still asks for a silver seat.
		/// </summary>
		void OnClickCanel_InputMsgBox(GameObject go,string InputValue)
		{
			sendEnterSilverSeat();
		}
		
		/// <summary>
		/// One-shot handler: it closes the loading overlay, shows the message and unsubscribes both
		/// exchange handlers.
		/// </summary>
		void OnRcvAMGMsg(string msg)
		{
			XMain.instance.DestroyLoading();
			UIMsgBox.Show(msg,null,null,MsgBoxType.MsgBoxType_Ok);
			XMain.instance.onRcvAMGMsg -= OnRcvAMGMsg;
			if(XMain.instance.lobby != null){
				XMain.instance.lobby.onUpdateMoneyAndSilver -= OnUpdateMoneyAndSilver;
			}
		}

		/// <summary>
		/// Sends code 0x07 followed by the count bytes. Only a successful write subscribes the
		/// result handlers and shows a 10-second loading overlay, but the silver seat request is
		/// sent either way.
		/// </summary>
		void sendExchangeSilverCoin(int iCount)
		{
			byte[] bo=ByteTool.Concat(new byte[][]{new byte[]{0x07},ByteTool.GetBytes(iCount)});
			if(GameNetworkMgr.Current.Write(bo) == true)
			{
				XMain.instance.onRcvAMGMsg += OnRcvAMGMsg;
				XMain.instance.ShowLoading(null,10,true);
				if(XMain.instance.lobby != null){
					XMain.instance.lobby.onUpdateMoneyAndSilver += OnUpdateMoneyAndSilver;
				}
			}
			sendEnterSilverSeat();
		}

		/// <summary>
		/// Any balance update counts as success and goes through OnRcvAMGMsg, which shows a fixed
		/// message and unsubscribes.
		/// </summary>
		void OnUpdateMoneyAndSilver(long money,long silver)
		{
			XMain.instance.lobby.onUpdateMoneyAndSilver -= OnUpdateMoneyAndSilver;
			OnRcvAMGMsg("兌換成功");
		}

		void recvExchangeSilverCoinFail()
		{
			m_SingleMachine.SetEnterButtonEnable(true);
		}

		/// <summary>
		/// The second byte is 2 for mixed games and 1 otherwise; it also turns on isSilverMode for
		/// later clicks.
		/// </summary>
		void sendEnterSilverSeat()
		{
			byte[] bo=new byte[]{11, (byte)(GameFramework.IsMixGame(gameID)?2:1)};
			isSilverMode=true;
			GameNetworkMgr.Current.Write(bo);
		}
}
