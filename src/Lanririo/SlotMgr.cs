/*
 * Coordinates all reel columns. Awake finds the children "SlotBar0", "SlotBar1", ... and attaches
 * a SlotBar to each; the public methods spread flat per-cell data over them with bar = index /
 * IconCount and row = index % IconCount. Update starts, stops and explodes the bars one after
 * another a few frames apart, after Play, Stop or StartExplodeDown; SetExplodeTarget must load the
 * maps first. Bars report back through CheckSlotBarActionEnd, which counts the reports and tells
 * GameMain when a spin, a bonus animation or a cascade is over. Timer and the bar index are shared
 * by every state, so each starting method resets them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lanririo
{
	public class SlotMgr : MonoBehaviour {

	    /// <summary>
	    /// Filled in Awake in bar order, so the list index equals the bar number.
	    /// </summary>
	    List<SlotBar> m_SlotBarList = new List<SlotBar>();


	    public enum enuStatus{
	        IDLE,
	        PLAY,
	        ROLLING,
	        STOP,
	        EXPLODE,
	        SHOWSCORE,
	    }
	    /// <summary>
	    /// IDLE also covers bars that are still slowing down after STOP has issued every SetStop.
	    /// </summary>
	    public enuStatus m_enuStatus;


	    public int BarCount;
	    public int IconCount;

	    public int IconHeight;

	    public int IconBetween;
	    public string IconName = string.Empty;
	    public GameObject m_Icon;
	    /// <summary>
	    /// Frames between consecutive bar starts and between consecutive bar stops.
	    /// </summary>
	    int PlayTick;
	    int StopTick;


	    public IconAnimMgr m_IconAnimMgr;

	    AudioSource m_SlotSound;

	    /// <summary>
	    /// Frame counter shared by PLAY, STOP, EXPLODE and SHOWSCORE.
	    /// </summary>
	    int Timer;
	    /// <summary>
	    /// The next bar to start, stop or explode.
	    /// </summary>
	    int m_iBarIndex;



	    /// <summary>
	    /// Per-bar, per-row copies of the explode map and the replacement icons, filled by
	    /// SetExplodeTarget.
	    /// </summary>
	    bool[][] ExplodeMap;
	    int[][] ExplodeData;

	    /// <summary>
	    /// Shared by the "SlotEnd", "BonusIconAnimEnd" and "DownEnd" reports; Stop, SetBonusIcons
	    /// and StartExplodeDown each zero it before their phase.
	    /// </summary>
	    int m_iBarActionCount;
	    int m_iBarStopCount;

	    /// <summary>
	    /// Number of bonus animations started by SetBonusIcons.
	    /// </summary>
	    int m_iBarBonusIcons;

	    // The reels are built when the scene loads: the entry (111) sets their icons while the
	    // game may still wait behind the machine selector, before its Start.
	    void Awake () {

            // Each child "SlotBar"+i must exist. Bar i gets the anim units for bar i and spacing
            // IconBetween + IconHeight between icon centres.
            for (int i = 0; i < BarCount; i++)
            {
                
                GameObject o = transform.Find("SlotBar" + i).gameObject;
                o.AddComponent<SlotBar>();
                o.GetComponent<SlotBar>().SetBar(i,IconCount,m_Icon,IconBetween+IconHeight,IconName,
                    m_IconAnimMgr.GetIconUnitBar(i));
                o.GetComponent<SlotBar>().onSlotBarActionEnd = CheckSlotBarActionEnd;
                 m_SlotBarList.Add(o.GetComponent<SlotBar>());

            }
	    }

	    void Start () {
            // These arrays are allocated in Start, so SetExplodeTarget needs Start to have run.
            ExplodeMap = new bool[BarCount][];
            ExplodeData = new int[BarCount][];
	    m_Last = new int[BarCount];
            for (int i = 0; i < BarCount; i++)
            {
                ExplodeMap[i] = new bool[IconCount];
                ExplodeData[i] = new int[IconCount];
            }
	    }

	    /// <summary>
	    /// Frames between bar explosions. StartExplodeDown sets Timer to 0, so the first bar
	    /// explodes on the third frame.
	    /// </summary>
	    int ExplodeBarTick = 3;

	    void Update () {

            if (m_enuStatus == enuStatus.IDLE)
            {
                return;
            }
            else if(m_enuStatus == enuStatus.PLAY)
            {
                if (PlayTick > 0)
                {
                    Timer++;
                    // Play sets Timer to PlayTick-1, so the first bar starts on the first frame.
                    // With PlayTick 3 and six bars, starts fall on frames 1, 4, 7, 10, 13 and 16,
                    // and ROLLING begins on frame 19.
                    if (Timer == PlayTick)
                    {
                        if (m_iBarIndex>=m_SlotBarList.Count)
                        {
                            m_iBarIndex = 0;
                            Timer = 0;
                            m_enuStatus = enuStatus.ROLLING;
                            GameMain.GetInstance.StartSetData();
                            return;
                        }
                        m_SlotBarList[m_iBarIndex].SetRun(m_isFreeGame);

                        if (m_iBarIndex == 0)
                        {
                            // The sound from bar 0's start is kept so that CheckSlotBarActionEnd
                            // can stop it.
                            m_SlotSound = GameMain.GetInstance.m_SoundMgr.PlaySound_Get(0);
                        }
                            
                        m_iBarIndex++;
                        Timer = 0;
                    }
                }
                else    //Turbo
                {

                    for (int i = 0; i < m_SlotBarList.Count; i++)
                    {
                        m_SlotBarList[i].SetRun(m_isFreeGame);
                    }
                    Timer = 0;
                    m_enuStatus = enuStatus.ROLLING;
                    GameMain.GetInstance.StartSetData();
                }
            }
            else if (m_enuStatus == enuStatus.STOP)
            {
                if (StopTick > 0)
                {
                    Timer++;
                    // Stop staggers SetStop the same way, starting with the first frame. The
                    // manager goes IDLE one tick after the last call, while the bars are still
                    // stopping.
                    if (Timer == StopTick)
                    {
                        if (m_iBarIndex>=m_SlotBarList.Count)
                        {
                            m_iBarIndex = 0;
                            Timer = 0;
                            m_enuStatus = enuStatus.IDLE;
                            return;
                        }
                        m_SlotBarList[m_iBarIndex].SetStop();
                        m_iBarIndex++;
                        Timer = 0;
                    }
                }
                else    //Turbo
                {
                    for (int i = 0; i < m_SlotBarList.Count; i++)
                    {
                        m_SlotBarList[i].SetStop();
                    }
                    Timer = 0;
                    m_enuStatus = enuStatus.IDLE;
                }
            }
            else if (m_enuStatus == enuStatus.EXPLODE)
            {
                if (m_bIsExplode)
                {
                    if (ExplodeBarTick > 0)
                    {
                        Timer++;
                        if (Timer == ExplodeBarTick)
                        {
                            // This check comes before the explode call, so SHOWSCORE starts one
                            // tick after the last bar.
                            if (m_iBarIndex == m_SlotBarList.Count)
                            {
                                m_iBarIndex = 0;
                                Timer = 0;

                                m_bIsExplode = false;
                                m_enuStatus = enuStatus.SHOWSCORE;
                                return;
                            }

                            m_SlotBarList[m_iBarIndex].SetExplode(ExplodeMap[m_iBarIndex], ExplodeData[m_iBarIndex]);

                            // Sound 2 plays only for bars 0, 2 and 4.
                            if(m_iBarIndex == 0 || m_iBarIndex == 2 || m_iBarIndex == 4)
                            {
                                GameMain.GetInstance.m_SoundMgr.PlaySound(2);
                            }

                            m_iBarIndex++;
                            Timer = 0;
                        }
                    }
                    else    //Turbo
                    {

                        for (int i = 0; i < m_SlotBarList.Count; i++)
                        {
                            m_SlotBarList[i].SetExplode(ExplodeMap[i], ExplodeData[i]);
                        }
                        Timer = 0;
                        m_bIsExplode = false;
                        m_enuStatus = enuStatus.SHOWSCORE;
                    }

                }
            }
            else if (m_enuStatus == enuStatus.SHOWSCORE)
            {
                Timer ++;
                // After 15 frames GameMain gets "ShowScore"; this timer does not wait for the
                // bars' "DownEnd" reports, which are counted separately.
                if (Timer>=15)
                {
                    Timer = 0;
                    m_enuStatus = enuStatus.IDLE;
                    GameMain.GetInstance.SlotActionOver("ShowScore");
                }
            }


	    }

	    void CheckSlotBarActionEnd(string _State)
	    {
	        // Once every bar has reached its stop point, the sound kept from Play is stopped.
	        if (_State == "SlotStop")
	        {
	            m_iBarStopCount++;
	            if (m_iBarStopCount == m_SlotBarList.Count)
	            {
	                m_iBarStopCount = 0;
	                if (m_SlotSound != null)
	                {
	                    m_SlotSound.Stop();
	                    m_SlotSound = null;
	                }
	            }
	        }
	        else if (_State == "SlotEnd")
	        {
	            // Once every bar's bounce has ended, the manager is IDLE and GameMain gets
	            // "RollOver".
	            m_iBarActionCount++;
	            if (m_iBarActionCount == m_SlotBarList.Count)
	            {
	                m_enuStatus = enuStatus.IDLE;
	                m_bIsExplode = false;
	                Timer = 0;
	                GameMain.GetInstance.SlotActionOver("RollOver");
	            }
	        }
	        else if (_State == "BonusIconAnimEnd")
	        {
	            m_iBarActionCount++;
	            // Compared with the number of animations SetBonusIcons started, not with the bar
	            // count.
	            if (m_iBarActionCount == m_iBarBonusIcons)
	            {
	                GameMain.GetInstance.BonusIconAnimOver();
	            }
	        }
	        else if (_State == "DownEnd")
	        {
	            m_iBarActionCount++;
	            // Every bar reports once per cascade, and bars with nothing to explode report
	            // straight from SetExplode, so this fires after all bars are done.
	            if (m_iBarActionCount == m_SlotBarList.Count)
	            {
	                Timer = 0;
	                GameMain.GetInstance.SlotActionOver("DownOver");
	            }
	        }
	    }

	    public void Init()
	    {
	        for (int i = 0; i < m_SlotBarList.Count; i++)
	        {
	            m_SlotBarList[i].Reset();
	        }
	        m_enuStatus = enuStatus.IDLE;
	    }

	    bool m_isFreeGame;

	    /// <summary>
	    /// Ignored unless IDLE. Both branches set a 3-frame stagger, so the turbo flag does not
	    /// change the start timing.
	    /// </summary>
	    public void Play(bool _isTurbo,bool _isFreeGame)
	    {
	        if (m_enuStatus == enuStatus.IDLE)
	        {
	            m_isFreeGame = _isFreeGame;

	            if(_isTurbo)
	            {
	                PlayTick = 3;
	                Timer = PlayTick - 1;
	            }
	            else
	            {
	                PlayTick = 3;
	                Timer = PlayTick - 1;
	            }
	            
	            m_enuStatus = enuStatus.PLAY;
	            m_iBarIndex = 0;
	        }
	    }

	    /// <summary>
	    /// Data is column-major: with IconCount 4, entry 9 goes to bar 2, row 1.
	    /// </summary>
	    public void SetTarget(int[] data)
	    {
	        for (int i = 0; i < data.Length; i++)
	        {
	            m_SlotBarList[i/IconCount].SetTarget(i%IconCount,data[i]);
	        }
	    }

	    public void SetBonusIcons(List<int> _BonusData,int _BonusIconCount)
	    {
	        m_iBarActionCount = 0;
	        m_iBarBonusIcons = 0;
	        // Reads _BonusData[1] through _BonusData[_BonusIconCount], skipping entry 0; each
	        // value is a flat cell index.
	        for (int i = 1; i < _BonusIconCount+1; i++)
	        {
	            
	            m_SlotBarList[_BonusData[i] /IconCount].SetBonusIconAction(_BonusData[i]%IconCount);
	            m_iBarBonusIcons++;
	        }
	    }
	    public void SetRainbowWild(List<int> data)
	    {
	        m_IconAnimMgr.SetRainbowCount(data);

	        // data[1] holds the count, and the cell indices start at data[3]; the whole list also
	        // goes to m_IconAnimMgr.
	        for (int i = 0; i < data[1]; i++)
	        {
	            m_SlotBarList[data[3+i]/IconCount].SetRainbowAction(data[3+i]%IconCount);
	        }
	    }

	    /// <summary>
	    /// Ignored unless ROLLING. Turbo stops every bar on the next frame; otherwise the bars stop
	    /// 3 frames apart, starting with the next frame.
	    /// </summary>
	    public void Stop(bool _isTurbo)
	    {
	        if (m_enuStatus == enuStatus.ROLLING)
	        {
	            if(_isTurbo)
	            {
	                StopTick = 0;
	                Timer = 0;
	            }
	            else
	            {
	                StopTick = 3;
	                Timer = StopTick - 1;
	            }
	            
	            m_enuStatus = enuStatus.STOP;
	            m_iBarActionCount = 0;
	            m_iBarStopCount = 0;
	            m_iBarIndex = 0;
	        }
	    }

	    /// <summary>
	    /// Reads BarCount * IconCount entries from both map and data.
	    /// </summary>
	    public void SetExplodeTarget(bool[] map,int[] data)
	    {
            for (int i = 0; i < BarCount * IconCount; i++)
            {
                ExplodeMap[i / IconCount][i % IconCount] = map[i];
                ExplodeData[i / IconCount][i % IconCount] = data[i];
            }

	    // m_Last[i] ends as the replacement icon of bar i's highest exploded row, or -1 if none;
	    // if rows 1 and 3 explode, row 3's value wins.
	    for(int i = 0 ; i < BarCount ; i++)
	    {
            
            m_Last[i] = -1;
            for (int j = 0; j < IconCount; j++)
            {
                if(ExplodeMap[i][j])
                {
                    m_Last [i] = ExplodeData[i][j];
                }
            }

            
	    }


            // Sends each bar its m_Last value, which becomes its top extra icon during the next
            // SLOWDOWN.
            for(int i = 0 ; i < data.Length;i++)
            {
                m_SlotBarList[i/IconCount].SetLastTarget(m_Last[i/IconCount]);
            }

	    }


	    /// <summary>
	    /// Update then explodes the bars one by one; the counter is cleared so that this cascade's
	    /// "DownEnd" reports count from zero.
	    /// </summary>
	    public void StartExplodeDown()
	    {
	        m_enuStatus = enuStatus.EXPLODE;
	        Timer = 0;
	        m_bIsExplode = true;
	        m_iBarIndex = 0;
	        m_iBarActionCount = 0;
	    }


	    public void SetAlpha(float[] data)
	    {
	        for (int i = 0; i < data.Length; i++)
	        {
	            m_SlotBarList[i/IconCount].SetAlpha(i%IconCount,data[i]);
	        }

	    }

	    /// <summary>
	    /// Writes exactly 24 cells, so _data needs 24 entries and the bars must cover 24 cells.
	    /// </summary>
	    public void SetIcons(int[] _data)
	    {
	        for (int i = 0; i < 24; i++)
	        {
	            m_SlotBarList[i / IconCount].SetIcon(i % IconCount, _data[i]);
	        }

	    }

        /// <summary>
        /// Puts the same icon into all 24 cells.
        /// </summary>
        public void SetIcons_FreeGameStart(int _num)
        {
            for (int i = 0; i < 24 ; i++)
	        {
	            m_SlotBarList[i/IconCount].SetIcon(i%IconCount,_num);
	        }

        }

        public void SetTargetIcon(int _index,int _IconIndex)
        {
            m_SlotBarList[_index / IconCount].SetIcon(_index % IconCount,_IconIndex);
        }


	    bool m_bIsExplode;
        int[] m_Last;

	}

}
