/*
 * Plays a frame-driven prize draw: a board drops in and bounces, ten digit labels roll and settle
 * one by one on a supplied number, the board flashes, then it rises away and raises Finish. Update
 * advances a state machine through IDLE, DOWN, PLAY, AWARD and UP. Play arms it, and Reset returns
 * it to IDLE. Each LotteryNumber reports to NumberFinish when its digit lands, and the tenth
 * report moves to AWARD. m_fSpeed is reused as the fall speed, the bounce amplitude and the light
 * fade step.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryAwardMgr : MonoBehaviour
{
	/// <summary>
	/// Rolls one label through random digits, one roll every playTick calls to NumberUpdate. After
	/// count rolls it shows the target and calls Finish, so playTick 3 and count 10 finish on the
	/// 30th update.
	/// </summary>
	public class LotteryNumber
	{
		public delegate void NumberDelegate();
		public NumberDelegate Finish;

		private UILabel m_UILabel;
		private string m_sTarget = string.Empty;
		private int RandCount;
		private bool m_bIsPlay;
		private int m_iTimer;
		private int m_iCount;
		private int m_iPlayTick = 3;

		public LotteryNumber(UILabel obj)
		{
			m_UILabel = obj;
			m_UILabel.text = Random.Range(0, 10).ToString();
		}

		public void SetTarget(string target)
		{
			m_sTarget = target;
		}

		public void Play(int playTick = 3,int count = 10)
		{
			m_bIsPlay = true;
			m_iPlayTick = playTick;
			m_iCount = 0;
			m_iTimer = 0;
			RandCount = count;
		}

		public void NumberUpdate()
		{
			if (m_bIsPlay)
			{
				m_iTimer++;
				if (m_iTimer == m_iPlayTick)
				{
					m_UILabel.text = Random.Range(0, 10).ToString();

					m_iCount++;
					if (m_iCount == RandCount)
					{
						m_bIsPlay = false;
						m_UILabel.text = m_sTarget;
						if (Finish != null)
						{
							Finish();
						}
					}

					m_iTimer = 0;
				}
			}
		}
	}

	/// <summary>
	/// Frame animation that cycles sprites button_shine_01 to button_shine_14, two updates per
	/// frame, once or looping.
	/// </summary>
	public class Shine
	{
		private UISprite m_Sprite;
		private int m_IndexTick;//每幀計數
		private int m_PlayIndex;
		private static string m_Prefix = "button_shine_";
		private bool m_bIsPlay;
		private bool m_bIsLoop;

		public Shine(GameObject obj)
		{
			m_Sprite = obj.GetComponent<UISprite>();
			m_bIsPlay = false;
			m_Sprite.alpha = 0.0f;
		}

		public void ShineUpdate()
		{
			if (m_bIsPlay)
			{
				m_IndexTick++;

				if (m_IndexTick >= 28)
				{
					if (m_bIsLoop)
					{
						m_IndexTick = -1;
					}
					else
					{
						m_bIsPlay = false;
					}
				}
				else
				{
					// Ticks 0 to 27 map to frames 1 to 14; for example, tick 5 gives 5/2+1 = 3,
					// sprite button_shine_03.
					m_PlayIndex = (int)m_IndexTick / 2 + 1;
					m_Sprite.spriteName = m_Prefix + m_PlayIndex.ToString("D2");
				}
			}
		}

		public void PlayShine(bool loop = false)
		{
			m_bIsPlay = true;
			m_bIsLoop = loop;
			m_IndexTick = -1;
			m_PlayIndex = 0;
			m_Sprite.alpha = 1.0f;
		}

		public void StopShine()
		{
			m_bIsPlay = false;
			m_Sprite.alpha = 0f;
		}
	}

	public delegate void Delegate();
	private enum enuStatus { IDLE, DOWN, PLAY, AWARD, UP}
	
	private UnityEngine.Transform m_BG;
	
	private Shine m_Shine;

	public Delegate Finish;
	//設定獎兇字
	private UILabel m_Award;

	private enuStatus m_enuStatus;
	/// <summary>
	/// Shared counter for every loop in LotteryAwardMgr, so a loop over i must not call a method
	/// that loops over i itself.
	/// </summary>
	private int i;
	private int m_iTimer;

	private List<LotteryNumber> m_NumberList = new List<LotteryNumber>();

	private UILabel[] m_UILabel = new UILabel[10];

	private UISprite[] m_Lights = new UISprite[6];
	//原點位置
	private Vector3 m_Pos = Vector3.zero;
	/// <summary>
	/// The board rests at y 190 after the drop; m_iOriginalPos at y 400 is where it starts and
	/// returns to.
	/// </summary>
	private Vector2 m_iFinalPos = new Vector2(0, 190f);
	private Vector2 m_iOriginalPos = new Vector2(0, 400f);
	//搖晃
	private float m_fSpeed;
	/// <summary>
	/// Bounce phase in radians, advanced by 1 each bounce frame.
	/// </summary>
	private float m_fSHMDegree;
	private int m_iDownStep;
	/// <summary>
	/// Per light: 0 means fading in and 1 means fading out.
	/// </summary>
	private int[] m_iLightStatus = new int[6];
	//燈光
	private bool m_iLights;
	/// <summary>
	/// Extra rolls added for labels 6 and up.
	/// </summary>
	private int Delay;
	/// <summary>
	/// Number of labels that have landed on their target.
	/// </summary>
	private int m_iCount;
	
	void Awake()
	{
		m_Award = this.transform.Find("BG/Award").GetComponent<UILabel>();
		m_BG = this.transform.Find("BG").transform;
		
		m_Shine = new Shine(this.transform.Find("BG/Shine").gameObject);

		// Expects children BG/Number/Num0 to Num9, and each label's LotteryNumber reports to
		// NumberFinish.
		for (i = 0; i < m_UILabel.Length; i++)
		{
			m_UILabel[i] = this.transform.Find("BG/Number/Num" + i.ToString()).GetComponent<UILabel>();
			m_NumberList.Add(new LotteryNumber(m_UILabel[i]));
			m_NumberList[i].Finish = new LotteryNumber.NumberDelegate(NumberFinish);
		}

		for (i = 0; i < m_Lights.Length; i++)
		{
			m_Lights[i] = this.transform.Find("BG/Lights/Light" + i.ToString()).GetComponent<UISprite>();
		}

		Reset();
	}

	void Update()
	{
		if (m_enuStatus == enuStatus.IDLE)
		{
			return;
		}

		if (m_enuStatus == enuStatus.DOWN)
		{
			if (m_iDownStep == 0)
			{
				// The fall speed starts at 1 and grows 20% per frame, capped at 15 units per
				// frame, until the board reaches y 190; over the 210-unit drop it hits the cap.
				m_fSpeed *= 1.2f;
				if (m_fSpeed > 15.0f)
				{
					m_fSpeed = 15.0f;
				}

				m_Pos.y -= m_fSpeed;
				if (m_Pos.y < m_iFinalPos.y)
				{
					m_Pos.y = m_iFinalPos.y;
					m_iDownStep = 1;
				}

				m_BG.localPosition = m_Pos;
			}
			else if (m_iDownStep == 1)
			{
				// Damped bounce whose amplitude shrinks by 0.7 per frame, so from 15 it falls
				// below 0.1 after 15 frames; then the lights start at random alpha and PLAY
				// begins.
				m_fSHMDegree += 1f;
				m_fSpeed *= 0.7f;
				m_Pos.y = m_iFinalPos.y - m_fSpeed * Mathf.Cos(m_fSHMDegree) * 2;
				if (m_fSpeed < 0.1)
				{
					m_iDownStep = 2;
					for (i = 0; i < m_Lights.Length; i++)
					{
						m_Lights[i].alpha = Random.Range(0f,1f);
						m_iLightStatus[i] = 0;
					}
					m_iLights = true;
					m_fSpeed = 0.03f;
					m_iTimer = 0;
					m_enuStatus = enuStatus.PLAY;
				}

				m_BG.localPosition = m_Pos;
			}

			// The labels flicker random digits throughout the drop.
			for (i = 0; i < m_UILabel.Length; i++)
			{
				m_UILabel[i].text = Random.Range(0, 10).ToString();
			}
		}
		else if (m_enuStatus == enuStatus.PLAY)
		{
			m_iTimer++;
			if (m_iTimer == 1)
			{
				// On the first PLAY frame each label starts rolling one digit per frame. Labels 0
				// to 5 roll 3, 6, … 18 times. From label 6 on, Delay = 2*i*i is added, so label 6
				// rolls 21+72 = 93 times and label 9 rolls 30+162 = 192 times, and the digits land
				// one after another.
				for (i = 0; i < m_NumberList.Count; i++)
				{
					if (i >= 6)
					{
						Delay = i * i * 2;
					}
					m_NumberList[i].Play(1, (3 * (i + 1)) + Delay);
				}
			}

			for (i = 0; i < m_NumberList.Count; i++)
			{
				m_NumberList[i].NumberUpdate();
			}
		}
		else if (m_enuStatus == enuStatus.AWARD)
		{
			m_iTimer++;
			if (m_iTimer == 1)
			{
				// Frame 1 starts the shine and sets the lights to full with a 0.05 fade step;
				// frame 30 stops the shine, and frame 90 hides the lights and starts the rise.
				m_Shine.PlayShine();
				for (i = 0; i < m_Lights.Length; i++)
				{
					m_Lights[i].alpha = 1.0f;
					m_iLightStatus[i] = 1;
				}
				m_fSpeed = 0.05f;
			}
			else if (m_iTimer == 30)
			{
				m_Shine.StopShine();
			}
			else if (m_iTimer == 90)
			{
				m_enuStatus = enuStatus.UP;
				m_iLights = false;
				for (i = 0; i < m_Lights.Length; i++)
				{
					m_Lights[i].alpha = 0f;
				}
				m_fSpeed = 1f;
			}

			m_Shine.ShineUpdate();

		}
		else if (m_enuStatus == enuStatus.UP)
		{
			// The rise mirrors the drop: speed from 1, growing 20% per frame and capped at 15,
			// until the board passes y 400, where Reset hides it and Finish is raised.
			m_fSpeed *= 1.2f;
			if (m_fSpeed > 15.0f)
			{
				m_fSpeed = 15.0f;
			}

			m_Pos.y += m_fSpeed;
			if (m_Pos.y > m_iOriginalPos.y)
			{
				m_Pos.y = m_iOriginalPos.y;
				Reset();
				if (Finish != null)
				{
					Finish();
				}
			}

			m_BG.localPosition = m_Pos;
		}

		if (m_iLights)
		{
			// The lights ping-pong: status 0 adds m_fSpeed until alpha reaches 1, and status 1
			// subtracts it until alpha is at or below 0.1, then snaps it to 0. At the PLAY step of
			// 0.03 a full fade-in takes about 34 frames.
			for (i = 0; i < m_Lights.Length; i++)
			{
				if (m_iLightStatus[i] == 0)
				{
					if (m_Lights[i].alpha >= 1.0f)
					{
						m_Lights[i].alpha = 1.0f;
						m_iLightStatus[i] = 1;
					}
					else
					{
						m_Lights[i].alpha += m_fSpeed;
					}
				}
				else if (m_iLightStatus[i] == 1)
				{
					if (m_Lights[i].alpha <= 0.1f)
					{
						m_Lights[i].alpha = 0.0f;
						m_iLightStatus[i] = 0;
					}
					else
					{
						m_Lights[i].alpha -= m_fSpeed;
					}
				}
			}
		}
	}
	//輸入開獎號碼
	public void Play(string number,string award)
	{
		// number needs at least ten characters, one per label, or Substring throws; an empty
		// number or award leaves the current state untouched.
		if (string.IsNullOrEmpty(number))
		{
			return;
		}
		//設置獎項目
		if(string.IsNullOrEmpty(award))
		{
			return;
		}

		// Resetting first zeroes the landed count and stops the shine before the new draw is
		// armed.
		Reset();
		
		m_Award.text = "即將開出" + award;
		m_Award.alpha = 1f;

		for (i = 0; i < m_UILabel.Length; i++)
		{
			m_UILabel[i].alpha = 1f;
			m_UILabel[i].text = string.Empty;
			m_NumberList[i].SetTarget(number.Substring(i, 1));
		}

		for (i = 0; i < m_Lights.Length; i++)
		{
			m_Lights[i].alpha = 0f;
		}
		m_iLights = false;
		m_BG.gameObject.SetActive(true);
		m_BG.localPosition = m_iOriginalPos;
		m_Pos = (Vector3)m_BG.localPosition;
		m_fSpeed = 1.0f;
		m_iTimer = 0;
		m_enuStatus = enuStatus.DOWN;
		m_iDownStep = 0;
		Delay = 0;
	}

	//設定為初始化狂態
	private void Reset()
	{
		// Returns to IDLE with the board hidden at its start height, the labels and award faded
		// out, the shine stopped, light blinking off and the landed count at zero.
		m_enuStatus = enuStatus.IDLE;
		m_Award.alpha = 0f;

		for (i = 0; i < m_UILabel.Length; i++)
		{
			m_UILabel[i].alpha = 0f;
			m_UILabel[i].text = string.Empty;
		}

		m_BG.gameObject.SetActive(false);
		m_BG.localPosition = m_iOriginalPos;
		m_Shine.StopShine();
		m_iLights = false;
		m_iCount = 0;
	}

	private void NumberFinish()
	{
		m_iCount++;
		if (m_iCount == m_NumberList.Count)
		{
			m_iTimer = 0;
			m_enuStatus = enuStatus.AWARD;
		}
	}
}
