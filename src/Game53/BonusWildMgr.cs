/*
 * Runs the bonus wild sequence on a 15-cell grid of three rows of five, indexed row*5+column. It
 * uses up to three BonusWildCurve paths and one BonusWildShow per cell. Set turns cell-index paths
 * into curve points through m_CurvePos and keeps the wild data. ShowReady marks the ready cells in
 * one column, and Play starts the edge-cell shows and the curves. As a curve crosses a cell,
 * OnCurveTarget plays that cell's show. Update moves m_Staus from Curve to End when every curve
 * stops, and from End to NoAction once every show is idle.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game53
{
    public class BonusWildMgr : MonoBehaviour
    {
        public enum enuStatus
        {
            NoAction,
            Ready,
            Curve,
            End
        }
        public BonusWildCurve[] m_Curve;
        public List<BonusWildShow> m_WildShowList = new List<BonusWildShow>();
        public GameObject m_ReadyFrame;
        public Transform[] m_CurvePos;
        List<Vector3> m_Pos = new List<Vector3>();

        /// <summary>
        /// Per-cell wild value. Set replaces this with the caller's wildbase array itself, not a
        /// copy.
        /// </summary>
        int[] m_Data = new int[15];
        int i, j;
        List<int> m_Path = new List<int>();
        public enuStatus m_Staus = enuStatus.NoAction;
        bool m_bIsStop = false;
        bool m_bIsSet = false;
        bool m_bShowReady = false;

        Vector3 m_TempP = Vector3.zero;
        /// <summary>
        /// Assumes m_Curve holds at least three curves.
        /// </summary>
        void Awake()
        {
            for (i = 0; i < 3; i++)
            {
                m_Curve[i].onCurveTarget = OnCurveTarget;
            }
        }

        void Update()
        {
            // Ready has no branch here; it waits for Play.
            if (m_Staus == enuStatus.NoAction)
                return;
            else if (m_Staus == enuStatus.Curve)
            {
                if (!m_Curve[0].m_bIsPlay
                    && !m_Curve[1].m_bIsPlay
                    && !m_Curve[2].m_bIsPlay)
                {
                    End();
                }
            }
            else if (m_Staus == enuStatus.End)
            {
                m_bIsStop = true;
                for (i = 0; i < 15; i++)
                {
                    if (m_WildShowList[i].m_enuStatus != BonusWildShow.enuStatus.NoAction)
                        m_bIsStop = false;
                }

                if (m_bIsStop)
                    m_Staus = enuStatus.NoAction;
            }
        }

        void OnCurveTarget(int target)
        {
            try
            {
                // Edge cells (positions 0 and 4 in a row, such as 5 or 9) only get a sound here,
                // because Play already started or stopped their shows.
                if (target % 5 == 0 || target % 5 == 4)
                {
                    if (m_Data[target] >= 1)
                        SoundMgr.m_Instance.PlaySound(1);                  
                    return;
                }
                
                if (target >= 0 && target < 15)
                {                 
                    if (m_Data[target] >= 1)
                    {
                        // The wild value becomes the show's type, which picks its effect in
                        // BonusWildShow.
                        m_WildShowList[target].Play(m_Data[target]);                      
                        SoundMgr.m_Instance.PlaySound(1);
                    }
                }
                           
            }
            catch (System.Exception e)
            {
                // Errors such as a missing SoundMgr instance or an out-of-range target are logged
                // with the target and go no further.
                UnityEngine.Debug.Log(e.ToString()+"OnCurveTarget"+target);
               
            }
        }

        /// <summary>
        /// 設定bouns曲線
        /// </summary>
        public void Set(List<List<int>> path, int[] wildbase)
        {
            m_Path.Clear();
            // Uses one curve per inner list, so path may hold at most as many lists as m_Curve has
            // curves. m_Pos is reused for each list, which works because BonusWildCurve.Set copies
            // the points into its own path.
            for (i = 0; i < path.Count; i++)
            {
                m_Pos.Clear();
                for (j = 0; j < path[i].Count; j++)
                {
                    m_Path.Add(path[i][j]);
                    m_TempP = m_CurvePos[path[i][j]].localPosition;
                    m_Pos.Add(m_TempP);
                }
                m_Curve[i].Set(m_Pos);
            }
            m_Data = wildbase;
            // Play only runs curves when at least one path was given.
            m_bIsSet = path.Count > 0;
        }

        public void ShowReady(int index = 0)
        {
            m_bShowReady = false;
            for (i = 0; i < 3; i++)
            {
                // Example: index 2 checks cells 2, 7 and 12, and only a value of exactly 1 shows
                // the ready effect.
                if (m_Data[i * 5 + index] == 1 )
                {
                    m_WildShowList[i * 5+index].ShowReady(true);
                    m_ReadyFrame.SetActive(true);
                    m_bShowReady = true;
                }
            }

            // The ready music plays only when at least one cell was marked; the state becomes
            // Ready either way.
            if (m_bShowReady)
                SoundMgr.m_Instance.PlayMusic(2, 3, false);
            m_Staus = enuStatus.Ready;
        }

        public void Play()
        {
            m_ReadyFrame.SetActive(false);
            if (m_bIsSet)
            {
                for (i = 0; i < 3; i++)
                {
                    // An edge cell with value 1 starts with type 0 only if a curve passes through
                    // it; otherwise its show is stopped.
                    if (m_Data[i * 5 + 4] == 1)
                    {
                        if (m_Path.Contains(i * 5 + 4))
                            m_WildShowList[i * 5 + 4].Play(0);
                        else
                            m_WildShowList[i * 5 + 4].Stop();
                    }
                    if (m_Data[i * 5] == 1)
                    {
                        if (m_Path.Contains(i * 5 + 0))
                            m_WildShowList[i * 5 + 0].Play(0);
                        else
                            m_WildShowList[i * 5 + 0].Stop();
                    }
                    m_Curve[i].Play();
                }
                m_Staus = enuStatus.Curve;
            }
            else
            {
                Stop();
                m_Staus = enuStatus.NoAction;
            }
        }

        void End()
        {
            // PlayEnd only moves type-0 shows into their fade; the others finish on their own.
            for (i = 0; i < 15; i++)
            {
                m_WildShowList[i].PlayEnd();
            }
            m_Staus = enuStatus.End;
        }

        public void Stop()
        {
            for (i = 0; i < 15; i++)
            {
                m_WildShowList[i].Stop();
                if (i < 3)
                {
                    m_Curve[i].Stop();
                }
            }
            m_ReadyFrame.SetActive(false);
            // With m_bIsSet cleared, a later Play stops everything again unless Set is called
            // first.
            m_bIsSet = false;
        }
    }
}
