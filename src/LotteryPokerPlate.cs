/*
 * Runs a two-sided spinning pointer and its two choice buttons as a state machine advanced in
 * Update. Play starts Rotate. A button click calls Stop, which picks a random angle in the chosen
 * half and enters SlowDown. The Stop state then damps a swing around that angle and calls
 * CheckResult, which fixes m_iResult and enters Result. Show instead enters Wait, where the
 * highlight blinks between the two sides and a click reports the side through OnSelect without
 * spinning. Reset returns to NoAction and clears the result so the cycle can repeat. The fields i
 * and ii are loop counters shared by several methods.
 */
using UnityEngine;

public class LotteryPokerPlate : MonoBehaviour {
    #region Delegate
    public delegate void VoidDelegate(int num);
    public delegate void VoidDelegate2();
    #endregion

    #region Enum
    /// <summary>
    /// Update has no branch for Result, so the pointer stays where CheckResult left it until Reset.
    /// </summary>
    public enum PlateStatus
    {
        NoAction,
        Rotate,
        SlowDown,            
        Stop,
        Result,
        Wait,
	}
    #endregion

    #region Public Member
    public Transform m_Pointer;
    public PlateStatus m_Status;

    public UIButton[] m_Btn;
    public GameObject[] m_Select;
    public GameObject[] m_Highlight;
    public GameObject[] m_PlateHighlight;

    public GameObject m_Tip;

    public VoidDelegate OnSelect;
    public VoidDelegate2 OnClick;
    #endregion

    #region Private Member
    private Vector3 m_Rotate = Vector3.zero;
    private int m_iHighlight = -1;
    private int m_iBtnHover = -1;
    private int m_iNowHighlight;
    private float m_fRotateSpeed;
    private float m_fTotalRotate;
    private float m_fFinal;
    private float m_fSHMSpeed;
    private float m_fSHMDegree;
    private int m_iTimer;
    /// <summary>
    /// Top rotation step, in degrees per frame.
    /// </summary>
    readonly private int m_iMaxSpeed = 30;

    /// <summary>
    /// -1 means no result yet; any value of 0 or more blocks clicks, hovers, Stop and automatic
    /// highlighting.
    /// </summary>
    public int m_iResult = -1;
	private int m_iTarget = -1;

    private int i, ii;
    #endregion

    #region Unity Function
    private void Awake()
    {
        // Only two buttons are wired, and m_Btn, m_Select, m_Highlight and m_PlateHighlight are
        // all indexed 0 and 1.
        for (i = 0; i < 2; i++)
        {
			UIEventListener.Get(m_Btn[i].gameObject).onClick = OnBtnClick;
			UIEventListener.Get(m_Btn[i].gameObject).onHover = OnBtnHover;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Status == PlateStatus.NoAction)
            return;
        else if(m_Status == PlateStatus.Rotate)
        {            
            if (m_fRotateSpeed < m_iMaxSpeed)
			{
				// Starting from 1 in Play, the speed grows 1.2× per frame. From 26.6 it jumps to
				// about 31.9 for one frame, and the next frame clamps it to 30.
				m_fRotateSpeed *= 1.2f;
			}
			else
			{
				m_fRotateSpeed = m_iMaxSpeed;
			}
			m_Rotate.z = -m_fRotateSpeed;
			m_Pointer.Rotate(m_Rotate);
			UpdateHighlight(m_Pointer.localEulerAngles.z);
		}
        else if (m_Status == PlateStatus.SlowDown)
        {
			// m_fTotalRotate counts degrees turned since Stop at a constant speed. When the next
			// step would reach m_fFinal, the current speed becomes the swing amplitude, and the
			// pointer still moves once more by the previous m_Rotate.
			if (m_fTotalRotate + m_fRotateSpeed >= m_fFinal)
			{
				m_fSHMSpeed = m_fRotateSpeed;
				m_Status = PlateStatus.Stop;
			}
            else
            {
				m_Rotate.z = -m_fRotateSpeed;
                m_fTotalRotate += m_fRotateSpeed;
            }
			m_Pointer.Rotate(m_Rotate);
            UpdateHighlight(m_Pointer.localEulerAngles.z);
        }
		else if (m_Status == PlateStatus.Stop)
		{
			m_fSHMDegree += 1;
			m_fSHMSpeed *= 0.7f;
			// Swings around the resting angle -m_fFinal. The angle steps by 1 radian per frame and
			// the amplitude shrinks 0.7× per frame; an amplitude of 30 falls below 0.1 after 16
			// frames.
			m_Rotate.z = (m_fFinal * -1) - m_fSHMSpeed * Mathf.Cos(m_fSHMDegree);
			m_Pointer.localEulerAngles = m_Rotate;
			if (m_fSHMSpeed < (0.1))
			{
				m_fTotalRotate = m_fFinal;
                LotteryPokerSound.m_Instance.StopMusic(0);
                // CheckResult switches to Result, so this stop-and-report step runs once per spin,
                // and it runs while the state is still Stop, so OnSelect fires.
                CheckResult(m_iTarget);
            }
			UpdateHighlight(m_Pointer.localEulerAngles.z);
		}
        else if (m_Status == PlateStatus.Wait)
        {
			m_iTimer++;
            if(m_iTimer % 6 == 0)
            {
                // m_fTotalRotate doubles as a toggle here: 181 maps to side 0 and 1 to side 1, so
                // the highlight swaps sides every 6 frames.
                if(m_fTotalRotate == 1f)
                {
                    m_fTotalRotate = 181f;
                }
                else
                {
					m_fTotalRotate = 1f;
				}
                UpdateHighlight(m_fTotalRotate);
            }
		}
    }
	#endregion

