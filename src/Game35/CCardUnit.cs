/*
 * Animates one playing-card widget. A flip is imitated by shrinking displayer's width to zero and
 * growing it back, swapping the sprite at each zero crossing. Other animateType states fade the
 * hold overlays, the whole card or a dark shade. longFlipAndReveil and flipReveil differ in how
 * many turns pass before destination is shown. The class defines no Update, so its owner must call
 * tick every frame. The sprite always comes from updataSprite, which combines the stored card
 * index with the blur flag.
 */
using UnityEngine;
using Game35;

namespace Game35
{
public class CCardUnit : MonoBehaviour {

    /// <summary>
    /// fixedWidth is the displayer's full width read in Awake; simulateWidth is the animated width
    /// and flipForce its per-frame change.
    /// </summary>
    private int fixedWidth,simulateWidth, flipForce;
    private bool toBig;
    // Use this for initialization

    private int animateType;
    /// <summary>
    /// changeTimes counts finished turns toward fixChangeTime; last and current hold the random
    /// face shown most recently so it is not repeated.
    /// </summary>
    private int destination, changeTimes, fixChangeTime, last, current;
    private bool back;
    public CBaseWidget displayer;
    public CBaseWidget holdeOutFrame;
    public CBaseWidget holdeWord;
    public CBaseWidget nomoneyShade;
    private int holdeCounter;

    public CBaseWidget m_base;

    private bool m_bBlur;
    public bool m_bRun;
    private int holdeType;

    /// <summary>
    /// Card sprite index; 29 is used as the card back.
    /// </summary>
    int m_iCardIndtx = 1;

    /// <summary>
    /// fixedWidth must be read before reset, because reset writes it back into displayer.width.
    /// </summary>
    void Awake()
    {
        m_base = gameObject.GetComponent<CBaseWidget>();
        displayer = transform.Find("displayer").GetComponent<CBaseWidget>();

        holdeOutFrame = transform.Find("holdeOutFrame").GetComponent<CBaseWidget>();
        holdeWord = transform.Find("holdeWord").GetComponent<CBaseWidget>();
        nomoneyShade = transform.Find("nomoneyShade").GetComponent<CBaseWidget>();



        fixedWidth = (int)displayer.width;
        holdeWord.setPos(0.0f, -40.0f);
       
        nomoneyShade._alpha = 0.7f;
        reset();
    }

