using UnityEngine;

namespace Galnevik
{
    /// <summary>
    /// Drives the five reels of one screen (normal or free game). Cells come as 20 sprite indices,
    /// cell (reel i, row j) at i + j * 5. Once a spin's targets arrive the stop button is offered
    /// (onCanStop) and the reels stop by themselves after m_nAutoStopTick frames, or at setStop;
    /// BarStopMgr gives each reel its stop step (m_nStopStepTick frames apart) and stop sound.
    /// onEnd reports that the last reel has stopped.
    /// </summary>
    public class SlotBarMgr : MonoBehaviour
    {
        public delegate void onFinished();

        public SlotBar[] m_SlotBars = new SlotBar[5];
        public bool m_bIsFreeGameMode = false;
        public int m_nAutoStopTick = 40;
        public int m_nStopStepTick = 8;

        private onFinished m_onCanStop;
        private onFinished m_onEnd;
        private BarStopMgr m_BarStopMgr;
        private int[][] m_Final = newGrid(4);
        private int[][] m_Pre = newGrid(4);
        private int[][] m_Next = newGrid(4);
        private bool[] m_bStopSent = new bool[5];
        private bool m_bHasTarget;
        private bool m_bStopping;
        private int m_nTick;
        private int m_nStopped;

        static int[][] newGrid(int rows)
        {
            int[][] grid = new int[5][];
            for (int i = 0; i < 5; i++) grid[i] = new int[rows];
            return grid;
        }

        public void onStartInit(onFinished onCanStop, onFinished onEnd)
        {
            m_onCanStop = onCanStop;
            m_onEnd = onEnd;
            m_BarStopMgr = new BarStopMgr(this);
            for (int i = 0; i < m_SlotBars.Length; i++)
                m_SlotBars[i].startInit(i, 4, onRandomEnd, null, onBarStop);
        }

        /// <summary>Shows a screen without spinning.</summary>
        public void init(int[] icons)
        {
            setIconWithHasChangeMerge(icons);
        }

        public void setIconWithHasChangeMerge(int[] icons)
        {
            splitColumns(icons, m_Final);
            for (int i = 0; i < m_SlotBars.Length; i++)
            {
                randomColumn(m_Pre[i]);
                randomColumn(m_Next[i]);
                m_SlotBars[i].setPreTarget(m_Pre[i]);
                m_SlotBars[i].setNextTarget(m_Next[i]);
                m_SlotBars[i].setTarget(m_Final[i]);
                m_SlotBars[i].setIcon(m_Final[i]);
            }
        }

        public void reset()
        {
            m_bHasTarget = false;
            m_bStopping = false;
            m_nTick = 0;
            m_nStopped = 0;
            for (int i = 0; i < m_SlotBars.Length; i++)
            {
                m_bStopSent[i] = false;
                m_SlotBars[i].setPreTarget(m_Final[i]);
                m_SlotBars[i].reset();
            }
        }

        public void startRun()
        {
            int[] random = new int[4];
            for (int i = 0; i < m_SlotBars.Length; i++)
            {
                randomColumn(random);
                m_SlotBars[i].setRandom(random);
                m_SlotBars[i].startRun();
            }
        }

        public void recvTarget(int[] target)
        {
            splitColumns(target, m_Final);
            for (int i = 0; i < m_SlotBars.Length; i++)
            {
                randomColumn(m_Next[i]);
                m_SlotBars[i].setTarget(m_Final[i]);
                m_SlotBars[i].setNextTarget(m_Next[i]);
            }
            bool isTurbo = GameRoot.instance != null && GameRoot.instance.m_bIsTurboMode;
            m_BarStopMgr.doSetStopRoll(isTurbo, m_bIsFreeGameMode, m_Final, m_Pre, m_Next);
            m_bHasTarget = true;
            m_nTick = 0;
            if (m_onCanStop != null) m_onCanStop();
        }

        public void setStop()
        {
            if (!m_bHasTarget || m_bStopping) return;
            m_bStopping = true;
            m_nTick = 0;
        }

        void Update()
        {
            for (int i = 0; i < m_SlotBars.Length; i++)
                m_SlotBars[i].RunUpdate();
            if (!m_bHasTarget) return;
            m_nTick++;
            if (!m_bStopping)
            {
                if (m_nTick >= m_nAutoStopTick) setStop();
                return;
            }
            for (int i = 0; i < m_SlotBars.Length; i++)
            {
                int order = Mathf.Max(0, m_BarStopMgr.m_nOrders[i]);
                if (!m_bStopSent[i] && m_nTick >= order * m_nStopStepTick)
                {
                    m_bStopSent[i] = true;
                    m_SlotBars[i].stop(true, m_BarStopMgr.m_nStopSoundType[i]);
                }
            }
        }

        void onRandomEnd(int barID)
        {
            int[] random = new int[4];
            randomColumn(random);
            m_SlotBars[barID].setRandom(random);
        }

        void onBarStop()
        {
            m_nStopped++;
            if (m_nStopped == m_SlotBars.Length)
            {
                m_bHasTarget = false;
                m_bStopping = false;
                if (m_onEnd != null) m_onEnd();
            }
        }

        static void splitColumns(int[] cells, int[][] columns)
        {
            for (int i = 0; i < 5; i++)
                for (int j = 0; j < 4; j++)
                    columns[i][j] = cells[i + j * 5];
        }

        /// <summary>Plain 1x1 icons of the normal types (not free game or bonus).</summary>
        static void randomColumn(int[] column)
        {
            for (int j = 0; j < column.Length; j++)
            {
                int type;
                do { type = Random.Range(1, 10); } while (type == GameData.ICON_FG);
                column[j] = type * GameData.GROUP_ICON_NUM;
            }
        }
    }
}
