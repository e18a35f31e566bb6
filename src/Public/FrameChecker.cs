/*
 * Records Time.deltaTime for 18000 frames after clickAndStart, then writes the values one per line
 * to log.txt in Application.persistentDataPath. ticked doubles as the state: 9999999 is idle, 0 to
 * 17999 is the next sample slot, and 18000 triggers the write once before returning to idle.
 */
using System;
using UnityEngine;

namespace Public
{
    public class FrameChecker : MonoBehaviour
    {
        public UILabel label;
        int ticked = 9999999;
        float[] record = new float[18000];

        void Start()
        {
            ticked = 9999999;
            label.text = "等待測試";
        }
        public void clickAndStart()
        {
            // Clicks during a run are ignored, so a run cannot be restarted midway.
            if (ticked <= 18000) return;
            label.text = "開始測試";
            ticked = 0;
        }
        void Update()
        {
            if (ticked < 18000)
            {
                record[ticked] = Time.deltaTime;
                ticked++;
            }
            else if (ticked == 18000)
            {
                label.text = "測試結束";
                String data = String.Empty;
                for (int i = 0; i < record.Length; i++)
                {
                    data += record[i].ToString() + "\n";
                }
                try
                {
                    System.IO.File.WriteAllText(Application.persistentDataPath + "/log.txt", data);
                }
                catch (System.Exception er)
                {
                    label.text = er.ToString();
                }
                ticked = 9999999;
            }
        }
    }
}
