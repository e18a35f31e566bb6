/*
 * Switches a red-envelope panel among three states: exchange button only, exchange page only, or
 * back button only. It starts in the exchange-button state, and the back button forwards to the
 * lobby's basic info.
 */
using UnityEngine;

public class RedEnvelopePanel : MonoBehaviour {

	public GameObject exchangeBtn ;
	public GameObject exchangePage ;
	public GameObject backBtn ;

    public UILabel currentPoint;

    void Start(){

		// Assignment replaces any onClick handler already set on the back button.
		UIEventListener.Get( backBtn ).onClick = onClickBack ;

        onClickExchangeCancel();
    }

    void onClickBack(GameObject go){

		// Returns early if the main instance is destroyed or the lobby or its basic info is
		// missing. Otherwise it finishes teach step 1 and hands the click to the lobby.
		if (XMain.isDestroy)return ;
        if (null == XMain.instance.lobby) return;
        if (null == XMain.instance.lobby.basicInfo)return;
		Utility.TeachMgr.finishTeach( 1, false ) ;
        XMain.instance.lobby.basicInfo.onClickBack(go);
    }
    
    

	// 兌換獎金點數按下
	public void onClickExchangeBtn(){
        // Each of the three state methods activates exactly one of the three objects and
        // deactivates the other two.
        exchangeBtn.SetActive(false);
        exchangePage.SetActive(true);
        backBtn.SetActive(false);
	}

	// 取消兌換
	public void onClickExchangeCancel(){
		exchangeBtn.SetActive ( true );
		exchangePage.SetActive ( false );
		backBtn.SetActive ( false );
	}

    // 顯示返回鈕
	public void ShowBack(){
		exchangeBtn.SetActive ( false );
		exchangePage.SetActive ( false );
		backBtn.SetActive ( true );
	}
}
