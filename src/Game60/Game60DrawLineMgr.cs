/*
 * Builds a set of animated lines on a UI canvas and plays them back in a chosen order, each with a
 * numbered ball. Init reads each line's points either from the children of m_LinePosData or, when
 * that is null, from text assets. It hands each point array to addLine, which creates a
 * CShowLineBaseMeshEffect under m_LineRoot and keeps it in m_listShowLine in creation order.
 * SetLineActive queues line indices, and Update reveals them one at a time on a frame count. When
 * every line reports its drawing done, ShowLineEnd fires onAllLineEnd and hides the line ends,
 * either at once or after the LineDir end effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game60
{
    public class Game60DrawLineMgr : MonoBehaviour
    {
        /// <summary>
        /// With Slot3X3 the first-line sound plays only when m_game60Main.GetIsAddRate() is false;
        /// Slot3X5 always plays it.
        /// </summary>
        public SlotType m_eSlotType;
        public Game60Main m_game60Main;
        [SerializeField]
        private int m_iMoveCount = 20;
        [SerializeField]
        private int m_iLineWidth = 16;
        [SerializeField]
        private Sprite m_LineSprite;
        [SerializeField]
        private GameObject m_LineDir;
        [SerializeField]
        private int m_iLineDepth;
        [SerializeField]
        private Material m_LineMat;
        [SerializeField]
        private Transform m_LinePosData;
        private readonly float m_fWaitForSecond = 0.01f;
        [HideInInspector]
        public UIUnityRenderer m_UILineRender;
        public Transform m_LineRoot;
        
        /// <summary>
        /// Lines in the order addLine created them; indices passed to SetLineActive and used for
        /// m_linePoint refer to this order.
        /// </summary>
        private List<Public.CShowLineBaseMeshEffect> m_listShowLine = new List<Public.CShowLineBaseMeshEffect>();
        /// <summary>
        /// Set by SetLineActive and cleared by ShowLineEnd. Each line's end callback calls
        /// ShowLineEnd, but onAllLineEnd fires only once per run.
        /// </summary>
        private bool m_bRunLine;


        /// <summary>
        /// Filled only for lines whose end object carries a LineDir, in the same order lines were
        /// added.
        /// </summary>
        private List<Public.LineDir> m_LineDirs = new List<Public.LineDir>();
        [SerializeField]
        public bool m_bIsEndCloseDir = true;

        /// <summary>
        /// Loop counters shared by several methods.
        /// </summary>
        private int i = 0;
        private int j = 0;

        /// <summary>
        /// Each asset is one line, with one "x,y" pair per text line.
        /// </summary>
        public TextAsset[] m_LineData;
        
        /// <summary>
        /// Line indices whose sprite is set with the mirror flag.
        /// </summary>
        public List<int> VerticalMirroring;

        public Transform m_lineBetnum;
        /// <summary>
        /// Balls and their tweens, filled by Init and indexed by line index.
        /// </summary>
        public List<GameObject> m_linePoint = new List<GameObject>();
        public List<TweenScale> m_linePointScaleAni = new List<TweenScale>();
        public List<TweenAlpha> m_linePointAlphaAni = new List<TweenAlpha>();

        private bool m_bLineAniPlay;
        /// <summary>
        /// Frames counted within the current reveal step.
        /// </summary>
        private int m_iLineAniTimer = 0;
        private List<int> m_listLineIndex = new List<int>();
        private int m_iCurrentLineAni;
        public DelegateLineEnd onAllLineEnd;
        /// <summary>
        /// Frames since the LineDir end effect began.
        /// </summary>
        private int m_iTimer = 0;
        private bool m_bPlayDirEnd = false;

        public delegate void DelegateLineEnd();

        public void Init()
        {
            // In offline mode the camera is also handed to m_LinesMgr3X5.
            if(m_game60Main.m_gameControlMgr.offlineMode)
            {
                m_game60Main.m_LinesMgr3X5.InitCamera(m_game60Main.m_currentCamera);
            }

            // * UI 渲染
            GameObject renderObject = new GameObject();
            renderObject.layer = gameObject.layer;
            renderObject.transform.parent = this.transform;
            renderObject.name = "UILineRender";
            // m_UILineRender is created before any line, because addLine passes its material to
            // each line's init.
            MeshRenderer renderer = renderObject.AddComponent<MeshRenderer>();
            renderer.material = m_LineMat;
            m_UILineRender = renderObject.AddComponent<UIUnityRenderer>();
            m_UILineRender.depth = m_iLineDepth;

            if (m_LinePosData != null)
            {
                int iChildCount = m_LinePosData.childCount;
                int iCount = 0;
                for (i = 0; i < iChildCount; i++)
                {
                    // Points are each grandchild's localPosition shifted by m_LinePosData's own x
                    // and y. Inactive children are skipped but still advance i, so
                    // VerticalMirroring indices count child positions, not lines.
                    Transform trans = m_LinePosData.GetChild(i).transform;
                    if (trans.gameObject.activeSelf)
                    {
                        iCount = trans.childCount;
                        Vector3[] v3Destination = new Vector3[iCount];
                        for (j = 0; j < iCount; j++)
                        {
                            v3Destination[j] = trans.GetChild(j).transform.localPosition;
                            v3Destination[j].x += m_LinePosData.localPosition.x;
                            v3Destination[j].y += m_LinePosData.localPosition.y;
                        }

                        addLine(v3Destination, m_LineSprite, m_LineDir, VerticalMirroring.Contains(i));
                    }
                }
            }
            else if (m_LineData.Length > 0)
            {
                int iChildCount = m_LineData.Length;
                int iCount = 0;
                string strData = string.Empty;
                int iX = 0;
                int iY = 0;
                for (i = 0; i < iChildCount; i++)
                {
                    // The last piece is dropped (iCount = Length - 1), so the file is expected to
                    // end with a newline. For example, "10,20\n30,40\n" gives three pieces and two
                    // points. A row with fewer than two fields stays at zero, and a failed
                    // TryParse also yields 0.
                    string[] strValue = m_LineData[i].text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);

                    iCount = strValue.Length - 1;
                    Vector3[] v3Destination = new Vector3[iCount];
                    for (int j = 0; j < iCount; j++)
                    {
                        strData = strValue[j];
                        string[] _CoordinateValue = strData.Split(',');
                        if (_CoordinateValue.Length >= 2)
                        {
                            int.TryParse(_CoordinateValue[0], out iX);
                            int.TryParse(_CoordinateValue[1], out iY);
                            v3Destination[j].x = iX;
                            v3Destination[j].y = iY;
                        }
                    }

                    addLine(v3Destination, m_LineSprite, m_LineDir, VerticalMirroring.Contains(i));
                }
            }

            //線1~30球閃爍
            for (int n = 0; n < m_lineBetnum.childCount; n++)
            {
                // Balls are looked up by the names lineBetnum_1 to lineBetnum_N, where N is the
                // child count. The ball at list index n is therefore the one named n+1, whatever
                // the child order.
                m_linePoint.Add(m_lineBetnum.Find("lineBetnum_" + (n + 1)).gameObject);
                m_linePointScaleAni.Add(m_linePoint[m_linePoint.Count - 1].GetComponent<TweenScale>());
                m_linePointAlphaAni.Add(m_linePoint[m_linePoint.Count - 1].GetComponent<TweenAlpha>());
            }
        }

        public void InitCamera(Camera c)
        {
            // Sets the render camera of the Canvas on m_LineRoot.
            m_LineRoot.GetComponent<Canvas>().worldCamera = c;
        }

        void Update()
        {
            // Each queued line takes five frames. On frame 3 the line is activated. On frame 5 its
            // ball is shown, its scale tween and runShowAnimation start, and the queue moves on.
            // Three queued lines take 15 frames.
            if (m_bLineAniPlay)
            {
                if (m_iCurrentLineAni < m_listLineIndex.Count)
                {
                    m_iLineAniTimer ++;
                    if (m_iLineAniTimer == 3)
                    {
                        m_listShowLine[m_listLineIndex[m_iCurrentLineAni]].setActive(true);
                    }
                    else if (m_iLineAniTimer == 5)
                    {
                        // An index past the line list skips the show step but still advances the
                        // queue.
                        if (m_listLineIndex[m_iCurrentLineAni] < m_listShowLine.Count)
                        {
                            if(m_iCurrentLineAni == 0)
                            {
								// Only the first line of a run lowers the music to 0.7 and plays
								// sound 5.
								if (m_eSlotType == SlotType.Slot3X5 || 
                                    (m_eSlotType == SlotType.Slot3X3 && !m_game60Main.GetIsAddRate()))
								{
									SoundManager.GetInstance.SetBackMusicVolume(0.7f);
									SoundManager.GetInstance.PlayOnce(5);
								}                                
                            }

                            m_linePoint[m_listLineIndex[m_iCurrentLineAni]].gameObject.SetActive(true);
                            m_linePointScaleAni[m_listLineIndex[m_iCurrentLineAni]].enabled = true;

                            m_listShowLine[m_listLineIndex[m_iCurrentLineAni]].runShowAnimation();
                        }
                        m_iCurrentLineAni ++;
                        m_iLineAniTimer = 0;
                    }
                }
            }

            if(m_bPlayDirEnd)
            {
                // Once ShowLineEnd starts the end effect, this waits LineDir.m_DirUpdateTick
                // frames before resetting each LineDir and hiding the line ends.
                if(m_iTimer == Public.LineDir.m_DirUpdateTick)
                {
                    for (i = 0; i < m_listShowLine.Count; i++)
                    {
                        m_LineDirs[i].Reset();
                        m_listShowLine[i].setLineStartAndEndActiveFale(m_bIsEndCloseDir);
                    }
                    m_bPlayDirEnd = false;
                }
                m_iTimer++;
            }
        }

        #region

        private Public.CShowLineBaseMeshEffect GetShowLine(int _iNumber)
        {
            // The new object shares this layer, sits at the origin of m_LineRoot with unit scale,
            // and is named "Line" plus its number.
            GameObject lineObject = new GameObject();
            lineObject.layer = gameObject.layer;
            lineObject.name = "Line" + _iNumber.ToString();
            lineObject.transform.parent = m_LineRoot;
            lineObject.transform.localPosition = Vector3.zero;
            lineObject.transform.localScale = Vector3.one;
            return lineObject.AddComponent(typeof(Public.CShowLineBaseMeshEffect)) as Public.CShowLineBaseMeshEffect;
        }
        /// <summary>
        /// Called by every line when it finishes. It acts only when all lines report done and a run
        /// started by SetLineActive is in progress.
        /// </summary>
        private void ShowLineEnd()
        {
            if (getLineShowEnd())
            {

                if (m_bRunLine)
                {
                    if (onAllLineEnd != null)
                    {
                        onAllLineEnd();
                    }

                    m_bRunLine = false;
                    // Without LineDirs the line ends are hidden at once. Otherwise only active
                    // lines get SetRunEnd, and Update finishes the job after the tick delay.
                    if (m_LineDirs.Count <= 0)
                    {
                        for (i = 0; i < m_listShowLine.Count; i++)
                        {
                            m_listShowLine[i].setLineStartAndEndActiveFale(m_bIsEndCloseDir);
                        }

                    }
                    else
                    {

                        for (i = 0; i < m_listShowLine.Count; i++)
                        {
                            if(m_listShowLine[i].gameObject.activeSelf)
                                m_LineDirs[i].SetRunEnd();
                        }

                        m_bPlayDirEnd = true;
                        m_iTimer = 0;
                    }
                }
            }
        }
        private bool getLineShowEnd()
        {
            // Returns true for an empty list.
            for (i = 0; i < m_listShowLine.Count; i++)
            {
                if (!m_listShowLine[i].getLineShowEnd())
                {
                    return false;
                }
            }
            return true;
        }
        private void addLine(Vector3[] _v3Destination, Sprite _LineSprite, GameObject _LineEnd, bool VerticalMirroring = false)
        {
            // Each line is configured and then init is called last. If any step throws, the line
            // is not added to m_listShowLine, and later lines take its index.
            try
            {
                Public.CShowLineBaseMeshEffect oShowLine = GetShowLine(m_listShowLine.Count);
                oShowLine.setDestination(_v3Destination);
                oShowLine.setLineWidth(m_iLineWidth * 0.5f);
                oShowLine.setSprite(_LineSprite, VerticalMirroring);
                oShowLine.setLineEnd(_LineEnd, m_LineRoot);
                oShowLine.setMoveCount(m_iMoveCount);
                oShowLine.setWaitForSecond(m_fWaitForSecond);
                oShowLine.SetDelegateShowLineEnd(ShowLineEnd);
                oShowLine.init(m_UILineRender.material);
                if (oShowLine.GetLineEndObj() != null)
                {
                    Public.LineDir line = oShowLine.GetLineEndObj().GetComponent<Public.LineDir>();
                    if (line != null)
                    {
                        m_LineDirs.Add(line);
                    }
                }

                m_listShowLine.Add(oShowLine);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Public overload with the default sprite and end object and no mirroring.
        /// </summary>
        public void addLine(Vector3[] _v3Destination)
        {
            addLine(_v3Destination, m_LineSprite, m_LineDir);
        }

        /// <summary>
        /// 清除線條
        /// </summary>
        public void Clear()
        {
            // Each line is told to runDestroy before the lists are emptied.
            for (i = 0; i < m_listShowLine.Count; i++)
            {
                m_listShowLine[i].runDestroy();
            }
            // The line and LineDir lists are emptied; the ball lists are kept, so
            // calling Init again after this adds to them.
            m_listShowLine.Clear();
            m_LineDirs.Clear();


            // Also cancels any pending end effect.
            m_bPlayDirEnd = false;
            m_iTimer = 0;
        }

        /// <summary>
        /// Restarts the queue from its first entry. The indices are copied, so the caller's list is
        /// not kept.
        /// </summary>
        public void SetLineActive(List<int> indexList, bool active)
        {
            m_bRunLine = true;
            m_iCurrentLineAni = 0;
            m_iLineAniTimer = 0;
            m_listLineIndex.Clear();
            m_listLineIndex.AddRange(indexList);
            m_bLineAniPlay = true;
        }
        #endregion

        /// <summary>
        /// 設置線條的Sprite
        /// </summary>
        /// <param name="_LineSprite"></param>
        public void SetLineSprite(Sprite _LineSprite)
        {
            // Swaps the sprite on every existing line through setImageSprite.
            for (i = 0; i < m_listShowLine.Count; i++)
            {
                m_listShowLine[i].setImageSprite(_LineSprite);
            }

        }

        public void StopLine()
        {
            for (i = 0; i < m_listShowLine.Count; i++)
            {
                // Always hides both line ends, whatever m_bIsEndCloseDir holds, and cancels both
                // the reveal queue and the end effect.
                m_listShowLine[i].setLineStartAndEndActiveFale(true);
                if(m_LineDirs.Count > 0)
                {
                    m_LineDirs[i].Reset();
                }
                
            }

            m_bLineAniPlay = false;
            m_bPlayDirEnd = false;
            m_iTimer = 0;
        }

        public void SetLineAlpha(float a)
        {
            for (i = 0; i < m_listShowLine.Count; i++)
            {
                // Applies the alpha to every line.
                m_listShowLine[i].setAlpha(a);
            }
        }

        public void SetImgActive(bool e_bActive)
        {
            for (i = 0; i < m_listShowLine.Count; i++)
            {
                // Applies the flag to every line through setImgActive.
                m_listShowLine[i].setImgActive(e_bActive);
            }

        }

        /// <summary>
        /// 線上小球縮放Alpha動畫
        /// </summary>
        public void LinePointAlphaAni()
        {
            for (int i = 0; i < m_linePoint.Count; i++)
            {
                // Only visible balls get a 1-to-0 alpha tween over 0.2 seconds, restarted from its
                // beginning.
                if(m_linePoint[i].gameObject.activeSelf)
                {
                    m_linePointAlphaAni[i].from = 1;
                    m_linePointAlphaAni[i].to = 0;
                    m_linePointAlphaAni[i].duration = 0.2f;
                    m_linePointAlphaAni[i].enabled = true;
                    m_linePointAlphaAni[i].ResetToBeginning();
                }
            }
        }

        string[] txt;
        int index;
        public void LinePointReset(GameObject linePoint)
        {
            txt = linePoint.name.Split('_');
            // The index comes from the name after "_", so "lineBetnum_4" maps to 3. The ball is
            // scaled to zero, both tweens are stopped and rewound, and the ball is hidden.
            index = int.Parse(txt[1]) - 1;
            m_linePoint[index].transform.localScale = Vector3.zero;
            m_linePointScaleAni[index].enabled = false;
            m_linePointScaleAni[index].ResetToBeginning();
            m_linePointAlphaAni[index].enabled = false;
            m_linePointAlphaAni[index].ResetToBeginning();
            m_linePoint[index].gameObject.SetActive(false);
        }

        public void Reset()
        {
            // Resets every ball found in Init.
            for (int index = 0; index < m_linePoint.Count; index++)
            {
                LinePointReset(m_linePoint[index]);
            }

        }


        /// <summary>
        /// Board layout, used only to choose when the first-line sound plays.
        /// </summary>
        public enum SlotType
        {
            Slot3X5,
            Slot3X3,
        }

    }
}
