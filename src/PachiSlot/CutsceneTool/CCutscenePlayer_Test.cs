/*
 * Draws an on-screen IMGUI test panel for a CCutscenePlayer. In its main view, five buttons show
 * the cutscene assigned to each stage (via player.Get) and choose a stage to reassign, and three
 * name/value text-field pairs collect extra arguments. Choosing a stage switches the scroll area
 * to a picker built from the children of cutsceneDB: each child is a foldable group, and its own
 * children are cutscene keys. Picking a key calls player.Set and returns to the main view. Below,
 * or in a second column on short screens, playback buttons drive player.Play through the stages in
 * a fixed order, tracked by currentStage.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PachiSlot.CutsceneTool
{
    public class CCutscenePlayer_Test : MonoBehaviour
    {

        public CCutscenePlayer player;
        public CCutsceneDB cutsceneDB;

        /// <summary>
        /// Last stage this panel played; NULL means idle. It decides which single playback button
        /// is enabled.
        /// </summary>
        private Stage currentStage = Stage.NULL;
        /// <summary>
        /// Stage being reassigned while the picker is open; it is only read when a key is picked.
        /// </summary>
        private Stage eStage;

        /// <summary>
        /// True while the cutscene picker replaces the main view.
        /// </summary>
        private bool bHideAll = false;
        /// <summary>
        /// One expand flag per top-level child of cutsceneDB, indexed like GetChild(i).
        /// </summary>
        private bool[] mToggle;

        private Vector2 mV2Scroll = Vector2.zero;

        /// <summary>
        /// Names and raw text of up to three extra arguments. Values are parsed only when a key is
        /// picked, and text that is not an integer becomes 0.
        /// </summary>
        private string mExtraArg1Name = string.Empty;
        private string mExtraArg2Name = string.Empty;
        private string mExtraArg3Name = string.Empty;

        private string mExtraArg1Value = string.Empty;
        private string mExtraArg2Value = string.Empty;
        private string mExtraArg3Value = string.Empty;

        public void OnEnable()
        {
            // The flag array is sized from the child count at enable time, and OnGUI reuses the
            // same index i.
            int cutsceneCount = cutsceneDB.transform.childCount;
            mToggle = new bool[cutsceneCount];

        }

        void OnGUI()
        {
            //++ GUI.
            Rect groupRect = new Rect(Screen.width - 150, 20, 140, Screen.height - 40);
            GUI.Box(groupRect, string.Empty);
            GUILayout.BeginArea(groupRect);

            // The scroll view height is capped at 390 px, or at the screen height minus 40 if that
            // is smaller.
            mV2Scroll = GUILayout.BeginScrollView(mV2Scroll
                ,GUILayout.Width(140)
                ,GUILayout.Height(Mathf.Min(Screen.height - 40, 390)));

            if (!bHideAll)
            {
                // player.Get supplies the text shown after each label, so each button displays the
                // current assignment for its stage.
                string value = player.Get(Stage.BET);
                if (GUILayout.Button("Set Bet :" + value))
                {
                    eStage = Stage.BET;
                    bHideAll = true;
                }

                value = player.Get(Stage.START);
                if (GUILayout.Button("Set Start :" + value))
                {
                    eStage = Stage.START;
                    bHideAll = true;
                }

                value = player.Get(Stage.STOP_ONE);
                if (GUILayout.Button("Set One :" + value))
                {
                    eStage = Stage.STOP_ONE;
                    bHideAll = true;
                }

                value = player.Get(Stage.STOP_TWO);
                if (GUILayout.Button("Set Two :" + value))
                {
                    eStage = Stage.STOP_TWO;
                    bHideAll = true;
                }

                value = player.Get(Stage.STOP_THREE);
                if (GUILayout.Button("Set Three :" + value))
                {
                    eStage = Stage.STOP_THREE;
                    bHideAll = true;
                }
                // Clears every assignment on the player without leaving the main view.
                if (GUILayout.Button("Clear All"))
                {
                    player.Clear();
                }

                GUILayout.Space(5);
                mExtraArg1Name = GUILayout.TextField(mExtraArg1Name);
                mExtraArg1Value = GUILayout.TextField(mExtraArg1Value);

                GUILayout.Space(5);
                mExtraArg2Name = GUILayout.TextField(mExtraArg2Name);
                mExtraArg2Value = GUILayout.TextField(mExtraArg2Value);

                GUILayout.Space(5);
                mExtraArg3Name = GUILayout.TextField(mExtraArg3Name);
                mExtraArg3Value = GUILayout.TextField(mExtraArg3Value);

            }
            else
            {

                // Picker view: each cutsceneDB child becomes a button that toggles its group open
                // or closed.
                int cutsceneCount = cutsceneDB.transform.childCount;
                for (int i = 0; i < cutsceneCount; ++i)
                {
                    Transform tParent = cutsceneDB.transform.GetChild(i);
                    if (GUILayout.Button(tParent.name))
                    {
                        mToggle[i] = !mToggle[i];
                    }
                    if (mToggle[i])
                    {
                        int count = tParent.childCount;
                        for (int j = 0; j < count; ++j)
                        {
                            string key = tParent.GetChild(j).name;

                            GUILayout.BeginHorizontal();
                            GUILayout.FlexibleSpace();
                            if (GUILayout.Button(key, GUILayout.MaxWidth(80)))
                            {
                                int buf;
                                // Each text value is parsed on its own, so "7" gives 7 and "abc"
                                // or empty text gives 0. All three pairs are always sent, even
                                // when a name is empty.
                                AlteredValue[] alteredValues = new AlteredValue[]
                                {
                                    new AlteredValue(mExtraArg1Name, int.TryParse(mExtraArg1Value, out buf) ? buf : 0),
                                    new AlteredValue(mExtraArg2Name, int.TryParse(mExtraArg2Value, out buf) ? buf : 0),
                                    new AlteredValue(mExtraArg3Name, int.TryParse(mExtraArg3Value, out buf) ? buf : 0)
                                };

                                // Every "Cut" in the key is removed, so "Cut12" becomes "12" and
                                // "CutCut" becomes "".
                                player.Set(eStage
                                    , key.Replace("Cut", string.Empty)
                                    , alteredValues);
                                // Leaving the picker here means the next frame draws the main view
                                // again.
                                bHideAll = false;
                            }
                            GUILayout.EndHorizontal();

                        }
                        GUILayout.Space(10);
                    }
                }
            }

            GUILayout.EndScrollView();


            // Below 610 px of screen height, the first area is closed and the playback buttons get
            // their own box of the same size, 150 px further left.
            if (Screen.height < 610)
            {
                GUILayout.EndArea();

                groupRect = new Rect(Screen.width - 300, 20, 140, Screen.height - 40);
                GUI.Box(groupRect, string.Empty);

                GUILayout.BeginArea(groupRect);
            }

            // Each playback button is enabled only when currentStage is the stage before it: Bet,
            // Start, Stop_1, Stop_2, Stop_3, Finish. At most one of the six can be clicked at a
            // time.
            GUI.enabled = (currentStage == Stage.NULL);
            if (GUILayout.Button("Bet"))
            {
                // Bet advances currentStage only when the player reports it is playable; otherwise
                // the panel stays idle.
                if (player.IsPlayable())
                {
                    player.Play(Stage.BET);
                    currentStage = Stage.BET;
                }
            }
            GUI.enabled = (currentStage == Stage.BET);
            if (GUILayout.Button("Start"))
            {
                player.Play(Stage.START);
                currentStage = Stage.START;
            }
            GUI.enabled = (currentStage == Stage.START);
            if (GUILayout.Button("Stop_1"))
            {
                player.Play(Stage.STOP_ONE);
                currentStage = Stage.STOP_ONE;
            }
            GUI.enabled = (currentStage == Stage.STOP_ONE);
            if (GUILayout.Button("Stop_2"))
            {
                player.Play(Stage.STOP_TWO);
                currentStage = Stage.STOP_TWO;
            }
            GUI.enabled = (currentStage == Stage.STOP_TWO);
            if (GUILayout.Button("Stop_3"))
            {
                player.Play(Stage.STOP_THREE);
                currentStage = Stage.STOP_THREE;
            }
            GUI.enabled = (currentStage == Stage.STOP_THREE);
            // Finish only resets the panel to idle and makes no player call.
            if (GUILayout.Button("Finish"))
            {
                currentStage = Stage.NULL;
            }
            // Stop is always clickable. It calls player.Stop() but leaves currentStage unchanged.
            GUI.enabled = true;
            if (GUILayout.Button("Stop"))
            {
                player.Stop();
            }

            // Closes whichever area is open, the first or the second.
            GUILayout.EndArea();
        }

        public void Update()
        {
        }
    }

}
