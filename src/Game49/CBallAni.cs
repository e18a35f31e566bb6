/*
 * Drives one ball's on-screen break sequence. It shows the animation object chosen by an index and
 * triggers its Animator, then counts calls to tick to pop up a number or a rainbow sprite, shrink
 * it, hide everything and raise events. initBallAni must run first, because it looks up and caches
 * the number widget, the m_Multip and rainbow sprites, and the shared TweenScale that every pop-in
 * and shrink reuses. m_iIndex is set by the Play methods and selects which entry of m_Animator and
 * m_AniObj later calls act on, so one of those methods must run before PlayBallBreak or Reset.
 * During a break, listeners hear m_FUNBall, then m_FUNBallSmall, then m_FUNBallAniEnd.
 */
namespace Game49
{
	public class CBallAni : UnityEngine.MonoBehaviour
	{
		public delegate void FUNDEF_Ball(int no);

		public delegate void FUNDEF_BallEnd();

		/// <summary>
		/// These two arrays are indexed together by m_iIndex, so an index must be valid for both.
		/// PlayBallAniLight and PlayBallBreak use m_Animator, while the show and hide calls use
		/// m_AniObj.
		/// </summary>
		public UnityEngine.Animator[] m_Animator;

		public UnityEngine.GameObject[] m_AniObj;

		private UISprite m_RainBowNum;

		private UISprite m_Multip;

		private NumberDisplayer m_Num;

		private UnityEngine.AnimationEvent m_aniEvent;

		private TweenScale m_Scale;

		private UIWidget Num;

		private int m_iIndex;

		/// <summary>
		/// Counts tick calls since PlayBallBreak while m_bTick is set; tick resets it to 0 at the
		/// last step.
		/// </summary>
		private int m_iTime;

		/// <summary>
		/// Set once by initBallAni and passed to m_FUNBall. It is separate from m_iIndex, which
		/// picks the animation.
		/// </summary>
		private int m_iNo;

		/// <summary>
		/// Stored by PlayBallBreak and shown at the twelfth tick, either as digits or as a rainbow
		/// sprite name.
		/// </summary>
		private int m_iNum;

		private bool m_bTick;

		public event FUNDEF_Ball m_FUNBall;

		public event FUNDEF_BallEnd m_FUNBallAniEnd;

		public event FUNDEF_BallEnd m_FUNBallSmall;

		public void initBallAni(int index)
		{
			m_iNo = index;
			Num = base.gameObject.transform.Find("num/NumWidget").GetComponent<UIWidget>();
			Num.transform.localScale = new UnityEngine.Vector3(0.8f, 0.8f, 0.8f);
			m_Num = Num.GetComponent<NumberDisplayer>();
			m_Num.initNumberDisplayer(m_Num.gameObject, "Num", "normal_number", 2, 100, 50, 1);
			// Starts at 0 and hidden; PlayNum sets the real value and shows it.
			m_Num.SetNumber(0);
			Num.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
			Num.gameObject.SetActive(false);
			UIWidget numWidget = base.gameObject.transform.Find("num").GetComponent<UIWidget>();
			m_Scale = numWidget.GetComponent<TweenScale>();
			// Every finish of the shared tween, whether growing or shrinking, goes through
			// OnNumFinish.
			m_Scale.SetOnFinished(OnNumFinish);
			m_Multip = base.gameObject.transform.Find("num/Multip").GetComponent<UISprite>();
			m_Multip.gameObject.SetActive(value: false);
			m_RainBowNum = base.gameObject.transform.Find("num/RainBowNum").GetComponent<UISprite>();
			m_RainBowNum.gameObject.SetActive(value: false);
		}

		public void Reset()
		{
			Num.gameObject.SetActive(value: false);
			m_Multip.gameObject.SetActive(value: false);
			m_RainBowNum.gameObject.SetActive(value: false);
			// Hides only the object at the last used index; objects shown earlier under other
			// indices are left as they are.
			m_AniObj[m_iIndex].SetActive(value: false);
			m_bTick = false;
		}

		public void PlayBallAni(int index)
		{
			m_iIndex = index;
			base.gameObject.SetActive(value: true);
			m_AniObj[m_iIndex].SetActive(value: true);
		}

		public void PlayBallAniLight(int index)
		{
			m_iIndex = index;
			m_AniObj[m_iIndex].SetActive(value: true);
			m_Animator[m_iIndex].SetTrigger("light");
		}

		public void StopBallLight()
		{
			// Index 6 is the one tick sends to PlayRNum. Its object stays active here and is
			// hidden later by Reset or OnBreakFinish.
			if (m_iIndex != 6)
			{
				m_AniObj[m_iIndex].SetActive(value: false);
			}
		}

		public void PlayBallBreak(int iNum)
		{
			m_iNum = iNum;
			m_Animator[m_iIndex].SetTrigger("break");
			// Restarting the count means the timed steps in tick are measured from this call.
			m_iTime = 0;
			m_bTick = true;
		}

		public void PlayBallSkull(int index)
		{
			m_iIndex = index;
			m_AniObj[m_iIndex].SetActive(value: true);
		}

