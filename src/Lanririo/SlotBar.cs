/*
 * Drives one reel column. SetBar builds IconCount+2 NGUI icon children, with one extra above and
 * one below the target rows, and every frame moves them all by one shared scroll offset. SetRun
 * and SetStop step Update through RUN, SPEEDUP, SLOWDOWN, STOP, SHOCK and back to NO_ACTION; each
 * wrap moves the bottom icon to the top, and during SLOWDOWN the wraps write the targets from
 * SetTarget. SetExplode hides the chosen rows and starts their IconAnimUnit effects; the units
 * call back into CheckIconsAnimAction, which switches to FILLICON to grow the replacement icons
 * in. Progress goes to the owner through onSlotBarActionEnd as "SlotStop", "SlotEnd",
 * "BonusIconAnimEnd" or "DownEnd".
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lanririo
{
	public class SlotBar : MonoBehaviour
	{

	    /// <summary>
	    /// A spin runs RUN, SPEEDUP, SLOWDOWN, STOP, SHOCK, then NO_ACTION; FILLICON is entered
	    /// only from CheckIconsAnimAction.
	    /// </summary>
	    public enum enuStatus{
	        NO_ACTION,
	        RUN,
	        SPEEDUP,
	        SLOWDOWN,
	        STOP,
	        SHOCK,
	        EXPLODE,
	        FILLICON,
	    }
	    public enuStatus m_enuStatus = enuStatus.NO_ACTION;


	    public class SlotIcon
	    {

			public Transform m_Trans;
			/// <summary>
			/// Sprite on the child named "Icon", so the constructor fails if that child is missing.
			/// </summary>
			UISprite m_Icon;
	        string m_Name;

	        int m_IconIndex;

	        Vector3 m_v3Scale = new Vector3(1f,1f,1f);

			public SlotIcon(GameObject obj,string name)
			{
				m_Trans = obj.transform;
				m_Icon = obj.transform.Find("Icon").GetComponent<UISprite>();
	            m_Name = name;
			}

	        /// <summary>
	        /// The sprite name is the prefix plus the zero-padded index, so index 3 gives prefix +
	        /// "03". The index is kept for GetIconIndex.
	        /// </summary>
	        public void SetIcon(int e_index)
	        {
	            m_IconIndex = e_index;
	            m_Icon.spriteName = m_Name+ m_IconIndex.ToString("00");
	        }


	        public void SetAlpha(float alpha)
	        {
	            m_Icon.alpha = alpha;
	        }
	        public int GetIconIndex()
	        {
	            return m_IconIndex;
	        }

	        public void SetScale(float _scale)
	        {
	            m_v3Scale.x = _scale;
	            m_v3Scale.y = _scale;
	            m_v3Scale.z = _scale;

	            m_Trans.localScale = m_v3Scale;
	        }

	        public delegate void m_delegate();
	        public m_delegate onStopSound;

	    }


	    /// <summary>
	    /// List order, not child order, decides position. Index 0 is the extra icon above, index
	    /// count+1 is the extra icon below, and 1..count hold the rows. Wraps rotate this list.
	    /// </summary>
	    List<SlotIcon> m_SlotIconList = new List<SlotIcon>();

	    public int m_SlotBarNum;

	    /// <summary>
	    /// Speed factor and cap, in local units per frame. Update is frame-based, not time-based.
	    /// </summary>
	    private float m_fSpeedUp = 1.4f, m_fMaxSpeed = 105f;
	    private int m_iHeight;
	    private int m_SlotIconCount;

		/// <summary>
		/// Bounce settings for SHOCK: speed is halved each frame, the cosine phase advances 0.8
		/// radians per frame, and the offset is scaled by 2.5.
		/// </summary>
		private float m_fShockSpeed = 0.5f,m_fShockDegree = 0.8f,m_fViolence = 2.5f;

	    /// <summary>
	    /// One target icon per row, filled by SetTarget before SetStop; row i ends up at list index
	    /// i+1.
	    /// </summary>
	    private int[] m_aryiTarget;

	    /// <summary>
	    /// m_fCurrentHead is the scroll offset that fixPositioning adds to every base height. A
	    /// wrap adds one icon height back, keeping it within one height.
	    /// </summary>
	    private float m_fCurrentSpeed = 1,m_fCurrentHead;
	    /// <summary>
	    /// Counts the targets written since SetStop; SLOWDOWN moves to STOP once this reaches the
	    /// row count.
	    /// </summary>
	    private int m_iEndCount = 0;

	    Vector3 m_v3FixPos = Vector3.zero;

		private float m_fStopDegree = 0;

	    int[] m_PosY;

	    /// <summary>
	    /// Icon for the top extra slot during SLOWDOWN; a negative value leaves that slot as it is.
	    /// </summary>
	    int m_iLastIcon = -1;



	    bool m_isFreeGame = false;



	    public delegate void m_delegate( string _State);
	    public m_delegate onSlotBarActionEnd;


	        /// <summary>
	        /// Replacement icon per row, read in FILLICON at list index minus one.
	        /// </summary>
	        public int[] m_ExplodeData;

	        List<int> m_ExplodeIndexList = new List<int>();



	    /// <summary>
	    /// One animation unit per row. SetBar copies the supplied units in, and SetExplode and the
	    /// Set*Action methods index them by row.
	    /// </summary>
	    IconAnimUnit[] m_IconAnimUnit = new IconAnimUnit[4];

		/// <summary>
		/// Puts the icons back at base heights 2h, h, 0, -h, ... in the current list order.
		/// m_fCurrentHead is left untouched, so the next fixPositioning applies it again.
		/// </summary>
		public void Reset()
		{
			for (int i = 0; i < m_SlotIconCount+2; i++)
			{
				m_SlotIconList[i].m_Trans.localPosition = new Vector3(0f, (m_iHeight * 2 - m_iHeight * i), 0f);
			}
		}

		/// <summary>
		/// Must run before any other call. It creates count+2 icons under this object at base
		/// height 2*height - height*i; with height 100 and count 4 these are 200, 100, 0, -100,
		/// -200 and -300. It also sizes the targets and subscribes to the anim units; both extra
		/// icons start as icon 8.
		/// </summary>
		public void SetBar(int BarNum,int count,GameObject icon,int height,string name,IconAnimUnit[] _IconUnit ){
			m_SlotBarNum = BarNum;
			m_SlotIconCount = count;
			m_iHeight = height;

			m_aryiTarget = new int[count];
			m_PosY = new int[count + 2];
			for (int i = 0; i < count+2; i++)
			{
				var nguiChild = NGUITools.AddChild(this.gameObject, icon);
				nguiChild.transform.name = i.ToString();
				nguiChild.transform.parent = transform;

				m_SlotIconList.Add(new SlotIcon (nguiChild,name));


				m_PosY[i] = m_iHeight * 2 - m_iHeight * i;

			}
			 
			m_SlotIconList[0].SetIcon(8);
			m_SlotIconList[m_SlotIconList.Count-1].SetIcon(8);

			for(int i = 0 ; i < m_SlotIconList.Count;i++)
			{
				m_SlotIconList[i].onStopSound = StopSound;
			}


			// m_IconAnimUnit has four slots, so _IconUnit may hold at most four units.
			for (int i = 0; i < _IconUnit.Length; i++) {
				m_IconAnimUnit [i] =  _IconUnit[i];
				m_IconAnimUnit [i].onIconAnimOver = CheckIconsAnimAction;

			}

			Reset ();

		}





		int RanNum = 0;
		void Update()
		{
			if (m_enuStatus == enuStatus.NO_ACTION)
			{
				return;
			}
			else if (m_enuStatus == enuStatus.RUN)
			{
				// RUN first moves the column up by a growing step (1.4, 1.96, 2.74, ...) until the
				// offset reaches half an icon height; the half is taken with integer division.
				m_fCurrentSpeed *= m_fSpeedUp;
				m_fCurrentHead += m_fCurrentSpeed;

				if (m_fCurrentHead >= m_iHeight / 2)
				{

					m_enuStatus = enuStatus.SPEEDUP;
				}

				fixPositioning();
			}
			else if (m_enuStatus == enuStatus.SPEEDUP)
			{
				m_fCurrentSpeed *= m_fSpeedUp;
				if (m_fCurrentSpeed > m_fMaxSpeed)
				{
					m_fCurrentSpeed = m_fMaxSpeed;
				}

				// Scrolls downward at up to m_fMaxSpeed. Each time the offset reaches zero, one
				// height is added back and the bottom icon moves to the top with a random face, so
				// the column never runs out.
				m_fCurrentHead -= m_fCurrentSpeed;
				if (m_fCurrentHead <= 0)
				{
					m_fCurrentHead += m_iHeight;
					m_SlotIconList.Insert(0,m_SlotIconList[m_SlotIconList.Count-1]);
					m_SlotIconList.RemoveAt(m_SlotIconList.Count-1);
					ChangeIcon(0,false);
				}
				fixPositioning();
			}
			else if (m_enuStatus == enuStatus.SLOWDOWN)
			{
				// SLOWDOWN keeps SetStop's speed constant and writes the next target on each wrap
				// instead of a random face.
				m_fCurrentHead -= m_fCurrentSpeed;
				if (m_fCurrentHead <= 0)
				{
					m_fCurrentHead += m_iHeight;
					m_SlotIconList.Insert(0,m_SlotIconList[m_SlotIconList.Count-1]);
					m_SlotIconList.RemoveAt(m_SlotIconList.Count-1);
					ChangeIcon(1,true);
                    // With count rows, this takes exactly count wraps after SetStop.
                    if (m_iEndCount >= m_aryiTarget.Length)
                    {
                        m_enuStatus = enuStatus.STOP;
                    }
				}
				fixPositioning();
			}
			else if (m_enuStatus == enuStatus.STOP)
			{
				// STOP scrolls to the next wrap point without recycling icons. It then reports
				// "SlotStop" and starts the bounce at the current speed.
				m_fCurrentHead -= m_fCurrentSpeed;
				if (m_fCurrentHead <= 0)
				{
					if (onSlotBarActionEnd!=null)
					{
						onSlotBarActionEnd("SlotStop");
					}

					GameMain.GetInstance.m_SoundMgr.PlaySound(1);
					m_enuStatus = enuStatus.SHOCK;
					m_fStopDegree = 0;
				}

				fixPositioning();
			}
			else if (m_enuStatus == enuStatus.SHOCK)
			{
				// With the 84 left by SetStop, speed runs 42, 21, 10.5, 5.25, 2.63, 1.31, and the
				// offset runs about -105, -36.6, 0.8, 9.7, 6.5, 2.1. At 0.66 the column snaps to
				// offset 0, idles and reports "SlotEnd".
				m_fCurrentSpeed *= m_fShockSpeed;

				if (m_fCurrentSpeed < 1)
				{
					m_fCurrentHead = 0;
					fixPositioning();
					m_enuStatus = enuStatus.NO_ACTION;
					if (onSlotBarActionEnd!=null)
					{
						onSlotBarActionEnd("SlotEnd");
					}
					return;
				}

				m_fCurrentHead = (-m_fCurrentSpeed) * Mathf.Cos(m_fStopDegree) * m_fViolence;
				m_fStopDegree += m_fShockDegree;
				fixPositioning();
			}
			else if (m_enuStatus == enuStatus.FILLICON)
			{

                    // Frames are counted from the switch. At 15 the replacement faces appear at
                    // scale 0. Frames 16 to 21 scale (Timer-15)*0.2, so 18 gives 0.6 and 21 gives
                    // 1.2. Frame 22 settles at 1, and frame 30 finishes the bar.
                    Timer ++;
                    if (Timer==15)
                    {
                        for (int i = 0; i < m_ExplodeIndexList.Count; i++)
                        {
                            
                            // The explode count was cleared when FILLICON began, so it is rebuilt
                            // here for CheckIconsFilled to compare against.
                            m_iIconsExplodeCount++;
                            m_SlotIconList[m_ExplodeIndexList[i]].SetIcon(m_ExplodeData[m_ExplodeIndexList[i]-1]);
                            m_SlotIconList[m_ExplodeIndexList[i]].SetAlpha(1);
                            m_SlotIconList[m_ExplodeIndexList[i]].SetScale(0);
                        }

                    }
                        else if(Timer < 22 && Timer > 15)
                        {
                            for (int i = 0; i < m_ExplodeIndexList.Count; i++)
                            {
                                m_SlotIconList[m_ExplodeIndexList[i]].SetScale((Timer-15)*0.2f);
                            }
                        }
                        else if (Timer == 22)
                        {
                            for (int i = 0; i < m_ExplodeIndexList.Count; i++)
                            {
                                m_SlotIconList[m_ExplodeIndexList[i]].SetScale(1f);
                            }
                        }

                        else if (Timer == 30)
                        {
                            // Runs once per exploded icon, so the counter meets the count on the
                            // last pass; two icons give 1, then 2, and "DownEnd" fires once.
                            for (int i = 0; i < m_ExplodeIndexList.Count; i++)
                            {
                                CheckIconsFilled();
                            }
                        }

                    
			}
	    }

	    void fixPositioning()
	    {
	        for (var i = 0; i < m_SlotIconList.Count; i++)
	        {
	            // Icon i sits at offset + (2 - i) * height; offset 0 gives the base layout that
	            // Reset uses.
	            m_v3FixPos.y =  m_fCurrentHead - i * m_iHeight + m_iHeight*2;
	            m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
	        }
	    }


	    /// <summary>
	    /// _end false gives the new top icon a random face. _end true writes the next target,
	    /// working from the bottom row upward.
	    /// </summary>
	    void ChangeIcon(int _index,bool _end)
	    {
	        if (!_end)
	        {

                // Free game: bars 0 and 5 draw 0..7, and other bars draw 0..9 with an 8 redrawn
                // from 0..7. Normal game: bars 0 and 5 draw 0..10 with 8 or 9 redrawn from 0..7,
                // and other bars draw 0..10.
                if(m_isFreeGame)
                {
                    if(m_SlotBarNum == 0 || m_SlotBarNum == 5)
                    {
                        RanNum = Random.Range(0,8);
                    }
                    else
                    {
                        RanNum = Random.Range(0,10);
                        while (RanNum == 8)
                        {
                            RanNum = Random.Range(0,8);
                        }
                    }
                }
                else
                {
                    if(m_SlotBarNum == 0 || m_SlotBarNum == 5)
                    {
                        RanNum = Random.Range(0,11);

                        if(RanNum == 8 || RanNum == 9)
                            RanNum = Random.Range(0,8);
                    }
                    else
                    {
                        RanNum = Random.Range(0,11);
                    }
                }

		        m_SlotIconList[_index].SetIcon(RanNum);


	        }
	        else
	        {
	            if (m_iLastIcon >= 0)
	            {
	                m_SlotIconList[0].SetIcon(m_iLastIcon);
	            }


				// The list holds rows+2 icons, so this reads target[rows-1-m_iEndCount]. With 4
				// rows the wraps write targets 3, 2, 1, 0 into index 1, and later wraps push
				// earlier ones down, leaving target[i] at index i+1.
				m_SlotIconList[_index].SetIcon(m_aryiTarget[m_SlotIconList.Count-2 - m_iEndCount-1]);
	            m_iEndCount++;
	        }
	    }



	    void StopSound()
	    {
	    }

        int index_i;

        int m_iIconsExplodeCount;
        int m_iIconsActionCount;

        /// <summary>
        /// Callback from the anim units. "RainbowWild" turns row _index into icon 8.
        /// "ExplodeEffect" counts finished explosions; once every row from SetExplode is done, it
        /// clears the counters and starts FILLICON.
        /// </summary>
        void CheckIconsAnimAction(string _state,int _index)
        {


            if (_state == "BonusIcon")
            {
                if (onSlotBarActionEnd!=null)
                {
                    onSlotBarActionEnd("BonusIconAnimEnd");
                }
            }
            else if (_state == "RainbowWild")
            {
                m_SlotIconList[_index+1].SetIcon(8);
            }
            else if(_state == "ExplodeEffect")
            {

                m_iIconsActionCount++;
                if(m_iIconsActionCount == m_iIconsExplodeCount)
                {
                    
                    m_iIconsActionCount = 0;
                    m_iIconsExplodeCount = 0;

                        m_enuStatus = enuStatus.FILLICON;
                    
                }
            }

        }

        int Timer = 0;
        /// <summary>
        /// Counts filled icons; the last one returns the bar to NO_ACTION, clears Timer and reports
        /// "DownEnd".
        /// </summary>
        void CheckIconsFilled()
        {
            m_iIconsActionCount++;
            if(m_iIconsActionCount == m_iIconsExplodeCount)
            {
                m_iIconsActionCount = 0;
                m_iIconsExplodeCount = 0;
                m_enuStatus = enuStatus.NO_ACTION;
                Timer = 0;
                if (onSlotBarActionEnd!=null)
                {
                    onSlotBarActionEnd("DownEnd");
                }
            }

        }


	    /// <summary>
	    /// Only speed and state change here; the offset is not reset, and SHOCK leaves it at 0.
	    /// </summary>
	    public void SetRun(bool _isFreeGame)
	    {
	        m_enuStatus = enuStatus.RUN;
	        m_fCurrentSpeed = 1;

	        m_isFreeGame = _isFreeGame;
	    }

	    /// <summary>
	    /// Speed becomes 0.8 * 105 = 84 per frame for SLOWDOWN and STOP, so the targets must
	    /// already be set.
	    /// </summary>
	    public void SetStop()
	    {
	        m_iEndCount = 0;
	        m_enuStatus = enuStatus.SLOWDOWN;
	        m_fCurrentSpeed = m_fMaxSpeed * 0.8f;
	    }
	    public void SetTarget(int _index,int _target)
	    {
	        m_aryiTarget[_index] = _target;
	    }

	    public void SetLastTarget(int _last)
	    {
	        m_iLastIcon = _last;
	    }

	    /// <summary>
	    /// The row index is shifted by one to skip the top extra icon; SetAlpha does the same.
	    /// </summary>
	    public void SetIcon(int _index,int _icon)
	    {

            m_SlotIconList[_index+1].SetIcon(_icon);
	    }
	    public void SetAlpha(int _index,float _alpha)
	    {
	        m_SlotIconList[_index+1].SetAlpha(_alpha);
	    }





	    public void SetBonusIconAction(int _index)
	    {
	       
	        m_IconAnimUnit[_index].SetIconAnim(true,"BonusIcon",10);
	    }

	    public void SetRainbowAction(int _index)
	    {
	        
	        m_IconAnimUnit[_index].SetIconAnim(true,"RainbowWild",9);
	    }

	    /// <summary>
	    /// _explode and _data are per row. If nothing explodes, the bar reports "DownEnd" at once,
	    /// so the owner still gets one report from every bar. Otherwise each exploding row is
	    /// hidden, its unit plays "IconFrame" with the current face, and CheckIconsAnimAction takes
	    /// over from there.
	    /// </summary>
	    public void SetExplode(bool[] _explode,int[] _data)
	    {

            m_iIconsExplodeCount = 0;
	        int Check = 0;
	        for (int i = 0; i < _explode.Length; i++)
	        {
	            if(_explode[i])
	            Check++;
	        }


	        if(Check == 0)
	        {
                if (onSlotBarActionEnd!=null)
                {
                    onSlotBarActionEnd("DownEnd");
                }

                m_enuStatus = enuStatus.NO_ACTION;
                Timer = 0;

	        }
	        else
	        {
                m_ExplodeIndexList.Clear();
                m_iIconsExplodeCount = 0;
                m_iIconsActionCount = 0;
                Timer = 0;
	            for (int i = 0; i < m_SlotIconCount; i++)
	            {
	                if (_explode[i])
	                {
	                    m_ExplodeIndexList.Add(i+1);
                        m_iIconsExplodeCount ++;
                        m_SlotIconList[i+1].SetAlpha(0);

                        m_IconAnimUnit[i].SetIconAnim(true,"IconFrame",m_SlotIconList[i+1].GetIconIndex());

	                }
	            }

	            // The array is kept by reference and read later in FILLICON.
	            m_ExplodeData = _data;
	        }
	            

	    }

	}

}
