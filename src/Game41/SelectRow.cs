using UnityEngine;

namespace Game41
{
    /// <summary>
    /// One row of the bonus game: a slider the player (or the auto timer) pushes to pick one of the
    /// row's six balls. Ball 0 of the round's BallResult is the real outcome; the flags Is* say which
    /// award it gives. The row reports to Selector through m_CheckRow (a move or display finished),
    /// m_CanSelect (ready to be picked) and m_SelectDone (picked).
    /// </summary>
    public class SelectRow : MonoBehaviour
    {
        public enum enuRowStatus
        {
            IDLE,       // 未開放
            OPEN,       // 開啟移動中
            START,      // 設定數字中
            SELECT,     // 可選擇
            GETRESULT,  // 顯示結果中
            RESULTSHOW, // 結果已顯示
            LEVELUP,    // 升級中
            OVER,       // 完成
        }

        public delegate void CheckRow();
        public event CheckRow m_CheckRow;
        public delegate void CanSelect();
        public event CanSelect m_CanSelect;
        public delegate void SelectDone();
        public event SelectDone m_SelectDone;

        public enuRowStatus m_enuRowStatus = enuRowStatus.IDLE;
        public bool m_bAwardFinish = false;
        public bool IsNewOpnRow = false;
        public bool IsGetScore;
        public bool IsGameOver;
        public bool IsLevelUp;
        public bool IsUnLock;
        public bool IsMaxLevel;

        public int m_iLevel;
        public long m_iTargetNumber;
        public float m_fSelectMinX = -5f;     // 選擇桿起點
        public float m_fSelectMaxX = 5f;      // 選擇桿到此即完成選擇
        public static int MoveFrames = 10;    // 動畫幀數

        private NewBonusBall m_BonusBall;
        private long[] m_BallResult;
        private bool m_bSelecting;
        private bool m_bAutoMove;
        private float m_fSelectX;
        private int m_iTimer;

        public void SetRowOpen(float e_fPosY, NewBonusBall e_BonusBall)
        {
            m_BonusBall = e_BonusBall;
            Vector3 pos = transform.localPosition;
            pos.y = e_fPosY;
            transform.localPosition = pos;
            SwitchRowStatus(enuRowStatus.OPEN);
        }

        /// <summary>
        /// A row with level 0 stays closed. e_bIsNext is true when the row is restarted for a later
        /// round, so its balls are reset rather than started.
        /// </summary>
        public void SetRowStart(int e_iLevel, long e_iTargetNumber, bool e_bIsNext)
        {
            m_iLevel = e_iLevel;
            m_iTargetNumber = e_iTargetNumber;
            if (m_iLevel <= 0)
            {
                m_enuRowStatus = enuRowStatus.IDLE;
                return;
            }
            if (m_BonusBall != null)
            {
                for (int i = 0; i < 6; i++)
                {
                    m_BonusBall.SetBallStatus(i, e_bIsNext ? NewBonusBall.enuStatus.RESET : NewBonusBall.enuStatus.START);
                }
            }
            SwitchRowStatus(enuRowStatus.START);
        }

        public void SetLevelUp(int e_iLevel, long e_iTargetNumber)
        {
            m_iLevel = e_iLevel;
            m_iTargetNumber = e_iTargetNumber;
            SwitchRowStatus(enuRowStatus.LEVELUP);
        }

        public void SetStartSelect()
        {
            m_bSelecting = true;
            m_bAutoMove = false;
            m_fSelectX = m_fSelectMinX;
        }

        public void SetSelectPos(Vector3 e_Pos)
        {
            if (!m_bSelecting || m_bAutoMove)
                return;
            // 選擇桿只能向前推
            if (e_Pos.x > m_fSelectX)
            {
                m_fSelectX = Mathf.Min(e_Pos.x, m_fSelectMaxX);
            }
            if (m_fSelectX >= m_fSelectMaxX)
            {
                Selected();
            }
        }

        public void SetAutoMove()
        {
            if (m_bSelecting)
            {
                m_bAutoMove = true;
            }
        }

