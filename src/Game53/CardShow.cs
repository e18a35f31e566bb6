/*
 * Animates the single revealed card. Play(In) slides it from the given x plus m_fOffset to 0 over
 * 15 frames and holds until frame 24. Play(Out) slides it to the given x minus the offset over 15
 * frames while fading the special overlay and darkening and shrinking the out sprite; it fires
 * onExitEnd at m_iOutTick and resets at frame 15. Play(NoAction) with a card draws it on the init
 * renderers, which the next Out hides once the out sprite appears.
 */
using UnityEngine;

namespace Game53
{
  public class CardShow : MonoBehaviour
  {
    int i;
    Vector2 m_Pos = Vector2.zero;
    public Animator m_Ani;
    public GameObject[] m_Show;    
    public Transform m_Trans;
    public Renderer[] m_CardRenderers;
    public CardTexture[] m_CardTexture;
    public enuStatus m_Status;
    private int m_iTimer = 0;
    private float m_fPosX = 0;

    public delegate void VoidDelegate(int e_iCard, int e_iColor, enuCardType e_eType, enuCardState e_eState);
    public VoidDelegate onExitEnd = null;

    int m_iCard = -1, m_iColor = -1;
    enuCardType m_eType;
    enuCardState m_eState;
    float m_fOffset;
    MaterialPropertyBlock m_PropertyBlock;
    void Awake()
    {
      m_PropertyBlock = new MaterialPropertyBlock();
    }

    float m_fAlpha = 1f;
    Color m_Color = new Color(1, 1, 1);
    float m_fColor = 1f;
    Vector3 m_Scale = Vector3.one;
    float m_fScale = 1;
    [HideInInspector]
    public int m_iOutTick = 0;

    public Transform m_OutCardRoot;
    public UISprite m_OutCard;
    public UISprite m_OutCardFrame;
    public UISprite m_OutCardWord;
    public UIWidget m_OutCardAddRoot;
    public GameObject[] m_OutCardAdd;
    public Renderer[] m_InitRenderers;

    bool m_bWait = false;
    bool m_bSpecialShow = false;
    void Update()
    {
      if (m_Status == enuStatus.NoAction) return;
      
      if (m_Status == enuStatus.In) {
        m_iTimer++;

        // Lerp clamps, so the card stops at 0 on frame 15, and NoAction follows at frame 24.
        m_Pos.x = Mathf.Lerp(m_fPosX, 0, m_iTimer / 15f);
        m_Trans.localPosition = m_Pos;

        if (m_iTimer == 24) {
          m_Status = enuStatus.NoAction;
          m_iTimer = 0;
        }
      } else if (m_Status == enuStatus.Out) {
        m_iTimer++;
        if (m_iTimer == 3) {
          // 等上方背後有一張牌顯示時才關掉原本的牌的顯示
          if (m_bInit) {
            for (i = 0; i < m_InitRenderers.Length; i++) {
              m_InitRenderers[i].gameObject.SetActive(false);
            }
            m_bInit = false;
          }
          m_Show[m_iColor].SetActive(false);
          m_OutCardRoot.gameObject.SetActive(true);
        }

        m_Pos.x = Mathf.Lerp(0, m_fPosX, m_iTimer / 15f);
        m_Trans.localPosition = m_Pos;


        // 特別牌
        m_fAlpha = m_bSpecialShow
          ? Mathf.Lerp(1, 0, m_iTimer / 15f)
          : 0;
        m_OutCardAddRoot.alpha = m_fAlpha;

        // 場上最後一張
        m_fColor = m_bWait ? 1 : Mathf.Lerp(1, CardMgr.m_fBlack, m_iTimer / 15f);
        m_Color.r = m_fColor;
        m_Color.g = m_fColor;
        m_Color.b = m_fColor;

        m_OutCard.color = m_Color;
        m_OutCardFrame.color = m_Color;
        m_OutCardWord.color = m_Color;

        // 縮小卡牌
        m_fScale = Mathf.Lerp(1, 0.9f, m_iTimer / 15f);
        m_Scale.x = m_fScale;
        m_Scale.y = m_fScale;
        m_Scale.z = m_fScale;
        m_OutCardRoot.localScale = m_Scale;

        // Checked before the frame-15 reset, so with m_iOutTick at 15 the callback still sees the
        // card values. A tick of 0 or above 15 never fires.
        if (m_iTimer == m_iOutTick
          && onExitEnd != null) {        
            onExitEnd(m_iCard, m_iColor, m_eType, m_eState);
        }

        if (m_iTimer == 15) {
          m_Status = enuStatus.NoAction;
          m_iTimer = 0;
          Reset();
        }
      }
    }

    public enum enuStatus
    {
      NoAction,
      In,
      Out,
    }

    public void Init(float e_fOffset)
    {
      m_fOffset = e_fOffset;    
    }
    