	#region Private Function
	private void OnBtnClick(GameObject obj)
	{
		// Clicks are ignored once a result exists or outside Rotate and Wait.
		if (m_iResult >= 0 || (m_Status != PlateStatus.Rotate && m_Status != PlateStatus.Wait))
		{
			return;
		}
		LotteryPokerSound.m_Instance.PlaySound(9);
		// Clears and disables both sides. For the clicked button, Rotate stops the spin and
		// restores its highlight, while Wait reports the choice directly.
		for (ii = 0; ii < 2; ii++)
		{
			m_Btn[ii].isEnabled = false;
			m_Highlight[ii].SetActive(false);
			m_PlateHighlight[ii].SetActive(false);
			m_Select[ii].SetActive(false);
			if (obj == m_Btn[ii].gameObject)
			{
				if (m_Status == PlateStatus.Rotate)
				{
					Stop(ii);
					m_Highlight[ii].SetActive(true);
					m_PlateHighlight[ii].SetActive(true);
					m_Select[ii].SetActive(true);
				}
				else if(m_Status == PlateStatus.Wait)
				{
					OnSelect?.Invoke(ii);
				}
			}
		}
        // Fires for every accepted click, in both Rotate and Wait.
        OnClick?.Invoke();
		m_Tip.SetActive(false);
	}

	private void OnBtnHover(GameObject obj, bool hover)
	{
		if (m_iResult >= 0 || (m_Status != PlateStatus.Rotate && m_Status != PlateStatus.Wait))
		{
			return;
		}
		if (!hover)
		{
			// Leaving hover does not refresh the highlight, so the hovered side stays lit until
			// UpdateHighlight finds the pointer's side differs from m_iHighlight.
			m_iBtnHover = -1;
		}
		else
		{
			for (i = 0; i < 2; i++)
			{
				if (obj == m_Btn[i].gameObject)
				{
					m_iBtnHover = i;
				}
			}
			CheckHighlight(m_iBtnHover);
		}
		
	}

	private void UpdateHighlight(float e_fPointer)
	{
		// Angles above 180 map to side 0 and the rest to side 1; 181 gives 0 and 1 gives 1.
		m_iNowHighlight = e_fPointer > 180 ? 0 : 1;
		if (m_iNowHighlight != m_iHighlight)
		{
			// Automatic highlighting is paused after a result, while a button is hovered, or while
			// the tip is hidden. m_iHighlight is left unchanged then, so the switch is retried on
			// later frames.
			if (m_iResult >= 0 || m_iBtnHover >= 0 || !m_Tip.activeSelf)
			{
				return;
			}
			CheckHighlight(m_iNowHighlight);
		}
	}

