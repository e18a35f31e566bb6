/*
 * Fills one machine entry. Init sets artwork from the atlas by game ID, loads texts from the
 * machine info manager and lays out the silver or normal variant with the Enter buttons disabled.
 * ParseReserveData then reads the seat state from server bytes and calls SetSeat_Emtpy or
 * SetSeat_Reserve. These pick the button art, re-enable the buttons and set
 * MachineSelector.isSilverMode. MultiRatioMachine overrides Init and ParseReserveData and calls
 * the base first, so the base fields are consumed before its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISingleMachine : MonoBehaviour
{
    public UISprite m_spGameView;
    public UISprite m_spGameType;
    public UISprite m_spItem;
    public UISprite m_spGameSeat;

    public UISprite m_spSeat;

    public UILabel m_txtLogo;
    public List<UILabel> m_listTxtInfo = new List<UILabel> { };
    public UILabel m_txtBtnText;
    public UILabel m_txtMachineNo;
    public UILabel m_txtReserveTime;
    public UILabel m_txtMaxUnlimitTip;
	public List<GameObject> m_listStatusObj;

	public UIButton m_btnEnter;

    public UILabel m_txtReserveSilver;
	public GameObject m_goContext;
    public GameObject m_goSeat;
	public GameObject m_goSeatEmptySilver;
	public GameObject m_goSeatEmptyNoSilver;

    /// <summary>
    /// Set by Init and used by ParseReserveData to choose between the two byte layouts.
    /// </summary>
    private byte m_iGameID;
    /// <summary>
    /// Set by Init; it also decides which empty-seat object and whether the Enter button
    /// SetSeat_Emtpy shows.
    /// </summary>
    private bool m_bIsSilverGame;

    public UIButton m_btnNormal;
    public UIButton m_btnSilverCoin;

    public bool GetIsSilverGame()
    {
        return m_bIsSilverGame;
    }

    public virtual void Init(byte gameID, Lobby.GameEntry.Type gameType, UIAtlas atlas, bool isSilverGame)
    {
        m_iGameID = gameID;
        m_bIsSilverGame = isSilverGame;

        m_spGameView.atlas = atlas;
        // Sprite names use a two-digit ID: ID 5 gives "view_05", "r0_05" and later "game_card_05".
        m_spGameView.spriteName = "view_" + m_iGameID.ToString("00");

        m_spGameSeat.atlas = atlas;
        m_spGameSeat.spriteName = "r0_" + m_iGameID.ToString("00");

        m_spGameType.spriteName = GetGameTypeSpriteName(gameType);

        m_spSeat.atlas = atlas;
        m_spSeat.spriteName = GetSeatSpriteName(gameType);

        // If the info manager is missing, an error is reported and the method returns with the
        // texts, layout and button state not set.
        if (CMachineInfoFileMgr.instance == null)
        {
            XMain.instance.onErrorPacket();
            return;
        }

        MachineInfoData tMIData = CMachineInfoFileMgr.instance.GetDataByGameID(m_iGameID);
        m_txtLogo.text = tMIData.sIntro;

        // Requires at least three labels in m_listTxtInfo; index 2 is written only for silver
        // games.
        m_listTxtInfo[0].text = "‧ " + tMIData.sInfo1;
        m_listTxtInfo[1].text = "‧ " + tMIData.sInfo2;
        // The tip is empty when iMaxUnlimit is 0 and otherwise ends with that limit; for the IDs
        // checked below it is then replaced regardless.
        m_txtMaxUnlimitTip.text = tMIData.iMaxUnlimit != 0 ? "※高額鑰匙：開啟高額模式，使押注上限提升至" + tMIData.iMaxUnlimit : string.Empty;

        if (m_iGameID == 16 ||
           m_iGameID == 12 ||
           m_iGameID == 6 ||
           m_iGameID == 15 ||
           m_iGameID == 18 ||
           m_iGameID == 26 ||
           m_iGameID == 31)
        {
            m_txtMaxUnlimitTip.text = "※此遊戲館無任何道具卡可使用。";
        }
        else if (m_iGameID == 47)
        {
            m_txtMaxUnlimitTip.text = string.Empty;
        }

        m_spItem.atlas = atlas;
        m_spItem.spriteName = "game_card_" + m_iGameID.ToString("00");
        // Sizes the sprite to its own pixel dimensions after the name is set.
        m_spItem.MakePixelPerfect();

        if (m_txtReserveSilver != null) {
            m_txtReserveSilver.text = Utility.RentetiaUtility.GetSystemMsg(21262);
        }

        // Stays disabled until reserve data reaches SetSeat_Emtpy or SetSeat_Reserve, or a failed
        // enter response re-enables it.
        SetEnterButtonEnable(false);

		// seats
		if (m_goContext != null) {
			m_goContext.gameObject.SetActive (true);
		}
		// Silver games hide Enter and show the silver empty-seat object; their item, seat and tip
		// positions match the default branch of the normal layout.
		if (isSilverGame) {
            if (m_btnEnter != null) m_btnEnter.gameObject.SetActive(false);
			if (m_goSeatEmptyNoSilver != null) {
				this.m_goSeatEmptyNoSilver.SetActive(false);
			}
			if (m_goSeatEmptySilver != null) {
				this.m_goSeatEmptySilver.SetActive (true);
			}
			
            m_listTxtInfo[2].text = "‧ 星幣機台可使用：";

            if (m_spItem != null) {
                m_spItem.transform.localPosition = new Vector3(490f, -354f, 0f);
            }
            if (m_goSeat != null) {
                m_goSeat.transform.localPosition = new Vector3(635, -490, 0f);
            }
            if (m_txtMaxUnlimitTip != null) {
                m_txtMaxUnlimitTip.transform.localPosition = new Vector3(512f, -472f, 0f);
            }
        }
        else
        {
            if (m_btnEnter != null) m_btnEnter.gameObject.SetActive(true);
            if (m_goSeatEmptyNoSilver != null) {
                this.m_goSeatEmptyNoSilver.SetActive(true);
            }
            if (m_goSeatEmptySilver != null) {
                this.m_goSeatEmptySilver.SetActive(false);
            }

            // Game 47 alone gets its own positions for the item, seat and tip.
            if (m_iGameID == 47)
            {
                if (m_spItem != null) {
                    m_spItem.transform.localPosition = new Vector3(470, -313, 0f);
                }
                if (m_goSeat != null) {
                    m_goSeat.transform.localPosition = new Vector3(635, -504, 0f);
                }
                if (m_txtMaxUnlimitTip != null) {
                    m_txtMaxUnlimitTip.transform.localPosition = new Vector3(670f, -365f, 0f);
                }
            }
            else
            {
                if (m_spItem != null) {
                    m_spItem.transform.localPosition = new Vector3(490f, -354f, 0f);
                }
                if (m_goSeat != null) {
                    m_goSeat.transform.localPosition = new Vector3(635, -490, 0f);
                }
                if (m_txtMaxUnlimitTip != null) {
                    m_txtMaxUnlimitTip.transform.localPosition = new Vector3(512f, -472f, 0f);
                }
            }
        }

        
    }

    public virtual void ParseReserveData(ByteArray Data)
    {
        // Data is a shared cursor: fields are read in order, and whatever this method leaves is
        // read by an override afterwards. An empty seat consumes only the machine number.
        if (!GameFramework.IsMixGame(m_iGameID))
        {
            // Normal layout: a 2-byte machine number (0 means empty), a long FILETIME converted to
            // local time, then an optional type byte.
            int iMachineNo = Data.readInt(2);

            if (iMachineNo == 0)
            {
                SetSeat_Emtpy();
            }
            else
            {
                System.DateTime reserveTime = System.DateTime.FromFileTime(Data.readLong());
                string type = string.Empty;

                if (Data.available > 0)
                {
                    type = ConvertToMachineTypeString(Data.readUnsignedByte());
                }
                else
                {
                    // Without a type byte the 星幣 suffix is used, the same as types 0 and 1.
                    type = "/星幣";
                }

                SetSeat_Reserve(iMachineNo, reserveTime, type);
            }
        }
        else {
			// Mix-game layout: a 4-byte machine number, a FILETIME, then a length-prefixed string;
			// "1" gives the 星幣 suffix and any other text gives 銀幣.
			int iMachineNo = Data.readInt (4);
			if (iMachineNo == 0) {
				SetSeat_Emtpy ();
			} else {
				System.DateTime reserveTime = System.DateTime.FromFileTime (Data.readLong ());
				int length = Data.readInt (2);
				string type = Data.readString (length);
				SetSeat_Reserve(iMachineNo, reserveTime, type == "1" ? "/星幣": "/銀幣");
			}
        }
    }

    public virtual void OnRecvEnterResponse(bool sucess)
    {
        // Success leaves the buttons disabled; only a failure re-enables them.
        if (!sucess)
        {
            SetEnterButtonEnable(true);
        }
    }

    protected virtual void SetSeat_Emtpy()
    {
        m_spGameSeat.alpha = 1f;
        m_txtBtnText.text = "隨機選台";
		// Index 0 is shown for an empty seat and index 1 for a reserved one, so m_listStatusObj
		// needs two entries.
		m_listStatusObj[0].SetActive(true);
		m_listStatusObj[1].SetActive(false);
		if (m_bIsSilverGame) {
			this.m_btnEnter.gameObject.SetActive (false);
			this.m_goSeatEmptyNoSilver.SetActive (false);
			this.m_goSeatEmptySilver.SetActive (true);
		} else {
			this.m_btnEnter.gameObject.SetActive (true);
			this.m_goSeatEmptyNoSilver.SetActive (true);
			this.m_goSeatEmptySilver.SetActive (false);
		}
		this.m_btnEnter.normalSprite = "btn_random1";
		this.m_btnEnter.pressedSprite = "btn_random2";
		this.m_btnEnter.disabledSprite = "btn_random3";

		SetEnterButtonEnable(true);
		// An empty seat always clears silver mode.
		MachineSelector.isSilverMode = false;
    }

    protected virtual void SetSeat_Reserve(int iMachineNo, System.DateTime reserveTime, string type)
    {
        m_spGameSeat.alpha = 0f;
        m_txtBtnText.text = "登入機台";
        m_listStatusObj[0].SetActive(false);
        m_listStatusObj[1].SetActive(true);
        // Machine 12 with type byte 2 reads "No.12/銀幣".
        m_txtMachineNo.text = "No." + iMachineNo + type;
        m_txtReserveTime.text = reserveTime.ToString("yyyy/MM/dd HH:mm");
        this.m_btnEnter.gameObject.SetActive(true);
        this.m_goSeatEmptyNoSilver.SetActive(false);
        this.m_goSeatEmptySilver.SetActive(false);
		this.m_btnEnter.normalSprite = "btn_enter1";
		this.m_btnEnter.pressedSprite = "btn_enter2";
		this.m_btnEnter.disabledSprite = "btn_enter3";
		SetEnterButtonEnable(true);
        // Silver mode follows the suffix: only text containing 銀幣 turns it on.
        if(type.Contains("銀幣"))  {
            MachineSelector.isSilverMode = true;
        }else {
            MachineSelector.isSilverMode = false;
        }
    }
    /// <summary>
    /// The Enter, normal and silver-coin buttons always change together, so all three must be
    /// assigned.
    /// </summary>
    public void SetEnterButtonEnable(bool isEnable)
	{
		m_btnEnter.isEnabled = isEnable;
		m_btnNormal.isEnabled = isEnable;
		m_btnSilverCoin.isEnabled = isEnable;
	}

    protected string GetGameTypeSpriteName(Lobby.GameEntry.Type gameType)
    {
        switch (gameType)
        {
            case Lobby.GameEntry.Type.Slot:
                return "bar_slot";
            case Lobby.GameEntry.Type.Classic:
                return "bar_classic";
            case Lobby.GameEntry.Type.TigerSlot:
                return "bar_tiger";
            case Lobby.GameEntry.Type.PachiSlot:
                return "bar_pachi";
            case Lobby.GameEntry.Type.Special:
                return "bar_spical";
            case Lobby.GameEntry.Type.TableGame:
                return "bar_table";
            // Types without a case get an empty sprite name.
            default:
                return string.Empty;
        }
    }

    protected string GetSeatSpriteName(Lobby.GameEntry.Type gameType)
    {
        switch (gameType)
        {
            case Lobby.GameEntry.Type.PachiSlot:
                return "r2_4pachi";
            // Only PachiSlot has its own seat sprite; every other type shares the slot one.
            default:
                return "r2_1slot";
        }
    }

    protected string ConvertToMachineTypeString(byte typeValue) {
        switch(typeValue ){
            // Types 0 and 1 map to the same suffix; unknown values give an empty suffix, so the
            // machine number shows alone.
            case (byte)0:
                return "/星幣";
            case (byte)1:
                return "/星幣";
            case (byte)2:
                return "/銀幣";
            default:
                return string.Empty;
        }
    }
}
