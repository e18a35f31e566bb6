/*
 * Builds a fourteen-card hand of MGObject entries and logs the int and the text that Judger.判斷胡牌
 * returns for it. MGObject derives 種類, 數字 and 分析編號 from either a two-digit 名稱 string or the
 * integer 編號.
 */
using System.Collections.Generic;
using UnityEngine;
using Game12New;

public partial class MGObject
{
    public string KEY = string.Empty;
    private int m_計算;
    private int m_備註;
    public int 旗標;
    public int 使用率;
    public int m_狀態;
    public int m_種類;
    public int m_數字;
    private int m_順序;
    private int m_編號;
    private int m_分析編號;
    public string Tag;
    public bool 布林;

    public string 名稱
    {
        set
        {
            // Only the first two characters feed 種類 and 數字, while 編號 parses the whole string; "26"
            // gives 種類 2, 數字 6, 編號 26 and 分析編號 2006. A string shorter than two characters makes
            // Substring throw.
            m_種類 = int.Parse(value.Substring(0, 1));
            m_數字 = int.Parse(value.Substring(1, 1));
            m_編號 = int.Parse(value);
            m_分析編號 = m_種類 * 1000 + m_數字;
        }
        get
        {
            // Rebuilds the string from the two digits, so "26" reads back as "26".
            return 種類 + "" + 數字;
        }
    }
    public int 分析編號
    {
        get
        {
            return m_分析編號;
        }
    }
    public int 狀態
    {
        get
        {
            return m_狀態;
        }
        set
        {
            m_狀態 = value;
        }
    }
    public int 種類
    {
        set
        {
            m_種類 = value;
        }
        get
        {
            return m_種類;
        }
    }
    public int 數字
    {
        set
        {
            m_數字 = value;
        }
        get
        {
            return m_數字;
        }
    }
    public int 備註
    {
        get
        {
            return m_備註;
        }
        set
        {
            m_備註 = value;
        }
    }
    public int 計算
    {
        get
        {
            return m_計算;
        }
        set
        {
            m_計算 = value;
        }
    }
    public int 編號
    {
        get
        {
            return m_編號;
        }
        set
        {
            // Splits by tens: 34 gives 種類 3, 數字 4 and 分析編號 3004, matching what 名稱 produces for
            // "34".
            m_種類 = value / 10;
            m_數字 = value % 10;
            m_編號 = value;
            m_分析編號 = m_種類 * 1000 + m_數字;
        }
    }
};

public class 測試機器人
{
    private void tick()
    {

    }
}


public class Test : MonoBehaviour
{
    Judger judger = new Judger();
    // Use this for initialization
    void Start ()
    {
        // Three each of 40, 30 and 50 with 狀態 2, then 26, 28 and 27 with 狀態 1, and two 60 left at
        // the default 狀態 0.
        List<MGObject> 手牌 = new List<MGObject>();

        MGObject newcard = new MGObject();
        newcard.名稱 = "40";
        newcard.狀態 = 2;
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "40";
        newcard.狀態 = 2;
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "40";
        newcard.狀態 = 2;
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "30";
        newcard.狀態 = 2;
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "30";
        newcard.狀態 = 2;
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "30";
        newcard.狀態 = 2;
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "50";
        newcard.狀態 = 2;
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "50";
        newcard.狀態 = 2;
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "50";
        newcard.狀態 = 2;
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "26";
        newcard.狀態 = 1;
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "28";
        newcard.狀態 = 1;
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "27";
        newcard.狀態 = 1;
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "60";
        手牌.Add(newcard);

        newcard = new MGObject();
        newcard.名稱 = "60";
        手牌.Add(newcard);

        string 報役 = string.Empty;
        // Passed with an empty second list and null; 報役 receives text by ref, and the returned int
        // is logged as 番數.
        int 番數 = judger.判斷胡牌(手牌, new List<MGObject>(), null ,ref 報役, false, 0,false,false,false,false);

        Debug.Log("役:" + 報役 + " 總番數:"+番數);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
