/*
 * Shows one history row. Up to five child icons (history0 to history4) all take the same sprite
 * name, the top label shows the multiplier and the bottom label shows the money. setStyle hides
 * all five icons and then shows only the first m_quantiy of them. Type 9 uses a square 40×40 icon
 * and every other type uses 46×40. change copies another row's values through the same path.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Game20 {
public class CHistoryUnit : MonoBehaviour {

    /// <summary>
    /// Rebuilt on each setStyle call from the children named history0 to history4.
    /// </summary>
    private List<GameObject> m_listPicDispplayers;
    private GameObject m_txtTop;
    private GameObject m_txtDown;

    public int m_type;
    public int m_quantiy;
    public long m_money;
    public int m_rate;

    public void setStyle(int type, int quantiy, long money, int rate) {
        m_type = type;
        m_quantiy = quantiy;
        m_money = money;
        m_rate = rate;

        // 取得 pics
        m_listPicDispplayers = new List<GameObject>();

        for (int i = 0; i < 5; i++) {
            GameObject picDislayer = this.gameObject.transform.Find("history"+i).gameObject;
            picDislayer.SetActive(false);
            m_listPicDispplayers.Add(picDislayer);
        }

        // 開啟 id

        for (int d = 0; d < m_quantiy; d++) {
            m_listPicDispplayers[d].SetActive(true);
            UISprite tmp = m_listPicDispplayers[d].GetComponent<UISprite>();
            tmp.spriteName = m_type.ToString();
            if(m_type == 9){
                tmp.width = 40;
                tmp.height = 40;
            }else{
                tmp.width = 46;
                tmp.height = 40;
            }
        }

        if(m_txtTop==null){
            m_txtTop = this.gameObject.transform.Find("txtTop").gameObject;
            
        }
        UILabel tfTop = m_txtTop.GetComponentInChildren<UILabel>();
        // The top label is blank unless the rate is above 1, so a rate of 3 shows "X3".
        tfTop.text = string.Empty;
        
        if(m_txtDown==null){
            m_txtDown = this.gameObject.transform.Find("txtDown").gameObject;
            
        }
        UILabel tfDown = m_txtDown.GetComponentInChildren<UILabel>();
        tfDown.text = m_money + string.Empty;
        
        // 分數倍率
        if (m_rate > 1){
            tfTop.text = "X" + m_rate;
        }
    }
    public void change(CHistoryUnit HistoryUnit){
        setStyle(HistoryUnit.m_type, HistoryUnit.m_quantiy, HistoryUnit.m_money, HistoryUnit.m_rate);
    }
}
}