    public void tick(){
        if (animateType == 1 || animateType == 2)
        {

            // flipForce doubles each frame from the 5 set by reset: 10, 20, 40, then capped at 50.
            // Blur turns on once it reaches 20.
            flipForce *= 2;
            if (flipForce > 50)
            {
                flipForce = 50;
            }

            if (flipForce > 10 && m_bBlur == false)
            {
                setBlur(true);
            }

            if (toBig == true)
            {
                simulateWidth += flipForce;
                if (simulateWidth >= fixedWidth)
                {
                    // changeTimes only counts once m_bWaitSocket is set (the server's reply is parsed), so
                    // the flip keeps going until then and fixChangeTime full turns have passed.
                    if(CGame35Main.m_bWaitSocket)
                    {
                        changeTimes++;

                    }
                    toBig = false;
                    simulateWidth = fixedWidth;
                    if (changeTimes >= fixChangeTime)
                    {
                        animateType = 0;
                        setBlur(false);
                        m_bRun = false;
                    }
                }
            }
            else
            {
                // An overshoot past zero is reflected: width 3 with force 20 gives −17, and the
                // card continues at 17 on the way back up.
                simulateWidth -= flipForce;

                if (simulateWidth <= 0)
                {
                    toBig = true;
                    simulateWidth = Mathf.Abs(simulateWidth);
                    // The zero crossing before the last turn shows destination; with fixChangeTime
                    // 10 that happens at changeTimes 9, and the next full width makes it 10 and
                    // ends the flip. Other crossings alternate between the back (29) and a random
                    // face 0..27. That face always differs from the previous one, and on the
                    // fixChangeTime−3 pass it also differs from destination.
                    if (changeTimes == fixChangeTime - 1)
                    {
                        if(CGame35Main.m_instance.m_bStartSound)
                        {
                            CGame35Main.m_instance.cardSound(5);
                        }
                        setPokerSprite(destination);
                    }
                    else
                    {

                        if (back)
                        {
                            setPokerSprite(29);
                        }
                        else
                        {
                            if (changeTimes == fixChangeTime - 3)
                            {

                                while (current == last || current == destination)
                                {
                                    current = Random.Range(0, 28);
                                }

                            }
                            else
                            {
                                while (current == last)
                                {
                                    current = Random.Range(0, 28);
                                }
                            }
                            setPokerSprite(current);
                            last = current;
                        }
                        
                        back = !back;
                    }
				}
			}


			displayer.width = simulateWidth;

		}
        // holde
        else if (animateType == 3)
		{
			// Hold 6 cycles the frame through bonus_01–bonus_08 every frame, fades it by 0.09 per
			// frame for counters 41–49, and ends at 60.
			if (holdeType == 6)
			{
				holdeOutFrame.setSprite("bonus_" + ((holdeCounter % 8) + 1).ToString("00"));

                if(holdeCounter > 40 && holdeCounter < 50)
				{
                    holdeOutFrame._alpha -= 0.09f;
                }


				holdeCounter++;
				if (holdeCounter == 60)
				{
					animateType = 0;
				}
			}
			else if (holdeType == 5)
			{
				// Hold 5 pulses the frame in and out twice in 10-frame steps, raises it by 0.1 per
				// frame for 40–49, then by 0.01 per frame while below 1 until counter 60.
				if (holdeCounter < 10)
				{
					holdeOutFrame._alpha += 0.08f;
				}
				else if (holdeCounter < 20)
				{
					holdeOutFrame._alpha -= 0.08f;

				}
				else if (holdeCounter < 30)
				{
					holdeOutFrame._alpha += 0.08f;

				}
				else if (holdeCounter < 40)
				{
					holdeOutFrame._alpha -= 0.08f;

				}
				else if (holdeCounter < 50)
				{
					holdeOutFrame._alpha += 0.1f;


				}
				else
				{
					if (holdeOutFrame._alpha < 1)
					{
						holdeOutFrame._alpha += 0.01f;
					}

				}

				holdeCounter++;
				if (holdeCounter == 60)
				{
					animateType = 0;
				}
			}
			else
			{
				// Other holds pulse like hold 5. For 40–49 the word slides 4 per frame from the
				// −40 set in setToHolde up to 0 while the frame and word fade in, and the word
				// finishes its 0.05-per-frame fade during 50–59.
				if (holdeCounter < 10)
				{
					holdeOutFrame._alpha += 0.08f;
				}
				else if (holdeCounter < 20)
				{
					holdeOutFrame._alpha -= 0.08f;

				}
				else if (holdeCounter < 30)
				{
					holdeOutFrame._alpha += 0.08f;

				}
				else if (holdeCounter < 40)
				{
					holdeOutFrame._alpha -= 0.08f;


				}
				else if (holdeCounter < 50)
				{
					holdeOutFrame._alpha += 0.1f;
					if (holdeType != 5)
					{
						holdeWord.y += 4;
					}

					holdeWord._alpha += 0.05f;


				}
				else if (holdeCounter < 60)
				{
					holdeWord._alpha += 0.05f;
				}

				holdeCounter++;
				if (holdeCounter == 60)
				{
					animateType = 0;
				}
			}
		}
        //no money
        else if(animateType == 4)
        {
            // Stops once alpha is at or below 0.3, so the card stays dimmed rather than hidden.
            m_base._alpha -= 0.07f;
            if(m_base._alpha <= 0.3f)
            {
                animateType = 0;   
            }
        }
        else if(animateType == 5)
        {
            // The shade is clamped at 0.7, the same value Awake and the direct setters use.
            nomoneyShade._alpha += 0.06f;
            if (nomoneyShade._alpha >= 0.7f)
            {
                nomoneyShade._alpha = 0.7f;
                animateType = 0;  
            }
        }

    }

    /// <summary>
    /// Ten-turn flip that ends on idestination and keeps m_bRun true until it finishes.
    /// PrefabLongFlipAndReveil is the same without a target, so setDestination must be called
    /// before changeTimes reaches 9, or the previous destination is shown.
    /// </summary>
    public void longFlipAndReveil(int idestination)
    {
        reset();
		back = true;
        setBlur(false);
        changeTimes = 0;
        fixChangeTime = 10;
        destination = idestination;
        animateType = 1;
        m_bRun = true;
    }
    public void PrefabLongFlipAndReveil()
    {
        reset();
        back = true;
        setBlur(false);
        changeTimes = 0;
        fixChangeTime = 10;
        animateType = 1;
        m_bRun = true;
    }

    public void setDestination(int idestination)
    {
        destination = idestination;
    }

    /// <summary>
    /// Two-turn flip: destination appears at the zero crossing after the first counted turn. It
    /// leaves m_bRun as it was.
    /// </summary>
    public void flipReveil(int idestination)
    {
        reset();
        back = true;
        setBlur(false);
        changeTimes = 0;
        fixChangeTime = 2;
        destination = idestination;
        animateType = 2;
       

    }


