/*
 * Keeps a scrolling list of result rows and the status caption above them. pushRecord adds a row,
 * places every row 70 units apart, slides the row container up by one row with a tween and adds
 * the row's money to the game score. setText always empties the list before setting the caption,
 * and clearAllRecord puts the scroll view and container back to the positions stored at init.
 * inithistoryMachina must run first, because every other method uses the references it finds.
 */
using UnityEngine;
using System.Collections.Generic;

using Public;
using Utility;


namespace Game20 {
public class CHistoryMachina : MonoBehaviour {

	public Game20Main m_root;

	private int m_iAnimateName;
	
	
	private UILabel m_txtHistoryStatus;
	
	private UISprite m_SpritUnit;
	
    private TweenPosition m_tween;

    private UIScrollView m_ScrollView;
    
    private SystemLabel m_systemLabel;
    
	
	public GameObject m_SpriteGroup;
	
	private Vector3 m_vechistoryScroll = Vector3.zero;

	List<GameObject> m_listDisplayer;
	// Use this for initialization
	public void inithistoryMachina (GameObject game20Main) {
		
		// 關連父物件
		m_root = game20Main.GetComponentInChildren<Game20Main>();
		
		// 紀錄快取
		m_listDisplayer = new List<GameObject>();
		
		
		m_txtHistoryStatus = this.transform.root.Find("Game20Main/Main/labHistory").GetComponent<UILabel>();
        m_txtHistoryStatus.text = string.Empty;
		
		m_tween = this.gameObject.transform.Find("historyScroll/historyTween").GetComponent<TweenPosition>();
		m_tween.SetOnFinished(this.onFinish);
		
		m_ScrollView = this.gameObject.transform.Find("historyScroll").GetComponent<UIScrollView>();
		
		// The starting scroll position is saved here so that clearing and overflowing can reset
		// the view to it.
		m_vechistoryScroll = m_ScrollView.transform.localPosition;

        // Reuses an existing SystemLabel on the caption so that repeated init does not add a
        // second one.
        if (m_txtHistoryStatus.gameObject.GetComponent<SystemLabel>() == null)
        {
            m_systemLabel = m_txtHistoryStatus.gameObject.AddComponent<SystemLabel>();
        }
        else
        {
            m_systemLabel = m_txtHistoryStatus.gameObject.GetComponent<SystemLabel>();
        }
}
	// 設 text
	public void setText (int iMessige ) {
		
		// 清空戰績版			2013/3/11  modify
		clearAllRecord();
        // Codes 0, 1 and 2 pick system messages 120001 to 120003. Any other value only clears the
        // list.
        if(iMessige == 0){
            if(!m_txtHistoryStatus.isVisible){
                m_txtHistoryStatus.transform.gameObject.SetActive(true);
            }
            m_systemLabel.systemCode = 120001;
			m_txtHistoryStatus.text = RentetiaUtility.GetSystemMsg(120001); //"獲得積分";	
        }
        else if(iMessige == 1){
            if(!m_txtHistoryStatus.isVisible){
                m_txtHistoryStatus.transform.gameObject.SetActive(true);
            }
            m_systemLabel.systemCode = 120002;
			m_txtHistoryStatus.text = RentetiaUtility.GetSystemMsg(120002); //"幸運獎勵";
        }
        else if(iMessige == 2){
            if(!m_txtHistoryStatus.isVisible){
                m_txtHistoryStatus.transform.gameObject.SetActive(true);
            }
            m_systemLabel.systemCode = 120003;
			m_txtHistoryStatus.text = RentetiaUtility.GetSystemMsg(120003); //"六星連線-幸運獎勵";
		}
	}
	public void clearText () {
		m_txtHistoryStatus.text = string.Empty;
	}
	
	private void onFinish() {
		// Turns the finished tween into a no-op at its current position, so a later reset will not
		// jump the list back.
		m_tween.SetStartToCurrentValue();
        m_tween.SetEndToCurrentValue();
        m_tween.ResetToBeginning();
        m_ScrollView.Press(true);
	}
		
	//PUSH DATA !!
	public void pushRecord(int type, int quantity, long money, int rate) {
		
		// 加to清單
		GameObject tmpSprite = NGUITools.AddChild(m_tween.gameObject,m_SpriteGroup);
		tmpSprite.GetComponent<UISprite>().depth = 0;
		tmpSprite.name = "m_SpritUnit" + (m_listDisplayer.Count + 1);
		CHistoryUnit controler = tmpSprite.GetComponent<CHistoryUnit>();
		controler.setStyle( type, quantity, money, rate);
		m_listDisplayer.Add(tmpSprite);

		// 自動改pos
		for (int i = 0; i < m_listDisplayer.Count; i++) {
			if (m_listDisplayer[i] != null) {
				// Row i sits at y = -70·i, so the third row is at -140.
				m_listDisplayer[i].transform.localPosition = new Vector3(0,(-70*i),0);
			}
		}

		// With more than four rows the list overflows its view, so the collider is rebuilt and the
		// scroll view is snapped back to its starting position.
		if (m_listDisplayer.Count > 4) {
            NGUITools.UpdateWidgetCollider(m_tween.gameObject);
            m_ScrollView.SetDragAmount(1f, 1f, false);
            m_ScrollView.transform.localPosition = m_vechistoryScroll;
            m_ScrollView.gameObject.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            
        }

		// 動作
		
		m_tween.from = new Vector3(10f,(-280+(70*(m_listDisplayer.Count-1))));
		m_tween.to = new Vector3(10f,(-210+70*(m_listDisplayer.Count-1)));
		m_tween.duration = 0.8f;
		m_tween.style = UITweener.Style.Once;
		m_tween.method = UITweener.Method.Linear;
    	m_tween.PlayForward();
		// 加錢
		m_root.m_GameControler.scoreValue += money;
		
	}
	
	public void clearAllRecord() {
		for (int i = 0; i < m_listDisplayer.Count; i++) {
			Destroy(m_listDisplayer[i]);
		}
		
		m_listDisplayer.Clear();
		m_ScrollView.transform.localPosition = m_vechistoryScroll;
		m_ScrollView.gameObject.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		m_ScrollView.Press(true);
		// Matches the start point of the first tween in pushRecord.
		m_tween.gameObject.transform.localPosition = new Vector2(10,-280);
		
		// 重建panel /drag
       NGUITools.UpdateWidgetCollider(m_tween.gameObject);
	}

}
}
