/*
 * Runs the help page's award list: ten "awardPanelN" widgets, each with a hidden "awardN"
 * highlight. Selecting one shows its highlight, a "cdd_NN" caption and five example card sprites
 * from getCardNo. Clicks on entries are honoured only while m_bEvent is true. The scroll grid's
 * centring callback sets it when the third tab's sprite is "tab01". initInfo must run first
 * because it builds the widget and card lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game18{
public class CInfo :MonoBehaviour {

	public Game18Main m_root;

	public UIPanel 	m_infoPanel;
	private	UISprite btntab3;
	public 	UISprite 	m_message;
	public 	UIButton  	m_btnCloseInfo;
	public 	UIWidget 	m_poker;
	public 	UIScrollView ScrollView ;
	private UICenterOnChild CenterOnChild ;

	private bool m_bEvent = false;
	private List<UIWidget> m_aryWidget;
	private List<UISprite> m_aryCard;

	public void initInfo(GameObject game18Main,UIPanel help)
	{
		m_root = game18Main.GetComponentInChildren<Game18Main>();
		UIPanel a = help;
		CenterOnChild = ScrollView.transform.Find("Grid").gameObject.GetComponent<UICenterOnChild>();		
		CenterOnChild.onFinished =new SpringPanel.OnFinished(onGridCallBack);
		btntab3 = a.transform.Find("BtnTab3").gameObject.GetComponent<UISprite>();

		m_aryCard = new List<UISprite>();
		for (int itt = 0;itt < 5;itt ++)
		{
			UISprite maSprite = (m_poker).transform.Find("card"+(itt+1)).gameObject.GetComponent<UISprite>();
			m_aryCard.Add(maSprite);
		}

		m_message.spriteName = "cdd_01";
		m_message.gameObject.SetActive(false);
		

		UIWidget awardPanel = this.gameObject.transform.Find("explain").gameObject.GetComponent<UIWidget>();
		m_aryWidget = new List<UIWidget>();
		for (int itt = 0;itt < 10 ;itt++)
		{
			UIWidget uimaWidget = awardPanel.transform.Find("awardPanel" + itt).gameObject.GetComponent<UIWidget>();
			UIEventListener.Get (uimaWidget.gameObject).onClick = onWidget;
			UISprite uimaSprite = uimaWidget.transform.Find("award"+itt).gameObject.GetComponent<UISprite>();
			uimaSprite.gameObject.SetActive(false);

			m_aryWidget.Add(uimaWidget);
		}
		m_bEvent = false;
	}

	public void onGridCallBack()
	{
		// m_bEvent is recomputed after every centring, so the entries only react while the third
		// tab shows the "tab01" sprite.
		if (btntab3.spriteName == "tab01")
		{
			m_bEvent = true;
		}else{
			m_bEvent = false;
		}
	}

	public void reSet()
	{
		m_bEvent = false;
		setWidget(0);
		// Always reopens on entry 0 and locks clicks again until the next centring callback.
		m_root.resetHelpCallBack();
	}
    
    public void onClick(GameObject obj)
	{	UIButton st = obj.GetComponentInChildren<UIButton>();
		// Only the button named "btnclose" is handled. It hides the highlights, the info sprite
		// and this panel.
		switch (st.name)
		{
        case "btnclose":
                closeSprite();
                m_root.m_InfoSprite.gameObject.SetActive(false);    
                gameObject.SetActive(false);
                break;
		}
	}

	public void closePoker()
	{
		m_bEvent = false;
		closeSprite();
		m_message.gameObject.SetActive(false);
		m_poker.gameObject.SetActive(false);
	}

	public void closeSprite()
	{
		for (int itt = 0; itt < 10;itt ++)
		{
			// The entry number is the last character of the widget name. This works for
			// awardPanel0 to awardPanel9 and would throw on a non-digit ending.
			int iint = Mathf.Abs(int.Parse(m_aryWidget[itt].name[m_aryWidget[itt].name.Length - 1].ToString()));
			UISprite uimaSprite = m_aryWidget[itt].transform.Find("award"+iint).gameObject.GetComponent<UISprite>();
			uimaSprite.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// iName must be 0 to 9.
	/// </summary>
	public void setWidget(int iName)
	{
		closeSprite();
		int iint = iName;
		UIWidget uimaWidget = m_aryWidget[iint];
		m_poker.gameObject.SetActive(true);
		
		UISprite uimaSprite = uimaWidget.transform.Find("award"+iint).gameObject.GetComponent<UISprite>();
		uimaSprite.gameObject.SetActive(true);

		m_message.gameObject.SetActive(true);
		int iiii = iint+1;
		// The caption number is iName + 1, padded to two digits. For example, 0 gives "cdd_01" and
		// 9 gives "cdd_10".
		if (iiii == 10)
		{
			m_message.spriteName = "cdd_" + iiii;		
		}
		else
		{
			m_message.spriteName = "cdd_0" + iiii;
		}
		List<string> listNo = getCardNo(iint);
		for (int itt = 0; itt < 5; itt ++)
		{
			m_aryCard[itt].spriteName = listNo[itt];
		}
	}

	public void onWidget(GameObject obj)
	{
		if (m_bEvent)
		{
			closeSprite();
			UIWidget widget = obj.GetComponent<UIWidget>();
			int iint = Mathf.Abs(int.Parse(widget.name[widget.name.Length-1].ToString()));
			setWidget(iint);
		}
		else
		{
			return;
		}

	}

	/// <summary>
	/// Returns five card sprite names in the same two-digit form CCardDisplayer uses. Entry 9, and
	/// any number not listed, falls to the default set.
	/// </summary>
	public List<string> getCardNo(int no)
	{
		List<string> mlist = new List<string>();
		switch (no)
		{
			case 0:
				mlist = new List<string>{"37","41","45","49","01"};
				break;
			case 1:
				mlist = new List<string>{"45","46","47","48","53"};
				break;
			case 2:
				mlist = new List<string>{"02","06","10","14","18"};
			break;
			case 3:
				mlist = new List<string>{"41","42","43","44","18"};
			break;
			case 4:
				mlist = new List<string>{"37","38","40","09","11"};
			break;
			case 5:
				mlist = new List<string>{"15","23","27","39","51"};
			break;
			case 6:
				mlist = new List<string>{"08","10","13","20","22"};
			break;
			case 7:
				mlist = new List<string>{"33","34","35","03","26"};
			break;
			case 8:
				mlist = new List<string>{"14","16","21","24","06"};
			break;
			default:
				mlist = new List<string>{"50","52","09","15","32"};
			break;
		}
		return mlist;
	}

}
}
