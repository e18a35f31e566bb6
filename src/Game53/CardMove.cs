/*
 * Keeps a row of CardUnit objects spaced m_iSpacing apart, either as the closed row or, with
 * m_bOpen, as the open row. Add fills idle units from the back of the list toward index 0, and
 * places them only while the row is in its post-reset layout. A move slides the whole row 5 units
 * a frame until one spacing has passed, then rotates the last unit to the front and frees it. That
 * unit either reports its x through onShowCard (closed) or takes the card stored by MoveOpenCard
 * (open).
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game53
{
  public class CardMove : MonoBehaviour
  {
    public bool m_bOpen = false;
    public int m_iSpacing = 45;
    public List<CardUnit> m_CardUnits = new List<CardUnit>();

    int i, m_iCount = 4;
    float m_fCurrentHead;
    readonly float m_fCurrentSpeed = 5f;
    bool m_bMove = false;
    Vector3 m_v3FixPos = Vector3.zero;

    void Update()
    {
      if (m_bMove) {
        // Starting from a head of 45, the head crosses zero after 9 frames and is then raised by
        // one spacing, so positions repeat.
        m_fCurrentHead -= m_fCurrentSpeed;
        if (m_fCurrentHead <= 0) {
          m_fCurrentHead += m_iSpacing;
          // Moves the last unit to index 0; after the Insert, the old last unit sits at m_iCount,
          // which RemoveAt drops.
          m_CardUnits.Insert(0, m_CardUnits[m_iCount - 1]);
          m_CardUnits.RemoveAt(m_iCount);
          m_bMove = false;

          ShowCard();
        }
        fixPositioning();
      }
    }

    public delegate void VoidDelegate(float e_fPosX);
    public VoidDelegate onShowCard = null;

    void ShowCard()
    {
      for (i = 0; i < m_iCount; i++) {
        CardUnit Card = m_CardUnits[i];
        // Open rows number depth downward from index 0; closed rows number it upward.
        int n = m_bOpen ? (m_iCount - i) : (i);
        Card.SetDepth(n);
      }
      m_CardUnits[0].SetIdle(true);

      if (!m_bOpen) {      
        if (onShowCard != null) {
          onShowCard(m_CardUnits[0].m_Trans.localPosition.x);
        }
      } else {
        Add(m_iCard, m_iColor, m_eType, m_eState);
      }
    }

    void fixPositioning(bool init = false)
    {
      for (i = 0; i < m_iCount; i++) {
        m_v3FixPos.x = m_fCurrentHead - m_iSpacing * (init ? 0 : i);
        m_CardUnits[i].m_Trans.localPosition = m_v3FixPos;
      }
    }

    public void Init()
    {
      m_iCount = m_CardUnits.Count;
      for (i = 0; i < m_iCount; i++) {
        m_CardUnits[i].m_Trans.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        m_CardUnits[i].m_Trans.name = "" + i;
        m_CardUnits[i].SetIdle(true);
      }
      Reset(true);
    }

    int m_iCard = -1, m_iColor = -1;
    enuCardType m_eType;
    enuCardState m_eState;
    public void Add(int e_iCard, int e_iColor, enuCardType e_eType, enuCardState e_eState)
    {
      // Fills the highest idle index, so four fresh units fill as 3, 2, 1, 0. The first SetCard
      // argument counts from the back, 1 for the last unit.
      for (i = m_iCount - 1; i >= 0; i--) {
        if (m_CardUnits[i].m_bIsIdle) {
          m_CardUnits[i].SetCard(m_iCount - i, e_iCard, e_iColor, e_eType, e_eState);
          m_CardUnits[i].SetIdle(false);

          if (m_Reset) {
            // Post-reset layout: index 0 at one spacing, index 1 at 0, index 2 at minus one
            // spacing. Filling index 0 ends this layout.
            m_v3FixPos.x = m_iSpacing - m_iSpacing * i;
            m_CardUnits[i].SetUpdatePos(m_v3FixPos);

            if (i == 0)
              m_Reset = false;
          }
          break;
        }
      }
    }

    public void Add()
    {
      for (i = m_iCount - 1; i >= 0; i--) {
        if (m_CardUnits[i].m_bIsIdle) {
          m_CardUnits[i].SetCard(i);
          m_CardUnits[i].SetIdle(false);

          if (m_Reset) {
            m_v3FixPos.x = m_iSpacing - m_iSpacing * i;
            m_CardUnits[i].SetUpdatePos(m_v3FixPos);

            if (i == 0)
              m_Reset = false;
          }
          break;
        }
      }
    }

    bool m_Reset = true;
    public void Reset(bool e_bInit = false)
    {
      if (e_bInit)
        m_fCurrentHead += m_iSpacing;

      fixPositioning(true);
      m_Reset = true;
      for (i = 0; i < m_iCount; i++) {
        m_CardUnits[i].SetIdle(true);
      }
    }

    public void MoveCloseCard()
    {
      m_bMove = true;

      SoundMgr.m_Instance.PlaySound(SoundMgr.enuSE.CatMove1);
    }

    public void MoveOpenCard(int e_iCard, int e_iColor, enuCardType e_eType, enuCardState e_eState)
    {
      m_bMove = true;
      m_iColor = e_iColor;
      m_iCard = e_iCard;
      m_eType = e_eType;
      m_eState = e_eState;

      SoundMgr.m_Instance.PlaySound(SoundMgr.enuSE.CatMove2);
    }

    public bool IsFull()
    {
      if (m_CardUnits.FindIndex(a => a.m_bIsIdle.Equals(true)) == -1)
        return true;
      return false;
    }

    public void SetFirstCloseCardShow(float e_fA)
    {
      if (!m_bOpen) {
        // Index 3 is addressed directly, and only on closed rows.
        m_CardUnits[3].SetCloseShowAlpha(e_fA);
      }
    }

    public void SetFirstCloseCardShow(int e_iColor)
    {
      if (!m_bOpen) {
        m_CardUnits[3].ShowBgAni(true, e_iColor);
      }
    }

    public void ResetWait()
    {
      for (i = 0; i < m_CardUnits.Count; i++) {
        m_CardUnits[i].ResetOpenCardWiat();
      }
    }
  }
}
