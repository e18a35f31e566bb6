/*
 * Animates a win amount as a row of digit sprites, with sound and animator effects that rise
 * through three bands bounded by 99 and 999 times the bet. A manager passes itself to Init and
 * sets ScoreMulti. ShowScoreAnim then either shows small wins at once or picks per-frame
 * increments, and StartWinShowBGM starts the tier's music and sets m_isCheckSound, which gates
 * Update. Each Update adds the band's increment to m_tempScore, lets CheckSound switch loops,
 * voices and animator triggers as the running value crosses band limits, and redraws the digits
 * through SetNumber and the pooled NumberUnit sprites. Counting ends at the tick cap, on reaching
 * the total, or early through GotoScoreRunEnd; each of these shows the exact total and invokes the
 * stored callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewWinShowNumber : MonoBehaviour
{
    /// <summary>
    /// Callback signature for the end-of-show notification; ShowScoreAnim stores the caller's
    /// instance in m_WinShowEnd, which is invoked when counting completes, when it is skipped to
    /// the end, or immediately for small multipliers.
    /// </summary>
    public delegate void m_delegate();
    public m_delegate m_WinShowEnd;

    public UIAtlas m_Atlas;
    public UISprite m_YouWin;

    /// <summary>
    /// Prefix joined with a single digit character to form each digit's sprite name; m_iWidth is
    /// the horizontal spacing between digit centers in local units.
    /// </summary>
    public string m_sPreName;
    public int m_iWidth;

    /// <summary>
    /// Set by Init; GotoScoreRunEnd and CheckSound read its turbo flag and animator through it, so
    /// Init must run before either is reached.
    /// </summary>
    private NewWinShowMgr m_Mother;

    public void Init(NewWinShowMgr _mother)
    {
        m_Mother = _mother;
    }

    /// <summary>
    /// Pool of digit sprites reused across calls; SetNumber only grows it and hides surplus entries
    /// instead of destroying them.
    /// </summary>
    private List<NumberUnit> m_listNumber = new List<NumberUnit>();
    private string m_strNumber = string.Empty;

    private UIWidget m_Widget;
    /// <summary>
    /// Depth of this object's UIWidget, fetched once and cached; new digit sprites are created at
    /// this depth.
    /// </summary>
    private int _iDepth
    {
        get
        {
            if (m_Widget == null)
                m_Widget = GetComponent<UIWidget>();
            return m_Widget.depth;
        }
    }

    private bool m_IsPlaying = false;
    /// <summary>
    /// 0 for normal band limits; 2 when a 100–999 multiplier is below 119 and 3 when a multiplier
    /// above 999 is below 1019, which makes CheckSound switch bands earlier.
    /// </summary>
    private int m_CloseEndState = 0;

    /// <summary>
    /// Band CheckSound last entered, 1 to 3; reset to 0 at the start of each show and left at 0 for
    /// multipliers of 49 or less.
    /// </summary>
    private int m_WinShowState = 0;
    public int WinShowState
    {
        get { return m_WinShowState; }
    }

    private int m_TotalScore;
    private int m_TotalBet;
    /// <summary>
    /// Win-to-bet multiplier supplied by the caller; it must be set before ShowScoreAnim and
    /// StartWinShowBGM, since both pick their tier from it rather than from the score.
    /// </summary>
    private float m_Scoremulti;
    public float ScoreMulti
    {
        get { return m_Scoremulti; }
        set { m_Scoremulti = value; }
    }
    private float m_tempScore;
    /// <summary>
    /// Reading returns the stored total; writing only redraws the digits and does not change
    /// m_TotalScore.
    /// </summary>
    public int value
    {
        get { return m_TotalScore; }
        set { SetNumber(value); }
    }
    /// <summary>
    /// m_AddScore is the increment for the current frame; the three below are per-frame increments
    /// used while the running value is in band 1 (up to 99 times the bet), band 2 (up to 999 times
    /// the bet) and band 3.
    /// </summary>
    private float m_AddScore;
    private float m_AddScore_First;
    private float m_AddScore_Second;
    private float m_AddScore_Third;

    /// <summary>
    /// m_AnimTime caps the counting frames, m_Tick counts them, and m_TickBgm counts frames since
    /// StartWinShowBGM.
    /// </summary>
    private int m_AnimTime;
    private int m_Tick;
    private int m_TickBgm;
    /// <summary>
    /// Stores the total, bet and callback, then either shows the total at once (multiplier 49 or
    /// less), stops with the counter at zero (turbo), or derives per-band increments and starts
    /// counting.
    /// </summary>
    public void ShowScoreAnim(bool _isTurbo, int _Score, int _Bet, m_delegate _WinShowEnd)
    {
        m_TotalScore = _Score;
        m_TotalBet = _Bet;
        m_WinShowEnd = _WinShowEnd;
        m_CloseEndState = 0;
        m_WinShowState = 0;
        // Small wins skip counting: the you-win sprite is shown, the digits jump to the total and
        // the callback fires before returning.
        if (m_Scoremulti <= 49)
        {
            m_YouWin.spriteName = "msg_youwin";
            m_YouWin.MakePixelPerfect();
            m_YouWin.alpha = 1;
            SetNumber(m_TotalScore);
            SoundPlayer.PlaySound(m_YouWinSound, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

            if (m_WinShowEnd != null)
                m_WinShowEnd();
            return;
        }
        else
            m_YouWin.alpha = 0;
        // The running value restarts at zero before the turbo check, so a GotoScoreRunEnd call
        // after a turbo start compares from band 1.
        m_tempScore = 0;
        // Turbo returns before any increment or tick cap is set, so no counting is started here.
        if (_isTurbo == true)
            return;

        // Multipliers 50 to 99 count in one band; dividing by 88 with a 90-frame cap lets the
        // total be reached before the cap.
        if (m_Scoremulti <= 99)
        {
            m_AnimTime = 90;
            m_AddScore_First = m_TotalScore / 88.0f;
            // The increment's integer part is moved off multiples of five: a floor divisible by 5
            // gets +1, a ceiling divisible by 5 gets +2. For a total of 880 the step 10.0 becomes
            // 11, so the count reaches 880 at frame 80; a step of 9.5 becomes 11.5. The same rule
            // is applied to every increment below.
            if (Mathf.FloorToInt(m_AddScore_First) % 5 == 0)
            {
                m_AddScore_First++;
            }
            else if (Mathf.CeilToInt(m_AddScore_First) % 5 == 0)
            {
                m_AddScore_First += 2;
            }
        }
        else if (m_Scoremulti > 99 && m_Scoremulti <= 999)
        {
            // Multipliers 100 to 999 use two bands and up to 180 frames; below 119 close-end state
            // 2 moves CheckSound's switch to band 2 earlier.
            if (m_Scoremulti < 100 + 19)
                m_CloseEndState = 2;
            m_AnimTime = 90 * 2;
            // Band 1 covers 99 times the bet in about 87 frames and band 2 the remainder in about
            // 93. Example: bet 10 and total 2000 give 990/87 ≈ 11.38 and 1010/93 ≈ 10.86, which
            // the next check raises to 11.38.
            m_AddScore_First = 99 * m_TotalBet / 87.0f;
            if (Mathf.FloorToInt(m_AddScore_First) % 5 == 0)
            {
                m_AddScore_First++;
            }
            else if (Mathf.CeilToInt(m_AddScore_First) % 5 == 0)
            {
                m_AddScore_First += 2;
            }
            m_AddScore_Second = (m_TotalScore - 99 * m_TotalBet) / 93.0f;
            // A later band never counts more slowly than the one before it.
            if (m_AddScore_Second < m_AddScore_First)
                m_AddScore_Second = m_AddScore_First;
            if (Mathf.FloorToInt(m_AddScore_Second) % 5 == 0)
            {
                m_AddScore_Second++;
            }
            else if (Mathf.CeilToInt(m_AddScore_Second) % 5 == 0)
            {
                m_AddScore_Second += 2;
            }
        }
        else if (m_Scoremulti > 999)
        {
            // Multipliers above 999 use three bands and up to 360 frames; below 1019 close-end
            // state 3 moves the switch to band 3 earlier.
            if (m_Scoremulti < 1000 + 19)
                m_CloseEndState = 3;
            m_AnimTime = 90 * 4;
            m_AddScore_First = 99 * m_TotalBet / 86.0f;
            if (Mathf.FloorToInt(m_AddScore_First) % 5 == 0)
            {
                m_AddScore_First++;
            }
            else if (Mathf.CeilToInt(m_AddScore_First) % 5 == 0)
            {
                m_AddScore_First += 2;
            }
            // Band 2 spans 99 to 999 times the bet, so its increment depends only on the bet: 900
            // times the bet over 93 frames.
            m_AddScore_Second = (999 * m_TotalBet - 99 * m_TotalBet) / 93.0f;
            if (m_AddScore_Second < m_AddScore_First)
                m_AddScore_Second = m_AddScore_First;
            if (Mathf.FloorToInt(m_AddScore_Second) % 5 == 0)
            {
                m_AddScore_Second++;
            }
            else if (Mathf.CeilToInt(m_AddScore_Second) % 5 == 0)
            {
                m_AddScore_Second += 2;
            }
            // Band 3 spreads the remainder above 999 times the bet over about 181 frames.
            m_AddScore_Third = (m_TotalScore - 999 * m_TotalBet) / 181.0f;
            if (m_AddScore_Third < m_AddScore_Second)
                m_AddScore_Third = m_AddScore_Second;
            if (Mathf.FloorToInt(m_AddScore_Third) % 5 == 0)
            {
                m_AddScore_Third++;
            }
            else if (Mathf.CeilToInt(m_AddScore_Third) % 5 == 0)
            {
                m_AddScore_Third += 2;
            }
        }
        // Counting starts on the next Update, but advances only while m_isCheckSound is set by
        // StartWinShowBGM.
        m_Tick = 0;
        m_IsPlaying = true;
    }
    public AudioClip m_YouWinSound;

    /// <summary>
    /// Each sound array is indexed by tier: 0 for band 1, 1 for band 2, 2 for band 3.
    /// </summary>
    public AudioClip[] m_WinBgMusic;
    public AudioClip[] m_CollectSounds;
    public AudioClip[] m_FountainSounds;
    public AudioClip[] m_FireWorkSounds;
    public AudioClip m_CollectEndSound;
    public AudioClip[] m_WinVoiceSounds;
    private AudioSource m_tWinVoiceSound;
    // Loop sounds
    private AudioSource[] m_LoopSounds_WinBgMusic = new AudioSource[3];
    /// <summary>
    /// Each slot holds the source playing for the matching band, or null; a non-null slot is how
    /// CheckSound knows that band's sound already started.
    /// </summary>
    private AudioSource[] m_LoopSounds_Collect = new AudioSource[3];
    private AudioSource[] m_LoopSounds_Fountain = new AudioSource[3];
    private AudioSource[] m_LoopSounds_FireWork = new AudioSource[3];
    /// <summary>
    /// Gates all of Update, score counting included; set by StartWinShowBGM and cleared when the
    /// music slot expires or StopSound(false) runs.
    /// </summary>
    private bool m_isCheckSound = false;

    /// <summary>
    /// Plays the music for the current multiplier tier (multipliers of 49 or less also use track 0)
    /// and restarts the frame count Update uses to release the slot.
    /// </summary>
    public void StartWinShowBGM()
    {
        if (m_Scoremulti <= 99)
            m_LoopSounds_WinBgMusic[0] = SoundPlayer.PlaySound(m_WinBgMusic[0], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        else if (m_Scoremulti > 99 && m_Scoremulti <= 999)
            m_LoopSounds_WinBgMusic[1] = SoundPlayer.PlaySound(m_WinBgMusic[1], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        else if (m_Scoremulti > 999)
            m_LoopSounds_WinBgMusic[2] = SoundPlayer.PlaySound(m_WinBgMusic[2], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        m_TickBgm = 0;
        m_isCheckSound = true;
    }
    /// <summary>
    /// Skips the count to the end: compares the band the running value reached with the band of the
    /// total, stops what must stop, fires sounds and animator triggers for skipped bands, then
    /// shows the total and calls the callback.
    /// </summary>
    public void GotoScoreRunEnd()
    {
        m_Tick = 0;
        m_IsPlaying = false;
        AudioSource _audioSource = SoundPlayer.PlaySound(m_CollectEndSound, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

        if (m_tempScore <= 99 * m_TotalBet)
        {
            if (m_TotalScore <= 99 * m_TotalBet)
            {
                StopSound(true);
                // Only with the manager's turbo flag does a total inside band 1 get the band-1
                // voice, firework and fountain here; that fountain source is kept in slot 1.
                if (m_Mother.isTurbo == true)
                {
                    m_tWinVoiceSound = SoundPlayer.PlaySound(m_WinVoiceSounds[0], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                    AudioSource _FIreWorkSource = SoundPlayer.PlaySound(m_FireWorkSounds[0], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                    m_LoopSounds_Fountain[1] = SoundPlayer.PlaySound(m_FountainSounds[0], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
            }
            else if (m_TotalScore > 99 * m_TotalBet && m_TotalScore <= 999 * m_TotalBet)
            {
                // Total lies in band 2: band-1 collect and fountain stop, the animator goes to
                // SuperWin with GotoMegaWin cleared, and band-2 voice, firework and fountain play.
                StopSound_Type("BigWin");
                m_Mother.m_WinShowAnimEffect.m_WinShowAnim.SetTrigger("SuperWin");
                m_Mother.m_WinShowAnimEffect.m_WinShowAnim.SetBool("GotoSuperWin", true);
                m_Mother.m_WinShowAnimEffect.m_WinShowAnim.SetBool("GotoMegaWin", false);
                if (m_tWinVoiceSound != null)
                    m_tWinVoiceSound.Stop();
                m_tWinVoiceSound = SoundPlayer.PlaySound(m_WinVoiceSounds[1], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                AudioSource _FIreWorkSource = SoundPlayer.PlaySound(m_FireWorkSounds[1], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                m_LoopSounds_Fountain[1] = SoundPlayer.PlaySound(m_FountainSounds[1], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
            else if (m_TotalScore > 999 * m_TotalBet)
            {
                // Total lies in band 3: the show jumps from band 1 straight to MegaWin, with
                // GotoSuperWin cleared.
                StopSound_Type("BigWin");
                m_Mother.m_WinShowAnimEffect.m_WinShowAnim.SetTrigger("MegaWin");
                m_Mother.m_WinShowAnimEffect.m_WinShowAnim.SetBool("GotoSuperWin", false);
                m_Mother.m_WinShowAnimEffect.m_WinShowAnim.SetBool("GotoMegaWin", true);
                if (m_tWinVoiceSound != null)
                    m_tWinVoiceSound.Stop();
                m_tWinVoiceSound = SoundPlayer.PlaySound(m_WinVoiceSounds[2], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                AudioSource _FIreWorkSource = SoundPlayer.PlaySound(m_FireWorkSounds[2], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                m_LoopSounds_Fountain[2] = SoundPlayer.PlaySound(m_FountainSounds[2], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
        }
        else if (m_tempScore > 99 * m_TotalBet && m_tempScore <= 999 * m_TotalBet)
        {
            // Running value already in band 2: if the total is also there only the collect loops
            // stop, otherwise band-2 sources stop and the band-3 effects start.
            if (m_TotalScore > 99 * m_TotalBet && m_TotalScore <= 999 * m_TotalBet)
            {
                StopSound(true);
            }
            else if (m_TotalScore > 999 * m_TotalBet)
            {
                StopSound_Type("SuperWin");
                m_Mother.m_WinShowAnimEffect.m_WinShowAnim.SetTrigger("MegaWin");
                m_Mother.m_WinShowAnimEffect.m_WinShowAnim.SetBool("GotoMegaWin", true);
                if (m_tWinVoiceSound != null)
                    m_tWinVoiceSound.Stop();
                m_tWinVoiceSound = SoundPlayer.PlaySound(m_WinVoiceSounds[2], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                AudioSource _FIreWorkSource = SoundPlayer.PlaySound(m_FireWorkSounds[2], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                m_LoopSounds_Fountain[2] = SoundPlayer.PlaySound(m_FountainSounds[2], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
        }
        else if (m_tempScore > 999 * m_TotalBet)
        {
            // Already in band 3, so only the collect loops stop; fountain and music continue.
            StopSound(true);
        }

        m_tempScore = m_TotalScore;
        SetNumber(m_TotalScore);
        if (m_WinShowEnd != null)
            m_WinShowEnd();
    }
    /// <summary>
    /// Stops the collect and fountain sources for one tier named "BigWin", "SuperWin" or "MegaWin"
    /// (slots 0, 1, 2) and clears its slots; the firework entry is cleared without Stop, and any
    /// other string does nothing.
    /// </summary>
    public void StopSound_Type(string _type)
    {
        if (_type == "BigWin")
        { //BigWin
            if (m_LoopSounds_Collect[0] != null)
            {
                m_LoopSounds_Collect[0].Stop();
                m_LoopSounds_Collect[0] = null;
            }
            if (m_LoopSounds_Fountain[0] != null)
            {
                m_LoopSounds_Fountain[0].Stop();
                m_LoopSounds_Fountain[0] = null;
            }
            if (m_LoopSounds_FireWork[0] != null)
            {
                m_LoopSounds_FireWork[0] = null;
            }
        }
        else if (_type == "SuperWin")
        {
            if (m_LoopSounds_Collect[1] != null)
            {
                m_LoopSounds_Collect[1].Stop();
                m_LoopSounds_Collect[1] = null;
            }
            if (m_LoopSounds_Fountain[1] != null)
            {
                m_LoopSounds_Fountain[1].Stop();
                m_LoopSounds_Fountain[1] = null;
            }
            if (m_LoopSounds_FireWork[1] != null)
            {
                m_LoopSounds_FireWork[1] = null;
            }
        }
        else if (_type == "MegaWin")
        {
            if (m_LoopSounds_Collect[2] != null)
            {
                m_LoopSounds_Collect[2].Stop();
                m_LoopSounds_Collect[2] = null;
            }
            if (m_LoopSounds_Fountain[2] != null)
            {
                m_LoopSounds_Fountain[2].Stop();
                m_LoopSounds_Fountain[2] = null;
            }
            if (m_LoopSounds_FireWork[2] != null)
            {
                m_LoopSounds_FireWork[2] = null;
            }
        }
    }
    /// <summary>
    /// Always stops every collect loop; with false it also stops music still playing, which clears
    /// m_isCheckSound and so halts Update's counting, then stops fountains and clears firework
    /// entries without stopping them.
    /// </summary>
    public void StopSound(bool _justStopCollect)
    {
        if (m_LoopSounds_Collect[0] != null)
        {
            m_LoopSounds_Collect[0].Stop();
            m_LoopSounds_Collect[0] = null;
        }
        if (m_LoopSounds_Collect[1] != null)
        {
            m_LoopSounds_Collect[1].Stop();
            m_LoopSounds_Collect[1] = null;
        }
        if (m_LoopSounds_Collect[2] != null)
        {
            m_LoopSounds_Collect[2].Stop();
            m_LoopSounds_Collect[2] = null;
        }
        if (_justStopCollect == true)
            return;
        if (m_LoopSounds_WinBgMusic[0] != null)
        {
            if (m_LoopSounds_WinBgMusic[0].isPlaying == true)
                m_LoopSounds_WinBgMusic[0].Stop();
            m_LoopSounds_WinBgMusic[0] = null;
            m_isCheckSound = false;
            m_TickBgm = 0;
        }
        if (m_LoopSounds_WinBgMusic[1] != null)
        {
            if (m_LoopSounds_WinBgMusic[1].isPlaying == true)
                m_LoopSounds_WinBgMusic[1].Stop();
            m_LoopSounds_WinBgMusic[1] = null;
            m_isCheckSound = false;
            m_TickBgm = 0;
        }
        if (m_LoopSounds_WinBgMusic[2] != null)
        {
            if (m_LoopSounds_WinBgMusic[2].isPlaying == true)
                m_LoopSounds_WinBgMusic[2].Stop();
            m_LoopSounds_WinBgMusic[2] = null;
            m_isCheckSound = false;
            m_TickBgm = 0;
        }
        if (m_LoopSounds_Fountain[0] != null)
        {
            m_LoopSounds_Fountain[0].Stop();
            m_LoopSounds_Fountain[0] = null;
        }
        if (m_LoopSounds_Fountain[1] != null)
        {
            m_LoopSounds_Fountain[1].Stop();
            m_LoopSounds_Fountain[1] = null;
        }
        if (m_LoopSounds_Fountain[2] != null)
        {
            m_LoopSounds_Fountain[2].Stop();
            m_LoopSounds_Fountain[2] = null;
        }
        if (m_LoopSounds_FireWork[0] != null)
        {
            m_LoopSounds_FireWork[0] = null;
        }
        if (m_LoopSounds_FireWork[1] != null)
        {
            m_LoopSounds_FireWork[1] = null;
        }
        if (m_LoopSounds_FireWork[2] != null)
        {
            m_LoopSounds_FireWork[2] = null;
        }
    }
    /// <summary>
    /// After StartWinShowBGM, counts music frames and releases the music slot at the tier's limit;
    /// while counting, adds the band increment, updates sounds and digits, and ends at the tick cap
    /// or on reaching the total.
    /// </summary>
    private void Update()
    {
        if (m_isCheckSound == false)
            return;
        m_TickBgm++;
        // Limits of 265, 368 and 563 are counted in Update calls, so their length in seconds
        // follows the frame rate; the source is dropped without Stop, and clearing m_isCheckSound
        // also stops any counting still in progress.
        if (m_LoopSounds_WinBgMusic[0] != null && m_TickBgm == 265)
        {
            m_isCheckSound = false;
            m_LoopSounds_WinBgMusic[0] = null;
        }
        else if (m_LoopSounds_WinBgMusic[1] != null && m_TickBgm == 368)
        {
            m_isCheckSound = false;
            m_LoopSounds_WinBgMusic[1] = null;
        }
        else if (m_LoopSounds_WinBgMusic[2] != null && m_TickBgm == 563)
        {
            m_isCheckSound = false;
            m_LoopSounds_WinBgMusic[2] = null;
        }
        if (m_IsPlaying == false)
            return;
        ++m_Tick;

        // The band is chosen from the value before this frame's add, so the frame that crosses 99
        // times the bet still uses the lower increment; close-end states do not affect this
        // choice.
        if (m_tempScore <= 99 * m_TotalBet)
            m_AddScore = m_AddScore_First;
        else if (m_tempScore > 99 * m_TotalBet && m_tempScore <= 999 * m_TotalBet)
            m_AddScore = m_AddScore_Second;
        else if (m_tempScore > 999 * m_TotalBet)
            m_AddScore = m_AddScore_Third;

        m_tempScore += m_AddScore;
        CheckSound();
        // Digits show the floored running value; the fraction carries into later frames.
        SetNumber(Mathf.FloorToInt(m_tempScore));

        // The running value may overshoot the total, so the exact total is drawn on completion.
        if (m_Tick == m_AnimTime || m_tempScore >= m_TotalScore)
        {
            SetNumber(m_TotalScore);
            m_IsPlaying = false;
            StopSound(true);
            AudioSource _audioSource = SoundPlayer.PlaySound(m_CollectEndSound, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            if (m_WinShowEnd != null)
                m_WinShowEnd();
        }
    }
    /// <summary>
    /// Works out the band from the running value and close-end state, sets WinShowState, and starts
    /// each band's looping collect, voice, fountain and firework once, stopping the previous band's
    /// sources and firing the animator trigger on entry.
    /// </summary>
    private void CheckSound()
    {
        // && binds tighter than ||, so each test is a set of alternatives. With state 2, band 1
        // lasts up to 84 times the bet; since this test runs first, values between 79 and 84 times
        // the bet stay in band 1 though the band-2 test would match. Example: bet 10 and
        // multiplier 110 switch at 840 instead of 990.
        if ((m_CloseEndState == 0 || m_CloseEndState == 3) && m_tempScore <= 99 * m_TotalBet ||
            m_CloseEndState == 2 && m_tempScore <= 84 * m_TotalBet)
        {
            m_WinShowState = 1;
            if (m_LoopSounds_Collect[0] == null)
            {
                m_LoopSounds_Collect[0] = SoundPlayer.PlaySound(m_CollectSounds[0], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                m_tWinVoiceSound = SoundPlayer.PlaySound(m_WinVoiceSounds[0], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
            if (m_LoopSounds_Fountain[0] == null)
                m_LoopSounds_Fountain[0] = SoundPlayer.PlaySound(m_FountainSounds[0], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            if (m_LoopSounds_FireWork[0] == null)
                m_LoopSounds_FireWork[0] = SoundPlayer.PlaySound(m_FireWorkSounds[0], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }
        else if (m_CloseEndState == 0 && m_tempScore > 99 * m_TotalBet && m_tempScore <= 999 * m_TotalBet ||
                m_CloseEndState == 2 && m_tempScore > 79 * m_TotalBet && m_tempScore <= 999 * m_TotalBet ||
                m_CloseEndState == 3 && m_tempScore > 99 * m_TotalBet && m_tempScore <= 979 * m_TotalBet)
        {
            m_WinShowState = 2;
            // A null collect slot marks first entry into band 2; the animator trigger and voice
            // change happen only then, not every frame.
            if (m_LoopSounds_Collect[1] == null)
            {
                if (m_LoopSounds_Collect[0] != null)
                {
                    m_LoopSounds_Collect[0].Stop();
                    m_LoopSounds_Collect[0] = null;
                }
                m_Mother.m_WinShowAnimEffect.m_WinShowAnim.SetTrigger("SuperWin");
                m_Mother.m_WinShowAnimEffect.m_WinShowAnim.SetBool("GotoSuperWin", true);
                m_LoopSounds_Collect[1] = SoundPlayer.PlaySound(m_CollectSounds[1], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                if (m_tWinVoiceSound != null)
                    m_tWinVoiceSound.Stop();
                m_tWinVoiceSound = SoundPlayer.PlaySound(m_WinVoiceSounds[1], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
            if (m_LoopSounds_Fountain[1] == null)
            {
                if (m_LoopSounds_Fountain[0] != null)
                {
                    m_LoopSounds_Fountain[0].Stop();
                    m_LoopSounds_Fountain[0] = null;
                }
                m_LoopSounds_Fountain[1] = SoundPlayer.PlaySound(m_FountainSounds[1], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
            if (m_LoopSounds_FireWork[1] == null)
            {
                if (m_LoopSounds_FireWork[0] != null)
                {
                    m_LoopSounds_FireWork[0].Stop();
                    m_LoopSounds_FireWork[0] = null;
                }
                m_LoopSounds_FireWork[1] = SoundPlayer.PlaySound(m_FireWorkSounds[1], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
        }
        else if (m_CloseEndState == 0 && m_tempScore > 999 * m_TotalBet ||
                m_CloseEndState == 3 && m_tempScore > 979 * m_TotalBet)
        {
            // Band 3 starts above 999 times the bet, or above 979 times it with state 3; with
            // state 2 no band-3 test matches.
            m_WinShowState = 3;
            if (m_LoopSounds_Collect[2] == null)
            {
                if (m_LoopSounds_Collect[1] != null)
                {
                    m_LoopSounds_Collect[1].Stop();
                    m_LoopSounds_Collect[1] = null;
                }
                m_Mother.m_WinShowAnimEffect.m_WinShowAnim.SetTrigger("MegaWin");
                m_Mother.m_WinShowAnimEffect.m_WinShowAnim.SetBool("GotoMegaWin", true);
                m_LoopSounds_Collect[2] = SoundPlayer.PlaySound(m_CollectSounds[2], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                if (m_tWinVoiceSound != null)
                    m_tWinVoiceSound.Stop();
                m_tWinVoiceSound = SoundPlayer.PlaySound(m_WinVoiceSounds[2], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
            if (m_LoopSounds_Fountain[2] == null)
            {
                if (m_LoopSounds_Fountain[1] != null)
                {
                    m_LoopSounds_Fountain[1].Stop();
                    m_LoopSounds_Fountain[1] = null;
                }
                m_LoopSounds_Fountain[2] = SoundPlayer.PlaySound(m_FountainSounds[2], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
            if (m_LoopSounds_FireWork[2] == null)
            {
                if (m_LoopSounds_FireWork[1] != null)
                {
                    m_LoopSounds_FireWork[1].Stop();
                    m_LoopSounds_FireWork[1] = null;
                }
                m_LoopSounds_FireWork[2] = SoundPlayer.PlaySound(m_FireWorkSounds[2], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
        }
    }
    private int index_x;
    /// <summary>
    /// Writes the decimal digits into pooled sprites centered on this object: digit i sits at
    /// -(len-1)*width/2 + i*width using integer division. Example: 4 digits at width 25 give -37,
    /// -12, 13, 38.
    /// </summary>
    private void SetNumber(int iNum)
    {
        m_strNumber = iNum.ToString();

        // New units are children of this object created at this widget's depth; the pool never
        // shrinks.
        while (m_listNumber.Count < m_strNumber.Length)
            m_listNumber.Add(new NumberUnit(NGUITools.AddChild(gameObject), m_Atlas, _iDepth));

        for (index_x = 0; index_x < m_strNumber.Length; ++index_x)
        {
            m_listNumber[index_x].SetPosX((-(m_strNumber.Length - 1) * m_iWidth / 2) + (index_x) * m_iWidth);
            m_listNumber[index_x].SetNumber(m_sPreName, m_strNumber.Substring(index_x, 1));
        }

        // Units left over from a longer earlier number are hidden by alpha rather than removed.
        for (index_x = m_strNumber.Length; index_x < m_listNumber.Count; ++index_x)
            m_listNumber[index_x].SetAlpha(0);
    }

    /// <summary>
    /// Maps a value to a step by digit count: 1 below 10 (negatives included), 2 for 10–99, 20 for
    /// 100–999, 30 for 1000–9999, 40 for five digits, 50 from 100000 to 99999999, and 60 from
    /// 100000000.
    /// </summary>
    private int GetScoreArea(int _ScoreNum)
    {
        int _Scorenum = 1;
        if (_ScoreNum >= 100000000)
            _Scorenum = 60;
        else if (_ScoreNum >= 100000)
            _Scorenum = 50;
        else if (_ScoreNum >= 10000)
            _Scorenum = 40;
        else if (_ScoreNum >= 1000)
            _Scorenum = 30;
        else if (_ScoreNum >= 100)
            _Scorenum = 20;
        else if (_ScoreNum >= 10)
            _Scorenum = 2;
        return _Scorenum;
    }

    /// <summary>
    /// Wraps one digit sprite; it stays inactive until its first SetNumber call.
    /// </summary>
    public class NumberUnit
    {
        private UISprite m_sprite;
        private Transform m_tm;

        private Vector2 m_V2Pos;

        /// <summary>
        /// Renames the given object and adds a UISprite with the shared atlas and depth.
        /// </summary>
        public NumberUnit(GameObject obj, UIAtlas atlas, int iDepth)
        {
            obj.name = "NumberUnit";
            m_sprite = obj.AddComponent<UISprite>();
            m_sprite.atlas = atlas;
            m_sprite.depth = iDepth;

            m_tm = obj.transform;

            obj.SetActive(false);
        }

        public void SetNumber(string sName, string sNum)
        {
            SetAlpha(1);
            m_sprite.gameObject.SetActive(true);
            m_sprite.spriteName = sName + sNum;
            m_sprite.MakePixelPerfect();
        }

        public void SetPosX(int X)
        {
            // Assigning the Vector2 back to the Vector3 localPosition replaces x, keeps y and sets
            // z to 0.
            m_V2Pos = m_tm.localPosition;
            m_V2Pos.x = X;
            m_tm.localPosition = m_V2Pos;
        }

        public void SetAlpha(float fAlpha)
        {
            m_sprite.alpha = fAlpha;
        }
    }
}
