/*
 * Turns mouse drags over a scratch area into brush stamps. Each frame GetInput checks that the
 * cursor is inside the texture rectangle and that the ScratchPage allows scratching. It then fills
 * the path since the last sample with points on a quadratic curve. Each point goes from screen to
 * world space through the camera, then into the texture's local pixel space, where a pooled brush
 * object is placed. Init must run before Update, and InitBrushes returns all placed stamps to the
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Elmetra{
public class Brush : MonoBehaviour {
	public delegate void DrawHandler(Vector2 pos);
	public event DrawHandler onStartDraw;
	public event DrawHandler onEndDraw;
	public event DrawHandler drawing;
	public float radius = 0.5f;
	private ScratchPage m_scratchPage;
	private ParticleSystem.EmissionModule m_scratchPowder;

	public Camera m_camera;
	private UITexture m_mainUITexture;

	private Texture2D MyTex;

	private Texture2D mUITex;
	public GameObject brush;

	/// <summary>
	/// Set on the first held frame after a press; until then a held frame only records the
	/// position, so curves are drawn from the second held frame on.
	/// </summary>
	private bool twoPoints;
	private Vector2 lastPos;
	private Vector2 penultPos;

	public Transform brushes;
	private List<GameObject> brushesPool = new List<GameObject>();
	private List<GameObject> activeBrushes = new List<GameObject>();
	private Vector3 tempWorldVec3 = Vector3.zero;
	private Vector2 tempPos = Vector2.zero;
		private Vector3 tempVec3 = Vector3.zero;

	public void Init(Camera camera, Material material, ScratchPage scratchPage, ParticleSystem.EmissionModule scratchPowder ) {
		m_scratchPage = scratchPage;
		m_scratchPowder = scratchPowder;
		m_camera = camera;
		MyTex = gameObject.transform.gameObject.GetComponent<UITexture>().mainTexture as Texture2D;

		mUITex = Texture2D.Instantiate (MyTex);
		m_mainUITexture = gameObject.transform.gameObject.GetComponent<UITexture>();
		m_mainUITexture.material = material;
	}

	private Vector2 WorldPos2Pix(Vector3 worldPos) {
		tempWorldVec3 = transform.InverseTransformPoint (worldPos);
		// With both textures the same size the offsets cancel and each scale is 1, so a local
		// point (10.7, -3.2) becomes (10, -3), the cast truncating toward zero.
		tempPos = new Vector2 (tempWorldVec3.x - MyTex.width / 2 + mUITex.width /2 , tempWorldVec3.y - MyTex.height / 2 + mUITex.height /2);
		float xScale = (float)mUITex.width / (float)MyTex.width;
		float yScale = (float)mUITex.height / (float)MyTex.height;
		tempPos.x = (int)(tempPos.x / xScale);
		tempPos.y = (int)(tempPos.y / yScale);
		return tempPos;
	}

	private void Update() {
		GetInput();
	}

	//輸入判斷
	private void GetInput() {
		if(IsMouseHover ()){ //false 刮刮樂刮到的位置不是畫布區域內
			if (m_scratchPage.CheckScratchTrigger () == true) { //false 未達刮刮樂區域，該程序則阻擋
				if (Input.GetMouseButtonDown (0)) {
					if (onStartDraw != null) {
						onStartDraw (VectorTransfer (Input.mousePosition));
					}
					penultPos = Input.mousePosition;
					lastPos = Input.mousePosition;
				} else if(Input.GetMouseButton(0)) {
					if (twoPoints && Vector2.Distance(Input.mousePosition, lastPos) > 0.5f) {
						m_scratchPowder.enabled = true;
						Vector2 currentPos = Input.mousePosition;
						float distance = Vector2.Distance(lastPos, currentPos);
						// With the default radius 0.5, a 2.3-pixel move gives 4 segments and so 5
						// points; a move shorter than one radius is clamped to 1 segment, which
						// still yields 2 points.
						int segments = (int)(distance / radius);
						segments = segments < 1 ? 1 : segments;
						Vector2[] points = Beizier(penultPos, lastPos, currentPos, segments);
						for (int i = 0; i < points.Length; i++) {
							worldPos = VectorTransfer(points[i]);
							InstanceBrush(WorldPos2Pix(worldPos));
						}
						// The second to last point becomes the next curve's first argument; with
						// one segment this is lastPos itself.
						penultPos = points[points.Length - 2];

						if (drawing != null) {
							drawing (VectorTransfer (Input.mousePosition));
						}
						lastPos = currentPos;
					}
					else {
						if (Input.GetAxis ("Mouse X") == 0 || Input.GetAxis ("Mouse Y") == 0)
							m_scratchPowder.enabled = false;
						twoPoints = true;
						lastPos = Input.mousePosition;
					}
				}
			} 
		} else {
			// Runs on every frame the cursor is outside the area, so onEndDraw fires on each of
			// those frames, not only once.
			ScratchStop ();
		}

		if(Input.GetMouseButtonUp(0)) {
			ScratchStop ();
		}
	}

	private void ScratchStop()
	{
		m_scratchPowder.enabled = false;
		if (onEndDraw != null) {
			onEndDraw (VectorTransfer (Input.mousePosition));
		}
		twoPoints = false;
	}

	private Vector3 MousePos;
	private bool isScratch = false;
	private bool IsMouseHover(){ //刮刮樂區域判斷
		MousePos = UICursor.instance.transform.localPosition;
		if ((MousePos.x >= this.gameObject.transform.localPosition.x - MyTex.width / 2) &&
			(MousePos.x <= this.gameObject.transform.localPosition.x + MyTex.width / 2) &&
			(MousePos.y >= this.gameObject.transform.localPosition.y - MyTex.height / 2) &&
			(MousePos.y <= this.gameObject.transform.localPosition.y + MyTex.height / 2)) {
			isScratch = true;
			return true;
		} else {
			isScratch = false;
			return false;
		}
	}

	//產生刮痕工具
	private void InstanceBrush(Vector2 pos) {
			GameObject brushIns;
			// Reuses the most recently pooled stamp before creating a new one from the brush
			// prefab.
			if (brushesPool.Count > 0) {
				brushIns = brushesPool[brushesPool.Count - 1];
				brushesPool.RemoveAt(brushesPool.Count - 1);
			} else {
				brushIns = Instantiate(brush);
			}
			brushIns.transform.parent = brushes;
			brushIns.transform.localPosition = pos;
			brushIns.transform.localScale = Vector3.one;
			brushIns.SetActive (true);
			activeBrushes.Add (brushIns);
	}	
		private Vector3 worldPos;
	/// <summary>
	/// Beizier曲线模拟
	/// </summary>
	/// <returns>中间点数组</returns>
	/// <param name="start">开始点</param>
	/// <param name="mid">控制点</param>
	/// <param name="end">中止点</param>
	/// <param name="segments">几段</param>
	public Vector2[] Beizier(Vector2 start, Vector2 mid, Vector2 end, int segments) {
		float delt = 1 / (float)(segments);
		Vector2[] points = new Vector2[segments - 1];
		for (int i = 0; i < points.Length; ++i) {
			float t = delt * (i + 1);
			points[i] = (1 - t) * (1 - t) * mid
				+ 2 * t * (1 - t) * start + t * t * end;
		}
		List<Vector2> arr = new List<Vector2>();
		arr.Add(mid);
		arr.AddRange(points);
		arr.Add(end);
		return arr.ToArray();
	}

	private Vector2 VectorTransfer(Vector2 point)
	{
			// The z of tempVec3 is never set and stays 0, so every point is converted at zero
			// depth.
			tempVec3.x = point.x;
			tempVec3.y = point.y;
		return m_camera.ScreenToWorldPoint (tempVec3);
	}



	public void Exchange(){
		gameObject.SetActive (false);
	}
	//清除刮痕工具
	public void Reset(){
			InitBrushes();
	}

	public  void InitBrushes(){
	        int i = 0;
		while(i < activeBrushes.Count){
				activeBrushes[i].SetActive (false);
				brushesPool.Add(activeBrushes[i]);
				i++;
		}
		activeBrushes.Clear();
	}
}
}
