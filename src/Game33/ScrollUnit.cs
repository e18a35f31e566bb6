/*
 * Drives one vertical slot reel: initial builds m_nDisplayAmount visible icons plus one hidden
 * icon above the top row, and each UpdateRun call advances the reel according to m_State. startRun
 * enters eRun, which accelerates; eReadyStop, reached from the stop count that startRun sets or
 * stopRun shortens, slows the reel down; reaching the stop count leads to eShock and then eStop,
 * and the end callback reports this reel's id. move slides every icon down by the current speed.
 * When the last visible icon would pass m_fBottomPos, changePic shifts the pictures down one row
 * and loads the next picture into the hidden icon, and fixPositioning snaps all icons back onto
 * their grid.
 */
using UnityEngine;

namespace Game33
{
    public class ScrollUnit : MonoBehaviour
    {
        public delegate void EndCallback(int id);
        public enum eState
        {
            eIdle,
            eRun,
            eReadyStop,
            eShock,
            eStop
        }

        PoseidonMachine m_mother;                  //記導入此ScrollUnit的遊戲主體，方便接受遊戲數值

        private int m_nScrollBarID;                //捲軸的ID
        public GameObject m_goOrgainIcon;          //捲軸的原型物件
        public int m_nDisplayAmount = 3;           //顯示個數
        public float m_fSpaceHeight = 84f;         //每個Icon的間距
        private string m_sIconGOName = string.Empty; //得到原物體m_goOrgainIcon的名稱
        public bool m_bStoped;                     //捲軸是否停止
        public bool m_bShake;                      //捲軸停止時，節點是否震動

		public float m_fSpeedInit = 1.0f;          //速度:初始值
		public float m_fSpeedMinValue = 10.0f;     //速度:最低點
		public float m_fSpeedMaxValue = 40.0f;     //速度:頂點
        public float m_fSpeedUpValue = 1.2f;       //速度:加速度
        public float m_fSpeedDownValue = 0.9f;     //速度:減速度

        public float m_fShakeValue = 3.0f;         //震動偏移值
        public float m_fShakeStop = 3.0f;          //震動停止極限值
        public int m_nStopCount = 40;              //要停止的張數
        public int m_nStopCountDelay = 2;          //要停止的延遲，為了停止時的震動

        /// <summary>
        /// Shared loop counter for every loop in the class. move calls changePic and
        /// fixPositioning, which also loop over it, only outside its own loops; any new call made
        /// from inside such a loop would overwrite the counter.
        /// </summary>
        int i;                                     //暫存For使用
        int m_nRandom;                             //亂數暫存      

        /////////////////////////////////////////////////////////////
        //這一整塊是捲軸運作時需要用到的陣列及內容
        public eState m_State;                     //捲軸現在狀態
        public EndCallback m_EndCallBack;          //捲軸停止結束後給予訊息
        public IconObject[] m_IconObjects;         //所有的Icon陣列
        float m_fNowSpeed;                         //現在的速度
        int m_nNowMoveCount;                       //已經移動的張數
        int m_nPreIconIndex;                       //前一個節點編號，用來防止連續出現相同的節點
        float m_fStopDegree;                       //停止的震動角度
        /// <summary>
        /// Set in initial to one spacing below the last visible row; with three rows spaced 84
        /// apart this is -168 - 84 = -252.
        /// </summary>
        float m_fBottomPos;                        //向下移動到底部的極限值