        /// <summary>
        /// Keeps the round's balls for this row and reads the award of ball 0; returns false when
        /// the row has no outcome this round.
        /// </summary>
        public bool SetBallResult(long[] e_BallResult)
        {
            m_BallResult = e_BallResult;
            long result = e_BallResult[0];
            IsUnLock = result == BonusGame.BonusBallResultIndex_UnLock;
            IsLevelUp = result == BonusGame.BonusBallResultIndex_LevelUp;
            IsMaxLevel = result == BonusGame.BonusBallResultIndex_LevelMax;
            IsGameOver = result == BonusGame.BonusBallResultIndex_GameOver;
            IsGetScore = result != 0 && result == m_iTargetNumber;
            return m_iLevel > 0 && result != 0;
        }

        public void SetGetAward(bool e_IsGetAward)
        {
            m_bAwardFinish = e_IsGetAward;
            if (m_BonusBall != null)
            {
                m_BonusBall.SetGetAward(0, e_IsGetAward);
            }
        }

        public void SwitchRowStatus(enuRowStatus e_enuRowStatus)
        {
            m_enuRowStatus = e_enuRowStatus;
            m_iTimer = 0;
            switch (e_enuRowStatus)
            {
                case enuRowStatus.GETRESULT:
                    if (m_BonusBall != null)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            m_BonusBall.SetBallStatus(i, NewBonusBall.enuStatus.RESULT);
                        }
                    }
                    break;
                case enuRowStatus.OVER:
                    m_bSelecting = false;
                    m_bAwardFinish = false;
                    break;
            }
        }

        private void Selected()
        {
            m_bSelecting = false;
            m_bAutoMove = false;
            if (m_SelectDone != null)
            {
                m_SelectDone();
            }
        }

        void Update()
        {
            if (m_bAutoMove)
            {
                m_fSelectX = Mathf.Min(m_fSelectX + (m_fSelectMaxX - m_fSelectMinX) / MoveFrames, m_fSelectMaxX);
                if (m_fSelectX >= m_fSelectMaxX)
                {
                    Selected();
                }
            }

            switch (m_enuRowStatus)
            {
                case enuRowStatus.OPEN:
                    if (++m_iTimer >= MoveFrames)
                    {
                        m_enuRowStatus = enuRowStatus.IDLE;
                        if (m_CheckRow != null) m_CheckRow();
                    }
                    break;
                case enuRowStatus.START:
                    if (++m_iTimer >= MoveFrames)
                    {
                        m_enuRowStatus = enuRowStatus.SELECT;
                        if (IsNewOpnRow)
                        {
                            // 新開的欄位回報給解鎖檢查
                            IsNewOpnRow = false;
                            if (m_CheckRow != null) m_CheckRow();
                        }
                        else if (m_CanSelect != null)
                        {
                            m_CanSelect();
                        }
                    }
                    break;
                case enuRowStatus.LEVELUP:
                    if (++m_iTimer >= MoveFrames)
                    {
                        m_enuRowStatus = enuRowStatus.SELECT;
                        if (m_CheckRow != null) m_CheckRow();
                    }
                    break;
                case enuRowStatus.GETRESULT:
                    if (++m_iTimer >= MoveFrames)
                    {
                        m_enuRowStatus = enuRowStatus.RESULTSHOW;
                        m_iTimer = 0;
                        if (m_BonusBall != null) m_BonusBall.SetBallStatus(0, NewBonusBall.enuStatus.SETAWARD);
                        if (m_CheckRow != null) m_CheckRow();
                    }
                    break;
                case enuRowStatus.RESULTSHOW:
                    // Selector's SETRESULT waits for every row once more: when its balls have faded.
                    if (m_iTimer == 0 && (m_BonusBall == null || m_BonusBall.m_bCheckResult))
                    {
                        m_iTimer = 1;
                        if (m_CheckRow != null) m_CheckRow();
                    }
                    break;
            }
        }
    }
}
