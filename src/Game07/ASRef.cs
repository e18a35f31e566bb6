using UnityEngine;
using Lobby;
namespace Game07
{
public class ASRef : MonoBehaviour
{
    /// <summary>
    /// Read through the instance property. Release sets it back to null, after which instance
    /// returns null.
    /// </summary>
    public static ASRef _instance;
 public Game07Center m_GameCenter;
    public ASTheFrameMgr ASTheFrameMgr;
    public GameObject Athena;
    public UISprite constellaton;
    public ASAnimationAction AthenaOver;
    public UISprite[] SpriteBingoLight;
    public UISprite[] SpriteRunFrame;
    public UISprite[] SpriteRunLight;
    public UISprite DX_ATHNumber;
    public UISprite BarBack;
    public GameObject BarFront;
    public GameObject SlotBaseParticle;
    public GameObject SlotBaseWordx2;
    public GameObject SlotBaseWordx4;
    public UITexture BGStarB1;
    public UITexture BGStarB2;
    public UITexture BGStarF1;
    public UITexture BGStarF2;
    public UILabel[] LabelBingo;
    public UILabel LabelLineBingo;
    public UILabel LabelYABingo;
    /// <summary>
    /// ASTheFrameMgr.FrameFinish turns this button's isEnabled off each time a frame stops rolling.
    /// </summary>
    public UIButton BarPull;

    //音樂資源
    public AudioClip ngBgm;
    public AudioClip ngWin;
    public AudioClip ngWinAniStart;
    public AudioClip ngWinAniLoop;
    /// <summary>
    /// Played once by a frame when its roll reaches autoStopTick, and by ASTheFrameMgr.StopAll.
    /// </summary>
    public AudioClip ngWinAni;
    public AudioClip ngWinAniEnd;
    public AudioClip fgAni;
    public AudioClip sgAni;
    public AudioClip sgWin;

    /// <summary>
    /// Played by ASTheFrameMgr once all frames have stopped, but only if some frame's Tag is "0".
    /// </summary>
    public AudioClip slotAthena;
    /// <summary>
    /// Played as a loop by ASTheFrameMgr.StartRoll while the frames roll.
    /// </summary>
    public AudioClip bgAthenaSlot;

    public Public.CGameControlMgr m_GameControl;

    public GameObject m_Athena7;
    public GameObject m_Jackpot;

    [HideInInspector]
    public string m_sRcvData = string.Empty;

    public static bool _DebugMod = false;

    public  static ASRef instance
    {
        get
        {
            return _instance;
        }
    }
    public void Release()
    {
    _instance = null;
    }
    //===============
    private Lobby.BasicInfo _basicInfo;
    /// <summary>
    /// Looks up the BasicInfo in the scene on first use and caches it. If none is found, the cached
    /// value stays null and every later read searches again.
    /// </summary>
    public Lobby.BasicInfo basicInfo
    {
        get
        {
            if (_basicInfo == null)
                _basicInfo = GameObject.FindObjectOfType<BasicInfo>();
            return _basicInfo;
        }
    }
}
}
