/*
 * Runs the bonus round as a per-frame state machine. animateType selects the phase and delay
 * counts frames within it. bonusStart stores a CSingleBonus and starts the board's drop and
 * bounce. Then, for each entry, it plays the CBonusMarry spread and run, flips the card on
 * cardDisplayer, pays out, and finally fades in the game-over board before the board leaves.
 * CBonusMarry calls marryEnd when its run stops, and that callback is the only way from state 6 to
 * state 7. currentIndex walks the parallel cards, rate and bounty lists together, and bonusDonwAck
 * is invoked once the board is back at BOARD_MOVE_UP.
 */
using UnityEngine;
using System;
using UniRx;
using UniRx.Operators;
using Game35;

namespace Game35
{
public class CBonusGameMachina : MonoBehaviour
{
    public CBaseWidget bg;
    public CBaseWidget gameOver;

    public CBonusMarry marryMachina;

    public CBonusCardDisplayer cardDisplayer;

    CBaseWidget m_bonusBoard;


    /// <summary>
    /// Gives the card number shown at each of the 30 ring positions of CBonusMarry;
    /// cardNumberToLocation searches it from card to position. Cards 13 and 27 each appear twice
    /// (positions 14/24 and 9/29), which is why they are handled separately there.
    /// </summary>
    public int[] indexMap = {
	0,26,1,25,2,24,3,23,4,27,22,5,21,6,13,14,12,15,11,16,10,17,9,18,13,8,19,7,20,27
	} ;

    public int animateType;
    private int a;
    private float temp;
    private int delay;

    private CSingleBonus finalSinglBonus;
    private int currentIndex;

    public CNumberDisplayer numberDisplayer;

    public delegate void FUNDEF_DOWN_ACK();
    public FUNDEF_DOWN_ACK bonusDonwAck;


    public delegate void FUNDEF_Bounty(long index);
    public FUNDEF_Bounty addBounty;

    public float boardUpForce, smh;

    #region game35Extend
    public CBaseWidget m_base;
    public CGame35Main m_game35Main;
    public CLightMachina m_fiveLightMachine;
    int m_testStep;
    #endregion


