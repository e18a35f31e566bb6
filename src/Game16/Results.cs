/*
 * Plain data holder for one server round: final money values, the raw server and mission strings,
 * the parsed MissionControl list with its current entry, and nine bar results with the total ball
 * win. It has no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game16
{
    public class Results
    {
        public int finalMoney = 0;                       //最終得分
        public int finalRentetiaMoney = 0;                    //最終得分X心情基數
        public string serverData = string.Empty;         //後台回傳資料
        public string missionString = string.Empty;      //單特別轉型格陣列
        public List<MissionControl> missionList = new List<MissionControl>();   //單特別轉型格陣列
        public MissionControl nowMission = new MissionControl();           //當前轉型設定

        public int allIconIndex = 0;                     //編號
        public int[] barResults = new int[9];            //結果陣列(九個圖的結果)
        public int totalWinBall = 0;                     //總得分球
    }
}
