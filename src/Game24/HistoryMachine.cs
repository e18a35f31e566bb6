/*
 * Builds and fills a ten-row history board. Awake finds rows day0 to day9 under historyTimer and
 * gives each row's TimerLight child eight light sprites from lightPrefab. It then wraps each row
 * in a DayData, which looks up those sprites and the row's three labels by name. The set methods
 * only store a number per row. GetTxtData writes the stored numbers into the labels;
 * GetAllHistoryData also hides every light and then shows each row's stored light count.
 */
using UnityEngine;


namespace Game24
{
    //历史纪录类，继承MonoBehaviour
	public class HistoryMachine : MonoBehaviour
	{
        public GameObject lightPrefab;
        private Transform historyTimer;
        GameObject[] days = new GameObject[10];
        GameObject[] timerLight = new GameObject[10];
        private static float deltaX = 0f;
        DayData[] dayData = new DayData[10];
        static int Max_Day_Num;
        static int Max_light_Num;

        /// <summary>
        /// Each per-row array holds ten entries indexed by row, so every line argument must be 0 to
        /// 9 or the access throws.
        /// </summary>
        int[] lightData = new int[10];
        int[] scoreData = new int[10];
        int[] roundData = new int[10];
        int[] prideData = new int[10];

        void Awake()
        {

            historyTimer = gameObject.transform.Find("historyTimer");

            for (int i = 0; i < 10; i++)
            {
                days[i] = historyTimer.Find("day" + i).gameObject;
                timerLight[i] = days[i].transform.Find("TimerLight").gameObject;

                for (int j = 0; j < 8; j++)
                {
                    GameObject light = GameObject.Instantiate(lightPrefab) as GameObject;
                    // Names join row and slot, e.g. row 3 slot 5 gives light35; DayData rebuilds
                    // the same string to find each sprite, searching only under its own row's
                    // TimerLight.
                    light.name = string.Format("light{0}{1}", i,j);
                    light.transform.parent = timerLight[i].transform;
                    light.transform.localScale= new Vector3(1, 1, 1);
                    // Slots sit 28.5 units apart along x, so slot 7 lands at 199.5 from the
                    // TimerLight origin.
                    light.gameObject.transform.localPosition = new Vector3(28.5f * j, 0, 0);
                }

                // DayData is created after the inner loop because its constructor finds the eight
                // lights by name and would fail if they did not exist yet.
                dayData[i] = new DayData(days[i],i);
            }
        }

        public void setLight(int line, int quantity)
        {
            // Only stores the value; nothing changes on screen until GetAllHistoryData runs.
            lightData[line] = quantity;
        }

        public void setScore(int line, int value)
        {
            scoreData[line] = value;
        }

        public void setRound(int line, int value)
        {
            roundData[line] = value;
        }

        public void setPride(int line, int value)
        {
            prideData[line] = value;
        }


        /// <summary>
        /// Refreshes the labels only and leaves the lights as they are.
        /// </summary>
        public void GetTxtData()
        {
            for (int i = 0; i < 10; i++)
            {
                dayData[i].SetScoreTxt(scoreData[i]);
                dayData[i].SetRoundTxt(roundData[i]);
                dayData[i].SetPrideTxt(prideData[i]);
            }
        }


        public void GetAllHistoryData()
        {
            // Hiding every light first is needed because SetLightAlpha1 only turns lights on; a
            // row that showed 6 and now stores 2 would otherwise keep 6 lit.
            InitHistoryData();
            for (int i = 0; i < 10; i++)
            {
                dayData[i].SetLightAlpha1(lightData[i]);
                dayData[i].SetScoreTxt(scoreData[i]);
                dayData[i].SetRoundTxt(roundData[i]);
                dayData[i].SetPrideTxt(prideData[i]);
            }
        }

        public void InitHistoryData()
        {
            for (int i = 0; i < 10; i++)
            {
                dayData[i].SetAllLightAlpha0();
            }
        }

        void OnDestroy()
        {
            // Once these are null, any later set call throws.
            lightData = null;
            scoreData = null;
            roundData = null;
            prideData = null;
        }
    }




    //每天数据类
    /*直接在日期下加入指示灯与数据信息，对应挂物件set变量及更改颜色等信息
     */
    public class DayData
    {
        private string dayNum = string.Empty;

        //数据相关 
        UILabel scoreTxt;
        UILabel roundTxt;
        UILabel prideTxt;

        //灯相关
        UISprite[] lightObj = new UISprite[8];
        static int Max_light_Num;
        GameObject day;
        Transform timerLight;

        public DayData(GameObject _obj, int _dayNum)
        {
            // The row index as text is the middle part of every light name searched for below.
            dayNum = _dayNum.ToString();

            day = _obj;

            scoreTxt = day.transform.Find("txtScore").gameObject.GetComponent<UILabel>();
            roundTxt = day.transform.Find("txtRounds").gameObject.GetComponent<UILabel>();
            prideTxt = day.transform.Find("txtBonus").gameObject.GetComponent<UILabel>();

            timerLight = day.transform.Find("TimerLight");
            for (int i = 0; i < 8; i++)
            {
                lightObj[i] = timerLight.Find("light" + dayNum+i).gameObject.GetComponent<UISprite>();
                // Lights start hidden until SetLightAlpha1 turns some on.
                lightObj[i].alpha = 0f;
            }
        }


        //初始化灯的alpha值为1
        public void SetLightAlpha1(int _lightNum)
        {
            int count = 0;
            // Counts above 8 clamp to all eight lights, e.g. 11 shows 8; zero or a negative count
            // turns none on, and lights past the count keep their current alpha.
            if (_lightNum > 8)
            {
                count = 8;
            }
            else
            {
                count = _lightNum;
            }

            for (int i = 0; i < count; i++)
            {
                lightObj[i].alpha = 1;
            }
        }

        //将灯的alpha初始化为0
        public void SetAllLightAlpha0()
        {
            for (int i = 0; i < 8; i++)
            {
                lightObj[i].alpha = 0;
            }
        }


        //设置得分文本
        public void SetScoreTxt(int _value)
        {
            scoreTxt.text = _value.ToString();
        }

        //设置ROUND文本
        public void SetRoundTxt(int _value)
        {
            roundTxt.text = _value.ToString();
        }

        //设置PRIDE文本
        public void SetPrideTxt(int _value)
        {
            prideTxt.text = _value.ToString();
        }
    }
}