    // Use this for initialization
    void Start()
    {
        // Every collaborator is found by child path, so the prefab must contain these names. The
        // method ends by deactivating the GameObject, so Update and tick only run once a caller
        // re-activates it.
        m_base = gameObject.GetComponent<CBaseWidget>();
        m_fiveLightMachine = transform.Find("fiveLightMachina").GetComponent<CLightMachina>();
        m_game35Main = transform.root.Find("Game35Main").GetComponent<CGame35Main>();
        bg = transform.Find("bg").GetComponent<CBaseWidget>();
        marryMachina = transform.Find("marryMachina").GetComponent<CBonusMarry>();
        cardDisplayer = transform.Find("cardDisplayer").GetComponent<CBonusCardDisplayer>();
        numberDisplayer = transform.root.Find("Game35Main/gameScriptContainer/numberDisplayer").GetComponent<CNumberDisplayer>();
        gameOver = transform.Find("gameOverBoard").GetComponent<CBaseWidget>();


        m_bonusBoard = transform.Find("bonusBoard").GetComponent<CBaseWidget>();


        // Hooks the end of the marry run to marryEnd; without it the round would stay in state 6
        // indefinitely.
        marryMachina.marryEnd = marryEnd;
        numberDisplayer.jobDone();

        m_fiveLightMachine.initCLightMachina(CRes._Res.Atlas_a2, new Vector2(429.0f, 164.0f), new Vector2(1119.0f, 164.0f), 5, 91, 60);
        m_base.y = CGame35Main.BOARD_MOVE_DOWN;
        gameOver._Visible = false;
        m_bonusBoard._Visible = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Any exception from tick is reported with the last packet, the URL-escaped player name and
    /// the current delay and index, then handed to XMain as an error packet instead of propagating.
    /// </summary>
    void Update()
    {
        try
        {
            tick();
        }
        catch (Exception error)
        {
            string userInfo = string.Empty;

            if (!string.IsNullOrEmpty(Lobby.BasicInfo.playerName))
            {
                userInfo += Environment.NewLine;
                userInfo += "Player Name:" + Uri.EscapeDataString(Lobby.BasicInfo.playerName);
            }

            ErrorReport.SendDebugLog(
                "Game35封包:" + m_game35Main.readBytesToString(m_game35Main.m_bytePackage),
                $"{userInfo} delay{delay}: currentIndex:{currentIndex}",
                error.Message + "," + error.StackTrace
            );

            XMain.instance.onErrorPacket();
        }

    }


    public void tick()
    {
        // States 1 to 3 do nothing here, and 0 matches no branch, so both leave the board idle.
        if(animateType == 1) {
        }
        else if (animateType == 2)
        {
           
        }
        else if (animateType == 3)
        {
        }
        else if(animateType == 4)
        {
            // Board exit: boardUpForce starts at -30 from state 8, so y first changes by +20, +10
            // and 0 before accelerating by 10 per frame toward BOARD_MOVE_UP, where it is clamped
            // and bonusDonwAck fires.
            boardUpForce += 10;
            m_base.y -= boardUpForce;
            if (m_base.y < CGame35Main.BOARD_MOVE_UP)
            {
                m_base.y = CGame35Main.BOARD_MOVE_UP;
                animateType = 0;
                m_bonusBoard._Visible = false;
                if (bonusDonwAck != null)
                {
                    bonusDonwAck();
                }
            }
        }


        else if (animateType == 5)
        {

            if (delay == 1)
            {
                m_game35Main.effectSound(0);
            }

            // For delay 0 to 10 the step grows by 8 each frame, so y grows by 8+16+...+88 = 528
            // from BOARD_MOVE_UP.
            if (delay < 11)
            {
                boardUpForce += 8;
                m_base.y += boardUpForce;
            }
            else if (delay == 11)
            {
                // At delay 11 y is set to about zero (30 times sin π). It then follows a damped
                // sine, with the phase gaining 0.7 rad and the amplitude shrinking by 0.8 each
                // frame, so by delay 61 the swing is below 0.001.
                smh = Mathf.PI;
                boardUpForce = 30;
                m_base.y = boardUpForce * Mathf.Sin(smh);
            }
            else if(delay > 11)
            {
                smh += 0.7f;
                boardUpForce *= 0.8f;
                m_base.y = boardUpForce * Mathf.Sin(smh);

                if (delay > 60)
                {
                    // delay is set to 0 here, but the delay++ below still runs, so state 6 starts
                    // at 1 and calls showOff on its first frame.
                    m_base.y = CGame35Main.BOARD_MOVE_DOWN;
                    delay = 0;
                    animateType = 6;
                    m_game35Main.changeMusic(2);
                }
            }
            delay++;
        }

        else if (animateType == 6)
        {
            delay++;


            // Spread animation at delay 2, the run toward the ring position of the current card at
            // 33, and the flip to the current rate at 34. After that nothing happens until
            // marryEnd switches to state 7.
            if(delay == 2)
            {
                marryMachina.showOff();
            }
            else if(delay == 33)
			{
                marryMachina.run(cardNumberToLocation(finalSinglBonus.cards[currentIndex]));
            }
            else if(delay == 34)
			{
                cardDisplayer.longFlipAndReveil((int)finalSinglBonus.rate[currentIndex]);
            }
        }
        else if (animateType == 7) {
            delay++;
            if(delay < 30)
			{
                // Only when card and rate differ, a black overlay fades in from delay 1 at 0.03
                // per frame, capped at 0.8.
                if (finalSinglBonus.cards[currentIndex] != finalSinglBonus.rate[currentIndex])
				{
                    if(delay == 1)
					{
                        cardDisplayer.blackShadder._Visible = true;
                        cardDisplayer.blackShadder._alpha = CRes._ALPHA_FALSE;
                    }
                    cardDisplayer.blackShadder._alpha += 0.03f;
                    if(cardDisplayer.blackShadder._alpha > 0.8f) {
                        cardDisplayer.blackShadder._alpha = 0.8f;
                    }
				}
			}

            if (delay == 20)
            {
                // Payout is staggered: checkClownWin at delay 20, winRate at 30 only on a
                // card/rate match, and the number display, bounty add and light tour at 40 only
                // for a positive bounty.
                long iBounty = finalSinglBonus.bounty[currentIndex];
                m_game35Main.checkClownWin(iBounty);
            }
            else if (delay == 30)
            {
                if (finalSinglBonus.cards[currentIndex] == finalSinglBonus.rate[currentIndex])
                {
                    cardDisplayer.winRate();
                }
            }
            else if(delay == 40)
			{
                if(finalSinglBonus.bounty[currentIndex] > 0)
				{
                    numberDisplayer.upFallen(finalSinglBonus.bounty[currentIndex]);

                    m_game35Main.addBounty(finalSinglBonus.bounty[currentIndex]);
                    m_fiveLightMachine.tourLightEffect();
                }
            }
            else if(delay == 100)
			{
                // At delay 100 the next entry restarts state 6 with delay 0, so showOff comes on
                // its second frame; after the last entry state 8 ends the round. cards and rate
                // must hold at least as many entries as bounty.
                currentIndex++;
                if (currentIndex < finalSinglBonus.bounty.Count)
                {
                    delay = 0;
                    animateType = 6;
                }
                else
                {
                    delay = 0;
                    animateType = 8;
                }
            }
        }
        else if (animateType == 8)
        {
            delay++;
            if (delay == 1)
            {
                m_game35Main.changeMusic(0);
                m_bonusBoard._Visible = false;
                gameOver._Visible = true;
                AudioSource ad = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.BONUS_END), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
            }
			// gameOver fades in by 0.1 per frame over delay 1 to 9, is set to 1 at 10, and at 60
			// the board leaves through state 4.
			if (delay < 10)
			{
                gameOver._alpha += 0.1f;
            }else if(delay == 10)
			{
                gameOver._alpha = 1;
            }
			else if(delay == 60)
			{
                delay = 0;
                
                boardUpForce = -30;
                animateType = 4;
            }
        }
		#region game35Extend
		if(m_testStep != animateType)
		{
            m_testStep = animateType;
		}	
		#endregion
	}

