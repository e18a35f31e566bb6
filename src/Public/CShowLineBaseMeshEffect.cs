/*
 * Replaces an Image's quad with a thick polyline mesh that a coroutine grows step by step along a
 * list of destinations, optionally moving start and end marker objects with it. setDestination and
 * setMoveCount fix the path and how many steps each segment takes. runShowAnimation or
 * runShowResult then walks the path, filling a list of CLineData entries (a point plus the
 * perpendicular offsets of its segment) and marking the Image's vertices dirty. ModifyMesh, called
 * by the UI system, runs computeLine, which turns only entries it has not yet seen into pairs of
 * offset vertices, mitres interior corners, and appends two triangles per segment. init must run
 * before any method that touches the Image, and setSprite should precede init so that sprite is
 * put on the Image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;

namespace Public
{
	/// <summary>
	/// Every vertex takes the color of the Image that init fetches from this object.
	/// </summary>
	[RequireComponent(typeof(Image))]
	public class CShowLineBaseMeshEffect : BaseMeshEffect
	{
		private GameObject m_GameObject;

		private Transform m_Transform;

		private GameObject m_LineStartGameObject;

		private Transform m_LineStartTransform;

		private GameObject m_LineEndGameObject;

		private Transform m_LineEndTransform;

		private float m_fWaitForSecond = 0.01f;

		/// <summary>
		/// Half the drawn thickness: each point gets one vertex this far to each side of the path,
		/// so 1 gives a band 2 units wide.
		/// </summary>
		private float m_fLineWidth = 1f;

		private Vector3[] m_v3Destination;

		private float m_fDelayShow;

		private CShowLineBaseMeshEffect.DelegateShowLineEnd m_DelegateShowLineEnd;

		/// <summary>
		/// Entry 0 is the path start with zero offsets; each later entry holds its segment's
		/// offsets and a point that moves toward that segment's end, so the last entry is the
		/// growing tip.
		/// </summary>
		private List<CShowLineBaseMeshEffect.CLineData> m_ListLineData;

		/// <summary>
		/// Quad pattern added to the first index of the previous vertex pair: with Down at even and
		/// UP at odd indices, 0,1,3 and 0,3,2 cover previous Down, previous UP, new UP and new
		/// Down.
		/// </summary>
		private readonly int[] m_iArrRule = new int[]
		{
			0,
			1,
			3,
			0,
			3,
			2
		};

		/// <summary>
		/// Mesh buffers kept between ModifyMesh calls so computeLine only extends them; initRunLine
		/// clears all three.
		/// </summary>
		private List<int> m_iListTriangles = new List<int>();

		private List<Vector3> m_v3ListVertices = new List<Vector3>();

		private List<Vector2> m_v3ListUv = new List<Vector2>();

		/// <summary>
		/// Number of line entries already turned into vertex pairs.
		/// </summary>
		private int m_iDestinationPosition;

		/// <summary>
		/// First index of the vertex pair the next quad starts from; it grows by 2 per segment.
		/// </summary>
		private int m_iVerticesPosition;

		/// <summary>
		/// UV bounds set by setSprite; X spreads along the line, Y across it.
		/// </summary>
		private float m_fUvUpperX;

		private float m_fUvLowerX;

		private float m_fUvUpperY;

		private float m_fUvLowerY;

		/// <summary>
		/// Set while no show runs; runShow only starts one when it is set.
		/// </summary>
		private bool m_bLineShowEnd = true;

		private Image m_image;

		private Sprite m_sprite;

		/// <summary>
		/// Steps per segment from setMoveCount; element k covers destination k to k+1.
		/// </summary>
		private int[] DistanceCount;

		protected CShowLineBaseMeshEffect()
		{
		}

		private GameObject ThisGameObject
		{
			get
			{
				if (null == this.m_GameObject)
				{
					this.m_GameObject = base.gameObject;
				}
				return this.m_GameObject;
			}
		}

		private Transform ThisTransform
		{
			get
			{
				if (null == this.m_Transform)
				{
					this.m_Transform = base.transform;
				}
				return this.m_Transform;
			}
		}

		private GameObject LineStartGameObject
		{
			get
			{
				return this.m_LineStartGameObject;
			}
			set
			{
				// Assigning also caches the object's transform for the matching getter.
				this.m_LineStartTransform = value.transform;
				this.m_LineStartGameObject = value;
			}
		}

		private Transform LineStartTransform
		{
			get
			{
				return this.m_LineStartTransform;
			}
		}

		private GameObject LineEndGameObject
		{
			get
			{
				return this.m_LineEndGameObject;
			}
			set
			{
				this.m_LineEndTransform = value.transform;
				this.m_LineEndGameObject = value;
			}
		}

		private Transform LineEndTransform
		{
			get
			{
				return this.m_LineEndTransform;
			}
		}

		/// <summary>
		/// At zero alpha it returns before touching vh, keeping the Image's own geometry; otherwise
		/// it extends the cached buffers and rewrites vh from them.
		/// </summary>
		public override void ModifyMesh(VertexHelper vh)
		{
			if (this.m_image.color.a == 0f)
			{
				return;
			}
			this.computeLine();
			vh.Clear();
			for (int i = 0; i < this.m_v3ListVertices.Count; i++)
			{
				vh.AddVert(this.m_v3ListVertices[i], this.m_image.color, this.m_v3ListUv[i]);
			}
			int j = 0;
			while (j < this.m_iListTriangles.Count)
			{
				vh.AddTriangle(this.m_iListTriangles[j], this.m_iListTriangles[j + 1], this.m_iListTriangles[j + 2]);
				j += 3;
			}
		}

		/// <summary>
		/// Entries below m_iDestinationPosition already have vertices. With fewer than two entries
		/// nothing changes, so after initRunLine the buffers stay empty and the mesh is empty.
		/// </summary>
		private void computeLine()
		{
			if (this.m_ListLineData != null)
			{
				if (this.m_ListLineData.Count >= 2)
				{
					int count = this.m_ListLineData.Count;
					// No new entries means only the tip moved, so only the last pair is recomputed
					// from the last entry's current point.
					if (this.m_iDestinationPosition == count)
					{
						this.m_v3ListVertices[this.m_v3ListVertices.Count - 2] = this.getLineVertex(CShowLineBaseMeshEffect.EVerticesType.Down, this.m_iDestinationPosition - 1);
						this.m_v3ListVertices[this.m_v3ListVertices.Count - 1] = this.getLineVertex(CShowLineBaseMeshEffect.EVerticesType.UP, this.m_iDestinationPosition - 1);
					}
					else
					{
						while (this.m_iDestinationPosition < count)
						{
							// The start point has zero offsets of its own, so it borrows entry 1's
							// to sit square to the first segment.
							if (this.m_iDestinationPosition == 0)
							{
								this.m_v3ListVertices.Add(this.getLineVertex(CShowLineBaseMeshEffect.EVerticesType.Down, this.m_iDestinationPosition, this.m_iDestinationPosition + 1));
								this.m_v3ListVertices.Add(this.getLineVertex(CShowLineBaseMeshEffect.EVerticesType.UP, this.m_iDestinationPosition, this.m_iDestinationPosition + 1));
							}
							else
							{
								if (this.m_iDestinationPosition == count - 1)
								{
									// A new last entry turns the old tip into a corner: its pair,
									// first placed as a plain end, is replaced by the mitre of its
									// two segments. With count 2 the old tip is the start, which
									// keeps its square end.
									if (count > 2)
									{
										this.m_v3ListVertices[this.m_v3ListVertices.Count - 2] = this.getIntersection(CShowLineBaseMeshEffect.EVerticesType.Down, this.m_iDestinationPosition - 1);
										this.m_v3ListVertices[this.m_v3ListVertices.Count - 1] = this.getIntersection(CShowLineBaseMeshEffect.EVerticesType.UP, this.m_iDestinationPosition - 1);
									}
									this.m_v3ListVertices.Add(this.getLineVertex(CShowLineBaseMeshEffect.EVerticesType.Down, this.m_iDestinationPosition));
									this.m_v3ListVertices.Add(this.getLineVertex(CShowLineBaseMeshEffect.EVerticesType.UP, this.m_iDestinationPosition));
								}
								else
								{
									// Interior entries added in one call, as when runShowResult
									// pushes the whole path at once, get the mitre directly.
									this.m_v3ListVertices.Add(this.getIntersection(CShowLineBaseMeshEffect.EVerticesType.Down, this.m_iDestinationPosition));
									this.m_v3ListVertices.Add(this.getIntersection(CShowLineBaseMeshEffect.EVerticesType.UP, this.m_iDestinationPosition));
								}
								for (int i = 0; i < this.m_iArrRule.Length; i++)
								{
									this.m_iListTriangles.Add(this.m_iArrRule[i] + this.m_iVerticesPosition);
								}
								this.m_iVerticesPosition += 2;
							}
							this.m_iDestinationPosition++;
						}
						// One UV pair per entry; u steps by range/count from the lower bound, so
						// with count 4 and bounds 0..1 the pairs get u 0, 0.25, 0.5 and 0.75. Down
						// vertices take the upper Y, UP vertices the lower Y.
						this.m_v3ListUv.Clear();
						float uStep = (this.m_fUvUpperX - this.m_fUvLowerX) / count;
						float u = this.m_fUvLowerX;
						for (int j = 0; j < count; j++)
						{
							this.m_v3ListUv.Add(new Vector2(u, this.m_fUvUpperY));
							this.m_v3ListUv.Add(new Vector2(u, this.m_fUvLowerY));
							u += uStep;
						}
					}
				}
			}
		}

		/// <summary>
		/// Corner vertex of entry p on one side: intersects segment p's offset edge (entries p-1 to
		/// p, shifted by entry p's offsets) with segment p+1's (shifted by entry p+1's offsets).
		/// Needs entries p-1 and p+1.
		/// </summary>
		private Vector3 getIntersection(CShowLineBaseMeshEffect.EVerticesType _eVerticesType, int _iVector3Position)
		{
			return this.getIntersection(this.getVertices(_eVerticesType, this.m_ListLineData[_iVector3Position - 1].v3, this.m_ListLineData[_iVector3Position].fX, this.m_ListLineData[_iVector3Position].fY), this.getVertices(_eVerticesType, this.m_ListLineData[_iVector3Position].v3, this.m_ListLineData[_iVector3Position].fX, this.m_ListLineData[_iVector3Position].fY), this.getVertices(_eVerticesType, this.m_ListLineData[_iVector3Position].v3, this.m_ListLineData[_iVector3Position + 1].fX, this.m_ListLineData[_iVector3Position + 1].fY), this.getVertices(_eVerticesType, this.m_ListLineData[_iVector3Position + 1].v3, this.m_ListLineData[_iVector3Position + 1].fX, this.m_ListLineData[_iVector3Position + 1].fY));
		}

		private Vector3 getLineVertex(CShowLineBaseMeshEffect.EVerticesType _eVerticesType, int _iVector3Position)
		{
			return this.getLineVertex(_eVerticesType, _iVector3Position, _iVector3Position);
		}

		/// <summary>
		/// Offsets one entry's point by another entry's offsets; the two-argument overload uses the
		/// entry's own.
		/// </summary>
		private Vector3 getLineVertex(CShowLineBaseMeshEffect.EVerticesType _eVerticesType, int _iVector3Position, int _iDisplacementPosition)
		{
			return this.getVertices(_eVerticesType, this.m_ListLineData[_iVector3Position].v3, this.m_ListLineData[_iDisplacementPosition].fX, this.m_ListLineData[_iDisplacementPosition].fY);
		}

		/// <summary>
		/// With fX = sin·w and fY = cos·w, UP shifts along the left normal (-sin, cos) and Down the
		/// opposite way. For a segment heading right at width 1, UP is (x, y+1) and Down (x, y-1).
		/// </summary>
		private Vector3 getVertices(CShowLineBaseMeshEffect.EVerticesType _eVerticesType, Vector3 _Vector3, float _fX, float _fY)
		{
			if (_eVerticesType == CShowLineBaseMeshEffect.EVerticesType.Down)
			{
				return new Vector3(_Vector3.x + _fX, _Vector3.y - _fY);
			}
			return new Vector3(_Vector3.x - _fX, _Vector3.y + _fY);
		}

		/// <summary>
		/// Intersection of the infinite lines through S1–E1 and S2–E2, z 0: y=0 through (0,0),(1,0)
		/// and x=2 through (2,1),(2,2) give (2,0). When E1 and S2 match within 0.01, as with two
		/// segments of the same heading, that point is returned and the parallel case's zero
		/// denominator is not reached.
		/// </summary>
		private Vector3 getIntersection(Vector3 _S1, Vector3 _E1, Vector3 _S2, Vector3 _E2)
		{
			Vector3 result = new Vector3(0f, 0f);
			if (this.isVector3Same(_E1.x, _E1.y, _S2.x, _S2.y))
			{
				result.x = _E1.x;
				result.y = _E1.y;
			}
			else
			{
				result.x = ((_E1.x - _S1.x) * (_S2.x - _E2.x) * (_S2.y - _S1.y) - _S2.x * (_E1.x - _S1.x) * (_S2.y - _E2.y) + _S1.x * (_E1.y - _S1.y) * (_S2.x - _E2.x)) / ((_E1.y - _S1.y) * (_S2.x - _E2.x) - (_E1.x - _S1.x) * (_S2.y - _E2.y));
				result.y = ((_E1.y - _S1.y) * (_S2.y - _E2.y) * (_S2.x - _S1.x) - _S2.y * (_E1.y - _S1.y) * (_S2.x - _E2.x) + _S1.y * (_E1.x - _S1.x) * (_S2.y - _E2.y)) / ((_E1.x - _S1.x) * (_S2.y - _E2.y) - (_E1.y - _S1.y) * (_S2.x - _E2.x));
			}
			return result;
		}

		/// <summary>
		/// The Image is fetched once, when the stored sprite and an optional material are applied;
		/// every call resets the mesh buffers.
		/// </summary>
		public void init(Material mat = null)
		{
			if (null == this.m_image)
			{
				this.m_image = (this.ThisGameObject.GetComponent(typeof(Image)) as Image);
				this.m_image.sprite = this.m_sprite;
				if (mat != null)
				{
					this.m_image.material = mat;
				}
			}
			this.initRunLine();
		}

		/// <summary>
		/// Resets geometry and counters so computeLine restarts at entry 0; the line data list
		/// itself is kept.
		/// </summary>
		public void initRunLine()
		{
			this.m_iListTriangles.Clear();
			this.m_v3ListVertices.Clear();
			this.m_v3ListUv.Clear();
			this.m_iDestinationPosition = 0;
			this.m_iVerticesPosition = 0;
		}

		/// <summary>
		/// Only the first call with a prefab has effect: it makes an empty holder, puts a copy of
		/// the prefab under it, parents the holder to _LineEndTransform at unit scale, hides it and
		/// prefixes this object's name. The coroutine moves and rotates the holder.
		/// </summary>
		public void setLineEnd(GameObject _GameObject, Transform _LineEndTransform)
		{
			if (null != _GameObject)
			{
				if (null == this.m_LineEndGameObject)
				{
					this.LineEndGameObject = new GameObject();
					GameObject endMarker = UnityEngine.Object.Instantiate(_GameObject);
					endMarker.transform.parent = this.LineEndGameObject.transform;
					this.LineEndTransform.SetParent(_LineEndTransform);
					this.LineEndTransform.localScale = new Vector3(1f, 1f, 1f);
					this.LineEndGameObject.SetActive(false);
					this.LineEndGameObject.name = this.ThisGameObject.name + " " + this.LineEndGameObject.name;
				}
			}
		}

		/// <summary>
		/// Returns the prefab copy under the holder; setLineEnd must have created it.
		/// </summary>
		public GameObject GetLineEndObj()
		{
			return this.LineEndGameObject.transform.GetChild(0).gameObject;
		}

		public void setDestination(Vector3[] _v3Destination)
		{
			this.m_v3Destination = _v3Destination;
		}

		/// <summary>
		/// Needs setDestination first. Each segment's rounded 2D length becomes its rounded share
		/// of _fMoveCount: lengths 30 and 10 with 8 give 6 and 2 steps. The coroutine divides each
		/// segment by its count for the step size.
		/// </summary>
		public void setMoveCount(float _fMoveCount)
		{
			float totalDistance = 0f;
			this.DistanceCount = new int[this.m_v3Destination.Length - 1];
			for (int i = 1; i < this.m_v3Destination.Length; i++)
			{
				this.DistanceCount[i - 1] = Mathf.RoundToInt(Vector2.Distance(this.m_v3Destination[i - 1], this.m_v3Destination[i]));
				totalDistance += this.DistanceCount[i - 1];
			}
			for (int j = 1; j < this.m_v3Destination.Length; j++)
			{
				this.DistanceCount[j - 1] = Mathf.RoundToInt(this.DistanceCount[j - 1] / totalDistance * _fMoveCount);
			}
		}

		public void setWaitForSecond(float _fWaitForSecond)
		{
			this.m_fWaitForSecond = _fWaitForSecond;
		}

		public void setDelayShow(float _fDelayShow)
		{
			this.m_fDelayShow = _fDelayShow;
		}

		public void setLineWidth(float _fLineWidth)
		{
			this.m_fLineWidth = _fLineWidth;
		}

		public void setImageSprite(Sprite _sprite)
		{
			this.m_image.sprite = _sprite;
		}

		public void setAlpha(float a)
		{
			Color color = this.m_image.color;
			color.a = a;
			this.m_image.color = color;
		}

		public void setImgActive(bool e_bActive)
		{
			// Hides by moving the Image to local (9999, 9999) rather than deactivating it, so
			// coroutines on this object keep running.
			if (!e_bActive)
			{
				this.m_image.transform.localPosition = new Vector3(9999f, 9999f, 0f);
			}
			else
			{
				this.m_image.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
		}

		/// <summary>
		/// Takes the sprite's UV corner extremes as the texture range. Without VerticalMirroring
		/// the upper Y is the smaller v; with it the two are swapped.
		/// </summary>
		public void setSprite(Sprite _sprite, bool VerticalMirroring)
		{
			this.m_sprite = _sprite;
			if (null != this.m_sprite)
			{
				this.m_fUvLowerX = this.getMin(this.m_sprite.uv[0].x, this.m_sprite.uv[1].x, this.m_sprite.uv[2].x, this.m_sprite.uv[3].x);
				this.m_fUvUpperX = this.getMix(this.m_sprite.uv[0].x, this.m_sprite.uv[1].x, this.m_sprite.uv[2].x, this.m_sprite.uv[3].x);
				if (!VerticalMirroring)
				{
					this.m_fUvUpperY = this.getMin(this.m_sprite.uv[0].y, this.m_sprite.uv[1].y, this.m_sprite.uv[2].y, this.m_sprite.uv[3].y);
					this.m_fUvLowerY = this.getMix(this.m_sprite.uv[0].y, this.m_sprite.uv[1].y, this.m_sprite.uv[2].y, this.m_sprite.uv[3].y);
				}
				else
				{
					this.m_fUvLowerY = this.getMin(this.m_sprite.uv[0].y, this.m_sprite.uv[1].y, this.m_sprite.uv[2].y, this.m_sprite.uv[3].y);
					this.m_fUvUpperY = this.getMix(this.m_sprite.uv[0].y, this.m_sprite.uv[1].y, this.m_sprite.uv[2].y, this.m_sprite.uv[3].y);
				}
			}
		}

		/// <summary>
		/// Returns the largest of the four values.
		/// </summary>
		public float getMix(float f1, float f2, float f3, float f4)
		{
			float result = f1;
			if (result < f2)
			{
				result = f2;
			}
			if (result < f3)
			{
				result = f3;
			}
			if (result < f4)
			{
				result = f4;
			}
			return result;
		}

		/// <summary>
		/// Returns the smallest of the four values.
		/// </summary>
		public float getMin(float f1, float f2, float f3, float f4)
		{
			float result = f1;
			if (result > f2)
			{
				result = f2;
			}
			if (result > f3)
			{
				result = f3;
			}
			if (result > f4)
			{
				result = f4;
			}
			return result;
		}

		public bool getLineShowEnd()
		{
			return this.m_bLineShowEnd;
		}

		public void SetDelegateShowLineEnd(CShowLineBaseMeshEffect.DelegateShowLineEnd _DelegateShowLineEnd)
		{
			this.m_DelegateShowLineEnd = _DelegateShowLineEnd;
		}

		public void runShowAnimation()
		{
			this.runShow(true);
		}

		public void runShowResult()
		{
			this.runShow(false);
		}

		public void setLineStartAndEndActiveFale(bool close)
		{
			// False does nothing; true hides both markers.
			if (close)
			{
				this.setLineStartAndEndActive(false);
			}
		}

		public void runDestroy()
		{
			if (null != this.ThisGameObject)
			{
				UnityEngine.Object.Destroy(this.ThisGameObject);
				// The end holder hangs under the transform given to setLineEnd, so markers are
				// destroyed explicitly.
				if (null != this.LineStartGameObject)
				{
					UnityEngine.Object.Destroy(this.LineStartGameObject);
				}
				if (null != this.LineEndGameObject)
				{
					UnityEngine.Object.Destroy(this.LineEndGameObject);
				}
			}
		}

		private void runShow(bool _bAnimation)
		{
			// Ignored while a show runs. setActive(true) stops coroutines and shows the object and
			// markers before the new run starts.
			if (this.m_bLineShowEnd)
			{
				this.initRunLine();
				this.setActive(true);
				base.StartCoroutine(this.runShowLine(_bAnimation));
			}
		}

		/// <summary>
		/// In animation mode every step pushes the list to the mesh and waits; otherwise the whole
		/// path is pushed once at the end.
		/// </summary>
		private IEnumerator runShowLine(bool _bAnimation)
		{
			this.m_bLineShowEnd = false;
			List<CShowLineBaseMeshEffect.CLineData> listLineData = new List<CShowLineBaseMeshEffect.CLineData>();
			// At least two points are needed; with fewer, the mesh is left unchanged and the end
			// callback still fires.
			if (this.m_v3Destination != null && this.m_v3Destination.Length > 1)
			{
				// Markers are hidden and an empty list pushed, so the mesh is cleared during the
				// wait.
				if (0f < this.m_fDelayShow)
				{
					this.setLineStartAndEndActive(false);
					this.setLineAllPosition(listLineData);
					yield return new WaitForSeconds(this.m_fDelayShow);
					this.setLineStartAndEndActive(true);
				}
				float fStepX = 0f;
				float fStepY = 0f;
				float fOffsetX = 0f;
				float fOffsetY = 0f;
				double dDegree = 0.0;
				Vector3 v3Position = this.m_v3Destination[0];
				Vector3 v3Euler = new Vector3(0f, 0f);
				listLineData.Add(new CShowLineBaseMeshEffect.CLineData(v3Position, dDegree, fOffsetX, fOffsetY));
				for (int i = 1; i < this.m_v3Destination.Length; i++)
				{
					fStepX = (this.m_v3Destination[i].x - v3Position.x) / this.DistanceCount[i - 1];
					fStepY = (this.m_v3Destination[i].y - v3Position.y) / this.DistanceCount[i - 1];
					// The angle is taken from the current point, within 0.01 of the previous
					// destination; width times its cosine becomes the Y offset and times its sine
					// the X offset, as getVertices expects.
					dDegree = this.getDegree(v3Position, this.m_v3Destination[i]);
					fOffsetY = this.getDegreeMoveX(this.m_fLineWidth, dDegree);
					fOffsetX = this.getDegreeMoveY(this.m_fLineWidth, dDegree);
					// The new entry starts at the segment start; its point is then moved below,
					// making it the tip.
					listLineData.Add(new CShowLineBaseMeshEffect.CLineData(v3Position, dDegree, fOffsetX, fOffsetY));
					// The start marker is placed and turned only for the first segment.
					if (i == 1 && null != this.LineStartGameObject)
					{
						this.LineStartTransform.localPosition = this.m_v3Destination[0];
						v3Euler = this.LineStartTransform.localRotation.eulerAngles;
						this.LineStartTransform.localRotation = Quaternion.Euler(v3Euler.x, v3Euler.y, (float)dDegree);
					}
					if (null != this.LineEndGameObject)
					{
						v3Euler = this.LineEndTransform.localRotation.eulerAngles;
						this.LineEndTransform.localRotation = Quaternion.Euler(v3Euler.x, v3Euler.y, (float)dDegree);
					}
					// Ends within 0.01 on both axes; the end marker is placed before each step, so
					// it trails the tip by one step until the final placement below.
					while (!this.isVector3Same(v3Position.x, v3Position.y, this.m_v3Destination[i].x, this.m_v3Destination[i].y))
					{
						if (null != this.LineEndGameObject)
						{
							this.LineEndTransform.localPosition = v3Position;
						}
						v3Position.x += fStepX;
						v3Position.y += fStepY;
						// CLineData is a class, so this moves the point of the entry already in
						// the list.
						listLineData[listLineData.Count - 1].v3 = v3Position;
						if (_bAnimation)
						{
							this.setLineAllPosition(listLineData);
							yield return new WaitForSeconds(this.m_fWaitForSecond);
						}
					}
					if (i == this.m_v3Destination.Length - 1)
					{
						if (null != this.LineEndGameObject)
						{
							this.LineEndTransform.localPosition = v3Position;
						}
					}
				}
			}
			if (!_bAnimation)
			{
				this.setLineAllPosition(listLineData);
			}
			this.m_bLineShowEnd = true;
			if (this.m_DelegateShowLineEnd != null)
			{
				this.m_DelegateShowLineEnd();
			}
		}

		private void setLineAllPosition(List<CShowLineBaseMeshEffect.CLineData> _v3List)
		{
			// The list is shared, not copied, so later changes by the coroutine reach computeLine
			// at the next dirty mark.
			this.m_ListLineData = _v3List;
			this.m_image.SetVerticesDirty();
		}

		public void setActive(bool bActive)
		{
			if (null != this.ThisGameObject)
			{
				// Also stops any running show and clears the running flag, so a show can be
				// started again.
				base.StopAllCoroutines();
				this.m_bLineShowEnd = true;
				this.ThisGameObject.SetActive(bActive);
				this.setLineStartAndEndActive(bActive);
			}
		}

		private void setLineStartAndEndActive(bool bActive)
		{
			if (null != this.LineStartGameObject)
			{
				this.LineStartGameObject.SetActive(bActive);
			}
			if (null != this.LineEndGameObject)
			{
				this.LineEndGameObject.SetActive(bActive);
				// Also returns the end marker to the first destination, so m_v3Destination must be
				// set whenever an end marker exists.
				this.LineEndTransform.localPosition = this.m_v3Destination[0];
			}
		}

		private bool isVector3Same(float _fx1, float _fy1, float _fx2, float _fy2)
		{
			bool result = false;
			int scale = 100;
			// Differences are scaled by 100 and truncated toward zero, so points match when each
			// axis differs by less than 0.01: 0.0099 gives 0.99, truncated to 0.
			if ((int)((_fx1 - _fx2) * scale) == 0 && (int)((_fy1 - _fy2) * scale) == 0)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Heading in degrees from the +x axis, in (-180, 180]: Atan2(dx, dy) is the angle from +y
		/// toward +x, and 90 minus it converts. Heading (-1, -1) gives 90 - (-135) = 225, wrapped
		/// to -135.
		/// </summary>
		private double getDegree(Vector3 _v3Strat, Vector3 _v3End)
		{
			float dx = _v3End.x - _v3Strat.x;
			float dy = _v3End.y - _v3Strat.y;
			double degree = Math.Atan2(dx, dy);
			degree = this.toDegree(degree);
			degree = -degree + 90.0;
			if (degree > 180.0)
			{
				degree -= 360.0;
			}
			return degree;
		}

		private double toDegree(double _dRadian)
		{
			return _dRadian * Mathf.Rad2Deg;
		}

		private double toRadian(double _dDegree)
		{
			return _dDegree * Mathf.Deg2Rad;
		}

		private float getDegreeMoveX(float _fR, double _dDegree)
		{
			return this.getRadianMoveX(_fR, this.toRadian(_dDegree));
		}

		private float getDegreeMoveY(float _fR, double _dDegree)
		{
			return this.getRadianMoveY(_fR, this.toRadian(_dDegree));
		}

		private float getRadianMoveX(float _fR, double _dRadian)
		{
			return (float)(Math.Cos(_dRadian) * _fR);
		}

		private float getRadianMoveY(float _fR, double _dRadian)
		{
			return (float)(Math.Sin(_dRadian) * _fR);
		}

		/// <summary>
		/// A path point with the offsets of the segment ending at it; computeLine reads only v3, fX
		/// and fY.
		/// </summary>
		private sealed class CLineData
		{
			public Vector3 v3;

			public float fX;

			public float fY;

			public double dDegree;

			public CLineData(Vector3 _v3, double _dDegree, float _fX, float _fY)
			{
				this.v3 = _v3;
				this.fX = _fX;
				this.fY = _fY;
				this.dDegree = _dDegree;
			}

		}

		/// <summary>
		/// Side of the path a vertex lies on; see getVertices.
		/// </summary>
		private enum EVerticesType
		{
			UP,
			Down
		}

		/// <summary>
		/// Called when a show finishes, including when the path has fewer than two points.
		/// </summary>
		public delegate void DelegateShowLineEnd();
	}
}