		public void PlayNum(int no)
		{
			m_Num.SetNumber(no);
			Num.gameObject.SetActive(value: true);
			// The digit count picks the offsets. For example, 7 puts Num at x 0 and m_Multip at x
			// -20, while 12 puts Num at x 2 and m_Multip at x -38; other lengths keep the last
			// positions.
			string digits = no.ToString();
			if (digits.Length == 1)
			{
				Num.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
				m_Multip.transform.localPosition = new UnityEngine.Vector3(-20f, 0f, 0f);
			}
			else if (digits.Length == 2)
			{
				Num.transform.localPosition = new UnityEngine.Vector3(2f, 0f, 0f);
				m_Multip.transform.localPosition = new UnityEngine.Vector3(-38f, 0f, 0f);
			}
			m_Multip.gameObject.SetActive(value: true);
			// Grows the container from 0 to full scale over 0.3 s. All tween settings are rebuilt
			// on each call because PlayNumEnd and OnNumFinish change them.
			m_Scale.from = new UnityEngine.Vector3(0f, 0f, 0f);
			m_Scale.to = new UnityEngine.Vector3(1f, 1f, 1f);
			m_Scale.duration = 0.3f;
			m_Scale.enabled = true;
			m_Scale.style = UITweener.Style.Once;
			m_Scale.method = UITweener.Method.Linear;
			m_Scale.PlayForward();
		}

		public void PlayNumEnd()
		{
			// Listeners hear that the shrink is starting before the tween runs from 1 down to 0
			// over the same 0.3 s.
			Game49.CBallAni.FUNDEF_BallEnd handler = this.m_FUNBallSmall;
			if (handler != null)
			{
				handler();
			}
			m_Scale.from = new UnityEngine.Vector3(1f, 1f, 1f);
			m_Scale.to = new UnityEngine.Vector3(0f, 0f, 0f);
			m_Scale.duration = 0.3f;
			m_Scale.enabled = true;
			m_Scale.style = UITweener.Style.Once;
			m_Scale.method = UITweener.Method.Linear;
			m_Scale.PlayForward();
		}

		public void PlayRNum(int no)
		{
			// On this path only the sprite name changes and no digits are shown, though the
			// container tween is the same grow.
			m_RainBowNum.spriteName = getRainBowName(no);
			m_RainBowNum.gameObject.SetActive(value: true);
			m_Scale.from = new UnityEngine.Vector3(0f, 0f, 0f);
			m_Scale.to = new UnityEngine.Vector3(1f, 1f, 1f);
			m_Scale.duration = 0.3f;
			m_Scale.enabled = true;
			m_Scale.style = UITweener.Style.Once;
			m_Scale.method = UITweener.Method.Linear;
			m_Scale.PlayForward();
		}

		public void OnBreakFinish()
		{
			// Hides the number, m_Multip, the rainbow sprite and this index's animation object,
			// then tells listeners the whole sequence is done.
			Num.gameObject.SetActive(value: false);
			m_AniObj[m_iIndex].SetActive(value: false);
			m_RainBowNum.gameObject.SetActive(value: false);
			m_Multip.gameObject.SetActive(value: false);
			Game49.CBallAni.FUNDEF_BallEnd handler = this.m_FUNBallAniEnd;
			if (handler != null)
			{
				handler();
			}
		}

		private void OnNumFinish()
		{
			// Pins both ends of the tween to the scale just reached and rewinds it. The container
			// therefore stays at full scale after a grow and at zero after a shrink, until the
			// next Play call sets new ends.
			m_Scale.SetStartToCurrentValue();
			m_Scale.SetEndToCurrentValue();
			m_Scale.ResetToBeginning();
		}

		private string getRainBowName(int no)
		{
			string result;
			// Values 2 to 5 map to their own sprite names; anything else, such as 1 or 6, gives
			// the 0% sprite.
			switch (no)
			{
			case 2:
				result = "200%";
				break;
			case 3:
				result = "300%";
				break;
			case 4:
				result = "400%";
				break;
			case 5:
				result = "500%";
				break;
			default:
				result = "0%";
				break;
			}
			return result;
		}

		/// <summary>
		/// The owner calls this once per step. The count rises before it is checked, so after
		/// PlayBallBreak the ninth call raises m_FUNBall with m_iNo and the twelfth shows the
		/// value. The 69th call starts the shrink, and the 78th stops counting and finishes the
		/// sequence.
		/// </summary>
		public void tick()
		{
			if (!m_bTick)
			{
				return;
			}
			m_iTime++;
			if (m_iTime == 9)
			{
				if (this.m_FUNBall != null)
				{
					this.m_FUNBall(m_iNo);
				}
			}
			else if (m_iTime == 12)
			{
				// Index 6 shows m_iNum as a rainbow sprite; every other index shows it as digits
				// with m_Multip beside them.
				if (m_iIndex != 6)
				{
					PlayNum(m_iNum);
				}
				else if (m_iIndex == 6)
				{
					PlayRNum(m_iNum);
				}
			}
			else if (m_iTime == 69)
			{
				PlayNumEnd();
			}
			else if (m_iTime == 78)
			{
				m_bTick = false;
				m_iTime = 0;
				OnBreakFinish();
			}
		}
	}
}
