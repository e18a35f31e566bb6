/*
 * Coordinates the bonus round display. It forwards numbered requests to Animator triggers on the
 * background, bonus and egg animators, fades text with a shared TweenAlpha, and runs the total-win
 * score counter and the gather sound. init must run first: it wires m_GoldNumber's finish event to
 * onGlowFinish and the score counter's end event to OnScoreAddEnd, and caches the total-win
 * widget. The owner calls tick each step, and three flags decide which parts advance. Listeners
 * are told of completion through m_FUNGoldNum after the egg glow and m_FUNTOTALWIN after the score
 * run.
 */
namespace Game49
{
	public class CBonusAnimatorMgr : UnityEngine.MonoBehaviour
	{
		public delegate void FUNDEF_Gold();

		public delegate void FUNDEF_TotalWin();

		public CGoldNumber m_GoldNumber;

		public UnityEngine.Animator m_BonusGame;

		public UnityEngine.Animator m_BackGround;

		public UnityEngine.Animator m_Egg_glow;

		public UnityEngine.Animator m_TotlaWinAni;

		private UIWidget m_TotalWinWidget;

		public TweenAlpha m_txtAlpha;

		private CRunScore m_TotalWinScore;

		/// <summary>
		/// Counts tick calls while m_bSoundTick is set; at 12, PlayGatherSound is tried.
		/// </summary>
		private int m_iSoundCount;

		private bool m_bSoundTick;

		/// <summary>
		/// Set by PlayEggGlow and cleared by onGlowFinish; while it is set, tick advances
		/// m_GoldNumber.
		/// </summary>
		private bool m_bTick;

		/// <summary>
		/// Set by PlayTotalWin and cleared by StopTotalWin; while it is set, tick advances the
		/// score counter.
		/// </summary>
		private bool m_bTotalWin;

		/// <summary>
		/// Stays true while the music started with PlayMusic(..., 2) is on, so it starts only once
		/// until a close in PlayBackgroundGather.
		/// </summary>
		private bool m_bGatherSound;

		private string firstName = string.Empty;

		public event FUNDEF_Gold m_FUNGoldNum;

		public event FUNDEF_TotalWin m_FUNTOTALWIN;

		public void init(bool b = false)
		{
			m_GoldNumber.init();
			m_GoldNumber.m_FUNGoldNum += onGlowFinish;
			m_txtAlpha.from = 0f;
			m_txtAlpha.to = 1f;
			m_txtAlpha.duration = 1f;
			// Configured but left disabled, so nothing fades until setTestMode, PlayBonusFire or
			// PlayBonusOut enables it.
			m_txtAlpha.enabled = false;
			m_txtAlpha.style = UITweener.Style.Once;
			m_txtAlpha.method = UITweener.Method.Linear;
			m_txtAlpha.ResetToBeginning();
			m_txtAlpha.SetOnFinished(OnFinish);
			m_TotalWinWidget = m_TotlaWinAni.GetComponent<UIWidget>();
			m_TotalWinScore = m_TotalWinWidget.transform.Find("ScoreNumber").GetComponent<CRunScore>();
			m_TotalWinScore.m_fuRunOver_Add += OnScoreAddEnd;
		}

		public void setTestMode(bool b)
		{
			if (b)
			{
				m_txtAlpha.enabled = true;
			}
			else
			{
				m_txtAlpha.enabled = false;
			}
		}

		public void PlayBonusGamePrize()
		{
			m_BonusGame.SetTrigger("GoldEgg");
		}

		public void PlayBackGround(int index)
		{
			// Index 4, and any value outside 1 to 13, sets no trigger.
			switch (index)
			{
			case 1:
				m_BackGround.SetTrigger("prize1");
				break;
			case 2:
				m_BackGround.SetTrigger("prize2");
				break;
			case 3:
				m_BackGround.SetTrigger("prize3");
				break;
			case 5:
				m_BackGround.SetTrigger("prizeBig");
				break;
			case 6:
				m_BackGround.SetTrigger("Gather1");
				break;
			case 7:
				m_BackGround.SetTrigger("Gather2");
				break;
			case 8:
				m_BackGround.SetTrigger("Gather3");
				break;
			case 9:
				m_BackGround.SetTrigger("fire");
				break;
			case 10:
				m_BackGround.SetTrigger("Out");
				break;
			case 11:
				m_BackGround.SetTrigger("RollStart");
				break;
			case 12:
				m_BackGround.SetTrigger("RollStop");
				break;
			case 13:
				m_BackGround.SetTrigger("Skull");
				break;
			}
			// Indices 6 and 7, but not 8, start the sound countdown, so the gather sound begins 12
			// tick calls later.
			if (index == 6 || index == 7)
			{
				m_bSoundTick = true;
			}
		}

		public void PlayGatherSound()
		{
			// The guard keeps repeated calls from restarting the music. Setting m_bSoundTick lets
			// tick run one more 12-call cycle, which ends with this method returning at once.
			if (!m_bGatherSound)
			{
				m_bSoundTick = true;
				m_bGatherSound = true;
				SoundManager.GetInstance.PlayMusic(SoundManager.GetInstance.GetSound(29), 2);
			}
		}

