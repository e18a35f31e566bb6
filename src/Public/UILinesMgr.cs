/*
 * Builds line graphics and reveals them with an animated clip window, on a main side and an
 * optional mirrored "_R" side. Awake creates one clip panel per side and one UILineUnit per
 * TextAsset. Each unit assembles its picture from a grid of atlas sprites and can have a UILineDir
 * direction marker. SetLine or SetLine_R chooses which units to show and starts a reveal. Update
 * then advances a frame counter, moves the panel's clip window from hidden to open, and calls
 * LinesFinish or LinesFinish_R after m_iPlayTick frames. ResetLines hides everything and closes
 * the clip windows again; it is the only step that restores a finished side.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Public
{
	public class UILinesMgr : MonoBehaviour
	{
		/// <summary>
		/// One unit per m_LineData entry, in the same order, so the indices passed to SetLine and
		/// StartLinesAlphaAni address this list directly.
		/// </summary>
		private List<UILinesMgr.UILineUnit> m_AllLines = new List<UILinesMgr.UILineUnit>();

		/// <summary>
		/// Units for m_LineData_R. This list stays empty when that array is empty, and in that case
		/// m_LinePanel_R is never created.
		/// </summary>
		private List<UILinesMgr.UILineUnit> m_AllLines_R = new List<UILinesMgr.UILineUnit>();

		[SerializeField]
		private GameObject m_Unit;

		[SerializeField]
		private GameObject m_Panel;

		public UIAtlas m_LineAtlas;

		public int m_iLineDepth;

		public int m_iDirDepth;

		/// <summary>
		/// Length of a reveal in frames, not seconds: Update adds 1 to the tick once per frame.
		/// </summary>
		public int m_iPlayTick = 20;

		public TextAsset[] m_LineData;

		public string m_sLinesName;

		public GameObject m_Dir;

		public bool UseTrail;

		/// <summary>
		/// Working copy of the main panel's clip region (NGUI order: centre x, centre y, width,
		/// height). Only x is animated, and the copy is pushed back to baseClipRegion after each
		/// change.
		/// </summary>
		private Vector4 m_ClipRegion = Vector4.zero;

		private Vector4 m_ClipRegion_R = Vector4.zero;

		/// <summary>
		/// Indices into m_AllLines that are currently shown. SetLine stores the caller's list
		/// object itself, not a copy.
		/// </summary>
		private List<int> m_LineList = new List<int>();

		private List<int> m_LineList_R = new List<int>();

		public TextAsset[] m_LineData_R;

		public string m_sLinesName_R;

		public GameObject m_Dir_R;

		public bool UseTrail_R;

		private static int m_iRow;

		private static int m_iColumn;

		private UIPanel m_DirPanel;

		private UIPanel m_LinePanel;

		private UIPanel m_LinePanel_R;

		[HideInInspector]
		public UILinesMgr.LinesFinishDelegate LinesFinish;

		[HideInInspector]
		public UILinesMgr.LinesFinishDelegate LinesFinish_R;

		private float m_fNowTick;

		private bool m_bDraw;

		private float m_fNowTick_R;

		private bool m_bDraw_R;

		/// <summary>
		/// Reveal progress for the main side. It normally runs from 0 to 1 and drives the clip
		/// window's x position.
		/// </summary>
		private float DirProgress;

		private float DirProgress_R;

		/// <summary>
		/// Creates the panels and all line units once. Every unit starts hidden until SetLine or
		/// SetLine_R activates it.
		/// </summary>
		private void Awake()
		{
			this.m_DirPanel = base.transform.Find("DirPanel").GetComponent<UIPanel>();
			this.m_DirPanel.depth = this.m_iDirDepth;
			this.m_LinePanel = NGUITools.AddChild(base.gameObject, this.m_Panel).GetComponent<UIPanel>();
			this.m_LinePanel.depth = this.m_iLineDepth;
			this.m_ClipRegion = this.m_LinePanel.finalClipRegion;
			// Moves the clip window left by its full width, so the main lines start fully hidden.
			// Update later lerps x back toward 0.
			this.m_ClipRegion.x = -this.m_ClipRegion.z;
			this.m_LinePanel.baseClipRegion = this.m_ClipRegion;
			this.m_LinePanel.transform.name = "LinePanel";
			if (this.m_LineData_R.Length > 0)
			{
				this.m_LinePanel_R = NGUITools.AddChild(base.gameObject, this.m_Panel).GetComponent<UIPanel>();
				this.m_LinePanel_R.depth = this.m_iLineDepth;
				this.m_ClipRegion_R = this.m_LinePanel_R.finalClipRegion;
				// The mirrored panel starts with its clip window two widths to the right.
				this.m_ClipRegion_R.x = this.m_ClipRegion_R.z * 2f;
				this.m_LinePanel_R.baseClipRegion = this.m_ClipRegion_R;
				this.m_LinePanel_R.transform.name = "LinePanel_R";
			}
			UILinesMgr.UILineUnit item = null;
			for (int i = 0; i < this.m_LineData.Length; i++)
			{
				// Unit names are the base name plus a two-digit index starting at 01, for example
				// "Line01". The constructor looks up atlas sprites from this name. The grid is
				// fixed at 5 by 3 cells, and the clip region's width and height are the unit's
				// full size.
				item = new UILinesMgr.UILineUnit(NGUITools.AddChild(this.m_LinePanel.gameObject, this.m_Unit), this.m_LineData[i], this.m_LineAtlas, this.m_sLinesName + (i + 1).ToString("00"), 5, 3, this.m_Unit, this.m_ClipRegion.z, this.m_ClipRegion.w, this.m_Dir, this.m_DirPanel.gameObject, this.UseTrail, false);
				this.m_AllLines.Add(item);
			}
			for (int j = 0; j < this.m_LineData_R.Length; j++)
			{
				item = new UILinesMgr.UILineUnit(NGUITools.AddChild(this.m_LinePanel_R.gameObject, this.m_Unit), this.m_LineData_R[j], this.m_LineAtlas, this.m_sLinesName_R + (j + 1).ToString("00"), 5, 3, this.m_Unit, this.m_ClipRegion_R.z, this.m_ClipRegion_R.w, this.m_Dir_R, this.m_DirPanel.gameObject, this.UseTrail_R, true);
				this.m_AllLines_R.Add(item);
			}
		}

		/// <summary>
		/// Per frame: advances each side's reveal if one is running, then drives the alpha pulse
		/// and direction update of every selected unit. That second part runs even after a reveal
		/// has finished.
		/// </summary>
		private void Update()
		{
			if (this.m_bDraw)
			{
				// With m_iPlayTick 20, the tick runs from 0 to 20, which is 21 drawn frames. The
				// finish callback fires on the next frame, once the tick is 21.
				if (this.m_fNowTick > (float)this.m_iPlayTick)
				{
					this.m_bDraw = false;
					if (this.LinesFinish != null)
					{
						this.LinesFinish();
					}
				}
				else
				{
					if (this.m_Dir != null)
					{
						// Every selected unit advances its direction marker, but DirProgress keeps
						// only the value returned by the last unit in the list.
						for (int i = 0; i < this.m_LineList.Count; i++)
						{
							this.DirProgress = this.m_AllLines[this.m_LineList[i]].DirDraw(this.m_fNowTick / (float)this.m_iPlayTick);
						}
					}
					else
					{
						this.DirProgress = this.m_fNowTick / (float)this.m_iPlayTick;
					}
					// Progress 0 gives x = -width (hidden) and progress 1 gives x = 0 (fully
					// open). For width 400 and progress 0.25, x = -300.
					this.m_ClipRegion.x = -Mathf.Lerp(this.m_ClipRegion.z, 0f, this.DirProgress);
					this.m_LinePanel.baseClipRegion = this.m_ClipRegion;
					this.m_fNowTick += 1f;
				}
			}
			if (this.m_bDraw_R)
			{
				if (this.m_fNowTick_R > (float)this.m_iPlayTick)
				{
					this.m_bDraw_R = false;
					if (this.LinesFinish_R != null)
					{
						this.LinesFinish_R();
					}
				}
				else
				{
					if (this.m_Dir_R != null)
					{
						for (int j = 0; j < this.m_LineList_R.Count; j++)
						{
							this.DirProgress_R = this.m_AllLines_R[this.m_LineList_R[j]].DirDraw(this.m_fNowTick_R / (float)this.m_iPlayTick);
						}
					}
					else
					{
						this.DirProgress_R = this.m_fNowTick_R / (float)this.m_iPlayTick;
					}
					// The mirrored side lerps from +width toward 0 and uses the absolute progress,
					// so a negative value from DirDraw still moves the window the same way.
					this.m_ClipRegion_R.x = Mathf.Lerp(this.m_ClipRegion_R.z, 0f, Mathf.Abs(this.DirProgress_R));
					this.m_LinePanel_R.baseClipRegion = this.m_ClipRegion_R;
					this.m_fNowTick_R += 1f;
				}
			}
			for (int k = 0; k < this.m_LineList.Count; k++)
			{
				this.m_AllLines[this.m_LineList[k]].LineUpdate();
			}
			for (int l = 0; l < this.m_LineList_R.Count; l++)
			{
				this.m_AllLines_R[this.m_LineList_R[l]].LineUpdate();
			}
		}

		/// <summary>
		/// Activates the listed units and restarts the main reveal from tick 0. An index outside
		/// m_AllLines throws before m_bDraw is set.
		/// </summary>
		public void SetLine(List<int> indexList)
		{
			this.m_LineList = indexList;
			for (int i = 0; i < this.m_LineList.Count; i++)
			{
				this.m_AllLines[this.m_LineList[i]].SetDraw();
			}
			this.m_bDraw = true;
			this.m_fNowTick = 0f;
		}

		/// <summary>
		/// The index addresses m_AllLines, not the current selection. The pulse only animates while
		/// that unit is in m_LineList, because Update calls LineUpdate only for selected units.
		/// </summary>
		public void StartLinesAlphaAni(int index)
		{
			this.m_AllLines[index].StartAlphaAni();
		}

		public void SetLine_R(List<int> indexList)
		{
			this.m_LineList_R = indexList;
			for (int i = 0; i < this.m_LineList_R.Count; i++)
			{
				this.m_AllLines_R[this.m_LineList_R[i]].SetDraw();
			}
			this.m_bDraw_R = true;
			this.m_fNowTick_R = 0f;
		}

		public void StartLinesAlpha_R(int index)
		{
			this.m_AllLines_R[index].StartAlphaAni();
		}

		/// <summary>
		/// Restores every unit and closes both clip windows, taking each starting region again from
		/// the panel's finalClipRegion.
		/// </summary>
		public void ResetLines()
		{
			for (int i = 0; i < this.m_LineData.Length; i++)
			{
				this.m_AllLines[i].Reset();
			}
			this.m_ClipRegion = this.m_LinePanel.finalClipRegion;
			this.m_ClipRegion.x = -this.m_ClipRegion.z;
			this.m_LinePanel.baseClipRegion = this.m_ClipRegion;
			if (this.m_LineData_R.Length > 0)
			{
				for (int j = 0; j < this.m_LineData_R.Length; j++)
				{
					this.m_AllLines_R[j].Reset();
				}
				this.m_ClipRegion_R = this.m_LinePanel_R.finalClipRegion;
				this.m_ClipRegion_R.x = -this.m_ClipRegion_R.z;
				this.m_LinePanel_R.baseClipRegion = this.m_ClipRegion_R;
			}
			this.m_bDraw = false;
			this.m_fNowTick = 0f;
			this.m_bDraw_R = false;
			this.m_fNowTick_R = 0f;
		}

		[HideInInspector]
		public delegate void LinesFinishDelegate();

		/// <summary>
		/// One line picture: a root object with a UIWidget whose alpha fades all its sprite
		/// children together, plus an optional direction marker.
		/// </summary>
		public class UILineUnit
		{
			private UILineDir m_LineDir;

			private bool m_bfadeOut;

			private bool m_bAlpha;

			private float m_fCount;

			private UIWidget m_Widge;

			private GameObject m_Line;

			/// <summary>
			/// e_iRow is the number of cells across and e_iColumn the number down. e_fWidth and
			/// e_fHeight are the full picture size, which is split evenly among the cells.
			/// </summary>
			public UILineUnit(GameObject e_LineUnit, TextAsset e_TextAsset, UIAtlas e_Atlas, string e_sObjName, int e_iRow, int e_iColumn, GameObject e_Unit, float e_fWidth, float e_fHeight, GameObject e_Dir, GameObject e_DirPanel, bool e_bUseTrail, bool e_bReverse = false)
			{
				this.m_Line = e_LineUnit;
				this.m_Line.gameObject.AddComponent<UIWidget>();
				this.m_Line.transform.name = e_sObjName;
				UISprite uisprite = null;
				UISpriteData sprite;
				for (int i = 0; i < e_iRow * e_iColumn; i++)
				{
					// Sprite names are the object name plus "_" and a two-digit cell index, for
					// example "Line01_07".
					sprite = e_Atlas.GetSprite(e_sObjName + "_" + i.ToString("00"));
					if (sprite != null)
					{
						// Missing sprites and sprites of 1x1 or smaller are skipped, so those
						// cells stay empty.
						if (sprite.width > 1 || sprite.height > 1)
						{
							uisprite = NGUITools.AddChild(e_LineUnit, e_Unit).AddComponent<UISpriteNoSlit>();
							uisprite.GetComponent<UISprite>().width = (int)(e_fWidth / (float)e_iRow);
							uisprite.GetComponent<UISprite>().height = (int)(e_fHeight / (float)e_iColumn);
							uisprite.GetComponent<UISprite>().atlas = e_Atlas;
							uisprite.GetComponent<UISprite>().spriteName = e_sObjName + "_" + i.ToString("00");
							// Cells are laid out left to right, then top to bottom, centred on the
							// root. With 5 by 3 cells over 500x300, each cell is 100x100. Cell 0
							// sits at (-200, 100), and cell 7 (column 2, row 1) sits at (0, 0).
							Vector2 vector = new Vector2((float)(i % e_iRow) * (e_fWidth / (float)e_iRow) - e_fWidth / (float)e_iRow * ((float)(e_iRow - 1) / 2f), e_fHeight / (float)e_iColumn * ((float)(e_iColumn - 1) / 2f) - (float)((i - i % e_iRow) / e_iRow) * (e_fHeight / (float)e_iColumn));
							uisprite.transform.localPosition = vector;
							uisprite.name = "_" + i.ToString("00");
							uisprite.gameObject.SetActive(true);
						}
					}
				}
				this.m_Widge = this.m_Line.GetComponent<UIWidget>();
				if (e_Dir != null)
				{
					int height = e_Dir.GetComponent<UISprite>().height;
					// The marker is a copy of e_Dir placed under the shared direction panel. It
					// receives this unit's TextAsset and the marker sprite's height.
					this.m_LineDir = new UILineDir(NGUITools.AddChild(e_DirPanel, e_Dir), e_TextAsset, height, e_fWidth, e_fHeight, e_bUseTrail, e_bReverse);
				}
				this.m_Line.SetActive(false);
			}

			/// <summary>
			/// Returns the marker's progress for the given fraction of the reveal, or 0 when the
			/// unit has no marker.
			/// </summary>
			public float DirDraw(float e_fTimer)
			{
				if (this.m_LineDir != null)
				{
					return this.m_LineDir.Draw(e_fTimer);
				}
				return 0f;
			}

			/// <summary>
			/// While the pulse is on, alpha steps 0.02 per frame between 1 and a floor of 0.01, so
			/// a full down-and-up cycle takes about 100 frames.
			/// </summary>
			public void LineUpdate()
			{
				if (this.m_bAlpha)
				{
					if (this.m_bfadeOut)
					{
						this.m_fCount -= 0.02f;
						this.m_Widge.alpha = this.m_fCount;
						if (this.m_Widge.alpha <= 0.01f)
						{
							this.m_Widge.alpha = 0.01f;
							this.m_bfadeOut = false;
						}
					}
					else
					{
						this.m_fCount += 0.02f;
						this.m_Widge.alpha = this.m_fCount;
						if (this.m_Widge.alpha >= 1f)
						{
							this.m_Widge.alpha = 1f;
							this.m_bfadeOut = true;
						}
					}
				}
				if (this.m_LineDir != null)
				{
					this.m_LineDir.DirUpdate();
				}
			}

			public void SetDraw()
			{
				this.m_Line.SetActive(true);
			}

			/// <summary>
			/// The pulse starts at full opacity and fades out first.
			/// </summary>
			public void StartAlphaAni()
			{
				this.m_fCount = 1f;
				this.m_bfadeOut = true;
				this.m_bAlpha = true;
			}

			/// <summary>
			/// Stops the pulse, restores full alpha, hides the unit and resets its marker, so a
			/// later SetDraw shows it again from the start.
			/// </summary>
			public void Reset()
			{
				this.m_bAlpha = false;
				this.m_bfadeOut = false;
				this.m_Widge.alpha = 1f;
				this.m_Line.SetActive(false);
				if (this.m_LineDir != null)
				{
					this.m_LineDir.Reset();
				}
			}
		}
	}
}
