using System;
using UnityEngine;
using UnityEngine.Assertions;
using Spine;
using Spine.Unity;

namespace Torvarex
{
  /// <summary>
  /// Drives the dragon bonus attack. tick() must be called every frame from outside; it shows the
  /// effect at tick 25, notifies listeners at 40 and closes the effect at 100.
  /// </summary>
  public class CSpine : MonoBehaviour
  {

    //--- --------------------------  Function define

    public delegate void FUNDEF_State(int Type);


    // register callback function.
    public event FUNDEF_State m_FUNAniState;

    //--- --------------------------  variable define

    // tick args.
    int iTick;
    /// <summary>
    /// True from GoFire/GoSmoke until tick 100; while false, tick() only advances the fire sprite
    /// animation.
    /// </summary>
    bool bPlay;


    // spine data
    SkeletonAnimator m_SkeletonBonus;
    

    // animator
    Animator m_Animator;

    // CloudPic
    public UITexture m_Tex;


    //--- --------------------------  ui define
    public UIWidget dragonFire;
    public UIWidget dragonSmoke;

    //fire animate
    public UISprite m_fire;
    CAnimate m_AniFire;

    /// <summary>
    /// 2 means fire; any other value is treated as smoke by tick().
    /// </summary>
    int iType;

    // Use this for initialization
    void Start()
    {
      // spinw init
      m_SkeletonBonus = this.gameObject.transform.Find("dragon").GetComponent<SkeletonAnimator>();
      // Start throws if there is no child named "dragon". The animator stays hidden until
      // initBonusGame.
      m_Animator = this.gameObject.transform.Find("dragon").GetComponent<Animator>();
      m_Animator.gameObject.SetActive(false);

      // ui init
      dragonSmoke.gameObject.SetActive(false);
      dragonFire.gameObject.SetActive(false);
      // Alpha is kept at 0.01 rather than 0 while hidden; OnFill also clamps to this floor.
      m_Tex.alpha = 0.01f;

      // init fire animate.
      string[] icon = new string[30];
      for (int i = 0; i < 30; ++i)
      {
        // Frame names are zero-padded to four digits, e.g. frame 7 becomes "eff_fire_0007".
        icon[i] = "eff_fire_" + i.ToString("0000");
      }

      m_AniFire = m_fire.GetComponent<CAnimate>();
      m_AniFire.setInitAnimate(m_fire, true, 1, 1f, 30, false);
      m_AniFire.setPicStr(icon, true, false, true);
      m_AniFire.stop();
    }

    public void initBonusGame()
    {
      m_Tex.alpha = 0.01f;
      m_Animator.gameObject.SetActive(true);
      // A zero-length update applies the animator state at once, so the first shown frame is not
      // stale.
      m_Animator.Update(0.0f);
    }

    public void SpineAlpha()
    {
      m_Tex.alpha = 1.0f;
    }

    // fire attack.
    public void GoFire()
    {
      // Setting iTick back to 0 restarts the 100-tick sequence even if one is already running.
      iType = 2;
      iTick = 0;
      bPlay = true;
      // animate tirgger
      m_Animator.SetTrigger("attack");
    }

    // smoke tirgger.
    public void GoSmoke()
    {
      iType = 1;
      iTick = 0;
      bPlay = true;
      // animate tirgger
      m_Animator.SetTrigger("attack");
    }

    // return to tick.
    public void CloseFire()
    {
      dragonFire.gameObject.SetActive(false);
    }

    // return to tick.
    public void CloseSmoke()
    {
      dragonSmoke.gameObject.SetActive(false);
    }


    // play fire animate
    public void PlayFireAni()
    {
      // The guard keeps repeated calls from restarting the frames and layering sound 20 again.
      if (!m_AniFire.m_bPlaying)
      {
        m_AniFire.play();
        SoundManager.GetInstance.PlayMusic(SoundManager.GetInstance.GetSound(20), 2);
      }
    }

    // stop fire animate.
    public void StopFireAni()
    {
      if (m_AniFire.m_bPlaying)
      {
        m_AniFire.stop();
      }
      // The fade-out runs even when the animation was not playing.
      SoundManager.GetInstance.StopMusic_FadeOut(2);
    }

    // Fake 的UNICORN攻擊
    public void PlayFakeAction()
    {
      // animate tirgger
      m_Animator.SetTrigger("attack");
      // Plays only the trigger and sound; it does not set bPlay, so no effect or callback follows.
      SoundManager.GetInstance.PlayFxSound(7);
    }

    // leave bonus.
    public void LeaveBonus()
    {
      // spine
      m_SkeletonBonus.Initialize(true);

      // ui
      dragonSmoke.gameObject.SetActive(false);
      dragonFire.gameObject.SetActive(false);
      m_Animator.gameObject.SetActive(false);
      m_Tex.alpha = 0.01f;
    }

    // testspine shader sorting layer
    public void OnFill(UIWidget Widget, int offset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
    {
      if (Widget.alpha <= 0.01f)
      {
        // The widget alpha is clamped to at least 0.01 before its color is copied to the skeleton.
        Widget.alpha = 0.01f;
      }
      SkeletonExtensions.SetColor(m_SkeletonBonus.skeleton, Widget.color);
    }

    public void tick()
    {
      // fire animate.
      if (m_AniFire != null)
        m_AniFire.tick();

      // skip check.
      if (!bPlay) return;
      // The counter advances one per tick() call, so timings depend on how often the caller ticks.
      iTick++;

      // ui on/off animate tick.
      if (iTick == 25)
      {

        // open fire.
        if (iType == 2)
          dragonFire.gameObject.SetActive(true);
        // open smoke.
        else
          dragonSmoke.gameObject.SetActive(true);

        SoundManager.GetInstance.PlayFxSound(11);
      }
      // fire panel animate.
      else if (iTick == 40)
      {
        // register callback spiner function.
        if (m_FUNAniState != null) m_FUNAniState(iType);
      }
      else if (iTick == 100)
      {
        // stop fire panel animate.
        bPlay = false;
        // The effect is hidden at tick 100, 60 ticks after listeners are told at tick 40.
        iTick = 0;

        // close fire.
        if (iType == 2)
          CloseFire();
        else
          CloseSmoke();
      }
    }
  }
}