    /// <summary>
    /// Init draws on m_InitRenderers and switches that one on; otherwise it draws on
    /// m_CardRenderers, and both are indexed by color. Color plus 10 is written in upper-case hex,
    /// so card 4 with color 0 gives "card05", "Card_SAa" and "card05_SA", and color 2 gives "C".
    /// </summary>
    private void SetCard(int e_iCard, int e_iColor, bool e_bInit = false)
    {
      // 初始量只更新比較前的牌
      if(e_bInit){
        m_InitRenderers[e_iColor].gameObject.SetActive(true);
        SetTexture(m_InitRenderers[e_iColor], m_PropertyBlock, "_MainTex", m_CardTexture[e_iCard].m_Card);
        SetTexture(m_InitRenderers[e_iColor], m_PropertyBlock, "_word", m_CardTexture[e_iCard].m_Word[e_iColor]);

      } else {
        SetTexture(m_CardRenderers[e_iColor], m_PropertyBlock, "_MainTex", m_CardTexture[e_iCard].m_Card);
        SetTexture(m_CardRenderers[e_iColor], m_PropertyBlock, "_word", m_CardTexture[e_iCard].m_Word[e_iColor]);
      }

      m_OutCard.spriteName = "card" + (e_iCard + 1).ToString("00");
      m_OutCardFrame.spriteName = "Card_S" + System.Convert.ToString(e_iColor + 10, 16).ToUpper() + "a";
      m_OutCardWord.spriteName = "card" + (e_iCard + 1).ToString("00") + "_S" + System.Convert.ToString(e_iColor + 10, 16).ToUpper();
    }

    void SetTexture(Renderer ren, MaterialPropertyBlock propBlock, string texName, Texture tex)
    {
      // Reads the renderer's current block first, so properties already set on it survive a single
      // texture change.
      ren.GetPropertyBlock(propBlock);
      propBlock.SetTexture(texName, tex);
      ren.SetPropertyBlock(propBlock);
    }

    bool m_bInit = false;
    public void Play(enuStatus e_eStatus, float e_fPosX, int e_iCard = -1, int e_iColor = -1,
      enuCardType e_eType = enuCardType.None, enuCardState e_eState = enuCardState.None)
    {
      m_Status = e_eStatus;
      m_iTimer = 0;
      // A negative card keeps the stored one, which is how an Out for the current card is
      // requested.
      if (e_iCard >= 0) {
        m_iColor = e_iColor;
        m_iCard = e_iCard;
        m_eType = e_eType;
        m_eState = e_eState;
        SetCard(e_iCard, e_iColor, e_eStatus == enuStatus.NoAction);
      }

      if (e_eStatus == enuStatus.NoAction) {
        m_fPosX = 0;
        m_bInit = true;
      } else if (e_eStatus == enuStatus.In) {

        // The color object, its open animation and the voice start only if that object is not
        // already showing; color 0 uses a different trigger.
        if (!m_Show[e_iColor].activeSelf) {
          m_Show[e_iColor].SetActive(true);
          m_Ani = m_Show[e_iColor].GetComponent<Animator>();
          m_Ani.SetTrigger((e_iColor == 0) ? "Card_Open_SA" : "Card_Open_SBCD");
          PlayVoice(m_iCard);
        }
        m_fPosX = e_fPosX + m_fOffset;
        m_Pos.x = m_fPosX;
      } else if (e_eStatus == enuStatus.Out) {
        m_Pos.x = 0;
        m_fPosX = e_fPosX - m_fOffset;

        m_bWait = CardMgr.CheckWaitState(m_eType, m_eState);
      }
      m_Trans.localPosition = m_Pos;
    }

    /// <summary>
    /// Indexed by card id over 52 entries, and cast to SoundMgr.enuVoice.
    /// </summary>
    readonly int[] m_VoiceMap = { 
      9, 8, 8, 8, 8,
      12, 11, 11, 11, 11,
      6, 6, 6, 6, 6, 
      15, 15, 15, 15, 15,
      13, 13, 13, 13, 13,
      5, 5, 5, 5, 5,
      3, 3, 3, 3, 3,
      10, 10, 10, 10, 10,
      14, 14, 
      0, 0, 
      4, 4, 
      7, 7, 
      2, 2,
      1, 1 
    };
    private void PlayVoice(int e_iID)
    {
      SoundMgr.m_Instance.PlayVoice((SoundMgr.enuVoice)m_VoiceMap[e_iID]);
    }

    public void Reset()
    {
      for (i = 0; i < m_Show.Length; i++) {
        m_Show[i].SetActive(false);
        m_OutCardAdd[i].SetActive(false);
      }
      m_Status = enuStatus.NoAction;
      m_iTimer = 0;

      m_iCard = -1;
      m_iColor = -1;

      m_OutCardRoot.gameObject.SetActive(false);

      m_fAlpha = 0;
      m_OutCardAddRoot.alpha = m_fAlpha;

      m_fColor = 1;
      m_Color.r = m_fColor;
      m_Color.g = m_fColor;
      m_Color.b = m_fColor;

      m_OutCard.color = m_Color;
      m_OutCardFrame.color = m_Color;
      m_OutCardWord.color = m_Color;

      m_fScale = 1;
      m_Scale.x = m_fScale;
      m_Scale.y = m_fScale;
      m_Scale.z = m_fScale;
      m_OutCardRoot.localScale = m_Scale;

      for (i = 0; i < m_InitRenderers.Length; i++) {
        m_InitRenderers[i].gameObject.SetActive(false);
      }
    }

    /// <summary>
    /// Opening shows only the overlay for m_iColor, so m_iColor must be a valid index; closing
    /// hides every overlay.
    /// </summary>
    public void SetSpecialOpen(bool e_bOpen)
    {
      if (e_bOpen) {
        m_OutCardAdd[m_iColor].SetActive(e_bOpen);
      } else { 
        for (i = 0; i < m_Show.Length; i++) {
          m_OutCardAdd[i].SetActive(false);
        }
      }
    }

    /// <summary>
    /// Sets the overlay alpha at once; an Out in progress overwrites it each frame.
    /// </summary>
    public void SetSpecial(bool e_bSpecial)
    {
      m_bSpecialShow = e_bSpecial;
      m_fAlpha = m_bSpecialShow ? 1 : 0;
      m_OutCardAddRoot.alpha = m_fAlpha;
    }
  }
}
