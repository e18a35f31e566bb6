/*
 * Builds a ring of light sprites around this object in Awake and can blink them. Light i is placed
 * PosY from the centre at angles*i degrees and turned by a further imgAngles. With maxColor of 2
 * or more, each light gets a coloured sprite and all stay on; otherwise every other light is
 * switched off. When isPlay is set, Update flips each light every aniSpeed seconds of real time.
 */
using UnityEngine;

namespace Game02
{	
	public class WheelLight : MonoBehaviour
	{
		public GameObject lightPrefab;
		public bool isPlay;
		public bool isAnticlockwise;
		//define the transfrom position
		public float PosY;
		//define the angle between two lights
		public float angles;
		//define lights account
		public int lightCount;
		//color account
		public int maxColor;
		//sprite name
		public string spriteName;
		//change color speed
		public float aniSpeed;
		//sprite angles
		public float imgAngles;
		private bool isPlayAni = false;
		private bool isShowColor = false;
		private float lastChangeTime;
		private GameObject[] lightItem;
		
		void Awake ()
		{
			if (maxColor < 2) {
				isShowColor = false;
			} else {
				isShowColor = true;
			}
			// lightCount must be set before Awake, since the array and all lights are built here
			// once.
			lightItem = new GameObject[lightCount];
			BuildLightItem ();
		}

		void Start ()
		{
			lastChangeTime = Time.realtimeSinceStartup;
		}
		
		void Update ()
		{
			if (isPlayAni) {
				SetAlternateColorAni ();
			}
		}

		private void BuildLightItem ()
		{
			for (int i = 0; i < lightCount; i++) {
				GameObject lightClone = Instantiate (lightPrefab);
				lightClone.transform.parent = gameObject.transform;
				lightClone.transform.localEulerAngles = new Vector3 (0, 0, angles * i + imgAngles);
				lightClone.transform.localScale = new Vector3 (1, 1, 1);
				lightClone.transform.localPosition = RotatePointAroundPivot (new Vector3 (0, PosY, 0), Vector3.zero, new Vector3 (0, 0, angles * i));
				lightClone.name = i.ToString ();
				lightItem [i] = lightClone;

				if (isShowColor) {
					// Colours cycle through the sprite suffixes: with maxColor 3, lights 0 to 5
					// get 0, 1, 2, 0, 1, 2.
					SetColor (i, lightClone);			
				}
				if (isPlay) {
					isPlayAni = true;
				}
			}
			if (!isShowColor) {
				CloseLight ();
			}
		}

		private void SetAlternateColorAni ()
		{
			if ((Time.realtimeSinceStartup - lastChangeTime) > aniSpeed) {
				// Adding aniSpeed rather than resetting to now keeps a steady blink rate even when
				// frames are late.
				lastChangeTime += aniSpeed;
				for (int i = 0; i < lightCount; i++) {					
					if (lightItem [i].activeSelf) {
						lightItem [i].SetActive (false);
					} else {
						lightItem [i].SetActive (true);
					}
				}
			}
		}

		private void CloseLight ()
		{
			for (int i = 0; i < lightCount; i++) {	
				if (isAnticlockwise) {					
					// Anticlockwise rings keep the even lights on; others keep the odd ones on.
					lightItem [i].SetActive (i % 2 == 0);
				} else {					
					lightItem [i].SetActive (i % 2 != 0);
				}
			}
		}

		private void SetColor (int Index, GameObject lightClone)
		{
			int colorIndex = Index % maxColor;
			lightClone.GetComponent<UISprite> ().spriteName = string.Format (spriteName + "{0}", colorIndex); 
		}

		private Vector3 RotatePointAroundPivot (Vector3 point, Vector3 pivot, Vector3 angles)
		{
			Vector3 dir = point - pivot;
			dir = Quaternion.Euler (angles) * dir;
			point = dir + pivot;
			return point;
		}
	}
}
