/*
 * Shows a number followed by a word picture on the continue screen, built from clones of one
 * prefab. Awake creates two digit slots and the word picture under the continue sprite, hides all
 * three, and places them by language. setRound then chooses the digit sprites and shows the
 * objects, so Awake must run before any setRound call.
 */
using UnityEngine;

public class CContinueKotoba : MonoBehaviour {
    public GameObject m_perFabWord;
    public GameObject m_digit1;
    public GameObject m_digit2;
	public GameObject m_picWord;

    public UISprite m_spriteDigit1;
	public UISprite m_spriteDigit2;
    public UISprite m_spriteWord;
	
	// Use this for initialization
	void Awake () 
	{
		// The parent sprite is found by a fixed path from the scene root, so this line throws if
		// that path changes.
		UISprite sprWord = this.transform.root.Find("Game20Main/ContinueKotoba/spriteContinueKotoba").gameObject.GetComponent<UISprite>();
		
		m_digit1 = (GameObject)Instantiate(m_perFabWord);
		// Each clone gets the same parent and has its local scale reset to 1 after reparenting.
		m_digit1.transform.parent = sprWord.gameObject.transform;
		m_digit1.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_spriteDigit1 = m_digit1.GetComponentInChildren<UISprite>();
		m_spriteDigit1.name = "spriteDigit1";
		m_spriteDigit1.spriteName = "n00";	
		m_spriteDigit1.depth = 5;
		m_spriteDigit1.width = 136;
		m_spriteDigit1.height = 174;
		// The digit slots stay hidden until setRound turns them on.
		m_digit1.SetActive( false );

		m_digit2 = (GameObject)Instantiate(m_perFabWord);
		m_digit2.transform.parent = sprWord.gameObject.transform;
		m_digit2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_spriteDigit2 = m_digit2.GetComponentInChildren<UISprite>();
		m_spriteDigit2.name = "spriteDigit2";		
		m_spriteDigit2.spriteName = "n01";	
		m_spriteDigit2.depth = 5;
		m_spriteDigit2.width = 136;
		m_spriteDigit2.height = 174;
		m_digit2.SetActive( false );

		m_picWord = (GameObject)Instantiate(m_perFabWord);
		m_picWord.transform.parent = sprWord.gameObject.transform;
		m_picWord.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_picWord.transform.localPosition = new Vector3(-93.0f, 158.0f, 0.0f);
		m_spriteWord = m_picWord.GetComponentInChildren<UISprite>();
		m_spriteWord.name = "spriteWord";
		m_spriteWord.depth = 5;
		
		m_picWord.SetActive( false );
		
		// Language code 0 uses word sprite "n10" at 238x162 with the digits further right; every
		// other code uses "n11" at 290x125, with the digits moved further left.
		if (Utility.RentetiaUtility.languageCode == 0)
		{
			m_digit1.transform.localPosition = new Vector3(-369.0f, 158.0f, 0.0f);
			m_digit2.transform.localPosition = new Vector3(-274.0f, 158.0f, 0.0f);
			m_spriteWord.spriteName = "n10";
			m_spriteWord.width = 238;
			m_spriteWord.height = 162;
		}
		else {
			m_digit1.transform.localPosition = new Vector3(-377.0f, 158.0f, 0.0f);
			m_digit2.transform.localPosition = new Vector3(-285.0f, 158.0f, 0.0f);
			m_spriteWord.spriteName = "n11";
			m_spriteWord.width = 290;
			m_spriteWord.height = 125;		
		}
	}
    //-----------------------------------------------------------
	// 出題数の設定
	//-----------------------------------------------------------
	public void setRound( int round )
	{
		if ( round < 10 )
		{
    		// A single digit uses only the second slot, so round 7 shows "n07" and leaves the
    		// first slot hidden.
    		m_digit1.SetActive(false);
			m_digit2.SetActive(true);
			m_spriteDigit2.spriteName = "n0" + round;
			m_picWord.SetActive( true );

		} else {
			m_digit1.SetActive(true);
			m_digit2.SetActive(true);
			// Tens and units fill the two slots, so round 23 shows "n02" then "n03".
			m_spriteDigit1.spriteName = "n0" + round / 10;
			m_spriteDigit2.spriteName = "n0" + round % 10;
			m_picWord.SetActive( true );
		}
	}
}
