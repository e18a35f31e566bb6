/*
 * Runs one card deal across a closed row, a revealed card and an open row, timed by per-frame
 * counters. Show checks a card and then either starts the deal from NoAction or, from Idle, first
 * sends the shown card out. CardShow's exit callback then files that card into the open row and
 * calls Show again. Update steps through Start, Show, an optional CatMsg and Result, waiting for
 * the cat's m_iStep to reach -1 and for CardShow to return to NoAction. After Reset, InitCloseCard
 * must run before any card is shown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game53
{
  public class CardMgr : MonoBehaviour
  {
    public CardShow m_ShowCard;
    public CardMove m_ColseCard;
    public CardMove m_OpenCard;
    public float m_fOffset;
    public CatChatMgr m_Cat;
    public SuccessEffectMgr m_SuccessEffect;
    public enuStatus m_enuStatus = enuStatus.Reset;
    int m_iTimer = 0;
    /// <summary>
    /// Current deal, with -1 for none. ShowCardExitEnd replays these values, so they must stay set
    /// while the previous card exits.
    /// </summary>
    int m_iCard = -1, m_iColor = -1;
    enuCardType m_eType = enuCardType.Clear;
    enuCardState m_eState = enuCardState.Clear;
    [System.NonSerialized]
    public List<CardColorData> m_CardColorDatas = new List<CardColorData>();
    bool m_bShowCard = false;

    public static float m_fBlack = 0.3f;

    public delegate void VoidDelegate();
    public VoidDelegate OnShowCardFinish = null;

    /// <summary>
    /// The callbacks are wired here, before any row can move. Slot i gets its id only when its card
    /// texture exists, and each non-null word texture index becomes a valid color; for example,
    /// words at 0 and 3 allow colors 0 and 3 only.
    /// </summary>
    void Awake()
    {
      m_ColseCard.onShowCard = onShowCard;
      m_ShowCard.onExitEnd = this.ShowCardExitEnd;

      int i, j = 0;
      for (i = 0; i < m_ShowCard.m_CardTexture.Length; i++) {
        CardColorData Color = new CardColorData();
        if(m_ShowCard.m_CardTexture[i].m_Card != null){
          Color.m_iCardID = i;
        }

        for (j = 0; j < m_ShowCard.m_CardTexture[i].m_Word.Length; j++) {
          if(m_ShowCard.m_CardTexture[i].m_Word[j] != null){            
              Color.m_iCardColor.Add(j);
          }
        }
        m_CardColorDatas.Add(Color);
      }
    }

    bool m_bSpecialCardShow = false;
    bool m_bStopSuccessEffect = false;
    void Update()
    {
      if (m_enuStatus == enuStatus.NoAction
        || m_enuStatus == enuStatus.Idle
        || m_enuStatus == enuStatus.Reset
        ) return;

      if (m_enuStatus == enuStatus.Start) {
        m_iTimer++;
        // Lerp clamps, so the closed card reaches full alpha at frame 10 and holds there while the
        // cat is busy.
        m_ColseCard.SetFirstCloseCardShow(Mathf.Lerp(0, 1, m_iTimer / 10f));
        if (m_iTimer > 10
          && m_Cat.m_iStep == -1
          ) {
          m_iTimer = 0;
          m_enuStatus = enuStatus.Show;
          m_bShowCard = false;
        }

      } else if (m_enuStatus == enuStatus.Show) {
        m_iTimer++;
        // Starts the closed row slide. The card is revealed later, when CardMove calls onShowCard,
        // which sets m_bShowCard.
        if (m_iTimer == 15) {
          m_ColseCard.MoveCloseCard();

          if (OnShowCardFinish != null) {
            OnShowCardFinish();
          }
        
        } else if (m_iTimer > 15
          && m_Cat.m_iStep == -1
          && m_bShowCard
          && m_ShowCard.m_Status == CardShow.enuStatus.NoAction
          ) {
          // Reached after the reveal animation ends. None skips the cat, Fail sends the cat out
          // and goes straight to Result, and other states get a cat message first.
          m_ShowCard.SetSpecial(m_bSpecialCardShow);
          if (m_eType == enuCardType.None) {
            m_enuStatus = enuStatus.Result;

          } else { 
            if (m_eState == enuCardState.Fail) {
              m_Cat.Out();
              m_enuStatus = enuStatus.Result;
            } else {
              m_enuStatus = enuStatus.CatMsg;
            }          
          }
          m_iTimer = 0;
        }
      } else if (m_enuStatus == enuStatus.CatMsg) {
        m_iTimer++;
        if (m_iTimer == 1) {
          m_Cat.In();
        } else if (m_iTimer > 1
          && m_Cat.m_iStep == -1
          ) {
          m_Cat.Chat(m_eType, m_eState);
          m_enuStatus = enuStatus.Result;
          m_iTimer = 0;
        }
      } else if (m_enuStatus == enuStatus.Result) {
        m_iTimer++;
        // Non-success results reach Idle at frame 3. Success waits until frame 30, then opens the
        // overlay and plays the effect for the card type.
        if (m_iTimer == 3) {
          if (m_eState != enuCardState.Success) {
            m_enuStatus = enuStatus.Idle;
            m_iTimer = 0;
          }
        } else if (m_iTimer == 30) {
          m_enuStatus = enuStatus.Idle;
          m_iTimer = 0;
          if (m_eState == enuCardState.Success) {
            m_ShowCard.SetSpecialOpen(true);
            m_SuccessEffect.Play(m_eType);
            m_bStopSuccessEffect = false;
          }
        }
      }
    }

    void onShowCard(float e_fPosX)
    {
      m_ShowCard.Play(CardShow.enuStatus.In, e_fPosX, m_iCard, m_iColor, m_eType, m_eState);
      m_ColseCard.Add();
      m_bShowCard = true;
    }

    /// <summary>
    /// Called at CardShow's m_iOutTick. The leaving card is appended to the open row while room
    /// remains, otherwise the row slides; dropping to NoAction lets Show start a fresh deal with
    /// the values stored earlier.
    /// </summary>
    void ShowCardExitEnd(int e_iCard, int e_iColor, enuCardType e_eType, enuCardState e_eState)
    {
      if (!m_OpenCard.IsFull()) {
        m_OpenCard.Add(e_iCard, e_iColor, e_eType, e_eState);
      } else {
        m_OpenCard.MoveOpenCard(e_iCard, e_iColor, e_eType, e_eState);
      }
      if (!CheckWaitState(e_eType, e_eState)) {
        m_OpenCard.ResetWait();
      }

      m_iTimer = 0;
      m_enuStatus = enuStatus.NoAction;
      Show(m_iCard, m_iColor, m_eType, m_eState, m_bSpecialCardShow);
    }

    static bool m_bReset = false;
    /// <summary>
    /// Returns true only for Three, TwoCombine or TwoOrder states that are neither Fail nor
    /// Success, and only while the shared m_bReset is false.
    /// </summary>
    public static bool CheckWaitState(enuCardType e_eType, enuCardState e_eState)
    {
      if (m_bReset) return false;

      if (e_eType == enuCardType.Three
          || e_eType == enuCardType.TwoCombine
          || e_eType == enuCardType.TwoOrder
        ) {

        if (e_eState == enuCardState.Fail
            || e_eState == enuCardState.Success
          ) {
          return false;
        }
        return true;
      }
      return false;
    }


    bool m_bInit = false;
    public void InitCloseCard()
    {
      // Works only in Reset. Rows are positioned once, then four Add calls fill idle closed units
      // from the last index down.
      if (m_enuStatus != enuStatus.Reset) return;

      if (!m_bInit) {
        m_ColseCard.Init();
        m_ColseCard.transform.localPosition = new Vector3(m_fOffset + 80, 0, 0);

        m_OpenCard.Init();
        m_OpenCard.transform.localPosition = new Vector3(-m_fOffset, 0, 0);

        m_bInit = true;
      }

      for (int i = 0; i < 4; i++)
        m_ColseCard.Add();

      m_ShowCard.Init(m_fOffset);
      m_enuStatus = enuStatus.NoAction;
    }

    public void Reset()
    {
      m_ShowCard.Reset();
      m_ColseCard.Reset();
      m_OpenCard.Reset();
      m_SuccessEffect.Reset();
      m_Cat.Reset();
      
      m_enuStatus = enuStatus.Reset;
      m_bStopSuccessEffect = false;
      m_iTimer = 0;
      m_iCard = -1;
      m_iColor = -1;
      m_eType = enuCardType.Clear;
      m_eState = enuCardState.Clear;
    }

    #region 示意發牌
    /// <summary>
    /// An id missing from m_CardColorDatas means no card: the finish callback fires, then a stored
    /// Success followed by GetBonus only stops the success message, while anything else clears the
    /// cat, open row waits and effect. A listed card also needs a listed color. From NoAction the
    /// deal starts at once; from Idle the shown card exits first and ShowCardExitEnd calls Show
    /// again with these values.
    /// </summary>
    public void Show(int e_iCard, int e_iColor, enuCardType e_eType, enuCardState e_eState, bool e_bSpecial)
    {
      if (m_CardColorDatas.FindIndex(a => a.m_iCardID.Equals(e_iCard)) == -1) 
      {      
        if (OnShowCardFinish != null) {
          OnShowCardFinish();
        }
        if (m_eState == enuCardState.Success 
          && e_eState == enuCardState.GetBonus) {
          m_bStopSuccessEffect = true;
          m_SuccessEffect.StopMsg();
        } else { 
          m_Cat.Out();
          m_OpenCard.ResetWait();
          ForceStopSuccess();
        }      
        return;
      }
      if (m_enuStatus == enuStatus.NoAction || m_enuStatus == enuStatus.Idle) {
        if(!m_CardColorDatas[e_iCard].m_iCardColor.Contains(e_iColor)){        
          Debug.Log("CardColorError:\t" + e_iCard + ",color:\t" + e_iColor);
          if (OnShowCardFinish != null) {
            OnShowCardFinish();
          }        
          return;
        }
        m_iCard = e_iCard;
        m_iColor = e_iColor;
        m_eType = e_eType;
        m_eState = e_eState;
        m_bSpecialCardShow = e_bSpecial;
        m_iTimer = 0;
        if (m_enuStatus == enuStatus.NoAction) {
          ForceStopSuccess();
          m_enuStatus = enuStatus.Start;
          m_ColseCard.SetFirstCloseCardShow(m_iColor);
        } else {
          // The exit callback fires at frame 6 when the open row is full, else at frame 15.
          m_ShowCard.m_iOutTick = m_OpenCard.IsFull() ? 6 : 15;
          m_ShowCard.Play(CardShow.enuStatus.Out, 30, -1, -1);
        }
      }
    }
    #endregion

    /// <summary>
    /// Only CanKeep or One set the shared m_bReset, which makes CheckWaitState false. The cat stays
    /// only when the incoming type equals the stored one, is Three, TwoCombine or TwoOrder, and the
    /// stored state is neither Fail nor Success.
    /// </summary>
    public void CatOut(enuCardType e_eType, enuCardState e_eState)
    {
      m_bReset = false;
      if (e_eState == enuCardState.CanKeep || e_eType == enuCardType.One) { 
        m_bReset = true;
        m_Cat.Out();
      
      } else if (m_eType != e_eType) {

          m_Cat.Out();
      
      } else if (m_eType == enuCardType.Three
        || m_eType == enuCardType.TwoCombine
        || m_eType == enuCardType.TwoOrder
        ) {

        if (m_eState == enuCardState.Fail
            || m_eState == enuCardState.Success
          ) {
          m_Cat.Out();
        }
      } else {
        m_Cat.Out();
      }
    }

    public void StopSuccessEffect()
    {
      if (m_bStopSuccessEffect)
        m_SuccessEffect.StopEffect();
    }

    /// <summary>
    /// Raises the flag first so that StopSuccessEffect really stops the effect, then clears the
    /// shown card's overlays.
    /// </summary>
    public void ForceStopSuccess()
    {
      m_bStopSuccessEffect = true;
      m_SuccessEffect.StopMsg();
      StopSuccessEffect();
      m_ShowCard.SetSpecialOpen(false);
      m_ShowCard.SetSpecial(false);   
    }

    public enum enuStatus
    {
      Reset,
      NoAction,
      Start,
      Show,
      Idle,
      CatMsg,
      Result,
    }
  }
}
