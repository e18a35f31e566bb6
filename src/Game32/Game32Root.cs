/*
 * Root of game 32. It holds three pages (children Page1 to Page3), switches between them with an
 * optional looping background sound, and builds a name-to-atlas lookup. It also dispatches server
 * packets by their first byte to Game32Main and Game32Page2. A static _instance is set in Awake
 * and cleared in OnDestroy, and the static members return null, false or do nothing while it is
 * unset.
 */
using UnityEngine;

using System.Collections.Generic;

namespace Game32
{
public class Game32Root : GameInstance
{
    /// <summary>
    /// Read only through bTestMode; when true, SoundManager.GetSound returns null, so no clip
    /// plays.
    /// </summary>
    public bool _bTestMode;
    
    /// <summary>
    /// Values double as indexes into page, pageBackSountID and _MachineNameLbl: 0 is Page1, 2 is
    /// Page3.
    /// </summary>
    public enum PageState
    {
        PAGE_MAIN = 0,
        PAGE_RATE,
        PAGE_MARRY,
    }

    public Public.CGameControlMgr cGameControlMgr;

	[HideInInspector]	
	public Game32Page2 Game32Page2;
	[HideInInspector]	
	public Game32Page3 Game32Page3;
	
	[HideInInspector]	
	public bool isReceiveResult;

	[HideInInspector]	
	public AudioSource nowPlaySound;

	[HideInInspector]	
	public int currentPage;
	private static int MAX_PAGE_NUM;	

	private static Game32Root _instance = null;
	/// <summary>
	/// Searches the scene when Awake has not run yet; can still return null if no Game32Root
	/// exists.
	/// </summary>
	public static Game32Root GetInstance
	{
		get
		{
            if (_instance == null)
			{
				Game32Root o = Object.FindObjectOfType(typeof(Game32Root)) as Game32Root;
				if (o != null) _instance = o;
			}
			return _instance;
		}
	}

	public static bool bTestMode
	{
		get 
		{
			if (_instance != null) 
			{
				return _instance._bTestMode;
			}
			return false;
		}
	}


    /// <summary>
    /// Write-only: setting true disables the lobby's back button, false enables it.
    /// </summary>
    public static bool bLockOut
    {
        set 
		{
			Lobby.BasicInfo.BackEnabled = !value;
        }
    }

    public UIAtlas[] AllAtlas;
    private Dictionary<string, UIAtlas> _dictName2Atlas = new Dictionary<string, UIAtlas>();
    /// <summary>
    /// Reads through the static instance, so it returns null once OnDestroy has run, even when
    /// asked on this object.
    /// </summary>
    public Dictionary<string, UIAtlas> dictName2Atlas {
        get { 
            if (_instance == null) 
                return null;
            return _instance._dictName2Atlas; 
        }
    }   

    /// <summary>
    /// Background sound index per page: none for the main page, clip 16 for Page2, clip 24 for
    /// Page3.
    /// </summary>
    private int[] pageBackSountID = new int[] { -1, 16, 24 };
    private GameObject[] page = new GameObject[3];
    private UILabel[] _MachineNameLbl = new UILabel[3];
   
    /// <summary>
    /// On page 0 the value is ignored and Game32Main gets cGameControlMgr.machineNo instead. On
    /// other pages the label is looked up on first use and then set to value. Example: currentPage
    /// 1 finds "Page2/inside/Text/MachneNumber".
    /// </summary>
    public string MachineName
    {
        set
        {
            if (_MachineNameLbl[currentPage] == null)
            {
                if (currentPage == 0)
                {
                    if (_MachineNameLbl[currentPage] != null)
                        _MachineNameLbl[currentPage].text = cGameControlMgr.machineNo.ToString();
                    Game32Main.GetInstance.machineName = cGameControlMgr.machineNo.ToString();
                }
                else {
                _MachineNameLbl[currentPage] = gameObject.transform.Find("Page" + (currentPage + 1) + "/inside/Text/MachneNumber").GetComponent<UILabel>();       
                }
               
            }
            
            if (currentPage != 0)
                _instance._MachineNameLbl[_instance.currentPage].text = value;
        }
    }

    // Use this for initialization
	void Awake()
	{
		// Set before Init so static members work from this point.
		_instance = this;
		for(int i = 0 ; i < 3 ; i++ )
        {
            // Requires children named Page1, Page2 and Page3; a missing one makes Find return null
            // and the .gameObject access throws.
            page[i] = gameObject.transform.Find("Page"+(i+1).ToString()).gameObject;
        }

		Game32Page2 = page[1].GetComponent<Game32Page2>();
		Game32Page3 = page[2].GetComponent<Game32Page3>();
		Init();
        SetAtlas();
    }

