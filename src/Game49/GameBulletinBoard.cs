/*
 * Holds static references to the pool, manager and map configuration, each filled in by its
 * setter, and produces a stream of integer type codes. Each GameStrategy call checks a running
 * call counter against a schedule of call numbers. On a match it takes the next table value;
 * otherwise it draws a random bucket and maps it to a band of codes. All counters are static and
 * persist across calls until Clear.
 */
using System;
using UnityEngine;


namespace Game49
{
    public class GameBulletinBoard
    {
        /// <summary>
        /// Filled in by GamePool.Awake and null until that component wakes.
        /// </summary>
        public static GamePool GamePool { get; private set; }

        public static void SetGamePool(GamePool ptr)
        {
            GamePool = ptr;
        }

        public static GameManager GameManager { get; private set; }

        public static void SetGameManager(GameManager ptr)
        {
            GameManager = ptr;
        }

        public static MapConfig MapConfig { get; private set; }

        public static void SetMapConfig(MapConfig ptr)
        {
            MapConfig = ptr;
        }

        #region GameStrategy

        /// <summary>
        /// Last code returned and kept between calls, so in non-Rx mode a table value outside 0 to
        /// 6 leaves the previous code in place.
        /// </summary>
        private static int type = 0;

        #endregion


        #region GameStrategy2
        private static bool bRxMode =true;

        /// <summary>
        /// Call counter, advanced once at the end of every GameStrategy call.
        /// </summary>
        private static int iIndex = 0;
        /// <summary>
        /// Read position into m_aryByte; each schedule hit reads here and then steps back by one.
        /// </summary>
        private static int iGetIndex = 3;
        /// <summary>
        /// Position in m_aryIndex; it wraps from 3 to 0, so only the first four entries are ever
        /// compared.
        /// </summary>
        private static int iCount = 0;
        private static int[] m_aryByte = {0,1,0, 0, 0, 0, 20, 0, 0, 0, 0, 0, 0,0,0, 0,30,0, 0, 0, 0, 40, 0, 0, 0,0,0};
        private static int[] m_aryIndex={1,6,16,21};

        public static void Clear()
        {
            type = 0;

            iIndex = 0;
            iGetIndex = 3;
            iCount = 0;
        }

        /// <summary>
        /// Replaces the tables and the mode without touching the counters, so Clear is needed to
        /// restart the schedule.
        /// </summary>
        public static void setByte(int[] ary,bool bMode=false,int[] aryIndex=null)
        {
            m_aryByte = ary;
            bRxMode = bMode;
            m_aryIndex = aryIndex;
        }

        public static int GameStrategy()
        {
            int iThai = 0;
            if(!bRxMode)
			{
				if(true)
				{
					// A schedule hit happens when the call number equals the current entry of
					// m_aryIndex.
					if (m_aryIndex[iCount] == iIndex)
					{
						iCount++;
						if (iCount > 3)
						{
							iCount = 0;
						}
						iThai = m_aryByte[iGetIndex];
						iGetIndex--;
					}
					else
					{
						// Integer Range excludes its upper bound, so this yields 0 to 6; for
						// example, 2 maps below to 20 to 24.
						iThai = UnityEngine.Random.Range(0, 7);
					}

					if (iThai == 0)
					{
						type = 0;
					}
					else if (iThai == 1)
					{
						type = UnityEngine.Random.Range(10, 15);
					}
					else if (iThai == 2)
					{
						type = UnityEngine.Random.Range(20, 25);
					}
					else if (iThai == 3)
					{
						type = UnityEngine.Random.Range(30, 35);
					}
					else if (iThai == 4)
					{
						type = UnityEngine.Random.Range(40, 45);
					}
					else if (iThai == 5)
					{
						type = 50;
					}
					else if (iThai == 6)
					{
						type = UnityEngine.Random.Range(60, 64);
					}
				}
            }
            else
            {
                bool bMode=false;

                if(true)
                {
                    if (m_aryIndex[iCount] == iIndex)
                    {
                        iCount++;
                        if (iCount > 3)
                        {
                            iCount = 0;
                        }
                        iThai = m_aryByte[iGetIndex];
                        iGetIndex--;
                    }
                    else
                    {
                        bMode=true;
                        iThai = UnityEngine.Random.Range(0, 7);
                    }
                    if(bMode)
                    {
                        if (iThai == 0)
                        {
                            type = 0;
                        }
                        else if (iThai == 1)
                        {
                            type = UnityEngine.Random.Range(10, 15);
                        }
                        else if (iThai == 2)
                        {
                            type = UnityEngine.Random.Range(20, 25);
                        }
                        else if (iThai == 3)
                        {
                            type = UnityEngine.Random.Range(30, 35);
                        }
                        else if (iThai == 4)
                        {
                            type = UnityEngine.Random.Range(40, 45);
                        }
                        else if (iThai == 5)
                        {
                            type = 50;
                        }
                        else if (iThai == 6)
                        {
                            type = UnityEngine.Random.Range(60, 64);
                        }
                    }
                    else
                    {
                        // In Rx mode a scheduled table value becomes the code unchanged, with no
                        // band mapping.
                        type=iThai;
                    }
                }

            }

            // Incremented after the check, so the first call is number 0 and matches a schedule
            // entry of 0.
            ++iIndex;

            return type;
        }

        #endregion


        private void OnDestroy()
        {
            GamePool     = null;
            GameManager  = null;
            MapConfig    = null;            
        }
    }
}