	/// <summary>
	/// Lights only the given side; -1 turns both off.
	/// </summary>
	private void CheckHighlight(int e_iHighlight)
	{
		m_iHighlight = e_iHighlight;
		for (i = 0; i < 2; i++)
		{
			if (i == e_iHighlight)
			{
				m_Highlight[i].SetActive(true);
				m_PlateHighlight[i].SetActive(true);
			}
			else
			{
				m_Highlight[i].SetActive(false);
				m_PlateHighlight[i].SetActive(false);
			}
		}
	}
	#endregion

    #region Public Function
    /// <summary>
    /// Public, so it can also be called outside the Stop state, and then OnSelect is not raised.
    /// Only the result's button stays enabled and selected.
    /// </summary>
    public void CheckResult(int e_iResult)
    {
        m_iResult = e_iResult;
		CheckHighlight(e_iResult);
        if (OnSelect != null && m_Status == PlateStatus.Stop)
		{
			OnSelect(e_iResult);
		}
        for (i = 0; i < 2; i++)
		{
			if (i == e_iResult)
			{
				m_Btn[i].isEnabled = true;
				m_Select[i].SetActive(true);
			}
			else
			{                
				m_Select[i].SetActive(false);
				m_Btn[i].isEnabled = false;
			}
		}
        m_Status = PlateStatus.Result;
		m_Tip.SetActive(false);
	}

	public void Show()
	{
		m_Status = PlateStatus.Wait;
		m_Tip.SetActive(true);
		m_iTimer = 0;
		// With the timer at 0, the first blink comes at frame 6 and switches to 181, which lights
		// side 0.
		m_fTotalRotate = 1f;		
    }

    /// <summary>
    /// Stops all Update work and disables both buttons; m_Select and m_PlateHighlight are left as
    /// they were.
    /// </summary>
    public void ShowTimeOut()
	{
        for (i = 0; i < 2; i++)
        {
			m_Btn[i].isEnabled = false;
			m_Highlight[i].SetActive(false);
		}
		m_iTimer = 0;
		m_fTotalRotate = 1f;
		m_Tip.SetActive(false);
		m_Status = PlateStatus.NoAction;
    }

    public void Play()
    {
        // This loop plays on music channel 0, which the Stop state later stops.
        LotteryPokerSound.m_Instance.PlayMusic(1, 0);
        m_Status = PlateStatus.Rotate;
		// Must start nonzero because Rotate only multiplies the speed.
		m_fRotateSpeed = 1f;
		m_Tip.SetActive(true);
    }

    public void Stop(int e_iTarget)
    {
		// Only one stop per spin, and only while rotating.
		if (m_iResult >= 0 || m_Status != PlateStatus.Rotate)
        {
            return;
        }
        m_Status = PlateStatus.SlowDown;
		// The pointer comes to rest at -m_fFinal. Target 0 gives 210 to 330 degrees, which is side
		// 0; target 1 gives 30 to 150 degrees, which is side 1.
		if (e_iTarget == 0)
		{
			m_fFinal = Random.Range(30f, 150f);
		}
        else
		{
			m_fFinal = Random.Range(210f, 330f);
		}
		m_fSHMDegree = 0;
		// Counting from the current angle makes the resting angle absolute. For example, from 100
		// degrees, turning 160 leaves the total at 60 and the pointer at -60, which is 300.
		m_fTotalRotate = -m_Pointer.localEulerAngles.z;
		m_iTarget = e_iTarget;
    }

    public void Reset()
    {
		m_Status = PlateStatus.NoAction;
		// Clearing the result reopens clicks, hover and Stop for the next spin.
		m_iResult = -1;
		m_iBtnHover = -1;
		m_iTarget = -1;
		for (i = 0; i < 2; i++)
		{
			m_Select[i].SetActive(false);
			m_Highlight[i].SetActive(false);
			m_PlateHighlight[i].SetActive(false);
			m_Btn[i].isEnabled = true;
		}
		m_Rotate.z = 0;
		m_Pointer.localEulerAngles = m_Rotate;
		m_Tip.SetActive(false);
    }
	#endregion
}
