/*
 * Drives one vertical column of animated slot icons built from a prefab, with one IconUnit per
 * row. InitBar creates and stacks the units, and SetSize chooses how many rows are live and
 * allocates the per-row arrays. SetAniWithLong or SetAni then assigns sprite prefixes, and
 * SetAniWithLong can first merge runs of cells holding 0 or 1 into one tall icon. PlayAni turns on
 * the per-frame Update, which steps each live unit through its frames, while the frame, lock and
 * stop calls toggle child objects on the first four units. SetSize must run before SetAniWithLong,
 * which writes into the arrays SetSize allocates.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game50
{
	public class IconAniBar : MonoBehaviour 	
    {
	
		/// <summary>
		/// Units in row order, top first. The fixed four-pass loops below need at least four units,
		/// so InitBar must be called with a count of four or more.
		/// </summary>
		private List<IconUnit> m_IconList = new List<IconUnit>();
        /// <summary>
        /// Row indices holding 0 or 1 in the current SetAniWithLong call. A forward scan fills
        /// them, so they are ascending, and SetWuz and SetNin rely on that when they compare first
        /// and last entries.
        /// </summary>
        private List<int> m_WuzIndexList = new List<int>();
        private List<int> m_NinIndexList = new List<int>();

        /// <summary>
        /// Loop counter shared by every method. Each loop finishes before another looping method is
        /// called, so the calls never overwrite each other's counter mid-loop.
        /// </summary>
        int i;
		int m_iSize;
        int m_iWuzCount;
        int m_iNinCount;
        string[] m_Prefix;
        /// <summary>
        /// Per-row codes. A negative value means the row gets no icon, either from the input or
        /// because a merge covered it; 0 to 9 is a single icon; 10 or more is a tall icon whose
        /// span is the value divided by 10, e.g. 31 spans 3 rows.
        /// </summary>
        int[] m_Data;
        bool m_bIsPlayAni = false;

        /// <summary>
        /// AniUpdate itself ignores units that were never started, so rows with no prefix stay
        /// hidden even while this runs.
        /// </summary>
        void Update()
        {
            if (m_bIsPlayAni)
            {
                for (i = 0; i < m_iSize; i++)
                {
                    m_IconList[i].AniUpdate();
                }
            }
        }

        /// <summary>
        /// Merges rows holding 0 into tall icons: the top row of a run gets count*10 and a longer
        /// prefix, and the other rows of the run become -1. Only runs of 2, 3 or the whole column
        /// are handled, and two separated zeros stay singles.
        /// </summary>
        void SetWuz()
        {
            // Two zeros merge only when adjacent, e.g. rows 1 and 2 give row 1 the value 20 and
            // row 2 the value -1.
            if (m_iWuzCount == 2)
            {
                if(m_WuzIndexList[0] + 1 == m_WuzIndexList[1])
                {
                    for (i = 0; i < m_iSize; i++)
                    {
                        if (m_Data[i] == 0)
                        {
                            m_Data[i] = -1;
                        }
                    }

                    m_Data[m_WuzIndexList[0]] = m_iWuzCount * 10;
                    m_Prefix[m_WuzIndexList[0]] = "symbol15_";
                }
            }
            else if(m_iWuzCount == m_iSize)
            {
                // This case is tested before the count-of-3 case, so a three-row column full of
                // zeros gets 30 and symbol14_ here, while a four-row column gets 40 and symbol13_.
                for (i = 0; i < m_iSize; i++)
                {
                    if (m_Data[i] == 0)
                    {
                        if (i == 0)
                        {
                            m_Data[i] = m_iWuzCount * 10;
                            m_Prefix[i] = m_iSize == 3 ? "symbol14_" : "symbol13_";
                        }
                        else
                        {
                            m_Data[i] = -1;
                        }
                    }
                }
            }
            else if (m_iWuzCount == 3)
            {
                // First and last indices two apart means the three zeros are consecutive, e.g.
                // rows 1, 2, 3 give row 1 the value 30 and hide rows 2 and 3.
                if (m_WuzIndexList[0] + 2 == m_WuzIndexList[m_iWuzCount - 1])
                {
                    for (i = 0; i < m_iSize; i++)
                    {
                        if (m_Data[i] == 0)
                        {
                            if (i == m_WuzIndexList[0])
                            {
                                m_Data[i] = m_iWuzCount * 10;
                                m_Prefix[i] = "symbol14_";
                            }
                            else
                            {
                                m_Data[i] = -1;
                            }
                        }
                    }
                }
                else if (m_WuzIndexList[0] + 1 == m_WuzIndexList[1])
                {
                    // In a four-row column, three zeros that are not a run form either 0,1,3 or
                    // 0,2,3. This branch is the 0,1,3 case: rows 0 and 1 merge and row 3 stays a
                    // single.
                    m_Data[0] = 20;
                    m_Prefix[0] = "symbol15_";
                    m_Data[1] = -1;
                }
                else
                {
                    // This branch is the 0,2,3 case: rows 2 and 3 merge and row 0 stays a single.
                    m_Data[m_iSize - 2] = 20;
                    m_Prefix[m_iSize - 2] = "symbol15_";
                    m_Data[m_iSize - 1] = -1;
                }
            }
        }

        /// <summary>
        /// Mirrors SetWuz for rows holding 1, using codes 21, 31 and 41 and the prefixes symbol11_,
        /// symbol10_ and symbol09_. It only inspects cells equal to 1, so the values SetWuz already
        /// wrote are left alone.
        /// </summary>
        void SetNin()
        {
            if (m_iNinCount == 2)
            {
                if (m_NinIndexList[0] + 1 == m_NinIndexList[1])
                {
                    for (i = 0; i < m_iSize; i++)
                    {
                        if (m_Data[i] == 1)
                        {
                            m_Data[i] = -1;
                        }
                    }

                    m_Data[m_NinIndexList[0]] = m_iNinCount * 10 + 1;
                    m_Prefix[m_NinIndexList[0]] = "symbol11_";
                }
            }
            else if (m_iNinCount == m_iSize)
            {
                for (i = 0; i < m_iSize; i++)
                {
                    if (m_Data[i] == 1)
                    {
                        if (i == 0)
                        {
                            m_Data[i] = m_iNinCount * 10 + 1;
                            m_Prefix[i] = m_iSize == 3 ? "symbol10_" : "symbol09_";
                        }
                        else
                        {
                            m_Data[i] = -1;
                        }
                    }
                }
            }
            else if (m_iNinCount == 3)
            {
                if (m_NinIndexList[0] + 2 == m_NinIndexList[m_iNinCount - 1])
                {
                    for (i = 0; i < m_iSize; i++)
                    {
                        if (m_Data[i] == 1)
                        {
                            if (i == m_NinIndexList[0])
                            {
                                m_Data[i] = m_iNinCount * 10 + 1;
                                m_Prefix[i] = "symbol10_";
                            }
                            else
                            {
                                m_Data[i] = -1;
                            }
                        }
                    }
                }
                else if (m_NinIndexList[0] + 1 == m_NinIndexList[1])
                {
                    m_Data[0] = 21;
                    m_Prefix[0] = "symbol11_";
                    m_Data[1] = -1;
                }
                else
                {
                    m_Data[m_iSize - 2] = 21;
                    m_Prefix[m_iSize - 2] = "symbol11_";
                    m_Data[m_iSize - 1] = -1;
                }
            }
        }

        public void InitBar(int count, GameObject icon, int height)
        {
            for (i = 0; i < count; i++)
            {
                GameObject tempObj = NGUITools.AddChild(this.gameObject, icon);
                tempObj.transform.name = i.ToString();
                tempObj.transform.parent = this.transform;
                // With count 4, the offsets are 1.5h, 0.5h, -0.5h and -1.5h, centring the stack on
                // the bar.
                tempObj.transform.localPosition = new Vector2(0.0f, height * 1.5f - height * i);
                // The base depth count-i+101 gives the top row the highest value, e.g. 105 down to
                // 102 for four rows. StopAni and StopLock restore this depth.
                m_IconList.Add(new IconUnit(tempObj, height, count-i+1+100));
            }
        }

        /// <summary>
        /// Reallocates the per-row arrays, dropping earlier codes and prefixes, and shows only the
        /// first size units. size should not exceed the number of units InitBar made, because later
        /// loops index m_IconList up to m_iSize.
        /// </summary>
        public void SetSize(int size)
        {
            m_iSize = size;
            m_Prefix = new string[m_iSize];
            m_Data = new int[m_iSize];

            for (i = 0; i < m_IconList.Count; i++)
            {
                if (i < m_iSize)
                {
                    m_IconList[i].m_Trans.gameObject.SetActive(true);
                }
                else
                {
                    m_IconList[i].m_Trans.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// data must be no longer than the size last passed to SetSize, because the copy writes
        /// into arrays of that length. prefix must be at least as long as data.
        /// </summary>
        public void SetAniWithLong(string[] prefix, int[] data, bool LongType)
        {
            m_iSize = data.Length;

            m_WuzIndexList.Clear();
            m_NinIndexList.Clear();
            for (i = 0; i < m_iSize; i++)
            {
                m_Data[i] = data[i];
                m_Prefix[i] = prefix[i];

                if (LongType)
                {
                    if (m_Data[i] == 0)
                    {
                        m_WuzIndexList.Add(i);
                    }
                    else if (m_Data[i] == 1)
                    {
                        m_NinIndexList.Add(i);
                    }
                }
            }

            // Merging waits until the copy is complete, because SetWuz and SetNin need the full
            // index lists.
            if (LongType)
            {
                m_iWuzCount = m_WuzIndexList.Count;
                m_iNinCount = m_NinIndexList.Count;

                if (m_iWuzCount > 1)
                {
                    SetWuz();
                }

                if (m_iNinCount > 1)
                {
                    SetNin();
                }
            }

            // Negative rows are skipped, so their units keep whatever sprite and state they had
            // before.
            for (i = 0; i < m_iSize; i++)
            {
                // Tall icons pass their span to the unit. A plain input of 10 also lands here with
                // span 1, which draws as a normal icon but still moves to depth 0.
                if (m_Data[i] >= 10)
                {
                    m_IconList[i].SetAni(m_Prefix[i], m_Data[i] / 10);
                    m_IconList[i].SetIconDepth(0);
                }
                else if (m_Data[i] >= 0)
                {
                    m_IconList[i].SetAni(m_Prefix[i]);
					// Among single icons, only codes 0, 1 and 9 drop to depth 0. The others keep
					// the depth they already had.
					if(m_Data[i] == 0 || m_Data[i] == 1 || m_Data[i] == 9)
                    {
                        m_IconList[i].SetIconDepth(0);
                    }
                }
            }
        }

        public void SetAni(string[] data)
        {
            m_iSize = data.Length;

            for (i = 0; i < m_iSize; i++)
            {
                // Empty entries are skipped rather than cleared, so those units keep the prefix
                // from any earlier call.
                if(data[i] != string.Empty)
                {
                    m_IconList[i].SetAni(data[i]);
                }
            }
        }

        /// <summary>
        /// Turns the top unit into a three-row icon, offset down one row with its fill animating
        /// in, and moves it to depth 0.
        /// </summary>
        public void SetBonusBar(string BonusIcon)
        {
            m_IconList[0].SetAni(BonusIcon, 3);
            m_IconList[0].SetIconDepth(0);
        }

        /// <summary>
        /// Always covers four units regardless of m_iSize. Units without a prefix refuse to start,
        /// so unused rows stay invisible.
        /// </summary>
        public void PlayAni()
        {
            m_bIsPlayAni = true;

            for (i = 0; i < 4; i++)
            {
                m_IconList[i].PlayAni();
            }
        }

        /// <summary>
        /// Also clears the bar's update flag. Units with a shown lock ignore the stop and keep
        /// their prefix.
        /// </summary>
        public void StopAni()
        {
            m_bIsPlayAni = false;

            for (i = 0; i < 4; i++)
            {
                m_IconList[i].StopAni();
            }
        }

        /// <summary>
        /// Stops the units but leaves m_bIsPlayAni set, so Update keeps calling AniUpdate, which
        /// still advances any unit whose lock kept it running.
        /// </summary>
        public void StopAni2()
        {
            for (i = 0; i < 4; i++)
            {
                m_IconList[i].StopAni();
            }
        }

        /// <summary>
        /// Rows with a negative entry get no frame. data also resets m_iSize, which the next
        /// SetLockType loop uses.
        /// </summary>
        public void PlayFrame(int[] data)
        {
            m_iSize = data.Length;

            for (i = 0; i < m_iSize; i++)
            {
                if (data[i] >= 0)
                {
                    m_IconList[i].PlayFrame();
                }
            }
        }

        public void StopFrame()
        {
            for (i = 0; i < 4; i++)
            {
                m_IconList[i].StopFrame();
            }
        }

        public void SetLockType(int type)
        {
            for(i = 0; i < m_iSize; i++)
            {
                m_IconList[i].SetLockType(type);
            }
        }

        /// <summary>
        /// A shown lock makes later SetAni calls keep the unit's frame position and makes StopAni
        /// leave the unit running.
        /// </summary>
        public void PlayLock(bool[] data)
        {
            m_iSize = data.Length;

            for (i = 0; i < m_iSize; i++)
            {
                if (data[i])
                {
                    m_IconList[i].PlayLock();
                }
            }
        }

        public void StopLock()
        {
            for (i = 0; i < 4; i++)
            {
                m_IconList[i].StopLock();
            }
        }

        /// <summary>
        /// Wraps one row: an Icon sprite animated by changing its sprite name, plus Frame and Lock
        /// child objects that are toggled on demand. Frame names are the prefix plus a two-digit
        /// index, e.g. a prefix and index 7 give "…07".
        /// </summary>
        public class IconUnit
        {
            public Transform m_Trans;
            UISprite m_Icon;
            GameObject m_Frame;
            GameObject m_Lock;

            int m_iHeight;
            int m_iDepth;
            static int m_iCount = 0;
            bool m_bIsPlayAni;
            string m_sPrefix = string.Empty;
            int m_iIndex;
            int m_iTick;
            bool m_bLongPlay;
            float m_fFill = 1.0f;

            /// <summary>
            /// obj must have children named Icon, Frame and Lock. The icon starts transparent and
            /// only becomes visible in PlayAni.
            /// </summary>
            public IconUnit(GameObject obj, int height, int depth)
            {
                m_Trans = obj.transform;
                m_Icon = obj.transform.Find("Icon").GetComponent<UISprite>();
                m_Frame = obj.transform.Find("Frame").gameObject;
                m_Lock = obj.transform.Find("Lock").gameObject;
                m_Icon.alpha = 0;
                m_iHeight = height;
                m_iDepth = depth;

                m_Frame.SetActive(false);
                m_Lock.SetActive(false);

                SetIconDepth(m_iDepth);
            }

            public void SetIcon(string s)
            {
                m_Icon.spriteName = s;
            }

            public void SetAlpha(int a)
            {
                m_Icon.alpha = a;
            }

            /// <summary>
            /// type 0 puts the default sprites on both lock pieces, and any other value swaps in
            /// the alternate set. MakePixelPerfect after each swap resizes the sprite to the new
            /// image's native size.
            /// </summary>
            public void SetLockType(int type)
            {
                if(type == 0)
                {
                    m_Lock.transform.Find("GameObject (1)/bonus_wuz_low").GetComponent<UISprite>().spriteName = "bonus_wuz_low";
                    m_Lock.transform.Find("GameObject (1)/bonus_wuz_low").GetComponent<UISprite>().MakePixelPerfect();
                    m_Lock.transform.Find("GameObject (1)/bonus_wuz_in").GetComponent<UISprite>().spriteName = "bonus_wuz_in";
                    m_Lock.transform.Find("GameObject (1)/bonus_wuz_in").GetComponent<UISprite>().MakePixelPerfect();

                    m_Lock.transform.Find("GameObject (2)/bonus_wuz_low").GetComponent<UISprite>().spriteName = "bonus_wuz_low";
                    m_Lock.transform.Find("GameObject (2)/bonus_wuz_low").GetComponent<UISprite>().MakePixelPerfect();
                    m_Lock.transform.Find("GameObject (2)/bonus_wuz_in").GetComponent<UISprite>().spriteName = "bonus_wuz_in";
                    m_Lock.transform.Find("GameObject (2)/bonus_wuz_in").GetComponent<UISprite>().MakePixelPerfect();
                }
                else
                {
                    m_Lock.transform.Find("GameObject (1)/bonus_wuz_low").GetComponent<UISprite>().spriteName = "lock_ninja_b";
                    m_Lock.transform.Find("GameObject (1)/bonus_wuz_low").GetComponent<UISprite>().MakePixelPerfect();
                    m_Lock.transform.Find("GameObject (1)/bonus_wuz_in").GetComponent<UISprite>().spriteName = "lock_ninja_inb";
                    m_Lock.transform.Find("GameObject (1)/bonus_wuz_in").GetComponent<UISprite>().MakePixelPerfect();

                    m_Lock.transform.Find("GameObject (2)/bonus_wuz_low").GetComponent<UISprite>().spriteName = "lock_ninja_b";
                    m_Lock.transform.Find("GameObject (2)/bonus_wuz_low").GetComponent<UISprite>().MakePixelPerfect();
                    m_Lock.transform.Find("GameObject (2)/bonus_wuz_in").GetComponent<UISprite>().spriteName = "lock_ninja_inb";
                    m_Lock.transform.Find("GameObject (2)/bonus_wuz_in").GetComponent<UISprite>().MakePixelPerfect();
                }
            }

            public void PlayLock()
            {
                m_Lock.SetActive(true);
            }

            /// <summary>
            /// Restores the base depth, undoing a depth of 0 set by the bar. It does not stop the
            /// animation.
            /// </summary>
            public void StopLock()
            {
                m_Lock.SetActive(false);
                SetIconDepth(m_iDepth);
            }

            public void PlayFrame()
            {
                m_Frame.SetActive(true);
            }

            public void StopFrame()
            {
                m_Frame.SetActive(false);
            }

            public void SetIconDepth(int d)
            {
                m_Icon.depth = d;
            }

            public void SetAni(string prefix, int islong = 0, bool Zoom = true)
            {
                m_sPrefix = prefix;
                m_fFill = 1.0f;

                // While the lock is shown, the frame index and tick are kept, so a locked row does
                // not restart its cycle.
                if (!m_Lock.activeSelf)
                {
                    m_iIndex = 0;
                    m_iTick = 0;
                }

                if(islong > 1)
                {
                    float height = 0.0f;
                    // The icon moves down half a row per extra row, using integer division: height
                    // 100 and span 3 give -(50)*2 = -100, which centres the sprite across its
                    // three rows. With Zoom, fill starts at 0 and AniUpdate grows it.
                    height = -(m_iHeight / 2) * (islong-1);

                    m_Icon.transform.localPosition = new Vector2(0.0f, height);
                    m_bLongPlay = Zoom;
                    if (m_bLongPlay)
                    {
                        m_fFill = 0;
                    }
                }

                // An empty prefix leaves the previous sprite name in place.
                if (m_sPrefix != string.Empty)
                {
                    SetIcon(m_sPrefix + m_iIndex.ToString("00"));
                    m_Icon.MakePixelPerfect();
                }

                m_Icon.fillAmount = m_fFill;
            }

            /// <summary>
            /// Has no effect if the unit is already playing or has no prefix.
            /// </summary>
            public void PlayAni()
            {
                if (!m_bIsPlayAni)
                {
                    if(m_sPrefix != string.Empty)
                    {
                        m_bIsPlayAni = true;
                        m_Icon.alpha = 1;
                    }
                }
            }

            /// <summary>
            /// Skipped entirely while the lock is shown. Otherwise it hides the icon and resets its
            /// offset, depth and prefix, so the next SetAni starts fresh.
            /// </summary>
            public void StopAni()
            {
                if (!m_Lock.activeSelf)
                {
                    m_bIsPlayAni = false;
                    m_Icon.alpha = 0;
                    m_Icon.transform.localPosition = Vector2.zero;
                    SetIconDepth(m_iDepth);
                    m_sPrefix = string.Empty;
                }
            }

            public void AniUpdate()
            {
                if (m_bIsPlayAni)
                {
                    if (m_bLongPlay)
                    {
                        // Fill rises by 0.1 per call, so it reaches 1 after about ten calls, then
                        // clamps and the zoom ends.
                        m_fFill += 0.1f;

                        if (m_fFill >= 1)
                        {
                            m_fFill = 1;
                            m_bLongPlay = false;
                        }
                        m_Icon.fillAmount = m_fFill;
                    }

                    // The frame advances every second call and wraps after 29, so a full 30-frame
                    // cycle (00 to 29) takes 60 calls.
                    m_iTick++;
                    if (m_iTick == 2)
                    {
                        m_iIndex++;
                        m_iTick = 0;

                        if (m_iIndex > 29)
                        {
                            m_iIndex = 0;
                        }
                        SetIcon(m_sPrefix + m_iIndex.ToString("00"));
                    }
                }
            }
        }
	}
}
