/*
 * Shows the round number with an Animator. Play sets one or two digit sprites, fires a Start
 * trigger and starts the lighting animation. Update then counts frames to fire the matching Out
 * trigger and return to eNone. m_aniType selects the one-digit or two-digit timing, and m_nStep
 * the phase inside it.
 */
using UnityEngine;

namespace Elveria
{
  public class RoundAniMgr : MonoBehaviour
  {
    public RoundAniMgr.eAniType m_aniType = RoundAniMgr.eAniType.eNone;
    private string m_sRoundName = "ronud_";
    public Animator m_anim;
    public UISprite m_sprNum1;
    public UISprite m_sprNum2;
    public SpriteAnimation m_sprAniRoundLighting;
    private int m_nTick;
    private int m_nStep;
    private int digits;

    public void OnStartInit()
    {
      this.m_sprAniRoundLighting.OnStartInit();
    }

    private void Update()
    {
      if (this.m_aniType == RoundAniMgr.eAniType.eNone)
        return;
      if (this.m_aniType == RoundAniMgr.eAniType.eOnes)
      {
        if (this.m_nStep == 0)
        {
          // The check runs before the increment, so OutOnes fires on the 37th Update after Play,
          // and the type returns to eNone 56 Updates after that.
          if (this.m_nTick == 36)
          {
            this.m_anim.SetTrigger("OutOnes");
            this.m_nStep = 1;
            this.m_nTick = 0;
          }
          ++this.m_nTick;
        }
        else
        {
          if (this.m_nStep != 1)
            return;
          if (this.m_nTick == 56)
          {
            this.m_nStep = 0;
            this.m_nTick = 0;
            this.m_aniType = RoundAniMgr.eAniType.eNone;
          }
          ++this.m_nTick;
        }
      }
      else
      {
        if (this.m_aniType != RoundAniMgr.eAniType.eTens)
          return;
        if (this.m_nStep == 0)
        {
          // The two-digit timing is longer: OutTens fires on the 51st Update, and eNone follows 70
          // Updates later.
          if (this.m_nTick == 50)
          {
            this.m_anim.SetTrigger("OutTens");
            this.m_nStep = 1;
            this.m_nTick = 0;
          }
          ++this.m_nTick;
        }
        else
        {
          if (this.m_nStep != 1)
            return;
          if (this.m_nTick == 70)
          {
            this.m_nStep = 0;
            this.m_nTick = 0;
            this.m_aniType = RoundAniMgr.eAniType.eNone;
          }
          ++this.m_nTick;
        }
      }
    }

    public void Play(int round)
    {
      // The digit count comes from the decimal string, so 7 gives one digit and 37 gives two.
      this.digits = round.ToString().Length;
      this.m_nTick = 0;
      this.m_nStep = 0;
      if (this.digits == 2)
      {
        this.m_aniType = RoundAniMgr.eAniType.eTens;
        this.m_anim.SetTrigger("StartTens");
        this.m_sprAniRoundLighting.Play();
        this.m_sprNum1.alpha = 1f;
        this.m_sprNum2.alpha = 1f;
        // Example: round 37 sets the sprite names to the prefix followed by 3 and by 7.
        this.m_sprNum1.spriteName = this.m_sRoundName + (round / 10);
        this.m_sprNum2.spriteName = this.m_sRoundName + (round % 10);
      }
      else
      {
        // Other lengths, such as 100 and above, return without changing the type or the sprites.
        if (this.digits != 1)
          return;
        this.m_aniType = RoundAniMgr.eAniType.eOnes;
        this.m_anim.SetTrigger("StartOnes");
        this.m_sprAniRoundLighting.Play();
        this.m_sprNum1.alpha = 1f;
        // The second digit is hidden by alpha only; its sprite name is left as it was.
        this.m_sprNum2.alpha = 0.0f;
        this.m_sprNum1.spriteName = this.m_sRoundName + round;
      }
    }

    public enum eAniType
    {
      eNone,
      eOnes,
      eTens,
    }
  }
}
