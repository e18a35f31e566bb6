/*
 * Drives the samurai's Animator and its particle and flame objects for the line and bonus states.
 * isStartAni makes SamuriaAnimatorIsActive act once per change of state: enabling sends the idle
 * trigger only from the start state, and disabling sends the start trigger and resets every effect
 * through IdleState. LineAniPlay and BonusEffectPlay do nothing while their particle system is
 * already playing, and the stop methods hide a system only if it was playing.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Game16
{
/// <summary>
/// 带音效处理逻辑
/// 日期:2020/02/07
/// </summary>
public class SamuriaEffect : MonoBehaviour
{
    //武士的主动画控制器
    public Animator samuriaAnimator;
    //鸡叫特效
    public ParticleSystem coolMouth;
    //武士前部火焰特效
    public ParticleSystem fronfireSp;
    //武士前部火焰过场特效
    public ParticleSystem firefrontG;

    //武士燃烧火焰
    public GameObject rr; //右红 right red
    public GameObject lr; //左红 left red
    public GameObject rb; //右蓝 right blue
    public GameObject lb; //左蓝 left blue

    /// <summary>
    /// True means the samurai is in the start state; false means the idle trigger has already been
    /// sent.
    /// </summary>
    bool isStartAni = true;

    //---------------------------方法区--------------------------
    //武士动画的开关
    public void SamuriaAnimatorIsActive(bool isEnabled)
    {
        if (isEnabled)
        {
            if (isStartAni)
            {
                samuriaAnimator.SetTrigger("isIdleTrigger");
                isStartAni = false;
            }
        }
        else
        {
            if (!isStartAni)
            {
                isStartAni = true;
                samuriaAnimator.SetTrigger("isStartTrigger");
                IdleState();
            }
        }
    }

    //武士眼睛灯闪烁
    public void SingleRedEyeLightBet()
    {
        samuriaAnimator.SetTrigger("isEyeTrigger");
    }

    /// <summary>
    /// 设置是否结束
    /// </summary>
    public void SetIsStartAni(bool isPlay)
    {
        // Changes the state flag without sending any trigger, so it only alters what the next
        // SamuriaAnimatorIsActive call does.
        isStartAni = isPlay;
    }

    public void LineAniPlay()
    {
        // Checking isPlaying keeps the welcome sound and line trigger from firing again while the
        // front fire is already running.
        if (!fronfireSp.isPlaying)
        {
            SoundManager.GetInstance.PlayOnce(EAudio.BCW_wel1);
            rb.SetActive(true);
            lb.SetActive(true);
            fronfireSp.gameObject.SetActive(true);
            samuriaAnimator.SetTrigger("isLineTrigger");
            // Clearing isBonus keeps the bonus animation from running alongside the line
            // animation.
            samuriaAnimator.SetBool("isBonus", false);
            fronfireSp.Play();
        }
    }

    public void LineEffectStop()
    {
        rb.SetActive(false);
        lb.SetActive(false);
        // coolMouth is started only by CoolMouthPlay, but stopping the line effect also stops and
        // hides it.
        if (coolMouth.isPlaying)
        {
            coolMouth.Stop();
            coolMouth.gameObject.SetActive(false);
        }
        if (fronfireSp.isPlaying)
        {
            fronfireSp.Stop();
            fronfireSp.gameObject.SetActive(false);
        }
    }

    public void BonusEffectPlay()
    {
        if (!firefrontG.isPlaying)
        {
            firefrontG.gameObject.SetActive(true);
            samuriaAnimator.SetBool("isBonus", true);
            firefrontG.Play();
        }
    }
    public void BonusEffectStop()
    {
        // isBonus is cleared even when the bonus particles were not playing.
        samuriaAnimator.SetBool("isBonus", false);
        if (firefrontG.isPlaying)
        {
            firefrontG.Stop();
            firefrontG.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 武士新动画归首状态处理
    /// </summary>
    public void IdleState()
    {
        samuriaAnimator.SetBool("isBonus", false);
        LineEffectStop();
        BonusEffectStop();
    }

    /// <summary>
    /// 特效Play 放到外部
    /// </summary>
    public void CoolMouthPlay()
    {
        // The object is activated before Play so the particle system can run, because the stop
        // methods deactivate it.
        coolMouth.gameObject.SetActive(true);
        coolMouth.Play();
    }


}
}
