/*
 * Boss window that forwards HP and hit events to BossIconMgr and switches between the 3D boss
 * scene and the 2D icon view. m_bOpen3D picks the view: hits go to Scene3DMgr in 3D, and to the
 * icon numbers and hit animations in 2D. SetBoss opens 3D when Scene3DMgr.Init allows it. It also
 * starts a five second timer that drops back to 2D unless the view was toggled first. Opening the
 * record list or the info page also leaves 3D.
 */
using UnityEngine;
using System.Collections;

namespace Dralano {

	public class RPGWindow : MonoBehaviour {

		public BossIconMgr m_BossIconMgr;
		public Scene3DMgr m_Scene3DMgr;
		public DragObjectMgr m_DragObjectMgr;
		public GameObject m_goRecordList = null;
		public GameObject m_goInfoPage = null;
		public UIButton m_btnBossIcon = null;
		public UIButton m_btnRecordList = null;
		public UIButton m_btnInfo = null;

		[HideInInspector]
		public bool m_bOpen3D = true;
		/// <summary>
		/// Cleared by any toggle through onClickBossIcon, which cancels the automatic switch in
		/// Close3D.
		/// </summary>
		bool m_bInitClose3D = true;

		/// <summary>
		/// Id of the boss shown in 3D, or -1 when SetBoss could not open 3D; toggling does nothing
		/// while it is -1.
		/// </summary>
		int m_i3DBoss = -1;

		public void onStartInit() {
			m_BossIconMgr.onStartInit();
		}

		public void init() {
			m_BossIconMgr.init();
			setInfoVisible (false);
			setRecordListVisible (false);
		}

        public void Reset()
        {
            m_Scene3DMgr.Reset();
        }

		public void setHpBarFillAmount( float value, bool isInit )
		{
			m_BossIconMgr.setHpBarFillAmount( value, isInit );
		}
		
		public void setHpBarMaxHp( int value )
		{
			m_BossIconMgr.setHpBarMaxHp( value );
		}
		
		public void setHpBarCurrentHp( int value )
		{
			m_BossIconMgr.setHpBarCurrentHp( value );
		}
		
		/// <summary>
		/// On init the blood marker is placed directly; on later updates the hit drop is played
		/// instead. At 15 percent or less, the low-HP idle animation is played.
		/// </summary>
		public void setHpPercentage( int value, bool isInit )
		{
			m_BossIconMgr.setHpPercentage(value);

			if( isInit )
			{
				m_BossIconMgr.initDropBloodPos( value );
			}
			else
			{
				m_BossIconMgr.setPlayHitDropBlood( value );
			}


			if( value <= 15 )
			{
				m_BossIconMgr.playBossIconBaseAnim( BossIconMgr.eBossBaseAniState.eIdleLowHp );
			}
		}
		
		public void setShowPlayerAttackAndHitBoss( string playerName, int score )
		{
			if (!m_bOpen3D) {
				m_BossIconMgr.setShowAllPlayerAttack (playerName, score);
			} else {
				m_Scene3DMgr.PlayBossHurt (playerName, score, playerName.Equals(Game52Root.m_sPlayerName));
			}

			// In 2D, the local player's hits play eHit3 at SCORE_LEVEL_2 or more and eHit2 at
			// SCORE_LEVEL_1 or more, with no hit animation below that. Every other player's hit
			// plays eHit1.
			if( playerName.Equals( Game52Root.m_sPlayerName ) )
			{
				if( score >= Game52Root.SCORE_LEVEL_2 )
				{
					if (!m_bOpen3D) {
						m_BossIconMgr.playBossIconHitAnim (BossIconMgr.eBossHitAniState.eHit3);
					}
				}
				else if( score >= Game52Root.SCORE_LEVEL_1 )
				{
					if (!m_bOpen3D) {
						m_BossIconMgr.playBossIconHitAnim (BossIconMgr.eBossHitAniState.eHit2);
					}
				}
			}
			else
			{
				if (!m_bOpen3D) {
					m_BossIconMgr.playBossIconHitAnim (BossIconMgr.eBossHitAniState.eHit1);
				}
			}
		}

		public void PlayBossDead(){
			m_BossIconMgr.playBossIconBaseAnim( BossIconMgr.eBossBaseAniState.eDead );

			m_Scene3DMgr.SetBossDie ();
		}

		public void SetBoss( int id ){
			m_BossIconMgr.SetBoss ( id );

			m_bOpen3D = m_Scene3DMgr.Init ( id );
			if (m_bOpen3D) {
				m_i3DBoss = id;
			} else {
				m_i3DBoss = -1;
			}

			m_bInitClose3D = true;
			// Started by name. The flag is set again just before, so each new boss gets a fresh
			// automatic switch.
			StartCoroutine ("Close3D");
		}

		IEnumerator Close3D(){
			yield return new WaitForSeconds (5);
			// Switches to 2D only if 3D is still open and no toggle happened during the wait.
			if (m_bOpen3D && m_bInitClose3D) {
				onClickBossIcon ();
			}
		}

		public void onClickBossIcon(){
			if (m_i3DBoss < 0) {
				return;
			}

			if (m_bOpen3D) {
				m_bOpen3D = false;
			} else {
				// Entering 3D hides the record list and the info page.
				m_bOpen3D = true;
				setRecordListVisible(false);
				setInfoVisible (false);
			}

			m_Scene3DMgr.SetAlpha (m_bOpen3D ? 1 : 0);
			m_bInitClose3D = false;
		}

		public void OnClickRecordListButton()
		{
			setRecordListVisible (!m_goRecordList.activeSelf);
			setInfoVisible (false);
			// Using the list button while in 3D also switches to the 2D view; the info button
			// below does the same.
			if (m_bOpen3D) {
				onClickBossIcon ();
			}
		}

		public void setRecordListVisible( bool isVisible )
		{
			m_goRecordList.SetActive (isVisible);
		}

		public void setRecordListBtnVisible( bool isVisible )
		{
			m_btnRecordList.gameObject.SetActive (isVisible);
		}

		public void OnClickInfoButton()
		{
			setInfoVisible (!m_goInfoPage.activeSelf);
			setRecordListVisible (false);
			if (m_bOpen3D) {
				onClickBossIcon ();
			}
		}

		public void setInfoVisible( bool isVisible )
		{
			m_goInfoPage.SetActive (isVisible);
		}

		public void setInfoBtnVisible( bool isVisible )
		{
			m_btnInfo.gameObject.SetActive (isVisible);
		}
	}
}