        /// <summary>
        /// 捲軸初始化
        /// </summary>
        /// <param name="id">ID.</param>
        /// <param name="mother">Mother.</param>
        /// <param name="callBack">Call back.</param>
        public void initial(PoseidonMachine mother, int id, EndCallback callBack)
        {
            this.m_mother = mother;
            this.m_nScrollBarID = id;
            this.m_EndCallBack = callBack;
            this.m_sIconGOName = this.m_goOrgainIcon.name;
            // The extra slot at index Length-1 is the hidden icon that waits above the top row and
            // brings the next picture in.
            this.m_IconObjects = new IconObject[this.m_nDisplayAmount + 1];
            this.m_IconObjects[0] = new IconObject(this.m_goOrgainIcon,this.m_sIconGOName);
            for (i = 1; i < this.m_IconObjects.Length - 1; i++)
            {
                // Visible rows run downward; with the default spacing, slot 1 starts at -84 and
                // slot 2 at -168.
                this.m_IconObjects[i] = new IconObject(this.m_IconObjects[0], i, -i * this.m_fSpaceHeight,this.m_sIconGOName);
            }
            // The hidden slot sits one spacing above the top row, at +84 by default.
            this.m_IconObjects[this.m_IconObjects.Length - 1] = new IconObject(this.m_IconObjects[0], this.m_IconObjects.Length - 1, this.m_fSpaceHeight,this.m_sIconGOName);
            this.m_fBottomPos = this.m_IconObjects[this.m_IconObjects.Length - 2].tPos.y - this.m_fSpaceHeight;
            this.initHideIcon();
            this.i = 0;
        }
        /// <summary>
        /// 初始化隱藏的物件
        /// </summary>
        void initHideIcon()
        {
            m_nRandom = 0;
            // Reels 0 and 4 draw 1 to 9 and the other reels draw 0 to 9, since the integer
            // Random.Range excludes its upper bound.
            if (m_nScrollBarID == 0 || m_nScrollBarID == 4)
            {
                m_nRandom = Random.Range(1, 10);
            }
            else
            {
                m_nRandom = Random.Range(0, 10);
            }
            this.m_IconObjects[this.m_IconObjects.Length - 1].setSprite(m_nRandom);
        }

