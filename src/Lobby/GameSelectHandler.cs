/**GameSelectHandler.cs
 * 选择游戏
 **/

using UnityEngine;
using System.Collections.Generic;
using System;
using Utility;

namespace Lobby
{
    public class GameSelectHandler
    {
        [HideInInspector]
        public static bool gotoGame01Ace = false;
        public static List<int> forceDisableGame = new List<int>() { };
        public static bool isRecvGameEnable = false;
        public static List<int> enabledGameNumber = new List<int>();
        /// <summary>
        /// Game index that gotoGame loads. CheckAndGotoGame sets it before loading straight away,
        /// and also before showing the low-memory box, whose confirm callback runs later and reads
        /// it from here.
        /// </summary>
        [HideInInspector]
        public static int index;
        [HideInInspector]
        public static Vector3 scrollViewPos;
        [HideInInspector]
        public static Vector2 scrollViewOffset;

        // --------------------------------------------------
        // Game Memory Limit
        // --------------------------------------------------

        static Dictionary<int, long> memLimit = new Dictionary<int, long>();

        /// <summary>
        /// Fills the per-game limit table once, because the Count check makes every later call do
        /// nothing. Keys are game indexes matched against a_index. Values are compared directly
        /// with MemoryInfo.getAvalibleSize(), so they must use that method's unit.
        /// </summary>
        static void initMemLimit()
        {
            if (memLimit.Count == 0)
            {
                memLimit.Add(3, 40);
                memLimit.Add(4, 150);
                memLimit.Add(9, 150);
                memLimit.Add(13, 40);
                memLimit.Add(15, 150);
                memLimit.Add(18, 150);
                memLimit.Add(20, 30);
                memLimit.Add(32, 150);
                memLimit.Add(44, 150);
                memLimit.Add(56, 512);
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order: access rules first, then the download state, then free
        /// memory. Each failed check stops the launch. CanGotoGame has already shown its own
        /// message, so doNotGotoGame only resets the goto flag and removes the loading screen.
        /// </summary>
        public static void CheckAndGotoGame(int a_index)
        {
            // Check Avalible Game
            if (!CanGotoGame(a_index))
            {
                doNotGotoGame(null);
                return;
            }

            GameEntry entry = GameSelect.GetGameEntry(a_index);

            if (entry != null)
            {
                // A game still downloading is not loaded now. The entry is asked to launch it when
                // its download finishes, and the rest of this method is skipped.
                if (entry.IsDownloading)
                {
                    entry.GotoGameWhenFinishDownload();
                    return;
                }
                else if (entry.IsWaitingDownload)
                {
                    // A queued download that has not started is dropped, and the launch goes on
                    // with whatever files are already present.
                    entry.CancelWaitDownload();
                }
            }

            initMemLimit();

            if (memLimit != null)
            {
                if (memLimit.ContainsKey(a_index))
                {
                    // If too little memory is free, the choice is handed to the message box:
                    // confirm runs gotoGame and dismiss runs doNotGotoGame. Because of that, index
                    // must be stored before the box appears.
                    if (MemoryInfo.getAvalibleSize() < memLimit[a_index])
                    {
                        GameSelectHandler.index = a_index;

                        string msgstr = RentetiaUtility.GetSystemMsg(19);
                        // The message text contains the literal "70", which is replaced by this
                        // game's own limit. For index 56 the number shown becomes 512.
                        msgstr = msgstr.Replace("70", memLimit[a_index].ToString());

                        UIMsgBox.Show(msgstr, gotoGame, doNotGotoGame, MsgBoxType.MsgBoxType_Ok, 0f);
                        return;
                    }
                }
            }

            GameSelectHandler.index = a_index;
            gotoGame(null);
        }

        private static void clearGotoGame()
        {
            // Once the main object is being destroyed, its lobby must not be touched.
            if (XMain.isDestroy)
            {
                return;
            }

            if (XMain.instance.lobby != null)
            {
                if (XMain.instance.lobby.basicInfo != null)
                {
                    // Only a goto value other than 2 is reset to 0, so a value of 2 survives both
                    // a cancelled launch and a normal one.
                    if (XMain.instance.lobby.basicInfo.gotoGame != 2)
                    {
                        XMain.instance.lobby.basicInfo.gotoGame = 0;
                    }
                }
            }
        }

        private static void doNotGotoGame(GameObject go)
        {
            clearGotoGame();
            XMain.instance.DestroyLoading();
        }

        /// <summary>
        /// Shows its own message box for every refusal, so callers only need the boolean. The
        /// checks run in this order: level, version-list CRC, enabled flag. An unknown index shows
        /// message 334.
        /// </summary>
        public static bool CanGotoGame(int a_index)
        {
            GameEntry entry = GameSelect.GetGameEntry(a_index);

            if (entry != null)
            {
                string tmp = string.Empty;

                int nLevel = BasicInfo.Level;

                // A level of 0 is blocked only by a game that needs a level and is not opened for
                // level 0. A positive level is blocked when it is below the requirement, for
                // example level 3 against a requirement of 5. A negative level passes both checks.
                if (nLevel == 0)
                {
                    if (entry.RequiredLevel > 0 && entry.OpenForLevel0 == false)
                    {
                        tmp = string.Format(RentetiaUtility.GetSystemMsg(21257), entry.RequiredLevel);

                        UIMsgBox.Show(tmp, null, null, MsgBoxType.MsgBoxType_Ok, 0f);

                        return false;
                    }
                }
                else if (nLevel > 0 && nLevel < entry.RequiredLevel)
                {
                    tmp = string.Format(RentetiaUtility.GetSystemMsg(21257), entry.RequiredLevel);

                    UIMsgBox.Show(tmp, null, null, MsgBoxType.MsgBoxType_Ok, 0f);

                    return false;
                }

                string crctag = RentetiaUtility.getCRC32inVer(entry.FileName);

                // A version-list CRC equal to this literal blocks the game with the same message
                // that a disabled entry gets.
                if (crctag.Equals("00000000"))
                {
                    tmp = RentetiaUtility.GetSystemMsg(658);
                    UIMsgBox.Show(tmp, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    return false;
                }

                if (!entry.Enabled)
                {
                    tmp = RentetiaUtility.GetSystemMsg(658);
                    UIMsgBox.Show(tmp, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    return false;
                }

                return true;
            }

            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(334), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            return false;
        }

        private static void gotoGame(GameObject go)
        {
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.basicInfo != null)
                    {
                        XMain.instance.lobby.basicInfo.clearBackEvent();
                    }
                }
            }

            clearGotoGame();

            // The scene name is "Game" plus the index, padded to at least two digits: 3 gives
            // "Game03", 56 gives "Game56" and 123 gives "Game123".
            string crGame = string.Format("Game{0:D2}", index);
            bool ret = XMain.instance.LoadSceneWithLoading(crGame);

            // If the scene load is refused, the loading screen is removed so the lobby does not
            // stay covered.
            if (ret == false)
            {
                XMain.instance.DestroyLoading();
            }
        }
    }
}