		public void PlayBackgroundGather(int index, bool bOff = false, bool bClose = false)
		{
			if (bOff)
			{
				switch (index)
				{
				case 0:
					m_BackGround.SetTrigger("slot1Off");
					break;
				case 1:
					m_BackGround.SetTrigger("slot2Off");
					break;
				case 2:
					m_BackGround.SetTrigger("slot3Off");
					break;
				case 3:
					m_BackGround.SetTrigger("slot4Off");
					break;
				}
				// Only a close request while the sound is on stops it and clears the counter and
				// flags, so the next gather can play it again. Plain slot-off triggers leave it
				// running.
				if (m_bGatherSound && bClose)
				{
					m_bSoundTick = false;
					m_iSoundCount = 0;
					SoundManager.GetInstance.StopMusic(2);
					m_bGatherSound = false;
				}
			}
			else
			{
				switch (index)
				{
				case 0:
					m_BackGround.SetTrigger("slot1");
					break;
				case 1:
					m_BackGround.SetTrigger("slot2");
					break;
				case 2:
					m_BackGround.SetTrigger("slot3");
					break;
				case 3:
					m_BackGround.SetTrigger("slot4");
					break;
				}
			}
		}

		public void PlayEggIn()
		{
			// Plays the controller's first clip by name, entering that state directly rather than
			// through a trigger.
			firstName = m_Egg_glow.runtimeAnimatorController.animationClips[0].name;
			m_Egg_glow.gameObject.SetActive(value: true);
			m_Egg_glow.Play(firstName);
		}

		public void PlayEggGlow(int no)
		{
			m_GoldNumber.PlayGoldStay(no);
			m_Egg_glow.SetTrigger("eggAni");
			// From here tick advances m_GoldNumber until its finish event reaches onGlowFinish.
			m_bTick = true;
		}

		public void PlayBonusFire()
		{
			m_BonusGame.SetTrigger("fire");
			PlayBackGround(9);
			m_txtAlpha.from = 0f;
			m_txtAlpha.to = 1f;
			m_txtAlpha.duration = 0.5f;
			m_txtAlpha.enabled = true;
			m_txtAlpha.style = UITweener.Style.Once;
			m_txtAlpha.method = UITweener.Method.Linear;
			// Rewinding after the values are set makes this fade start from its from value;
			// OnFinish disables the tween when it ends.
			m_txtAlpha.ResetToBeginning();
		}

		public void PlayBonusOut()
		{
			m_BonusGame.SetTrigger("Out");
			m_txtAlpha.from = 1f;
			m_txtAlpha.to = 0f;
			m_txtAlpha.duration = 0.5f;
			m_txtAlpha.enabled = true;
			m_txtAlpha.style = UITweener.Style.Once;
			m_txtAlpha.method = UITweener.Method.Linear;
			m_txtAlpha.ResetToBeginning();
		}

		public void PlayTotalWin()
		{
			m_TotalWinWidget.gameObject.SetActive(value: true);
			m_bTotalWin = true;
		}

		public void PlayScore(long iScore, bool bBigScore = false)
		{
			// Sets the target score, starts the run and plays sound 36 with slot 7. OnScoreAddEnd
			// stops that slot when the counter reports it has finished adding.
			m_TotalWinScore.SetScore(iScore, 0);
			m_TotalWinScore.StartShow(bBigScore, true);
			SoundManager.GetInstance.PlayMusic(SoundManager.GetInstance.GetSound(36), 7);
		}

		public void PlayTotalWinOver()
		{
			m_TotlaWinAni.SetTrigger("over");
		}

		public void StopTotalWin()
		{
			// Clearing the flag stops tick from advancing the counter once it has been hidden and
			// reset.
			m_bTotalWin = false;
			m_TotalWinWidget.gameObject.SetActive(value: false);
			m_TotalWinScore.Reset();
		}

		private void onGlowFinish()
		{
			m_Egg_glow.gameObject.SetActive(value: false);
			m_bTick = false;
			Game49.CBonusAnimatorMgr.FUNDEF_Gold fUNGoldNum = this.m_FUNGoldNum;
			if (fUNGoldNum != null)
			{
				fUNGoldNum();
			}
		}

		private void OnFinish()
		{
			// Pins both ends to the alpha just reached, so the text stays at 1 after a fade in and
			// at 0 after a fade out; the tween is then disabled.
			m_txtAlpha.SetStartToCurrentValue();
			m_txtAlpha.SetEndToCurrentValue();
			m_txtAlpha.ResetToBeginning();
			m_txtAlpha.enabled = false;
		}

		private void OnScoreAddEnd()
		{
			SoundManager.GetInstance.StopMusic(7);
			Game49.CBonusAnimatorMgr.FUNDEF_TotalWin fUNTOTALWIN = this.m_FUNTOTALWIN;
			if (fUNTOTALWIN != null)
			{
				fUNTOTALWIN();
			}
		}

		/// <summary>
		/// Each flag advances its part on its own. For example, after PlayBackGround(6), the
		/// twelfth call clears m_bSoundTick and calls PlayGatherSound. That starts the music and
		/// sets the flag again for one more 12-call cycle, which then stops.
		/// </summary>
		public void tick()
		{
			if (m_bTick)
			{
				m_GoldNumber.tick();
			}
			if (m_bTotalWin)
			{
				m_TotalWinScore.tick();
			}
			if (m_bSoundTick)
			{
				m_iSoundCount++;
				if (m_iSoundCount == 12)
				{
					m_bSoundTick = false;
					PlayGatherSound();
					m_iSoundCount = 0;
				}
			}
		}
	}
}