        /// <summary>
        /// 設定圖片
        /// </summary>
        public void setInitSpriteIndex()
        {
            // Shows each visible row's stored result; the hidden slot keeps its current sprite.
            for (i = 0; i < this.m_nDisplayAmount; i++)
            {
                this.m_IconObjects[i].setSprite(this.m_IconObjects[i].tResultIndex);
            }
        }
        /// <summary>
        /// 下一次更新時，捲軸要跑什麼狀態
        /// </summary>
        public void UpdateRun()
        {  
            // The reel advances one step per call; eIdle and eStop leave it untouched.
            switch(this.m_State)
            {
                case eState.eIdle:      break;
                case eState.eRun:       this.run();      break;
                case eState.eReadyStop: this.readyStop();break;
                case eState.eShock:     this.shake();    break;
                case eState.eStop:      break;
            }
        }
        /// <summary>
        /// 開始中的設定
        /// </summary>
        /// <param name="stopCount"></param>
        public void startRun(int stopCount)
        {
            // Speed restarts at zero and run adds 1.2 per call by default, so the reel reaches the
            // cap of 40 after 34 calls.
            this.m_State = eState.eRun;
            this.m_bStoped = false;
            this.m_nNowMoveCount = 0;
            this.m_fNowSpeed = 0.0f;
            this.m_nStopCount = stopCount;
            this.m_fStopDegree = 0.0f;
        }
        /// <summary>
        /// 接到停止後，提前設定要停止的張數
        /// </summary>
        public void stopRun()
        {
            if (m_State == eState.eRun)
            {
                // Only a running reel is shortened. The new target leaves room for the slowdown
                // and the final results, e.g. at 12 shifts with a delay of 2 the reel now stops at
                // 19 and starts slowing at 17.
                this.m_nStopCount = this.m_nNowMoveCount + this.m_nStopCountDelay + 5;
            }
        }
        /// <summary>
        /// 捲軸運轉的狀態設定
        /// </summary>
        void run()
        {
            // Deceleration starts m_nStopCountDelay shifts before the target, at 38 of 40 by
            // default; this call still accelerates and moves.
            if ((this.m_nNowMoveCount >= (this.m_nStopCount - this.m_nStopCountDelay)))
            {
                this.m_State = eState.eReadyStop;
            }
            this.m_fNowSpeed += this.m_fSpeedInit * this.m_fSpeedUpValue;
            if (this.m_fNowSpeed > this.m_fSpeedMaxValue)
            {
                this.m_fNowSpeed = this.m_fSpeedMaxValue;
            }
            this.move();
        }
        /// <summary>
        /// 預備要停止時的狀態設定
        /// </summary>
        void readyStop()
        {
            if (this.m_fNowSpeed > this.m_fSpeedMinValue)
            {
                // The reel slows by a fixed share of the maximum speed rather than of the current
                // speed. With the defaults, 40 drops by 36 to 4, and the next call, which finds 4
                // not above 10, sets the floor of 10 until the stop.
                this.m_fNowSpeed -= (this.m_fSpeedMaxValue * this.m_fSpeedDownValue);
            }
            else
            {
                this.m_fNowSpeed = this.m_fSpeedMinValue;
            }
            this.move();

        }
        /// <summary>
        /// 震動停止中的狀態設定
        /// </summary>
        void shake()
        {
            if (this.m_bShake)
            {
                // The bounce takes the cosine of an angle that grows by m_fShakeValue on each
                // call. With both values at 3, the first call moves the icons down 3 and the
                // second moves them up about 2.97; because 6 then exceeds 3, the reel ends.
                this.m_fNowSpeed = m_fShakeValue * Mathf.Cos(m_fStopDegree);
                m_fStopDegree += this.m_fShakeValue;
                for (i = 0; i < m_IconObjects.Length; i++)
                {
                    m_IconObjects[i].tPos.y -= m_fNowSpeed;
                    m_IconObjects[i].tTrans.localPosition = m_IconObjects[i].tPos;
                }
                if (m_fStopDegree > m_fShakeStop)
                {
                    if (m_EndCallBack != null)
                    {
                        // The callback fires while the state is still eShock and before the icons
                        // snap back onto the grid.
                        m_EndCallBack(this.m_nScrollBarID);
                    }
                    this.m_State = eState.eStop;
                    this.fixPositioning();
                }
            }
            else
            {
                // Without shaking, the reel ends on its first eShock call, with the icons where
                // fixPositioning left them in move.
                if (m_EndCallBack != null)
                {
                    m_EndCallBack(this.m_nScrollBarID);
                }
                this.m_State = eState.eStop;
            }

        }
        /// <summary>
        /// 移動，最主要的處理
        /// </summary>
        void move()
        {
            //還沒有到底部時
            if ((m_IconObjects[m_nDisplayAmount-1].tPos.y - this.m_fNowSpeed) > this.m_fBottomPos)
            {
                //讓全部Icon位置做移動
                for (i = 0; i < m_IconObjects.Length; i++)
                {
                    // Every slot, the hidden one included, moves by the same amount, so the column
                    // keeps its spacing while it slides.
                    m_IconObjects[i].tPos.y -= this.m_fNowSpeed;
                    m_IconObjects[i].tTrans.localPosition = m_IconObjects[i].tPos;
                }
            }
            else
            {
                // A shift counts toward the stop only after the main object reports that a result
                // was received; before that the reel keeps spinning without getting closer to its
                // stop.
                if (m_mother.m_main.m_bIsRecvResult) { this.m_nNowMoveCount++; }
                this.changePic();
                // The snap resets the column to 0, -84, -168 and +84 by default, so the shift plus
                // the snap makes the reel appear to move one row.
                this.fixPositioning();
                // The test is for equality, so the reel stops on the exact shift that reaches the
                // target, after changePic has lined up the final pictures.
                if (this.m_nNowMoveCount == this.m_nStopCount)
                {
                    this.m_State = eState.eShock;
                    this.m_fStopDegree = 0;
                }
                else
                {
                    // When the reel is not stopping, the speed is applied again right after the
                    // snap so the motion does not pause for a frame.
                    for (i = 0; i < m_IconObjects.Length; i++)
                    {
                        m_IconObjects[i].tPos.y -= this.m_fNowSpeed;
                        m_IconObjects[i].tTrans.localPosition = m_IconObjects[i].tPos;
                    }
                }
            }
        }
        /// <summary>
        /// 往下移動之後的修正動作
        /// </summary>
        void fixPositioning()
        {
            for (i = this.m_IconObjects.Length - 1; i >= 0; i--)
            {
                // Each slot returns to -i times the spacing; the hidden last slot is then placed
                // at +spacing instead.
                this.m_IconObjects[i].tPos.y = -this.m_fSpaceHeight * i;
                if (i == this.m_IconObjects.Length - 1)
                {
                    this.m_IconObjects[this.m_IconObjects.Length - 1].tPos.y = this.m_fSpaceHeight;
                }
                m_IconObjects[i].tTrans.localPosition = m_IconObjects[i].tPos;
            }
        }
        /// <summary>
        /// 換圖
        /// </summary>
        void changePic()
        {
            // The loop walks from the last visible slot up to slot 0, so each slot copies its
            // upper neighbour before that neighbour is overwritten; slot 0 takes the hidden slot's
            // picture.
            for (i = this.m_IconObjects.Length - 2; i >= 0; i--)
            {
                if (i == 0)
                {
                    m_IconObjects[i].tPos.y = m_IconObjects[this.m_IconObjects.Length - 1].tPos.y;
                    m_IconObjects[i].setSprite(m_IconObjects[this.m_IconObjects.Length - 1].tSprite.spriteName);
                }
                else if (i > 0 && i < m_IconObjects.Length - 1)
                {
                    this.m_IconObjects[i].tPos.y = m_IconObjects[i - 1].tPos.y;
                    this.m_IconObjects[i].setSprite(m_IconObjects[i - 1].tSprite.spriteName);
                }
            }
            m_IconObjects[this.m_IconObjects.Length - 1].tPos.y = m_IconObjects[0].tPos.y + this.m_fSpaceHeight;
            // A missing mission is replaced with a new one so that the run type check below has
            // something to read.
            if(m_mother.m_main.m_NowMission == null)
            {
                Mission m_newMission = new Mission();
                m_mother.m_main.m_NowMission = m_newMission;
            }
            if (m_mother.m_main.m_NowMission.m_RunType == Mission.eRunType.eBonusRed || m_mother.m_main.m_NowMission.m_RunType == Mission.eRunType.eBonusGold)//紅燈遊戲判定轉盤
            {
                // During the last m_nDisplayAmount counted shifts, the hidden slot is fed the
                // stored results starting with the bottom row. With a target of 40 and 3 rows,
                // shifts 37, 38 and 39 load the results of slots 2, 1 and 0, and shift 40 moves
                // them into slots 2, 1 and 0.
                if ((m_nNowMoveCount >= (m_nStopCount - m_nDisplayAmount)) && (m_nNowMoveCount != m_nStopCount))
                {
                    int nIndex = m_nStopCount - m_nNowMoveCount - 1;
                    // In red and gold bonus runs, a stored result of 10, 11 or 0 is not shown, and
                    // a random picture from 1 to 8 appears in its place.
                    if (m_IconObjects[nIndex].tResultIndex == 10 || m_IconObjects[nIndex].tResultIndex == 11 || m_IconObjects[nIndex].tResultIndex == 0)
                    {
                        m_IconObjects[this.m_IconObjects.Length - 1].setSprite(this.randomPic());
                    }
                    else
                    {
                        m_IconObjects[this.m_IconObjects.Length - 1].setSprite(m_IconObjects[nIndex].tResultIndex);
                    }
                }
                else
                {
                    // A random picture is drawn and remembered so that the next draw differs from
                    // it.
                    this.m_nPreIconIndex = this.randomPic();
                    this.m_IconObjects[this.m_IconObjects.Length - 1].setSprite(this.m_nPreIconIndex);
                }
            }
            else//判定轉盤
            {
                if ((m_nNowMoveCount >= (m_nStopCount - m_nDisplayAmount)) && (m_nNowMoveCount != m_nStopCount))
                {
                    int nIndex = m_nStopCount - m_nNowMoveCount - 1;
                    m_IconObjects[this.m_IconObjects.Length - 1].setSprite(m_IconObjects[nIndex].tResultIndex);
                }
                else
                {
                    this.m_nPreIconIndex = this.randomPic();
                    this.m_IconObjects[this.m_IconObjects.Length - 1].setSprite(this.m_nPreIconIndex);
                }
            }
            
        }
        /// <summary>
        /// 隨機的圖片
        /// </summary>
        /// <returns>The pic.</returns>
        int randomPic()
        {
            if(this.m_mother == null || this.m_mother.m_main == null)
            {
                // Without a mother or main object there is no mission to read, so picture 0 is
                // returned.
                return 0;
            }
            this.m_nRandom = 0;
            // Bonus runs draw 1 to 8. Other runs draw 1 to 11 on reels 0 and 4 and 0 to 11 on the
            // other reels. Each loop draws again until the value differs from m_nPreIconIndex.
            if (m_mother.m_main.m_NowMission.m_RunType == Mission.eRunType.eBonusRed || m_mother.m_main.m_NowMission.m_RunType == Mission.eRunType.eBonusGold)
            {
                do
                {
                    this.m_nRandom = Random.Range(1, 9);
                } while (m_nPreIconIndex == this.m_nRandom);
            }
            else
            {
                do
                {
                    if (this.m_nScrollBarID == 0 || this.m_nScrollBarID == 4)
                    {
                        this.m_nRandom = Random.Range(1, 12);
                    }
                    else
                    {
                        this.m_nRandom = Random.Range(0, 12);
                    }
                } while (m_nPreIconIndex == this.m_nRandom);
            }            
            return this.m_nRandom;
        }

    }
}
