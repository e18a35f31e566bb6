/*
 * Front end for the boss icon panel. It forwards HP values to two HpBar instances, drives the icon
 * Animator and routes damage tips and blood drops to their helpers. onStartInit configures the
 * hurt-number manager, and init returns the animations and effects to a neutral state. Animator
 * layer 0 carries the idle, low-HP and dead base states, and layer 1 carries the hit reactions.
 */
using UnityEngine;

namespace Dralano
{
	public class BossIconMgr : MonoBehaviour
	{
		public enum eBossBaseAniState
		{
			eIdle,
			eIdleLowHp,
			eDead,
		}

	    public enum eBossHitAniState
		{
			eNoHit,
			eHit1,
			eHit2,
			eHit3,
        }

        public Animator m_anim;

        public HpBar m_HpTip;
        public HpBar m_HpTipFake;

        public HurtNumberMgr m_TipHurtNumberMgr;
        public UIWidget m_widgetTipHurtNumberMgr;

        public DropBloodEffect m_DropBloodEffect;

		public UISprite[] m_BossID;
		public UILabel m_txtBossName;
        public UILabel m_txtTitlePeopleNumber;
        public UILabel m_txtPeopleNumber;
        
		public void onStartInit()
		{
            m_TipHurtNumberMgr.onStartInit();
            m_TipHurtNumberMgr.setRandomPosRange(20, 12);
		}

        public void init()
        {
            playBossIconBaseAnim(eBossBaseAniState.eIdle);
            playBossIconHitAnim(eBossHitAniState.eNoHit);
            // Evaluates the Animator at once, so the idle and no-hit poses set above apply without
            // waiting for the next frame.
            m_anim.Update(0);

            m_DropBloodEffect.init();

            m_TipHurtNumberMgr.init();
        }
        
        public void setVisible(bool isVisible)
		{
            // Affects only m_HpTip and the hurt-number widget; m_HpTipFake and the blood effect
            // are left as they are.
            setHpBarVisible(isVisible);
            setTipHurtNumberVisible(isVisible);
        }

        /// <summary>
        /// 设置BOSS图片
        /// </summary>
        /// <param name="id"></param>
        public void SetBoss(int id)
		{
			// The id is padded to two digits, so id 3 gives "Boss03_01" and "Boss03_02".
			m_BossID[0].spriteName = "Boss" + id.ToString("00") + "_01";
			m_BossID[1].spriteName = "Boss" + id.ToString("00") + "_02";
        }

        public void setTitlePeopleNumber(string title)
		{
            m_txtTitlePeopleNumber.text = title;
        }

        public void setPeopleNumber(int peopleNumber)
		{
            m_txtPeopleNumber.text = peopleNumber.ToString();
        }

        public void setBossName(string bossName)
        {
            m_txtBossName.text = bossName;
        }
        
        public void initDropBloodPos(int hpPercent)
		{
            m_DropBloodEffect.initDropBloodPos(hpPercent);
        }

        public void setPlayHitDropBlood(int hpPercent)
		{
            m_DropBloodEffect.play(hpPercent);
        }

        /// <summary>
        /// 设置血条FillAmount
        /// </summary>
        /// <param name="value"></param>
        public void setHpBarFillAmount(float value, bool isInit)
		{
            // The real bar always jumps to the new value. The fake bar snaps too when isInit is
            // true, so it does not slide from a stale value at the start. Otherwise it slides
            // gradually and trails behind the real bar.
            m_HpTip.setFillAmount(value);

            if (isInit)
			{
                m_HpTipFake.setFillAmount(value);
            }
            else
			{
                m_HpTipFake.setGradientFillAmount(value);
            }    
        }
        
        public void setHpBarMaxHp(int value)
		{
            m_HpTip.setMaxHp(value);
        }

        public void setHpBarCurrentHp(int value)
		{
            m_HpTip.setCurrentHp(value);
        }

        public void setHpPercentage(int value)
		{
            m_HpTip.setHpPercentage(value);
        }

        public void setHpBarVisible(bool isVisible)
		{
            if (isVisible)
			{
                m_HpTip.show();
            }
            else
			{
                m_HpTip.hide();
            }
        }

        public void setShowAllPlayerAttack(string playerName, int score)
		{
			m_TipHurtNumberMgr.show(playerName, score);
        }

		public void setTipHurtNumberVisible(bool isVisible)
		{
			if (isVisible)
			{
				// Hides by alpha rather than by deactivating, so the hurt-number object stays
				// active.
				m_widgetTipHurtNumberMgr.alpha = 1;
			}
			else
			{
				m_widgetTipHurtNumberMgr.alpha = 0;
			}
		}

        /// <summary>
        /// 播放boss者基础动画  loop 空闲<->低血低闪
        ///                      dead
        /// </summary>
        /// <param name="state">State.</param>
		public void playBossIconBaseAnim(eBossBaseAniState state)
        {
            // eIdle clears the low-HP flag and restarts the idle state from its beginning on layer
            // 0. eIdleLowHp only sets the flag and leaves the transition to the Animator. eDead
            // fires a trigger.
            if (eBossBaseAniState.eIdle == state)
            {
                setBossHpIsLow(false);
                m_anim.Play("BossIcon_Idle",0,0.0f);

            }
            else if (eBossBaseAniState.eIdleLowHp == state)
            {
                setBossHpIsLow(true);
            }
            else if (eBossBaseAniState.eDead == state)
            {
                setBossDead();
            }
        }


        /// <summary>
        /// 播放boss者受击动画  trigger 攻击1 攻击2 攻击3
        /// </summary>
        /// <param name="state">State.</param>
		public void playBossIconHitAnim(eBossHitAniState state)
        {
            // eNoHit jumps layer 1 straight to its NoHit state. Each hit state fires its trigger
            // and plays the matching attack sound.
            if (eBossHitAniState.eNoHit == state)
            {
                m_anim.Play("NoHit",1,0.0f);
            }
            else if (eBossHitAniState.eHit1 == state)
            {
                setHit01();
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.attack01);
            }
            else if (eBossHitAniState.eHit2 == state)
            {
                setHit02();
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.attack02);
            }
            else if (eBossHitAniState.eHit3 == state)
            {
                setHit03();
				SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.attack03);
            }
        }

        /// <summary>
        /// Set whether boss hp is low or not
        /// </summary>
        /// <param name="isLow">If set to <c>true</c> is low.</param>
        void setBossHpIsLow(bool isLow)
        {
            m_anim.SetBool("isBossHpLow", isLow);
        }
        void setBossDead()
        {
            m_anim.SetTrigger("isDead");
        }

        void setHit01()
        {
            m_anim.SetTrigger("Hit01");
        }

        void setHit02()
        {
            m_anim.SetTrigger("Hit02");
        }

        void setHit03()
        {
            m_anim.SetTrigger("Hit03");
        }
	}
}