    /// <summary>
    /// Ignored with no instance, an out-of-range index or the current page. The old page is hidden
    /// only when bColseNow is true. Example: ChangePage(2) from 0 keeps Page1 active, shows Page3,
    /// stops the previous loop and starts clip 24 looping.
    /// </summary>
    public static void ChangePage(int nPage, bool bShowRateGet = false, bool bColseNow = false)
    {
        if (_instance == null) 
            return;

        if (nPage < 0 || nPage >= _instance.page.Length) 
            return;

        if (_instance.currentPage != nPage) {
            _instance.page[_instance.currentPage].SetActive(!bColseNow);
            _instance.currentPage = nPage;

            _instance.page[_instance.currentPage].SetActive(true);
            if (_instance.nowPlaySound != null){
                _instance.nowPlaySound.Stop();
                _instance.nowPlaySound = null;
            }

            if (_instance.pageBackSountID[nPage] != -1){
                _instance.nowPlaySound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(_instance.pageBackSountID[nPage]), true);
            }

            // Rate display is triggered only when returning to the main page.
            if (bShowRateGet && nPage == 0) {
                Game32Main.GetInstance.ShowRateGet();
            }
        }
    }

	/// <summary>
	/// Shows only Page1 and marks it current; any playing page sound is left running.
	/// </summary>
	public void Init()
    {
        currentPage = (int)PageState.PAGE_MAIN;
		for(int i = 0 ; i < 3 ; i++ )
        {
            if (i == currentPage)
            {
                page[i].SetActive(true);
            }
            else
            {
                page[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate atlas name, so atlas names must be unique.
    /// </summary>
    void SetAtlas() {

        for (int i = 0; i < AllAtlas.Length; i++)
        {
            _dictName2Atlas.Add(AllAtlas[i].name, AllAtlas[i]);
        }
    }

    public void serverRateResult(bool bSet) {
        Game32Page2.SetServerRateResul(bSet);
    }

	void OnDestroy()
	{
		_instance = null;
        _dictName2Atlas.Clear();
        if (nowPlaySound != null){
            nowPlaySound.Stop();
            nowPlaySound = null;
        }
		
	}

	/// <summary>
	/// Mutes music, then reads the packet. Byte 0 is skipped as header, then the machine number
	/// (read with width 2), then 15 unsigned bytes of result data. Root Init runs before
	/// Game32Main's Init and initial.
	/// </summary>
	public override void gameInitialData(byte[] data)
	{
        MusicPlayer.Mute();
		ByteArray byteArray = new ByteArray(data);

        byteArray.position = 1;                                 //封包頭
        int machineNo = ByteArray.readInt(byteArray, 2);        //機台號碼
		cGameControlMgr.machineNo = machineNo;
        Game32Main.GetInstance.machineName = machineNo.ToString();

		Init();
        Game32Main.GetInstance.Init();

        int nLen = 15;
		int[] resultData = new int[nLen];
		for(int i = 0 ; i < nLen ; ++i )
		{
			int d = byteArray.readUnsignedByte();
			resultData[i] = d;
		}

        Game32Main.GetInstance.initial(resultData);
	}

	/// <summary>
	/// Stops every coroutine on CoroutineMgr and resets the slot state to uppic.
	/// </summary>
	public override void backToSelector()
	{
        CoroutineMgr.Instangce.StopAllCoroutines();
		Game32Main.GetInstance.currentSlotState = Game32Main.SlotState.uppic;
	}


		/// <summary>
	/// 用來處理 server 傳送過來的 bytes 
	/// </summary>
	public override void NetworkHandle(ref byte[] Data)
	{
		// The first byte selects the handler, and unknown codes are dropped. Handler return values
		// are not used.
		switch (Data[0])					
		{
        case  21: { bool bRet = handleOnGameRun(ref Data); } break;
        case  22: { bool bRet = handleOnGameCheck(ref Data); } break;
        case  23: { bool bRet = handleOnGameBounds(ref Data); } break;

        case 183: handleOnInitHistoryData(ref Data);  break;
        case 184: handleOnUpdateHistoryData(ref Data); break;
                
            default:
			break;
		}
    }

    
    /// <summary>
    /// The whole packet, header byte included, goes to Game32Main.
    /// </summary>
    private bool handleOnGameRun(ref byte[] Data)
    {

        Game32Main.GetInstance.OnNetStart(Data);
        return true;

    }

    private bool handleOnGameCheck(ref byte[] Data)
    {
        ByteArray byteArray = new ByteArray(Data);
        byteArray.position = 1;
        // Read from offset 1 with width 4 and passed on unchanged.
        int result = ByteArray.readInt(byteArray, 4);                           //結果值 true or false

        Game32Main.GetInstance.serverFinalCheck(result);
        return true;
    }

    private bool handleOnGameBounds(ref byte[] Data)
    {
        ByteArray byteArray = new ByteArray(Data);
        byteArray.position = 1;
        int result = byteArray.readUnsignedByte();           //結果

        // Any nonzero byte counts as a success.
        if (result == 0)
            Game32Page2.SetServerRateResul(false);
        else
            Game32Page2.SetServerRateResul(true);

        return true;
    }

    /// <summary>
    /// Both history handlers forward the raw packet, header byte included.
    /// </summary>
    private void handleOnInitHistoryData(ref byte[] Data)
    {
        Game32Main.GetInstance.SetInitHistoryData(Data);
    }

    private void handleOnUpdateHistoryData(ref byte[] Data)
    {
        Game32Main.GetInstance.SetNextDayHistoryData(Data);
    }
}
}
