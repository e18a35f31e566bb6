/*
 * Builds a ring of lightCount light sprites in Awake and can blink them. Each light sits at radius
 * PosY, angles*i degrees around this object. When maxColor is at least 2, each light gets a
 * colored sprite by index; with fewer colors the ring instead gets a fixed alternating on/off
 * pattern. If isPlay is set, Update inverts every light each aniSpeed seconds of real time.
 */
using UnityEngine;

namespace Lobby
{
    public class WheelLight : MonoBehaviour
    {
        public GameObject lightPrefab;

        public bool isPlay;
        public bool isAnticlockwise;

        public float PosY;
        public float angles;
        public int lightCount;

        public int maxColor;
        public string spriteName;
        public float aniSpeed;
        public float imgAngles;
        bool isPlayAni;
        bool isShowColor;
        float lastChangeTime;


        GameObject[] lightItem;
        private void Awake()
        {

            if (maxColor < 2)//如果數量小於兩種則整圈不閃爍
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


        void Start()
        {
            lastChangeTime = Time.realtimeSinceStartup;
        }


        void Update()
        {
            if (isPlayAni)
            {

                SetAlternateColorAni();//設定圖片交替變換的方法
            }

        }

        void BuildLightItem()
        {

          
            for (int i = 0; i < lightCount; i++)
            {
                
                
                GameObject OBJ = (GameObject)GameObject.Instantiate(lightPrefab);

                OBJ.transform.parent = gameObject.transform;
                // imgAngles tilts only the sprite; the position uses angles*i alone.
                OBJ.transform.localEulerAngles = new Vector3(0, 0, angles * i+ imgAngles);//設定燈的角度
                OBJ.transform.localScale = new Vector3(1, 1, 1);

                Vector3 point = new Vector3(0, PosY, 0);//要旋轉位子
                Vector3 pivot = new Vector3(0, 0, 0);//旋轉中心


                Vector3 angles1 = new Vector3(0, 0, angles * i);//要轉動的角度



                // With PosY 100 and angles 30, light 1 lands at (-50, 86.6).
                Vector3 newPoint = RotatePointAroundPivot(point, pivot, angles1);

                OBJ.transform.localPosition = new Vector3(newPoint.x, newPoint.y, newPoint.z);


                OBJ.name = i.ToString();


                //把生產出來的實體放到陣列物件 全域性的方便處理與運用
                lightItem[i] = OBJ;

              


                if (isShowColor)//當數量為大於1才需要切換顏色
                {
                    SetColor(i, OBJ);



                }

                // Set inside the loop, so with lightCount 0 the animation never starts.
                if (isPlay)//如果燈光是需要開啟交換或是明暗的狀態則為true
                {
                    isPlayAni = true;
                }
            }

            if (!isShowColor)//如果數量小於等於1
            {
                CloseLight();//關掉其他的燈
            }

        }

        void SetAlternateColorAni()//設定圖片交替變換與顏色監機的方法
        {
            
            if (Time.realtimeSinceStartup - lastChangeTime > aniSpeed)
            {

                // Adding aniSpeed instead of storing the current time keeps the toggles on a fixed
                // schedule. After a long frame, the missed toggles follow on later frames, one per
                // frame.
                lastChangeTime += aniSpeed;

                for (int i = 0; i < lightCount; i++)
                {
                    // Every light is inverted, so the current on/off pattern is swapped rather
                    // than reset.
                    if (lightItem[i].activeSelf)//關閉燈
                    {

                        lightItem[i].SetActive(false);


                    }
                    else//打開燈
                    {

                        lightItem[i].SetActive(true);

                    }
                }
            }
        }

        void CloseLight()
        {

            // Leaves an alternating pattern: even indices lit when isAnticlockwise is set, odd
            // ones otherwise.
            for (int j = 0; j < lightCount; j++)
            {
                if (isAnticlockwise)//判斷順時針還是逆時針
                {


                    lightItem[j].SetActive(j % 2 == 0);


                }
                else
                {


                    lightItem[j].SetActive(((j % 2 != 0) || 0 == 5));


                }

            }

        }


        void SetColor(int Index, GameObject lightClone)
        {
            // Cycles colors by index: with maxColor 3, light 4 gets spriteName followed by 1.
            int tmpInt = Index % maxColor;
            lightClone.GetComponent<UISprite>().spriteName = string.Format(spriteName + "{0}", tmpInt);//設定要展示的顏色

        }

        Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
        {
            Vector3 dir = point - pivot; // 獲取點相對於樞軸的方向
           
            dir = Quaternion.Euler(angles) * dir; // 旋轉它
          
            point = dir + pivot; // 計算旋轉點
          
            return point; // 返回它
         
        }


    }

}
