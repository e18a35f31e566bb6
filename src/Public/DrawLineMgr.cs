/*
 * Builds a set of animated lines, each a CShowLineBaseMeshEffect on its own child object under
 * m_LineRoot, all sharing the material of one UIUnityRenderer made in Awake. Point paths come
 * either from the active children of m_LinePosData, whose own children are the waypoints, or from
 * text assets holding one "x,y" point per line. RunLine starts chosen lines, and each line calls
 * back into ShowLineEnd when it finishes. Once every line reports done during a run, onAllLineEnd
 * fires once. The line ends are then hidden at once, or they play the LineDir fade first and
 * Update resets them after LineDir.m_DirUpdateTick frames.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Public
{
	public class DrawLineMgr : MonoBehaviour {

		/// <summary>
		/// Called from ShowLineEnd only when a RunLine call is active and every line reports its
		/// show as ended.
		/// </summary>
		public delegate void DelegateLineEnd();
		public DelegateLineEnd onAllLineEnd;

		[SerializeField] Sprite m_LineSprite;
		[SerializeField] GameObject m_LineDir;
		// 線的寬度
		[SerializeField] private int m_iLineWidth = 16;
		// 線段點與點間移動幀數
		[SerializeField] private int m_iMoveCount = 20;
		// 顯示圖片點與點間隔多少秒
		private readonly float m_fWaitForSecond = 0.01f;
		/// <summary>
		/// Read only in Awake, when it is copied to the renderer's depth, so later changes do not
		/// reach the renderer.
		/// </summary>
		[SerializeField] int m_iLineDepth;
		/// <summary>
		/// Entries are added only for lines whose end object carries a LineDir. Update, ShowLineEnd
		/// and StopLine index this list by line index, so the two lists match up only when every
		/// line has one.
		/// </summary>
		private List<LineDir> m_LineDirs = new List<LineDir>();
		[SerializeField]
        public bool m_bIsEndCloseDir = true;

		[SerializeField] Material m_LineMat;
		[SerializeField] Transform m_LinePosData;

		[HideInInspector] public UIUnityRenderer m_UILineRender;
		/// <summary>
		/// Parent of every line object, and the holder of the Canvas used by InitCamera; this class
		/// never assigns it.
		/// </summary>
		[HideInInspector] public Transform m_LineRoot;
		private List<CShowLineBaseMeshEffect> m_listShowLine = new List<CShowLineBaseMeshEffect>();
		/// <summary>
		/// Set by RunLine and cleared by ShowLineEnd, so onAllLineEnd fires once per run even
		/// though every line calls ShowLineEnd.
		/// </summary>
		private bool m_bRunLine = false;

		//-----debug data-----
		private int i, j;			// 線條索引
		public TextAsset[] m_LineData;	// debug用，畫線資料檔，每行一點，資料格式為x,y
		public List<int> VerticalMirroring;
		/// <summary>
		/// Counts Update frames after the end fade starts, and only while m_bPlayDirEnd is set.
		/// </summary>
		private int m_iTimer;
		private bool m_bPlayDirEnd;

		void Awake()
		{
			// The renderer object takes this object's layer and m_LineMat, and its material is
			// later passed to every line's init.
			GameObject LineRenderGO = new GameObject();
			LineRenderGO.layer = gameObject.layer;
			LineRenderGO.transform.parent = this.transform;
			LineRenderGO.transform.name = "UILineRender";
			MeshRenderer render = LineRenderGO.AddComponent<UnityEngine.MeshRenderer>();
			render.material = m_LineMat;

			m_UILineRender = LineRenderGO.AddComponent<UIUnityRenderer>();
			m_UILineRender.depth = m_iLineDepth;

			//-----plan 2-----
			if (m_LinePosData != null) {
				var count = m_LinePosData.childCount;
				var wayPointCount = 0;
				// Inactive children are skipped but i still advances, so VerticalMirroring refers
				// to child positions; if child 1 is inactive, an entry of 2 still mirrors the
				// third child.
				for (i = 0; i < count; ++i) {
					var tmpTransform = m_LinePosData.GetChild(i).transform;
					if (!tmpTransform.gameObject.activeSelf) {
						continue;
					}
					wayPointCount = tmpTransform.childCount;
					var v3 = new Vector3[wayPointCount];
					for (j = 0; j < wayPointCount; ++j) {
						v3[j] = tmpTransform.GetChild(j).transform.localPosition;
                        // Only x and y are shifted by the container's position; with the container
                        // at (100,50), a waypoint at (10,20) becomes (110,70).
                        v3[j].x += m_LinePosData.localPosition.x;
                        v3[j].y += m_LinePosData.localPosition.y;
					}
					addLine(v3, m_LineSprite, m_LineDir, VerticalMirroring.Contains(i));
				}
			}
			//-----debug-----
			else if (m_LineData.Length > 0) {
				int LineCount = m_LineData.Length;
				int LinePointCount = 0;
				string data = string.Empty;
				int x = 0, y = 0;

				for (i = 0; i < LineCount; ++i) {
					string[] LinePoint = m_LineData[i].text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
					LinePointCount = LinePoint.Length - 1;		// 因資料檔最後一行為空行，所以減一
					// A file without the trailing empty line loses its last point.
					Vector3[] v3 = new Vector3[LinePointCount];

					for (int j = 0; j < LinePointCount; ++j) {
						data = LinePoint[j];
						string[] dataNum = data.Split(',');
						// Rows with fewer than two comma fields keep the point at (0,0), and a
						// field that fails to parse also gives 0.
						if (dataNum.Length >= 2) {
							int.TryParse(dataNum[0], out x);
							int.TryParse(dataNum[1], out y);
							v3[j].x = x;
							v3[j].y = y;
						}
					}
					addLine(v3, m_LineSprite, m_LineDir, VerticalMirroring.Contains(i));
				}
			}
		}
		void Update()
		{
			if (m_bPlayDirEnd) {
				// ShowLineEnd sets the timer to 0, so the reset happens on the seventh Update with
				// the default tick of 6. By then LineDir's own fade has reached alpha 0.
				if (m_iTimer == LineDir.m_DirUpdateTick){
					for (i = 0; i < m_listShowLine.Count; ++i) {
						m_LineDirs[i].Reset();
						m_listShowLine[i].setLineStartAndEndActiveFale(m_bIsEndCloseDir);
					}
					m_bPlayDirEnd = false;
				}
				m_iTimer++;
			}
		}
		private CShowLineBaseMeshEffect GetShowLine(int _iNumber)
		{
			// The name uses the current line count, so the third line added becomes "Line2"; it
			// sits at zero local position with unit scale.
			GameObject DynamicImgeText = new GameObject ("Line"+_iNumber.ToString())
			{
				layer = gameObject.layer,
                transform = {
                    parent = m_LineRoot,
                    localPosition = global::UnityEngine.Vector3.zero,
                    localScale = UnityEngine.Vector3.one
                }
			};
			return (CShowLineBaseMeshEffect)DynamicImgeText.AddComponent (typeof(CShowLineBaseMeshEffect));
		}
		private void ShowLineEnd()
		{
			if (getLineShowEnd() && m_bRunLine) {
				if(onAllLineEnd != null){
					onAllLineEnd();
				}

				m_bRunLine = false;

				// With no LineDir at all the ends are hidden at once; otherwise only active lines
				// start their fade, and Update resets all of them later.
				if(m_LineDirs.Count <= 0){
					for (i = 0; i < m_listShowLine.Count; ++i) {
						m_listShowLine[i].setLineStartAndEndActiveFale(m_bIsEndCloseDir);
					}
				}else{
					for (i = 0; i < m_listShowLine.Count; ++i) {
						if(m_listShowLine[i].gameObject.activeSelf){
							m_LineDirs[i].SetRunEnd();
						}
					}
					m_bPlayDirEnd = true;
					m_iTimer = 0;
				}
			}
		}
		/// <summary>
		/// Returns true for an empty list.
		/// </summary>
		private bool getLineShowEnd()
		{
			for (i = 0; i < m_listShowLine.Count; ++i) {
				if (!m_listShowLine[i].getLineShowEnd())
					return false;
			}
			return true;
		}
		/// <summary>
		/// All setters run before init. The line is registered, and its LineDir collected, only if
		/// every step succeeds. Any exception is swallowed, so a failed line is simply not added to
		/// either list. The width is halved, so the default 16 gives 8.
		/// </summary>
		private void addLine(Vector3[] _v3Destination, Sprite _LineSprite, GameObject _LineEnd, bool VerticalMirroring = false)
		{
			try {
				CShowLineBaseMeshEffect tmpLine = GetShowLine(m_listShowLine.Count);
				tmpLine.setDestination(_v3Destination);
				tmpLine.setLineWidth(m_iLineWidth * 0.5f);// 線寬度
				tmpLine.setSprite(_LineSprite, VerticalMirroring);
				tmpLine.setLineEnd(_LineEnd, m_LineRoot);
				tmpLine.setMoveCount(m_iMoveCount);// 移動幀數
				tmpLine.setWaitForSecond(m_fWaitForSecond);
				tmpLine.SetDelegateShowLineEnd(ShowLineEnd);
                tmpLine.init(m_UILineRender.material);

                if(tmpLine.GetLineEndObj() != null){
                	LineDir tmpDir = tmpLine.GetLineEndObj().GetComponent<LineDir>();
					if(tmpDir != null){
						m_LineDirs.Add(tmpDir);
					}
                }

				m_listShowLine.Add(tmpLine);
			} catch {;}
		}
		public void InitCamera(Camera c)
		{
			m_LineRoot.GetComponent<Canvas> ().worldCamera = c;
		}
		/// <summary>
		/// Public overload that uses the inspector sprite and end object, with no mirroring.
		/// </summary>
		public void addLine(Vector3[] _v3Destination)
		{
			addLine (_v3Destination, m_LineSprite, m_LineDir);
		}
		//清除所有顯示中線的物件
		public void Clear()
		{
			// runDestroy is asked of each line, then both lists are emptied and the fade state is
			// reset, so lines added later are named from "Line0" again.
			for (i = 0; i < m_listShowLine.Count; ++i) {
				m_listShowLine [i].runDestroy();
			}
			// m_LineDirs is cleared along with the lines.
			m_LineDirs.Clear ();
			m_listShowLine.Clear ();

			m_bPlayDirEnd = false;
			m_iTimer = 0;
		}
		/// <summary>
		/// The run flag is set before any animation starts; indices at or past the line count are
		/// ignored.
		/// </summary>
		public void RunLine(List<int> indexList)
		{
			m_bRunLine = true;
			
			for (i = 0; i < indexList.Count; ++i) {
				if (indexList [i] < m_listShowLine.Count)
					m_listShowLine [indexList [i]].runShowAnimation ();
			}
		}
		public void SetLineSprite(Sprite _LineSprite)
		{
			for (i = 0; i < m_listShowLine.Count; ++i) {
				m_listShowLine [i].setImageSprite (_LineSprite);
			}
		}
		public void StopLine()
		{
			// Every line is hidden with its ends, and any pending end fade is cancelled.
			for (i = 0; i < m_listShowLine.Count; ++i) {
				m_listShowLine [i].setActive(false);
				m_listShowLine [i].setLineStartAndEndActiveFale (true);
				if(m_LineDirs.Count > 0){
					m_LineDirs[i].Reset();
				}
			}

			m_bPlayDirEnd = false;
			m_iTimer = 0;
		}
		public void SetLineActive(List<int> indexList, bool active)
		{
			// Unlike RunLine, these indices are not range-checked.
			for (i = 0; i < indexList.Count; ++i) {
				m_listShowLine[indexList[i]].setActive(active);
			}
		}
		public void SetLineAlpha(float a)
		{
			// Applies one alpha to every line.
			for (i = 0; i < m_listShowLine.Count; ++i) {
				m_listShowLine [i].setAlpha (a);
			}
		}
		public void SetImgActive(bool e_bActive){
			// Forwards the flag to every line's setImgActive.
			for(i = 0; i < m_listShowLine.Count; ++i)
			{
				m_listShowLine [i].setImgActive(e_bActive);
			}
		}
	}
}
