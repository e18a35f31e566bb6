/*
 * Scrolls the renderer's main texture sideways every frame: the offset is twice the accumulated
 * frame time times scrollSpeed, and it restarts from zero when disabled.
 */
using UnityEngine;

namespace Game22
{
	public class UVSpeed01 : MonoBehaviour
	{
		private float Timedelta;
		private float offset;
		public float scrollSpeed=-1.5f;
		Vector2 SetVec = Vector2.zero;

		void Start()
		{
			Timedelta = Time.deltaTime;
		}

		void Update()
		{
			Timedelta += Time.deltaTime*2;
			offset = Timedelta * scrollSpeed;

			SetVec.x = offset;
			GetComponent<Renderer>().material.SetTextureOffset( "_MainTex", SetVec );
		}

		void OnDisable()
		{
			Timedelta = 0;
		}
	}
}
