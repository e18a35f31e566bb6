/*
 * Creates, caches and animates the 3D boss models. The first time an id is seen, Init instantiates
 * its prefab under this transform and names the copy "Boss" plus the two-digit id. Later calls
 * find that copy by name instead of creating another. Attack and skill animations lock out further
 * non-death animations until the model's BossAniEvent reports the end through OnAniEnd; hit
 * animations play without taking the lock. Sounds play only while m_bIsPlay3D is set, and several
 * of them are looked up per boss by m_nID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dralano
{
	public class BossMgr : MonoBehaviour
	{
		public enum eAniType
		{
			HIT1,
			HIT2,
			HIT3,
			HIT4,
			HIT5,
			HIT6,
			ATTACK1,
			ATTACK2,
			SKILL1,
			SKILL2,
			SKILL3,
			DIE,
		}

		private GameObject m_Boss;
		private Animator m_BossAni;
		private BossAniEvent m_BossAniEvent;
		/// <summary>
		/// Ids that already have a child model. The lookup by name in Init depends on the names
		/// assigned when each one is added.
		/// </summary>
		private List<int> m_BossIdList = new List<int>();
		private int m_nID = -1;
		/// <summary>
		/// Cleared by attack and skill animations, and set again by OnAniEnd, Reset or
		/// ResetForCloseBoss.
		/// </summary>
		private bool m_bIsAniEnd = true;
		
		[HideInInspector] public bool m_bIsPlay3D = true;

		public void Init(int id, GameObject go)
		{
			if (m_BossIdList.Contains(id))	//如果是重复的Boss
			{
				m_Boss = transform.Find("Boss" + id.ToString("00")).gameObject;
			}
			else
			{
				m_Boss = Instantiate(go);								//生成Boss
				m_Boss.transform.parent = this.transform;
				m_Boss.transform.name = "Boss" + id.ToString("00");

				// Setting the parent keeps world coordinates, so the prefab's local scale,
				// position and rotation are copied to place the clone relative to this object.
				m_Boss.transform.localScale = go.transform.localScale;
				m_Boss.transform.localPosition = go.transform.localPosition;
				m_Boss.transform.localEulerAngles = go.transform.localEulerAngles;

				m_BossIdList.Add(id);
			}
			
			m_nID = id;
			m_BossAni = m_Boss.transform.GetComponentInChildren<Animator>();		//获取Animator
			m_BossAniEvent = m_Boss.transform.GetComponentInChildren<BossAniEvent>();	
			// Rebound on every Init, so the end event of the current boss model reaches this
			// manager.
			m_BossAniEvent.AniEnd = OnAniEnd;
			
			m_Boss.SetActive(true);
		}

		public void Play(eAniType type)
		{
			// Death skips the lock check, so it interrupts an attack or skill already in progress.
			if (type == eAniType.DIE)
			{
				m_BossAni.SetTrigger("Die");
				if(m_bIsPlay3D) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.die[m_nID]);
				return;
			}

			// While an attack or skill is running, other requests are dropped: for example, HIT1
			// during Attack_01 plays nothing.
			if (m_bIsAniEnd == false) return;
			if (type == eAniType.HIT1)
			{
				m_BossAni.Play("Hit_01");
				if(m_bIsPlay3D) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.attack01);
			}
			else if (type == eAniType.HIT2)
			{
				m_BossAni.Play("Hit_02");
				if(m_bIsPlay3D) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.attack02);
			}
			else if (type == eAniType.HIT3)
			{
				m_BossAni.Play("Hit_03");
				if(m_bIsPlay3D) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.attack03);
			}
			else if (type == eAniType.HIT4)                                                   
			{
				m_BossAni.Play("Hit_04");
				if(m_bIsPlay3D) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.hit);
			}                                                                                 
			else if (type == eAniType.HIT5)                                                   
			{                                                                                 
				m_BossAni.Play("Hit_05");
				if(m_bIsPlay3D) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.hit);
			}                                                                                 
			else if (type == eAniType.HIT6)                                                   
			{                                                                                 
				m_BossAni.Play("Hit_06");
				if(m_bIsPlay3D) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.hit);
			}
			else if (type == eAniType.ATTACK1)
			{
                m_BossAni.Play("Attack_01");
                if(m_bIsPlay3D) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.monsterattack1[m_nID]);
				m_bIsAniEnd = false;
			}
			else if (type == eAniType.ATTACK2)
			{
                m_BossAni.Play("Attack_02");
                if(m_bIsPlay3D) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.monsterattack2[m_nID]);
				m_bIsAniEnd = false;
			}
			else if (type == eAniType.SKILL1)
			{
                m_BossAni.Play("Skill_01");
                if(m_bIsPlay3D) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.skill1[m_nID]);
				m_bIsAniEnd = false;
			}
			else if (type == eAniType.SKILL2)
			{
                m_BossAni.Play("Skill_02");
                if(m_bIsPlay3D) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.skill2[m_nID]);
				m_bIsAniEnd = false;
			}
			else if (type == eAniType.SKILL3)
			{
                m_BossAni.Play("Skill_03");
				if(m_bIsPlay3D) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.skill3[m_nID]);
				m_bIsAniEnd = false;
			}
		}

		/// <summary>
		/// Unhooks and deactivates the current model but keeps its id in m_BossIdList, so a later
		/// Init with the same id reuses it.
		/// </summary>
		public void Reset()
		{
			m_BossAniEvent.Reset();
			m_BossAniEvent.AniEnd = null;
			m_BossAniEvent = null;
			m_BossAni = null;
			m_Boss.SetActive(false);
			m_Boss = null;
			m_bIsAniEnd = true;
		}

		/// <summary>
		/// Clears the effects and the animation lock while keeping the current model and its event
		/// binding.
		/// </summary>
		public void ResetForCloseBoss()
		{
			m_BossAniEvent.Reset();
			m_bIsAniEnd = true;
		}
		
		private void OnAniEnd()
		{
			m_bIsAniEnd = true;
		}
	}
}
