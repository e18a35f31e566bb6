/*
 * Shows one playing card as a UISprite named by its two-digit standard code. Two frame-driven
 * animations are advanced by tick, which the owner must call every frame. setMove slides the card
 * toward the x set by setMoveX. turnRound flips the card by narrowing the sprite to zero width,
 * swapping to the destination face, then widening it back while shifting x to keep it centred.
 * Both animations share iSoundCount to time their sound effects.
 */
using UnityEngine;
using System.Collections;

namespace Game18{
public class CCardDisplayer : MonoBehaviour {

	public  int 		m_iStandardCode; 		//规格化之后的牌，就是一副52张，一定会有一张为0，但是14牌而言，没设置之前不要轻易显示“0”
	public 	int 		m_iPoint; 				//这是为了方便比大小使用
	public 	int 		m_iFlower;				//注意从0算起

	public  ArrayList  	m_aryPool;

	private bool 		m_bStartTurnRound;
	private int 		m_iDestination;
	private float 		m_fOrix;
	private float 		m_fOriWidth;
	private float 		m_fOriHeight;
	private float 		m_fModWidth;
	private	bool 		m_bPointOfNoReturn;

	private	int  		m_iEnergy;			//动能
	private bool 		m_bMove;
    private Vector2 m_EndVec;
	private int iSoundCount = 0;

    /// <summary>
    /// m_root must be set before tick runs, because tick uses it to play sounds.
    /// </summary>
    public void initCardDisplayer(Game18Main root) {
    	m_root = root;
    }
    private Game18Main m_root;
    
    public void setMoveX(float xx)
    {
    	// Every move targets y = -130. tick compares only x to decide when the move has arrived.
    	m_EndVec = new Vector2(xx,-130);	
    }

    public void setCardByStandardCode(int istandardCode)
    {
		string iname = istandardCode.ToString();
		if (iname.Length == 1)
		{
			iname = "0"+iname;
		}
    	m_iStandardCode = istandardCode;
    	// Codes are grouped four per point. For example, code 10 gives point (9/4)+1 = 3 and
    	// flower 9%4 = 1. Code 0 gives point 1 and flower -1, because C# integer division and
    	// remainder truncate toward zero.
    	m_iPoint 	= (m_iStandardCode-1) / 4 + 1;
    	m_iFlower 	= (m_iStandardCode-1) % 4;
    	UISprite HavaSprite = gameObject.GetComponentInChildren<UISprite>();
    	if(HavaSprite != null) {
			HavaSprite.spriteName = iname;
		}
    }

    public void reset()
    {
    	setCardByStandardCode(0);
    	setstandardRegion();
    }	

    /// <summary>
    /// Resets the card to code 0 first, so the face shows "00" until the flip reaches its midpoint.
    /// </summary>
    public void turnRound(int idestination)
    {
        reset();
		UISprite HavaSprite = gameObject.GetComponentInChildren<UISprite>();
		if ( HavaSprite == null) return; 
    	m_iDestination = idestination;
    	if(this.gameObject != null) {
    		if(this.gameObject.transform != null) {
    			this.m_fOrix = this.gameObject.transform.localPosition.x;
    		}
    	}
    	m_fOriWidth 	= HavaSprite.width;
		m_fOriHeight 	= HavaSprite.height;
        m_fModWidth		= m_fOriWidth;
    	// The step grows by 1 each tick, starting at 39. With width 100, the card shrinks
    	// 100→61→21→0, swaps its face, and with the step reset to 38 grows 0→39→79→100.
    	m_iEnergy		= 38;
		iSoundCount = 0;
        m_bPointOfNoReturn = false;
        m_bStartTurnRound = true;
    }

    public void setMove()
    {
		iSoundCount = 0;
    	m_bMove = true;
    }
    public void tick()
    {
        if (m_bMove)
        {
			iSoundCount++;
			// The move sound plays on the second tick after setMove.
			if (iSoundCount == 2)
			{
				m_root.playSound(12,false);
			}
            UnityEngine.Vector2 mOrgVec = new Vector2(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y);
            // Moves at up to 2400 units per second. MoveTowards lands exactly on the target, which
            // lets the equality check on x succeed.
            Vector2 mVector = Vector2.MoveTowards(mOrgVec,m_EndVec,Time.deltaTime * 2400);
            gameObject.transform.localPosition = new Vector2(mVector.x,mVector.y);
            if (gameObject.transform.localPosition.x == m_EndVec.x)
            {
                m_bMove = false;
				iSoundCount = 0;
            } 
        }
        if (m_bStartTurnRound)
        {
			iSoundCount++;
			// The flip sound plays on the third tick. If a move is running at the same time, the
			// shared counter advances twice per tick.
			if (iSoundCount == 3)
			{
				m_root.playSound(6,false);
			}
        	if (!m_bPointOfNoReturn)
        	{
        		m_iEnergy ++;
        		m_fModWidth -= m_iEnergy;
        		if (m_fModWidth <= 0)
        		{
        			m_fModWidth = 0;
					m_bPointOfNoReturn = true;
					setCardByStandardCode(m_iDestination);
		       		m_iEnergy		= 38;
        		}
        	}
        	else
        	{
        		m_iEnergy ++;
        		m_fModWidth += m_iEnergy;
        		if (m_fModWidth >= m_fOriWidth)
        		{
        			m_fModWidth = m_fOriWidth;
        			m_bStartTurnRound =false;
					setWidthAndHeight(m_fModWidth,m_fOriHeight);
					gameObject.transform.localPosition = new Vector3( m_fOrix,-130,0);
					iSoundCount = 0;
        			return;
        		}
        	}
        	setWidthAndHeight(m_fModWidth,m_fOriHeight);
			// Shifting right by half the lost width keeps the card centred on its original x while
			// it narrows.
			gameObject.transform.localPosition = new Vector3( m_fOrix + (m_fOriWidth-m_fModWidth)/2, -130 ,0);
        }
    }
    public void setstandardRegion()
    {
    }
	public void setWidthAndHeight(float fwidth, float fheight)
	{
		UISprite HavaSprite = gameObject.GetComponentInChildren<UISprite>();
		if ( HavaSprite != null) {
			HavaSprite.width = (int)fwidth;	
			HavaSprite.height = (int)fheight;
		}
	}
}
}
