using UnityEngine;
using System.Collections.Generic;
using CinemaDirector;

namespace PachiSlot.CutsceneTool
{
    /// <summary>
    /// The cutscenes of a game, two levels under this object: one child per group, the cutscenes
    /// below it. A cutscene is found by its object name with or without the "Cut" prefix, or by its
    /// index in that order (0 is the default cutscene). A cutscene is handed out switched on, as
    /// CutsceneHelper.Initialize collects its stage clips from active objects only and
    /// CutsceneHelper.Stop switches it off after it has played.
    /// </summary>
    public class CCutsceneDB : MonoBehaviour
    {
        private List<Cutscene> mList;
        private Dictionary<string, Cutscene> mByName;
        private int mOptimized;

        void Collect()
        {
            if (mList != null) return;
            mList = new List<Cutscene>();
            mByName = new Dictionary<string, Cutscene>();
            for (int i = 0; i < transform.childCount; ++i)
            {
                Transform group = transform.GetChild(i);
                for (int j = 0; j < group.childCount; ++j)
                {
                    Cutscene cutscene = group.GetChild(j).GetComponent<Cutscene>();
                    if (cutscene == null) continue;
                    mList.Add(cutscene);
                    string key = cutscene.name.Replace("Cut", string.Empty);
                    if (!mByName.ContainsKey(key))
                        mByName.Add(key, cutscene);
                }
            }
        }

        public Cutscene GetCutscene(string name)
        {
            Collect();
            Cutscene cutscene;
            if (string.IsNullOrEmpty(name) || !mByName.TryGetValue(name.Replace("Cut", string.Empty), out cutscene))
                return null;
            return SwitchOn(cutscene);
        }

        public Cutscene GetCutscene(int index)
        {
            Collect();
            return (index >= 0 && index < mList.Count) ? SwitchOn(mList[index]) : null;
        }

        static Cutscene SwitchOn(Cutscene cutscene)
        {
            cutscene.gameObject.SetActive(true);
            return cutscene;
        }

        /// <summary>Cutscenes not yet warmed up by OptimizeNext.</summary>
        public bool AvailableOptimize
        {
            get
            {
                Collect();
                return mOptimized < mList.Count;
            }
        }

        /// <summary>
        /// Warms up the next cutscene: it is switched on once so its objects wake, then left off
        /// until it is handed out.
        /// </summary>
        public void OptimizeNext()
        {
            if (!AvailableOptimize) return;
            GameObject go = mList[mOptimized++].gameObject;
            if (go.activeSelf) return;
            go.SetActive(true);
            go.SetActive(false);
        }
    }
}