    /// <summary>
    /// Resets every widget the round touches and stores the bonus. Placing the board at
    /// BOARD_MOVE_UP with zero force and entering state 5 means a second call restarts the round
    /// from its first entry.
    /// </summary>
    public void bonusStart(CSingleBonus singleBonus)
    {
        marryMachina.reset();
        m_bonusBoard._Visible = true;
        gameOver._Visible = false;
        gameOver._alpha = 0;
        cardDisplayer.reset();
        cardDisplayer.setToBack();


        currentIndex = 0;
        finalSinglBonus = singleBonus;
        numberDisplayer.jobDone();


		m_base.y = CGame35Main.BOARD_MOVE_UP;
		boardUpForce = 0;
		delay = 0;
		animateType = 5;
	}

    public void marryEnd()
	{
        delay = 0;
		animateType = 7;
	}

    /// <summary>
    /// Cards 13 and 27 pick one of their two positions 50/50. Any other card returns its first
    /// index in indexMap, e.g. card 5 gives 11. A card not in the map falls back to 0, the same
    /// position as card 0.
    /// </summary>
    public int cardNumberToLocation(long card)
    {
        float seed;
        seed = UnityEngine.Random.Range(0.0f, 1.0f);
        if (card == 13)
        {


            if (seed < 0.5f)
            {
                return 14;
            }
            else
            {
                return 24;
            }
        }
        else if(card == 27)
        {
            if (seed < 0.5f)
            {
                return 9;
            }
            else
            {
                return 29;
            }
        }
        else
        {
            int answer = 0;
            for (a = 0; a < indexMap.Length; a++)
            {
                if (card == indexMap[a])
                {
                    answer = a;
                    break;
                }
            }
            return answer;
        }
    }
}
}
