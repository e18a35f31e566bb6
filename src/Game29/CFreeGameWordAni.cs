/*
 * Displays a free-game number through a NumberDisplayer and raises FreeAniFinish when EventFinish
 * runs. initFreeGameWordAni must be called before SetFreeNum or getTempNum.
 */
using UnityEngine;
using Utility;

namespace Game29
{
    public class CFreeGameWordAni : MonoBehaviour
    {
    	public delegate void Delegate();
    	public Delegate	FreeAniFinish;
    	
       	public UISprite 	m_FreetxtNor;
       	public UIWidget 	m_NumWidgetNor;
       	public NumberDisplayer m_NumNor;
    	
    	public void initFreeGameWordAni()
    	{
            m_NumNor.initNumberDisplayer(m_NumWidgetNor.gameObject, "normalBet", string.Empty, 2, 100, 50);
            
            m_NumNor.SetNumber(0);
    	}
    	
    	/// <summary>
    	/// With no handler attached, this does nothing.
    	/// </summary>
    	void EventFinish()
    	{
    		if(FreeAniFinish != null)
    			FreeAniFinish();
    	}
    	
    	public void SetFreeNum(int no)
    	{
            m_NumNor.SetNumber(no);
    	}
    	
    	public int getTempNum
    	{
    		get
    		{
                return m_NumNor.getNumber;
    		}
    	}
    	
    	public void _Visible(bool b)
    	{
    	    this.gameObject.SetActive(b);
    	}
    }
}
