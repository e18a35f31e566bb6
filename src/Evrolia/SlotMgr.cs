/*
 * Drives a multi-reel slot display: Start clones the hidden "ObjBar" child into BarCount Bar reels
 * and sizes the explosion grids, and Update then runs a frame-counted state machine. Play staggers
 * reel starts (PLAY, then ROLL), Stop staggers reel stops (STOP, then NO_ACTION), and
 * StartExplodeDown staggers the cascade drops that SetExplodeTarget prepared. Each Bar calls
 * CheckBarExplode when its drop ends, and the last one returns the machine to NO_ACTION. Flat data
 * arrays map to reels column-first: entry i goes to bar i % BarCount, row i / BarCount. For
 * example, with 5 bars, entry 7 is bar 2, row 1.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evrolia{
/// <summary>
/// Timer, m_iIndex and the loop counters i and j are fields shared by Update and every public
/// method, so each phase resets Timer and m_iIndex before it starts.
/// </summary>
public class SlotMgr : MonoBehaviour {

    [HideInInspector]
    public List<Bar> m_BarList = new List<Bar>();
    [HideInInspector]
    public enuStatus m_enuStatus;
    /// <summary>
    /// Play is accepted only in NO_ACTION and Stop only in ROLL. The EXPLODE state stays set until
    /// every bar has reported through CheckBarExplode.
    /// </summary>
    public enum enuStatus
    {
        NO_ACTION,      //初始化
        PLAY,           //开始滚动
        ROLL,           //正在滚动
        STOP,           //停止
        EXPLODE,        //爆炸
    }
    public int BarCount;
    public int IconCount;
    public int IconWidth;
    public int IconHeight;
    public int BarBetween;
    public int IconBetween;
    public int PlayTick;
    public int StopTick;
    public UIAtlas m_Icons;
    public string IconName;
    public int[] IconsIndex;
    public int IconsDepth;
    public FrameAni m_FrameAni;
    /// <summary>
    /// Frames counted since the last staggered reel action. It is reused by the PLAY, STOP and
    /// EXPLODE phases.
    /// </summary>
    private int Timer;
    /// <summary>
    /// Index of the next bar to start, stop or drop in the current staggered phase.
    /// </summary>
    private int m_iIndex;
    private int ExplodeBarTick;
    private float m_fExplodeShockSpeed = 80f;
    private float m_fExplodeShockDown = 0.02f;
    private float m_fExplodeShockDegree = 1f;
    private float m_fExplodeShockViolance = 20f;
    //连爆数据
    private int[] m_Last;
    private int[] m_LastBase;
    /// <summary>
    /// Explosion grids indexed [bar][row], filled by SetExplodeTarget from column-first flat
    /// arrays.
    /// </summary>
    private bool[][] ExplodeMap;
    private int[][] ExplodeData;
    private int[][] ExplodeBaseData;
    private bool m_bIsExplode;
    private float m_fExplodeDownSpeed;
    private bool m_bHasBase;

    public GameObject m_Icon;

    int i, j;

    void Start () {
        //create bar
        for (i = 0; i < BarCount; i++)
        {
            GameObject bar = Instantiate(transform.Find("ObjBar").gameObject);
            bar.transform.parent = gameObject.transform;
            // The integer division centres the reels when BarCount is odd. With 5 bars, (5-1)/2 =
            // 2 gives offsets -2 to 2 times the spacing. With 4 bars, (4-1)/2 = 1 gives offsets -1
            // to 2.
            bar.transform.localPosition = new Vector2((IconWidth + BarBetween) * (i - (BarCount - 1) / 2), 0);
            bar.transform.localScale = new Vector3(1, 1, 1);
            bar.transform.name = "SlotBar" + i;
            bar.AddComponent<Bar>();
            bar.GetComponent<Bar>().SetRandomIcons(IconsIndex);
            bar.GetComponent<Bar>().SetBar(IconCount, m_Icon, (IconBetween + IconHeight), IconName);
            // Each bar reports the end of its explosion drop here, which is how the EXPLODE state
            // finishes.
            bar.GetComponent<Bar>().onExplodeEnd = CheckBarExplode;
            m_BarList.Add(bar.GetComponent<Bar>());
        }
        //close prefab
        transform.Find("ObjBar").gameObject.SetActive(false);
        UIPanel panel = gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            // The clip is as wide as all reels and as tall as all icon rows plus 500 extra units.
            panel.baseClipRegion = new Vector4(0f, 0f, (IconWidth + BarBetween) * BarCount, (IconHeight + IconBetween) * IconCount + 500);
        }
        // These grids must exist before SetExplodeTarget or StartExplodeDown is called, so Start
        // has to run first.
        ExplodeMap = new bool[BarCount][];
        ExplodeData = new int[BarCount][];
        ExplodeBaseData = new int[BarCount][];
        m_Last = new int[BarCount];
        m_LastBase = new int[BarCount];
        for (i = 0; i < BarCount; i++)
        {
            ExplodeMap[i] = new bool[IconCount];
            ExplodeData[i] = new int[IconCount];
            ExplodeBaseData[i] = new int[IconCount];
        }
    }

    // Update is called once per frame
    void Update()
    {
        //只有游戏正常
        if (m_enuStatus == enuStatus.NO_ACTION)
            return;
        //开始滚动
        if (m_enuStatus == enuStatus.PLAY)
        {
            // A positive PlayTick starts one bar per interval. With PlayTick 3, the first match
            // comes on the fourth frame: bar 0 starts and Timer drops to 0, then the increment
            // makes it 1, so later bars start every three frames. One more interval after the last
            // bar, the state becomes ROLL.
            if (PlayTick > 0)
            {
                if (Timer == PlayTick)
                {
                    if (m_iIndex >= m_BarList.Count)
                    {
                        m_iIndex = 0;
                        //reel count end
                        Timer = 0;
                        m_enuStatus = enuStatus.ROLL;
                        return;
                    }
                    else
                    {
                        m_BarList[m_iIndex].SetRun(m_bHasBase);
                        m_iIndex++;
                        Timer = 0;
                    }
                }
                Timer++;
            }
            else
            {
                // A PlayTick of zero or less starts every bar in the same frame.
                for (i = 0; i < m_BarList.Count; i++)
                {
                    m_BarList[i].SetRun(m_bHasBase);
                }
                Timer = 0;
                m_enuStatus = enuStatus.ROLL;
            }

        }
        //停止滚动
        else if (m_enuStatus == enuStatus.STOP)
        {
            // Stopping is staggered the same way as starting, using StopTick, and it ends in
            // NO_ACTION.
            if (StopTick > 0)
            {
                if (Timer == StopTick)
                {
                    if (m_iIndex >= m_BarList.Count)
                    {
                        m_iIndex = 0;
                        //reel count end
                        Timer = 0;
                        m_enuStatus = enuStatus.NO_ACTION;
                        return;
                    }
                    else
                    {
                        m_BarList[m_iIndex].SetStop();
                        m_iIndex++;
                        Timer = 0;
                    }
                }
                Timer++;
            }
            else
            {
                for (i = 0; i < m_BarList.Count; i++)
                {
                    m_BarList[i].SetStop();
                }
                Timer = 0;
                m_enuStatus = enuStatus.NO_ACTION;
            }

        }
        //连爆滚动
        else if (m_enuStatus == enuStatus.EXPLODE)
        {
            // m_bIsExplode is cleared once every bar has been told to drop. The state stays
            // EXPLODE until CheckBarExplode has counted all bars.
            if (m_bIsExplode)
            {
                if (ExplodeBarTick > 0)
                {
                    if (Timer == ExplodeBarTick)
                    {
                        if (m_iIndex == m_BarList.Count)
                        {
                            m_iIndex = 0;
                            //reel count end
                            Timer = 0;
                            m_bIsExplode = false;
                            return;
                        }
                        else
                        {
                            for (i = 0; i < ExplodeMap[m_iIndex].Length; i++)
                            {
                                //需要激活的动画Index
                                if (ExplodeMap[m_iIndex][i])
                                {
                                    // The frame animation index is the bar plus row times 5. For
                                    // example, bar 2, row 1 gives animation 7.
                                    m_FrameAni.SetFrameExplodeAni(m_iIndex + i * 5);
                                }
                            }
                            m_BarList[m_iIndex].SetDown(ExplodeMap[m_iIndex], ExplodeData[m_iIndex], m_fExplodeDownSpeed, m_fExplodeShockSpeed, m_fExplodeShockDown, m_fExplodeShockDegree, m_fExplodeShockViolance, ExplodeBaseData[m_iIndex]);
                            m_iIndex++;
                            Timer = 0;
                        }
                    }
                    Timer++;
                }
                else
                {
                    for (i = 0; i < m_BarList.Count; i++)
                    {
                        m_BarList[i].SetDown(ExplodeMap[i], ExplodeData[i], m_fExplodeDownSpeed, m_fExplodeShockSpeed, m_fExplodeShockDown, m_fExplodeShockDegree, m_fExplodeShockViolance, ExplodeBaseData[i]);
                    }
                    Timer = 0;
                    m_bIsExplode = false;
                }
            }
        }
    }
    //判断是否连爆滚动完成
    private int m_iBarExplodeCount = 0;

    /// <summary>
    /// Counts finished bars. On the BarCount-th report it resets the machine to NO_ACTION.
    /// StartExplodeDown zeroes the count.
    /// </summary>
    private void CheckBarExplode()
    {
        m_iBarExplodeCount++;
        if (m_iBarExplodeCount == m_BarList.Count)
        {
            m_enuStatus = enuStatus.NO_ACTION;
            m_bIsExplode = false;
            Timer = 0;
        }
    }
    #region 外部接口
    //初始化数据
    public void Init(int[] data)
    {
        // Resets every bar first, then places each data entry at its reel and row with base value
        // 1, and leaves the machine idle.
        for (i = 0; i < m_BarList.Count; i++)
        {
            m_BarList[i].Reset();
        }
        for (i = 0; i < data.Length; i++)
        {
            m_BarList[i % BarCount].SetIcon((i - i % BarCount) / BarCount, data[i], 1);
        }
        m_enuStatus = enuStatus.NO_ACTION;
    }
    //开始滚动
    public void Play(bool e_bHasBase = false)
    {
        // The base flag is stored even when the call is ignored, because Play only switches state
        // from NO_ACTION.
        m_bHasBase = e_bHasBase;
        if (m_enuStatus == enuStatus.NO_ACTION)
        {
            m_enuStatus = enuStatus.PLAY;
            m_iIndex = 0;
            Timer = 0;
        }
    }
    //设置停止数据
    public void SetTarget(int[] data, int[] basedata = null)
    {
        // When basedata is given it must be at least as long as data. Without it, every target
        // uses base 1.
        if (basedata != null)
        {
            for (i = 0; i < data.Length; i++)
            {
                m_BarList[i % BarCount].SetTarget((i - i % BarCount) / BarCount, data[i], basedata[i]);
            }
        }
        else
        {
            for (i = 0; i < data.Length; i++)
            {
                m_BarList[i % BarCount].SetTarget((i - i % BarCount) / BarCount, data[i], 1);
            }
        }
    }
    //停止滚动
    public void Stop()
    {
        if (m_enuStatus == enuStatus.ROLL)
        {
            m_enuStatus = enuStatus.STOP;
            m_iIndex = 0;
            Timer = 0;
        }
    }
    //设置连爆数据
    public void SetExplodeTarget(bool[] map, int[] data, int[] basedata = null)
    {
        // Reads exactly BarCount * IconCount entries, so map and data must each hold at least that
        // many. basedata, when given, must too.
        for (i = 0; i < BarCount * IconCount; i++)
        {
            ExplodeMap[i % BarCount][(i - i % BarCount) / BarCount] = map[i];
            ExplodeData[i % BarCount][(i - i % BarCount) / BarCount] = data[i];
            if (basedata != null)
            {
                ExplodeBaseData[i % BarCount][(i - i % BarCount) / BarCount] = basedata[i];
            }
            else
            {
                ExplodeBaseData[i % BarCount][(i - i % BarCount) / BarCount] = 1;
            }
        }
        // Scans rows from top to bottom, so the last flagged row in each column decides m_Last.
        for (i = 0; i < BarCount; i++)
        {
            m_Last[i] = -1;
            m_LastBase[i] = 1;
            for (j = 0; j < IconCount; j++)
            {
                if (ExplodeMap[i][j])
                {
                    m_Last[i] = ExplodeData[i][j];
                    m_LastBase[i] = ExplodeBaseData[i][j];
                }
            }
        }
        // Each bar receives its last target once per row of data, and every call passes the same
        // values.
        for (i = 0; i < data.Length; i++)
        {
            m_BarList[i % BarCount].SetLastTarget(m_Last[i % BarCount], m_LastBase[i % BarCount]);
        }
    }
    //开启连爆模式
    public void StartExplodeDown(float speed, int tick)
    {
        // Resets the stagger index and the finished-bar count so CheckBarExplode counts up from
        // zero again.
        m_enuStatus = enuStatus.EXPLODE;
        Timer = 0;
        m_bIsExplode = true;
        m_fExplodeDownSpeed = speed;
        ExplodeBarTick = tick;
        m_iIndex = 0;
        m_iBarExplodeCount = 0;
    }
    //设置图标速度参数
    public void SetBarSpeedData(int index, float speedUp, float maxSpeed, float shockSpeed, float shockDegree, float violence)
    {
        m_BarList[index].SetSpeed(speedUp, maxSpeed, shockSpeed, shockDegree, violence);
    }
    //设置图标透明度
    public void SetAlpha(float[] data)
    {
        for (i = 0; i < data.Length; i++)
        {
            m_BarList[i % BarCount].SetAlpha((i - i % BarCount) / BarCount, data[i]);
        }
    }
    //设置基底透明度
    public void SetBaseAlpha(float[] data)
    {
        for (i = 0; i < data.Length; i++)
        {
            m_BarList[i % BarCount].SetBaseAlpha((i - i % BarCount) / BarCount, data[i]);
        }
    }
    //设置所有图标
    public void SetIcons(int[] data)
    {
        for (i = 0; i < data.Length; i++)
        {
            m_BarList[i % BarCount].SetIcon((i - i % BarCount) / BarCount, data[i], 1);
        }
    }
    //设置所有图标
    public void SetIconsBonus()
    {
        // Uses fixed counts rather than BarCount: 5 bars and rows -1 through 3, all set to icon
        // 100 with base 1. The local i and j hide the shared fields.
        for (int i = 0; i < 5; i++)
        {
            for (int j = -1; j < 4; j++)
            {
                m_BarList[i].SetIcon(j, 100, 1);
            }
        }
    }
    //设置爆炸缩放
    public void SetExplodeShockData(float explodeShockSpeed, float explodeShockDown, float explodeShockDegree, float explodeShockViolance)
    {
        // These values are forwarded to every later SetDown call. They do not change drops already
        // in progress.
        m_fExplodeShockSpeed = explodeShockSpeed;
        m_fExplodeShockDown = explodeShockDown;
        m_fExplodeShockDegree = explodeShockDegree;
        m_fExplodeShockViolance = explodeShockViolance;
    }
    //设置随机图标
    public void SetRandomIcons(int[] data)
    {
        for (i = 0; i < m_BarList.Count; i++)
        {
            m_BarList[i].SetRandomIcons(data);
        }
    }
    #endregion
}
}
