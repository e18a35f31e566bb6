/*
 * Drives an attack animation sequence. attack() and finalAttack() only set triggers on the man's
 * animator. Animation events relayed by CAniEventListener on the man and the woman reach
 * onCallBackEvnet, which fires triggers on the other animators, toggles effect objects and
 * launches the CSwordOut flights. The "final" event raises m_funEndEvent. Start must run before
 * any event arrives, because it subscribes both listeners and builds the sword list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Dalnetia
{
	public class CAnimatorMgr : MonoBehaviour {
	
		public Animator m_aniMan;
		public Animator m_aniSword;
		public Animator m_aniWoman;
		public Animator m_aniWood;
		public Animator m_aniWoodHit;
		public GameObject m_goAttackEffect;
		public GameObject m_goBigAttackEffect;
		public GameObject m_goBigHitEffect;
		public GameObject m_goHitEffect;
		public GameObject[] m_aryGoSwordOut;

		private List<CSwordOut> m_listSwordOut = new List<CSwordOut>();
		/// <summary>
		/// Set on the first "fire3" and not cleared here, so Update ticks every sword each frame
		/// after that. Swords that are not playing return at once.
		/// </summary>
		private bool m_bSwordOutPlay = false;

		public delegate void FUNDEF_EndEvent();
		public event FUNDEF_EndEvent m_funEndEvent;
		
		private CAniEventListener m_listenerMan;
		
		private CAniEventListener m_listenerWoman;

		private bool m_bWin = false; 
		public bool _bWin{set{m_bWin = value;}}

		void Start()
		{

			m_listenerMan = m_aniMan.GetComponent<CAniEventListener>();
			m_listenerMan.m_funAniEvent += onCallBackEvnet;
			
			m_listenerWoman = m_aniWoman.GetComponent<CAniEventListener>();
			m_listenerWoman.m_funAniEvent += onCallBackEvnet;

			for(int i = 0; i < m_aryGoSwordOut.Length; i ++)
			{
				CSwordOut swordOut = new CSwordOut(m_aryGoSwordOut[i]);
				m_listSwordOut.Add(swordOut);
			}
		}
		
		public void attack()
		{
			m_aniMan.SetTrigger("tAttack");
		}
		
		public void finalAttack()
		{
			m_aniMan.SetTrigger("tBigAttack");
		}
		
		void onCallBackEvnet (string str)
		{
			switch(str)
			{
			case "attack":	
				m_aniWoman.SetTrigger("tAttack");
				m_goAttackEffect.SetActive(true);
				// A second "attack" within one second starts another coroutine, and the effect
				// still hides one second after the first.
				StartCoroutine("closeAttackEffect");
				break;
			case "finalAttack":
				m_aniWoman.SetBool("bFinal",true);
				m_aniWood.SetTrigger("bGrow");
				m_aniSword.SetTrigger("tBigAttack");
				m_goBigAttackEffect.SetActive(true);
				m_goHitEffect.SetActive(true);
				break;
			case "fire3":
				m_aniWoodHit.SetTrigger("tBigAttack");
				m_bSwordOutPlay = true;
				for(int i = 0; i < m_listSwordOut.Count; i ++)
				{
					// The integer Range excludes the max, so each sword waits 10 to 49 Update
					// frames before it appears.
					int iDelay = Random.Range(10,50);
					m_listSwordOut[i].play(iDelay);
				}
				break;
			case "final":
				m_goBigHitEffect.SetActive(true);
				m_aniWoman.SetBool("bFinal",false);
				m_goHitEffect.SetActive(false);
				
				// m_bWin is set only through the write-only _bWin, which has to happen before this
				// event.
				if(m_bWin == true)
				{
					m_aniWoman.gameObject.SetActive(false);
				}
				
				// The event is null when it has no subscribers, so it is checked before it is
				// invoked.
				if(m_funEndEvent != null)
					m_funEndEvent();
				break;
			default:
				break;
			}
		}
		
		public IEnumerator closeAttackEffect()
		{
			yield return new WaitForSeconds(1);
			m_goAttackEffect.SetActive(false);
		}

		void Update()
		{
			if(m_bSwordOutPlay == false)
				return;

			for(int i = 0; i < m_listSwordOut.Count; i ++)
			{
				m_listSwordOut[i].tick();
			}
		}
	}
}
