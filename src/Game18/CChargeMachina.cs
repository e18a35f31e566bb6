/*
 * Builds and drives the card row: six history cards and three show cards, cloned from the parent
 * Game18Main's card prefab. initChargeMachina must run first because it creates both lists, and it
 * ends by resetting every card to code 0. setResult then writes nine standard codes onto these
 * cards through their CCardDisplayer components. getThreeCardsDis hands one show card's displayer
 * to callers that animate it.
 */
using UnityEngine;
using System.Collections;

namespace Game18{
public class CChargeMachina : MonoBehaviour {

	public Game18Main m_mother;
	public ArrayList m_aryHistoryCards;
	public ArrayList m_aryThreeCards;
	public UISprite m_CardDisplayer;
	 
	public void initChargeMachina(GameObject game18Main)
	{
		m_mother = game18Main.GetComponentInChildren<Game18Main>();
    	m_aryHistoryCards = new ArrayList();	
    	// The history cards sit at x = 300, 333, …, 465, are left-pivoted, and are drawn at depth
    	// 3.
    	for (int itt = 0; itt < 6; itt ++)
    	{
			GameObject m_CardObject = UnityEngine.Object.Instantiate( m_mother.m_PrefabCard ) as GameObject;
			m_CardObject.transform.parent = this.gameObject.transform;
			m_CardObject.transform.localScale = new Vector3(1,1,1);
			m_CardObject.transform.localPosition = new Vector3( 300 + itt * (33),-130,0);
			// m_CardDisplayer is overwritten on each pass. After initialisation it refers to the
			// last show card's sprite.
			m_CardDisplayer = m_CardObject.GetComponentInChildren<UISprite>();
			m_CardDisplayer.pivot = UIWidget.Pivot.Left;
			m_CardDisplayer.depth = 3;
			m_CardDisplayer.spriteName ="00";
			m_aryHistoryCards.Add(m_CardObject);
    	}
    	m_aryThreeCards = new ArrayList();
    	for (int itt = 0; itt < 3; itt ++)
    	{
			GameObject m_CardObject = UnityEngine.Object.Instantiate( m_mother.m_PrefabCard ) as GameObject;
			m_CardObject.transform.parent = this.gameObject.transform;
			m_CardObject.transform.localScale = new Vector3(1,1,1);
			// The show cards sit at x = -417, -359 and -301.
			m_CardObject.transform.localPosition = new Vector3(-417 + itt * 58,-130,0);
			m_CardDisplayer = m_CardObject.GetComponentInChildren<UISprite>();
			m_CardDisplayer.depth = 3;
			m_CardDisplayer.spriteName ="00";
			m_aryThreeCards.Add(m_CardObject);
    	}
		reset();
	}

    public void setResult(int showCard0,int showCard1,int showCard2,int historyCard0,int historyCard1,int historyCard2,int historyCard3,int historyCard4,int historyCard5)
    {
    	ArrayList iswap;
    	ArrayList threecards = new ArrayList();
    	threecards.Add(showCard0);
    	threecards.Add(showCard1);
    	threecards.Add(showCard2);
    	iswap = threecards;
    	for (int itt = 0; itt < 3; itt ++)
    	{
    		GameObject m_CardObject = (GameObject)m_aryThreeCards[itt];
    		CCardDisplayer m_CardDisplayer = m_CardObject.GetComponent<CCardDisplayer>();
    		// GetComponent looks on the clone's root, so the card prefab must carry CCardDisplayer
    		// there or this call fails.
    		m_CardDisplayer.setCardByStandardCode((int)iswap[itt]);
    	}

    	ArrayList historycards = new ArrayList();
    	historycards.Add(historyCard0);
    	historycards.Add(historyCard1);
    	historycards.Add(historyCard2);
    	historycards.Add(historyCard3);
    	historycards.Add(historyCard4);
    	historycards.Add(historyCard5);
    	iswap = historycards;
    	for (int itt = 0; itt < 6; itt ++)
    	{
    		GameObject m_CardObject = (GameObject)m_aryHistoryCards[itt];
    		CCardDisplayer m_CardDisplayer = m_CardObject.GetComponent<CCardDisplayer>();
    		m_CardDisplayer.setCardByStandardCode((int)iswap[itt]);
    	}
    }

    public CCardDisplayer getThreeCardsDis(int iCount)
	{
		// iCount must be 0, 1 or 2.
		GameObject m_CardObject = (GameObject)m_aryThreeCards[iCount];
		CCardDisplayer m_CardDisplayer = m_CardObject.GetComponent<CCardDisplayer>();
		return m_CardDisplayer;
	}
	public void reset()
	{
		for (int itt = 0; itt < 6; itt ++)
    	{
    		GameObject m_CardObject = (GameObject)m_aryHistoryCards[itt];
    		CCardDisplayer m_CardDisplayer = m_CardObject.GetComponent<CCardDisplayer>();
    		m_CardDisplayer.reset();
    	}	    
    	
    	for (int itt = 0; itt < 3; itt ++)
    	{
    		GameObject m_CardObject = (GameObject)m_aryThreeCards[itt];
    		CCardDisplayer m_CardDisplayer = m_CardObject.GetComponent<CCardDisplayer>();
    		m_CardDisplayer.reset();
    	}
	}
}
}
