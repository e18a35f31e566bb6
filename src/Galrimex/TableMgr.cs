/*
 * Runs the table scene. Girls are dropped onto numbered seats, and their levels add up to a weight
 * that sets the man's step from 1 to 5. The man and every seated girl then play matching reaction
 * animations. Add arms a drop that Update handles on the next frame, after which Update waits in
 * Check until the man and all eight girls report standby. Lift, Win, Fail and Kiss switch to end
 * animations, and Reset clears seats, weight and step.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Galrimex{
public class TableMgr : MonoBehaviour
{
    public enum enuGirlAniType
    {
        drop,
        standby,
        shock,
        bigshock,
        liftstandby,
        lift,
        win,
        fail,
        kiss
    }

    public enum enuStatus
    {
        NoAction,
        Drop,
        Check,
        Lift,
        Win,
        Fail,
        Kiss
    }

    /// <summary>
    /// Rows of y values indexed by the position number passed to GirlAni.Play; Update picks these
    /// numbers, e.g. 2 for a dropped girl on a big shock.
    /// </summary>
    public static int[][] m_PosY = new int[][]{
        new int[]{28, 213, 216, 219, 221, 223, 220, 217, 214, 211, 208, 206, 203, 200, 200},
        new int[]{200},
        new int[]{28, 220, 228, 232, 240, 243, 237, 231, 225, 221, 220, 220, 220, 221, 221},
        new int[]{220, 228, 232, 240, 243, 237, 231, 225, 221, 220, 220, 220, 221, 221},
        new int[]{28, 239, 246, 245, 245, 243, 237, 234, 230, 223, 223, 222, 221, 221, 221},
        new int[]{240, 245, 244, 245, 243, 238, 232, 230, 223, 223, 221, 222, 223, 223},
        new int[]{223, 223, 223, 223, 222, 222, 222, 222, 222, 222, 222, 223, 223, 224, 224, 224},
        new int[]{8, 239, 246, 245, 245, 243, 237, 234, 230, 223, 223, 222, 221, 221, 221},
        new int[]{240, 245, 244, 245, 243, 238, 232, 230, 224, 223, 221, 222, 223},
        new int[]{223, 223, 223, 223, 222, 222, 222, 222, 222, 222, 222, 223, 223, 223, 224, 224},
        new int[]{-6, 275, 275, 276, 274, 272, 270, 267, 267, 259, 257, 256, 254, 252, 250},
        new int[]{273, 274, 273, 273, 270, 269, 266, 264, 260, 257, 254, 251, 250, 249},
        new int[]{249, 251, 253, 255, 257, 259, 256, 255, 253, 252, 251, 250}, 
        new int[]{-6, 275, 275, 276, 274, 272, 270, 267, 266, 259, 257, 256, 254, 252},
        new int[]{273, 274, 272, 270, 269, 266, 264, 260, 257, 254, 251, 250, 249},
        new int[]{249, 251, 253, 255, 257, 259, 256, 255, 254, 252, 251, 250},
        new int[]{261, 274, 273, 273, 273, 269, 266, 263, 258, 254, 248, 241, 230, 184, 139, 139, 140, 141, 140},
        new int[]{140, 141, 142, 142, 139, 142, 141, 142},
        new int[]{184, 190, 188}, 
        new int[]{200, 282, 298, 293, 297, 296, 297, 297, 297, 297, 297, 297, 297, 297, 297},
        new int[]{213, 213, 216, 220, 223, 217, 214, 211, 208, 206, 203, 200, 200, 200}, 
    };

    public ManAni2 m_Man;

    public GirlAni[] m_Girls;

    public UISprite[] m_TableNum;

    /// <summary>
    /// Static, so Awake adds each key only if it is absent and any later instance reuses the filled
    /// dictionary.
    /// </summary>
    public static Dictionary<string, int> m_PlayCount = new Dictionary<string, int>();
    /// <summary>
    /// One entry per seat: x taken from that seat's girl, y fixed at 212.
    /// </summary>
    public static Vector2[] m_ScorePos = new Vector2[8];

    int i;

    readonly string[] m_Keys = new string[] { 
        "womanbig_bigshock",
        "womanbig_drop",
        "womanbig_fail",
        "womanbig_kiss",
        "womanbig_lift", 
        "womanbig_liftstandby",
        "womanbig_shock", 
        "womanbig_standby", 
        "womanbig_win",
        "womanmid_bigshock",
        "womanmid_drop", 
        "womanmid_fail",
        "womanmid_kiss",
        "womanmid_lift",
        "womanmid_liftstandby",
        "womanmid_shock",
        "womanmid_standby",
        "womanmid_win",
        "womanthin_bigshock",
        "womanthin_drop",
        "womanthin_fail",
        "womanthin_kiss",
        "womanthin_lift",
        "womanthin_liftstandby",
        "womanthin_shock",
        "womanthin_standby",
        "womanthin_win" };
    /// <summary>
    /// Parallel to m_Keys: each count belongs to the key at the same index.
    /// </summary>
    readonly int[] m_Counts = new int[] { 14, 15, 15, 20, 19,  16,14, 16, 21, 14, 15, 15, 17, 19, 16, 14, 16, 14, 14, 15, 15, 16, 19, 16, 14, 16, 17 };

    void Awake()
    {
        for (i = 0; i < m_Keys.Length; i++)
        {
            if (!m_PlayCount.ContainsKey(m_Keys[i]))
                m_PlayCount.Add(m_Keys[i], m_Counts[i]);
        }

        // Assumes exactly eight girls and eight seat-number sprites.
        for (i = 0; i < 8; i++)
        {
            m_TableNum[i].alpha = 0f;
            m_ScorePos[i].x = m_Girls[i].transform.localPosition.x;
            m_ScorePos[i].y = 212f;
        }

        // Init must run before the first Play so the man's frame counts can be found.
        m_Man.Init();
        m_iStep = 1;
        m_iNextStep = 1;
        m_Man.Play(ManAni2.enuType.standby, m_iStep);
    }

    /// <summary>
    /// 小三目前的重量
    /// </summary>
    public int m_iWeight;

    public enuStatus m_Status = enuStatus.NoAction;
    int m_iTimer = 0;

    bool m_bBigShock = false;
    void Update()
    {
        if(m_Status == enuStatus.NoAction)
        {
            return;
        }
        else if(m_Status == enuStatus.Drop)
        {
            m_iTimer++;

            if (m_iTimer == 1)
            {
                // A level-0 girl adds 1 weight and a level-2 girl adds 3.
                m_iWeight += m_iGirl + 1;

                if (m_iStep < 3)
                {
                    // Below step 3, each step takes three weight. The loop raises the next step by
                    // weight/3 − step + 1: at step 1 with weight 2, a level-2 girl makes 5, so 5/3
                    // − 1 + 1 = 1 and the next step is 2. From step 3 on, every drop moves up one
                    // step.
                    if (m_iWeight >= m_iStep * 3)
                    {
                        for (i = 0; i < m_iWeight / 3 - m_iStep + 1; i++)
                            m_iNextStep++;

                        m_bBigShock = true;
                    }
                    else
                    {
                        m_bBigShock = false;
                    }
                }
                else
                {
                    m_iNextStep++;
                    m_bBigShock = true;
                }

                // Clamps to the highest step, 5.
                if (m_iNextStep > 5)
                {
                    m_iNextStep = 5;
                }

                // Row for the dropped girl: 2 on a big shock below step 3; 0 or 4 when step 1 or 2
                // is unchanged; 7 on landing at step 3; and 10 or 13 above that.
                if (m_iNextStep < 3)
                {
                    if(m_bBigShock)
                    {
                        m_iGirlPosStatus = 2;
                    }
                    else
                    {
                        m_iGirlPosStatus = m_iNextStep == 1 ? 0 : 4;
                    }
                }
                else
                {
                    if (m_iNextStep == 3)
                    {
                        m_iGirlPosStatus = 7;
                    }
                    else
                    {
                        m_iGirlPosStatus = m_bBigShock ? 10 : 13;
                    }
                }

                m_Girls[m_iGirlIndex].Play(enuGirlAniType.drop, m_iNextStep, m_iGirlPosStatus, true);
                // The seat sprite shows the drop order, 1 for the first girl, counted before she
                // joins the list.
                m_TableNum[m_iGirlIndex].spriteName = "table_num_" + (m_GirIndexlList.Count + 1).ToString();
                m_TableNum[m_iGirlIndex].alpha = 1f;

                // An unchanged step plays a shock; a change plays the down animation toward the
                // new step.
                if (m_iNextStep == m_iStep)
                {
                    m_Man.Play(ManAni2.enuType.shock, m_iStep);
                }
                else
                {
                    m_Man.Play(ManAni2.enuType.down, m_iNextStep);
                }

                m_iStep = m_iNextStep;

                // Row for girls already seated: at step 1, 20 when exactly one girl was seated,
                // otherwise 3; higher steps use step·3 − 1, e.g. 8 at step 3.
                if (m_iStep == 1)
                {
                    m_iGirlPosStatus = m_GirIndexlList.Count == 1 ? 20 : 3;
                }
                else
                {
                    m_iGirlPosStatus = m_iStep * 3 - 1;
                }


                for (i = 0; i < m_GirIndexlList.Count; i++)
                {
                    m_Girls[m_GirIndexlList[i]].Play(m_bBigShock ? enuGirlAniType.bigshock : enuGirlAniType.shock, m_iStep, m_iGirlPosStatus, true);
                }
                // Added after the loop so the new girl keeps her drop animation instead of the
                // shock.
                m_GirIndexlList.Add(m_iGirlIndex);

                m_Status = enuStatus.Check;
                m_iTimer = 0;


            }
        }
        else if(m_Status == enuStatus.Check)
        {
            /// <summary>
            /// 檢查動畫狀態都到standby才將m_enuStatus設為enuStatus.NoAction
            /// </summary>
            if(m_Man.m_enuType == ManAni2.enuType.standby 
                && m_Girls[0].m_enuType == enuGirlAniType.standby
                && m_Girls[1].m_enuType == enuGirlAniType.standby 
                && m_Girls[2].m_enuType == enuGirlAniType.standby 
                && m_Girls[3].m_enuType == enuGirlAniType.standby 
                && m_Girls[4].m_enuType == enuGirlAniType.standby 
                && m_Girls[5].m_enuType == enuGirlAniType.standby 
                && m_Girls[6].m_enuType == enuGirlAniType.standby 
                && m_Girls[7].m_enuType == enuGirlAniType.standby)
            {
                m_Status = enuStatus.NoAction;
                m_iTimer = 0;
            }
        }
        else if(m_Status == enuStatus.Lift)
        {
            m_iTimer++;

            if (m_iTimer == 1)
            {
                m_Man.Play(ManAni2.enuType.manlift, m_iStep);
                m_iGirlPosStatus = 16;
                for (i = 0; i < m_GirIndexlList.Count; i++)
                {
                    m_Girls[m_GirIndexlList[i]].Play(enuGirlAniType.lift, m_iStep, m_iGirlPosStatus, true);
                }
            }
            else if(m_iTimer >= 60)
            {
                m_Status = enuStatus.NoAction;
                m_iTimer = 0;
            }
        }
        else if(m_Status == enuStatus.Win)
        {
            m_iTimer++;

            if(m_iTimer == 1)
            {
                m_Man.Play(ManAni2.enuType.manwin, m_iStep);
                m_iGirlPosStatus = 18;
                for (i = 0; i < m_GirIndexlList.Count; i++)
                {
                    m_Girls[m_GirIndexlList[i]].Play(enuGirlAniType.win, m_iStep, m_iGirlPosStatus, true);
                }
            }
        }
        else if(m_Status == enuStatus.Fail)
        {
            m_iTimer++;

            if (m_iTimer == 1)
            {
                m_Man.Play(ManAni2.enuType.manfail, m_iStep);
                m_iGirlPosStatus = 19;
                for (i = 0; i < m_GirIndexlList.Count; i++)
                {
                    m_Girls[m_GirIndexlList[i]].Play(enuGirlAniType.fail, m_iStep, m_iGirlPosStatus, true);
                }
            }
        }
    }

    int m_iGirl = -1;
    int m_iNextStep = 1;
    int m_iStep = 1;

    int m_iGirlIndex;
    int m_iGirlPosStatus = -1;

    List<int> m_GirIndexlList = new List<int>();


    /// <param name="girl">女孩等級</param>
    /// <param name="index">插在第幾個位置</param>
    public void Add(int girl, int index)
    {
        // An occupied seat is ignored, so each seat takes one girl.
        if (m_GirIndexlList.Contains(index))
            return;

        m_iGirl = girl;
        m_iGirlIndex = index;
        m_iTimer = 0;

        m_Status = enuStatus.Drop;
        m_Girls[index].SeTGirl(girl);
        // Depth is the number of girls already seated when she drops.
        m_Girls[index].SetDepth(m_GirIndexlList.Count);
        // The sound sits two enum entries below thin per girl level.
        SoundMgr.m_Instance.PlaySound((int)SoundMgr.enuSound.thin - girl * 2, (int)SoundMgr.enuChannel.Normal);
    }

    public void Lift()
    {
        m_Status = enuStatus.Lift;
        m_iTimer = 0;
    }

    public void Win()
    {
        m_Status = enuStatus.Win;
        m_iTimer = 0;
    }


    public void Fail()
    {
        m_Status = enuStatus.Fail;
        m_iTimer = 0;
    }

    public void Kiss(int index)
    {
        m_Girls[index].PlayGirl(enuGirlAniType.kiss);
        // Update has no Kiss branch, so the manager idles in this state.
        m_Status = enuStatus.Kiss;
        m_iTimer = 0;
        SoundMgr.m_Instance.PlaySound((int)SoundMgr.enuSound.thinkiss - m_Girls[index].GetGirl() * 2, (int)SoundMgr.enuChannel.Normal);
    }

    /// <summary>
    /// Returns to the empty scene: step 1, no weight, no seats and the man in standby; m_Status is
    /// left as it was.
    /// </summary>
    public void Reset()
    {
        m_iGirl = -1;
        m_iStep = 1;
        m_iNextStep = 1;

        for (i = 0; i < 8; i++)
        {
            m_Girls[i].Reset();
            m_TableNum[i].alpha = 0f;
        }

        m_iWeight = 0;
        m_iGirlPosStatus = -1;
        m_GirIndexlList.Clear();

        m_Man.Play(ManAni2.enuType.standby, m_iStep);
    }

}
}
