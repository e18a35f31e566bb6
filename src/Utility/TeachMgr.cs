/*
 * Runs numbered tutorial steps, keeping their state in PlayerPrefs. A step is finished once its
 * key, such as "Teach002", exists. isTeach decides whether a step should start, using a global
 * switch key, the per-step key and the player's level or silver. checkTeach scans steps 0 to 98,
 * skipping passive ones, requests the "PanelTeach" bundle for the first eligible step and pushes
 * its number onto teachIndexList. onPanelTeachLoaded then shows the panel for the last number in
 * that list. closeTeach marks a step done, and finishTeach also starts the next one. While the
 * list is not empty, checkTeach and LoadTeach start nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Lobby;
using Public;

namespace Utility
{
    /// <summary>
    /// 引导系统管理脚本
    /// </summary>
    public static class TeachMgr
    {

        /// <summary>
        /// Stays -1 until step 2 is first checked, then holds one of three values for the rest of
        /// the session.
        /// </summary>
        public static int GameDemoNum = -1;

        public static bool isCreateChar = false;

        /// <summary>
        /// Numbers of steps started and not yet closed. The last entry is the one the loaded panel
        /// shows.
        /// </summary>
        static List<int>    teachIndexList = new List<int>();

        /// <summary>
        /// Clears only the in-memory list; completed-step keys in PlayerPrefs stay.
        /// </summary>
        public static void Dispose()
        {
            teachIndexList.Clear();
        }

        /// <summary>
        /// Turns tutorials on by writing 1 under the switch key; nothing is written when the key
        /// comes back empty.
        /// </summary>
        public static void TeachOn(string name="")
        {
            string key = RentetiaUtility.getTeachOnKey(name);
            if(string.IsNullOrEmpty(key))
                return;
            PlayerPrefs.SetInt(key, 1);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Tutorials count as on only when the switch key exists and holds exactly 1.
        /// </summary>
        static bool isTeachOn()
        {
            string key = RentetiaUtility.getTeachOnKey(string.Empty);
            if(string.IsNullOrEmpty(key))
                return false;
            if(!PlayerPrefs.HasKey(key))
                return false;
            return PlayerPrefs.GetInt(key)==1;
        }


        /// <summary>
        /// Returns true only when tutorials are on, the step has no "TeachNNN" key (2 becomes
        /// "Teach002" through the D3 format) and its level or silver rule holds. Step 22 always
        /// gives false here.
        /// </summary>
        public static bool isTeach(int teachNumber)
        {
            if (teachNumber == 22)
            {
                return false;
            }

            if(!isTeachOn()){
                return false;
            }
            
            string key = "Teach" + teachNumber.ToString("D3");
            if (PlayerPrefs.HasKey(key)) return false;

            if (teachNumber == 0)
            {
                return BasicInfo.Level >= 0 && BasicInfo.Level < 2;
            }
            else if ((teachNumber == 2)) 
			{
				// Random.Range with int bounds returns 0, 1 or 2, so one of the first three
				// branches sets the value.
				if(GameDemoNum == -1)
				{
					int tableType = Random.Range(0,3);
					if(tableType == 0)
                    {
                        GameDemoNum = 45;
					}
					else if(tableType == 1)
                    {
                        GameDemoNum = 17;
					}
					else if (tableType == 2)
                    {
                        GameDemoNum = 61;
                    }
					else
                    {
                        GameDemoNum = 45;
                    }
				}
				
				// At level 0 or 1 with at least 2000 silver the step starts. With less silver the
				// step is closed and the game list is re-enabled, as finishTeach does, and the
				// method falls through to false. Other levels also give false.
				if(BasicInfo.Level >= 0 && BasicInfo.Level < 2)
				{
					if(BasicInfo.Silver >= 2000)
						return true;
					else
					{
						//当钱数小于2000，停止引导
						closeTeach(teachNumber);
                        
                        if(!RentetiaUtility.m_UseStorePoint)
                        {
                            RentetiaAppsFlyerConter.Instance.sendNoviceToComplete (true, "Teach_2_Finish");
                        }

                        GameObject go = GameObject.Find ("LobbyGameSelect");

                        if (go != null)
                        {
                            GameSelect gs = go.GetComponent<GameSelect> ();

                            if (gs != null)
                            {
                                gs.gameScrollView.enabled = true;
                            }
                        }
					}
				}
			}

            else if (teachNumber == 10 || teachNumber == 12 || teachNumber == 13 || teachNumber == 21)
            {
                return BasicInfo.Level >= 0 && BasicInfo.Level <= 49;
            }
			else if (teachNumber == 1)
            {
				// The code counts as present only while its stored value is 1; closeTeach(1) sets
				// it to 2, so step 1 cannot start again.
				bool isHaveCode = PlayerPrefs.HasKey (RentetiaUtility.getRedCodeKey (string.Empty)) && PlayerPrefs.GetInt (RentetiaUtility.getRedCodeKey (string.Empty), 0) == 1;

				return BasicInfo.Level == 1 && BasicInfo.Silver < 100 && isHaveCode;
            }
            else if (teachNumber == 5)
            {
                return BasicInfo.Level == 0;
            }
            else if (teachNumber == 9)
            {
                return BasicInfo.Level >= 0 && BasicInfo.Level < 2;
            }
            else if(teachNumber>=6 && teachNumber<=8 || teachNumber==11 || teachNumber==15)
            {
                return BasicInfo.Level >=1 && BasicInfo.Level <= 49;
            }
            else if (teachNumber == 22)
            {
                return BasicInfo.Level >= 1;
            }
            else if (teachNumber == 16)
            {
                return BasicInfo.Level == 50;
            }
            else if (teachNumber == 17)
            {
                return BasicInfo.Level == 500;
            }
            else if (teachNumber == 18)
            {
                return BasicInfo.Level == 1000;
            }
            else if (teachNumber == 19)
            {
                return BasicInfo.Level >= 1;
            }
            
            return false;

            
        }

        /// <summary>
        /// Removes the step from the active list, then records it as done unless
        /// _isNoThisTeachIndex is set. Step 1 also changes the code key; step 22 is stored per
        /// player as "name-Teach022", every other step as "TeachNNN". Existing keys are not
        /// rewritten.
        /// </summary>
        public static void closeTeach(int teachNumber, bool _isNoThisTeachIndex = false)
        {
            teachIndexList.Remove(teachNumber);
            if (_isNoThisTeachIndex)
                return;
            if (teachNumber == 1)
            {
                PlayerPrefs.SetInt(RentetiaUtility.getRedCodeKey(string.Empty), 2);
                PlayerPrefs.Save();
            }
            if (teachNumber == 22)
            {
                string dynamicKey = BasicInfo.playerName + "-Teach" + teachNumber.ToString("D3");
                if (!PlayerPrefs.HasKey(dynamicKey))
                {
                    PlayerPrefs.SetInt(dynamicKey, 1);
                    PlayerPrefs.Save();
                }
            }
            else
            {
                string key = "Teach" + teachNumber.ToString("D3");
                if (!PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.SetInt(key, 1);
                    PlayerPrefs.Save();
                }
            }
        }

        /// <summary>
        /// After closing, checkTeach may start the next step at once. For step 2, a completion
        /// event is sent when the store-point flag is off, and the game list's scroll view is
        /// turned back on.
        /// </summary>
        public static void finishTeach(int teachNumber, bool _isNoThisTeachIndex = false)
        {
            closeTeach(teachNumber, _isNoThisTeachIndex);
            checkTeach();
            
            if (teachNumber == 2)
            {
                if(!RentetiaUtility.m_UseStorePoint)
                {
                    RentetiaAppsFlyerConter.Instance.sendNoviceToComplete (true, "Teach_2_Finish");
                }

                GameObject go = GameObject.Find ("LobbyGameSelect");

                if (go != null)
                {
                    GameSelect gs = go.GetComponent<GameSelect> ();

                    if (gs != null)
                    {
                        gs.gameScrollView.enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when a step was started. Returns false if one is already active, the bundle
        /// request fails or no step qualifies; in the last case the passive tips get a chance to
        /// show.
        /// </summary>
        public static bool checkTeach()
        {
            if (teachIndexList.Count > 0) return false;

            for (int i =0; i <99; i++ )
            {
                if (isPassiveTeach(i))
                {
                    continue;
                }

                if (isTeach(i))
                {
                    // The step number is recorded only when the bundle request succeeds, so a
                    // failed request leaves the list empty.
                    if (!BundleLoader.Create("PanelTeach", onPanelTeachLoaded, true, true))
                    {
                        return false;
                    }

                    teachIndexList.Add(i);

                    if (XMain.instance != null)
                    {
                        if (XMain.instance.lobby != null)
                        {
                            if (XMain.instance.lobby.m_LotteryPokerMgr != null)
                            {
                                XMain.instance.lobby.m_LotteryPokerMgr.m_UILotteryPoker.Close();
                            }
                        }
                    }

                    // Open message boxes are cleared for every started step except 15 to 18.
                    if (i != 15 && i!=16 && i !=17 && i!=18)
                    {
                        UIMsgBox.ClearMsgBox();
                    }

                    return true;
                }
            }
            checkPassiveTeaches();
            return false;
        }

        /// <summary>
        /// Passive steps are 6 to 13, 19, 21 and 22. checkTeach skips them, and TeachTip components
        /// handle them through checkPassiveTeaches.
        /// </summary>
        static bool isPassiveTeach(int teachNumber)
        {
            if (teachNumber >= 6 && teachNumber <= 13)
            {
                return true;
            }
            else if (teachNumber == 19)
            {
                return true;
            }
            else if (teachNumber == 21)
            {
                return true;
            }
            else if (teachNumber == 22)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 根据输入的参数手动加载对应引导
        /// </summary>
        /// <param name="teachNumber"></param>
        /// <returns></returns>
        public static bool LoadTeach(int teachNumber)
        {
            if (teachIndexList.Count > 0) return false;

            if (!BundleLoader.Create("PanelTeach", onPanelTeachLoaded, true, true))
            {
                return false;
            }
            teachIndexList.Add(teachNumber);
            return true;
        }

        /// <summary>
        /// Runs only when no step is active and the app is not being torn down. It asks every
        /// TeachTip, inactive ones included, under the lobby and under the game select object to
        /// check its tip.
        /// </summary>
        public static void checkPassiveTeaches()
        {
            if (teachIndexList.Count > 0)
                return;

            if (XMain.isDestroy)
            {
                return;
            }
            
            //起点大厅里找被动引导
            if (XMain.instance.lobby != null)
            {
                TeachTip[] tList = XMain.instance.lobby.GetComponentsInChildren<TeachTip>(true);
                for (int i = 0; i < tList.Length; i++)
                {
                    tList[i].checkTip();
                }
            }

            //在游戏选择页面找被引导
            GameObject go = GameObject.Find("LobbyGameSelect");

            if (go != null)
            {
                GameSelect gs = go.GetComponent<GameSelect>();

                if (gs != null)
                {
                    TeachTip[] tList = gs.GetComponentsInChildren<TeachTip>(true);
                    for (int i = 0; i < tList.Length; i++)
                    {
                        tList[i].checkTip();
                    }
                }
            }
        }

        
        /// <summary>
        /// Destroys the loaded panel when the app is shutting down, the lobby or its function panel
        /// is missing, or no step is pending. Otherwise it places the panel under the function
        /// panel and shows the newest step, naming it, for example, "PanelTeach002".
        /// </summary>
        private static void onPanelTeachLoaded(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            if (XMain.isDestroy)
            {
                MonoBehaviour.DestroyImmediate(go);
                return;
            }

            if (XMain.instance.lobby == null)
            {
                MonoBehaviour.DestroyImmediate(go);
                return;
            }

            if (XMain.instance.lobby.functionPanel == null)
            {
                MonoBehaviour.DestroyImmediate(go);
                return;
            }

            if (teachIndexList.Count <= 0)
            {
                MonoBehaviour.DestroyImmediate(go);
                return;
            }

            go.transform.parent = XMain.instance.lobby.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0);
            go.name = "PanelTeach" + teachIndexList[teachIndexList.Count -1].ToString("D3");
            go.GetComponent<PanelTeach>().Show(teachIndexList[teachIndexList.Count - 1]);
        }

        /// <summary>
        /// Without an argument it reports whether any step is running, except that it returns false
        /// while step 15, 16, 17 or 18 is active, so other flows are not blocked by them. With a
        /// number it reports whether that step is active.
        /// </summary>
        public static bool isTeaching(int teachNumber = -1)
        {
            if (teachNumber == -1)
            {
                //如果正在进行15~18号引导，不允许覆盖引导
                if (teachIndexList.Contains(15) ||
                    teachIndexList.Contains(16) ||
                    teachIndexList.Contains(17) ||
                    teachIndexList.Contains(18))
                {
                    return false;
                }

                return (teachIndexList.Count > 0);
            }
                
            else
                return teachIndexList.Contains(teachNumber);
        }
    }
}
