/*
 * Decides which 3D boss animation BossMgr plays and when. Init selects a model from m_Boss and
 * opens with a random attack, and PlayBossHurt plays hit reactions and counts the hits. Update
 * alternates between idle periods of 150 to 299 frames, each ending in an attack, and active
 * periods. In an active period, the 300th frame triggers a skill after 15 or more hits, or an
 * attack otherwise. Once DIE is chosen, Update, SetAlpha and PlayBossHurt treat the boss as
 * finished.
 */
using UnityEngine;

namespace Dralano
{
	public class Scene3DMgr : MonoBehaviour
	{
		public UIWidget m_UIWidget;
		public GameObject[] m_Boss;
		public BossMgr m_BossMgr;
		public BossHurtMgr m_BossHurtMgr;
		public GameObject m_goGame3D;

		private BossMgr.eAniType m_AniType;
		private bool m_bIdle = false;
		private int m_iTick = 0;
		private int m_iHitCount = 0;
		private int m_iHitTick = 0;
		private int m_iIdleTick = 150;
		private static int m_iHitLimit;

		private int m_iBoss = -1;

		private void Awake()
		{
		}

		/// <summary>
		/// Setting this property also restarts the tick count and draws a new idle length, so every
		/// animation begins a fresh wait.
		/// </summary>
		private bool m_bIsIdle
		{
			get
			{
				return m_bIdle;
			}
			set
			{
				m_bIdle = value;
				m_iTick = 0;
				m_iIdleTick = Random.Range(150, 300);
			}
		}

		private void Update()
		{
			if (m_iBoss >= 0 && m_AniType != BossMgr.eAniType.DIE)
			{
				//空闲状态
				if (m_bIdle)
				{
					m_iTick++;
					if (m_iTick == m_iIdleTick)
					{
						// The int version of Random.Range excludes its upper bound, so 6 or 7
						// picks ATTACK1 or ATTACK2.
						PlayBossAni((BossMgr.eAniType)Random.Range(6, 8));
						m_iTick = 0;
					}
				}
				else
				{
					m_iTick++;
					m_iHitTick++;
					if (m_iHitTick == 300)
					{
						if (m_iHitCount >= 15)
							PlayBossAni((BossMgr.eAniType)Random.Range((int)BossMgr.eAniType.SKILL1, (int)BossMgr.eAniType.SKILL3 + 1));
						else
							PlayBossAni((BossMgr.eAniType)Random.Range((int)BossMgr.eAniType.ATTACK1, (int)BossMgr.eAniType.ATTACK2 + 1));

						m_iHitCount = 0;
						m_iHitTick = 0;
					}
					else
					{
						// When no skill or attack fires this frame, the active period ends once
						// the idle length has elapsed.
						if (m_iTick >= m_iIdleTick)
						{
							m_bIsIdle = true;
							m_iHitTick = 0;
						}
					}
				}
			}
		}
		
		public bool Init(int id)
		{
			if (id >= m_Boss.Length || m_Boss[id] == null)
			{
				m_iBoss = -1;
				SetAlpha(0f);
				return false;
			}
				
			m_BossMgr.Init(id, m_Boss[id]);
			m_iBoss = id;
			
			PlayBossAni((BossMgr.eAniType)Random.Range((int)BossMgr.eAniType.ATTACK1, (int)BossMgr.eAniType.ATTACK2 + 1));
			SetAlpha(1f);
			m_iHitCount = 0;
			m_iTick = 0;
			m_iHitTick = 0;
			return true;
		}

		public void Reset()
		{
			if (m_iBoss == -1) return;
			m_BossMgr.Reset();
			m_BossHurtMgr.Stop();
			m_iBoss = -1;
		}

		public void SetAlpha(float a)
		{
			// With no boss loaded, or after death, the 3D view is hidden whatever alpha is passed.
			if (m_iBoss == -1 || m_AniType == BossMgr.eAniType.DIE)
			{
				m_UIWidget.alpha = 0f;
				m_BossMgr.m_bIsPlay3D = false;
				m_goGame3D.SetActive(false);
			}
			else
			{
				m_UIWidget.alpha = a;
				if (a <= 0f)
				{
					m_BossMgr.ResetForCloseBoss();
					m_BossMgr.m_bIsPlay3D = false;
					m_goGame3D.SetActive(false);
				}
				else
				{
					m_BossMgr.ResetForCloseBoss();
					m_BossMgr.m_bIsPlay3D = true;
					m_goGame3D.SetActive(true);
				}
			}
		}

		private void PlayBossAni(BossMgr.eAniType ani)
		{
			m_bIsIdle = false;
			m_BossMgr.Play(ani);
			m_AniType = ani;
		}

		public void PlayBossHurt(string player, int score, bool myself)
		{
			if (m_iBoss == -1 || m_AniType == BossMgr.eAniType.DIE) return;

			m_BossHurtMgr.Play(player, score, myself);
			if (myself)
				PlayBossAni((BossMgr.eAniType)Random.Range((int)BossMgr.eAniType.HIT1, (int)BossMgr.eAniType.HIT3 + 1));
			else
				PlayBossAni((BossMgr.eAniType)Random.Range((int)BossMgr.eAniType.HIT4, (int)BossMgr.eAniType.HIT6 + 1));

			m_iHitCount++;
		}
		
		public void SetBossDie()
		{
			if (m_iBoss == -1) return;
			PlayBossAni(BossMgr.eAniType.DIE);
		}
	}
}