    /// <summary>
    /// flipForce returns to 5 so the next flip starts slowly; full width and opacity are restored
    /// and blur is turned off.
    /// </summary>
    public void reset()
    {
        animateType = 0;
        flipForce = 5;
        displayer.width = fixedWidth;
        simulateWidth = fixedWidth;
        toBig = false;
        m_base._alpha = 1.0f;

        setBlur(false);
    }

    /// <summary>
    /// Sprite names come from the hold number n: frame hold_(2n+1) and word hold_(2n+2), both two
    /// digits, so n = 2 gives hold_05 and hold_06. Holds 6 and 5 use their own frame and no word.
    /// </summary>
    public void setToHolde(int ihodeNumber)
    {
        if(ihodeNumber == 6)
        {
            holdeOutFrame._alpha = 1.0f;
            holdeOutFrame.setSprite("bonus_01");
            holdeCounter = 0;
            holdeType = ihodeNumber;
            animateType = 3;
        }
        else if(ihodeNumber == 5)
        {
            holdeOutFrame._alpha = CRes._ALPHA_FALSE;
            holdeOutFrame.setSprite("hold_11");
            holdeCounter = 0;
            holdeType = ihodeNumber;
            animateType = 3;
        }
        else
        {
            holdeOutFrame._alpha = CRes._ALPHA_FALSE;
            holdeOutFrame.setSprite("hold_" + (ihodeNumber * 2 + 1).ToString("00"));
            holdeWord._alpha = CRes._ALPHA_FALSE;
            holdeWord.setSprite("hold_" + (ihodeNumber * 2 + 2).ToString("00"));

            holdeCounter = 0;
            holdeType = ihodeNumber;

            if(ihodeNumber == 5)
            {
                holdeWord.y = 0.0f;
            }
            else
            {
                holdeWord.y = -40.0f;
            }

            animateType = 3;
        }
	}

    public void setToFreeHolde()
    {
        

    }

    /// <summary>
    /// holdeCounter is cleared, though state 4 does not read it.
    /// </summary>
    public void setToAlpha()
    {
        holdeCounter = 0;
        animateType = 4;
    }

    public void coverBlack()
    {
        nomoneyShade._alpha = CRes._ALPHA_FALSE;
        m_base._alpha = 1f;
        animateType = 5;
    }

    /// <summary>
    /// Shows the card back and hides every overlay at once.
    /// </summary>
    public void setToBack()
    {
        setPokerSprite(29);
        holdeOutFrame._alpha = CRes._ALPHA_FALSE;
        nomoneyShade._alpha = CRes._ALPHA_FALSE;
        holdeWord._alpha = CRes._ALPHA_FALSE;
    }

    public void directSetCardNumber(int num)
    {
        setPokerSprite(num);

    }

    public void directSetBlock()
    {
        nomoneyShade._alpha = 0.7f;
    }

    /// <summary>
    /// The direct setters apply a final look at once, with no animation. Here the shade is cleared
    /// and hold 5 shows only its frame.
    /// </summary>
    public void directSetHolde(int hh)
    {
        nomoneyShade._alpha = 0f;

        if (hh == 5)
        {
            holdeOutFrame._alpha = 1.0f;
            holdeOutFrame.setSprite("hold_11");
        }
        else
        {
            holdeOutFrame._alpha = 1.0f;
            holdeOutFrame.setSprite("hold_" + (hh * 2 + 1).ToString("00"));
            holdeWord._alpha = 1.0f;
            holdeWord.setSprite("hold_" + (hh * 2 + 2).ToString("00"));
        }

    }

    /// <summary>
    /// Shows card cn dimmed by the shade, with the hold overlays hidden.
    /// </summary>
    public void directSetCard(int cn)
    {
        setPokerSprite(cn);
        holdeOutFrame._alpha = CRes._ALPHA_FALSE;
        holdeWord._alpha = CRes._ALPHA_FALSE;
        nomoneyShade._alpha = 0.7f;
    }

    void setPokerSprite(int iDestination)
    {
        m_iCardIndtx = iDestination;
        updataSprite();

    }

    void setBlur(bool bBlur)
    {
        m_bBlur = bBlur;
        updataSprite();
    }

    /// <summary>
    /// Sprite names are 1-based with two digits: index 0 gives poker_01 and the back index 29 gives
    /// poker_30, with the pokerBlur_ prefix while blurred.
    /// </summary>
    void updataSprite()
    {
        if(m_bBlur)
        {
            displayer.setSprite("pokerBlur_" + (m_iCardIndtx + 1).ToString("00"));
        }
        else
        {
            displayer.setSprite("poker_" + (m_iCardIndtx + 1).ToString("00"));
        }
    }

}
}
