/*
 * After each render of this camera, recycles the brush's stamps unless SetPostRenderStop(true) was
 * called; SetBrush must run first.
 */
using UnityEngine;

namespace Elmetra{
public class CameraState : MonoBehaviour {
	private Brush m_brush;
	private bool m_stop = false;

	public void SetBrush(Brush brush){
		m_brush = brush;
	}

	public void SetPostRenderStop(bool isStop){
		m_stop = isStop;
	}

	private void OnPostRender(){
		if (m_stop) {
			return;
		}
		m_brush.InitBrushes ();
	}
}
}
