/*
 * Collects a cutscene name and a list of altered values to pass along with it, and formats both as
 * text. Reset empties both so one instance can be reused.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PachiSlot;
using CutsceneTool = PachiSlot.CutsceneTool;

namespace Evdevia
{
    public class PlayCutsceneArguments
    {
        private string mCutsceneName = string.Empty;
        private List<CutsceneTool.AlteredValue> mExtraArgs = new List<CutsceneTool.AlteredValue>();

        public string CutsceneName
        {
            get { return mCutsceneName; }
            set { mCutsceneName = value; }
        }

        public CutsceneTool.AlteredValue[] ExtraArgs
        {
            // Each read builds a new array, so editing the result does not change the stored
            // arguments.
            get { return mExtraArgs.ToArray(); }
        }

        public void Reset()
        {
            mCutsceneName = string.Empty;
            mExtraArgs.Clear();
        }
        
        /// <summary>
        /// This overload always appends, even when an equal value is already listed.
        /// </summary>
        public void AddExtraArg(string name, int value)
        {
            mExtraArgs.Add(new CutsceneTool.AlteredValue(name, value));
        }

        public void AddExtraArg(CutsceneTool.AlteredValue value)
        {
            // Null values and values the list already contains are ignored.
            if (value != null)
            {
                if (!mExtraArgs.Contains(value))
                {
                    mExtraArgs.Add(value);
                }
            }
        }

        /// <summary>
        /// Produces the name followed by bracketed, comma-separated arguments, such as
        /// "Intro[a,b]", or "Intro[]" when there are none.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(mCutsceneName).Append("[");
            for (int i = 0, imax = mExtraArgs.Count; i < imax; i++)
            {
                if (i > 0)
                {
                    sb.Append(",");    
                }
                sb.Append(mExtraArgs[i].ToString());
            }
            sb.Append("]");
            
            return sb.ToString();
        }
    }
}
