/*
 * Builds a ring of light bulbs and can animate it. lightCount copies of the prefab are placed at
 * radius PosY, with each bulb turned by angles degrees from the previous one. With maxColor of 2
 * or more, each bulb gets a sprite that cycles through the colours. Otherwise every other bulb is
 * switched off, and isAnticlockwise picks which half stays lit. When isPlay is set and there is at
 * least one bulb, Update flips every bulb on or off once per aniSpeed seconds of real time.
 */
using UnityEngine;
	
namespace Game01
{
	public class WheelLight : MonoBehaviour
	{
		public GameObject lightPrefab;
		public bool isPlay;
		public bool isAnticlockwise;
		public float PosY;

		public float angles;
		public int lightCount = 0;
		
		public int maxColor;
		
		public string spriteName;
		
		public float aniSpeed;
		
		public float imgAngles = 0f;
		

		
		private bool isPlayAni = false;
		private bool isShowColor = true;
		
		private float lastChangeTime = 0f;
		
		private GameObject[] lightItem;

		private void Awake()
		{
			if(maxColor < 2)
			{
				isShowColor = false;
			}
			else
			{
				isShowColor = true;
			}
			
			lightItem = new GameObject[lightCount];
			
			BuildLightItem();
		}

		private void Start()
		{
			lastChangeTime = Time.realtimeSinceStartup;
		}
		
		private void Update()
		{
			if(isPlayAni == true)
			{
				SetAlternateColorAni();
			}
		}
	
		
		//創建每個燈泡
		private void BuildLightItem()
		{			
			for(int i = 0; i < lightCount; i++)
			{
				GameObject lightClone = GameObject.Instantiate(lightPrefab);
				lightClone.transform.parent = this.gameObject.transform;
				// imgAngles turns only the sprite. The position uses angles * i alone.
				lightClone.transform.localEulerAngles = new Vector3(0f, 0f, angles * i + imgAngles);
				lightClone.transform.localScale = new Vector3(1f, 1f, 1f);
				lightClone.transform.localPosition = RotatePointAroundPivot(new Vector3(0, PosY, 0), Vector3.zero, new Vector3(0f, 0f, angles * i));
				
				lightClone.name = i.ToString();
				
				lightItem[i] = lightClone;
				
				if(isShowColor)
				{
					SetColor(i, lightClone);
				}
				
				if(isPlay)
				{
					// Because this is set inside the loop, a ring with no bulbs never animates.
					isPlayAni = true;
				}
				
			}
			
			if(!isShowColor)
			{
				CloseLight();
			}
		}
		
		private void SetAlternateColorAni()
		{
			if((Time.realtimeSinceStartup - lastChangeTime)  > aniSpeed)
			{
				// Adding the interval instead of taking the current time keeps the cadence fixed.
				// After a long frame, later frames catch up one toggle each.
				lastChangeTime += aniSpeed;
				
				for(int i = 0; i < lightCount; i++)
				{
					if(lightItem[i].activeSelf == true)
					{
						lightItem[i].SetActive(false);
					}
					else
					{
						lightItem[i].SetActive(true);
					}
				}
			}
		}
		
		
		//開單數關雙數
		private void CloseLight()
		{
			for(int i = 0; i < lightCount; i++)
			{
				if(isAnticlockwise == false)
				{
					// With isAnticlockwise false the odd-numbered bulbs stay lit, and with it true
					// the even ones do.
					lightItem[i].SetActive(i % 2 != 0);
				}
				else
				{
					lightItem[i].SetActive(i % 2 == 0);
				}
				
			}
		}
		
		
		//設置每個燈泡顏色
		private void SetColor(int Index, GameObject lightClone)
		{	
			// For example, with maxColor 3, bulb 7 gets colour 1, so its sprite is spriteName
			// followed by "1".
			int colorEndex = Index % maxColor;

			lightClone.GetComponent<UISprite>().spriteName = string.Format(spriteName + "{0}", colorEndex);
		}
		
		//對 原點 針對 隨機角度 pivot距離原點distance的點 旋轉
		private Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
		{
		    Vector3 dir = point - pivot; //得到從新點到旋轉中心的向量
		    dir = Quaternion.Euler(angles) * dir; //向量按歐拉角旋轉
		    point = dir + pivot; //重新計算按歐拉角旋轉後的新點
		    return point;
		   
		}
	}
}
