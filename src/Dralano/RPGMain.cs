/*
 * Keeps the boss's HP and turns incoming updates into window calls. initGame seeds the HP.
 * recvPlayerAttack shows a positive attack for the local or another player, then applies the boss
 * HP it was given. HP applied through setMonsterCurrentHp can only fall. Once it reaches 0, the
 * boss is marked dead, Game52Root is told, and later HP updates are ignored until initGame runs
 * again.
 */
using UnityEngine;

namespace Dralano {

    public class RPGMain : MonoBehaviour {

		/// <summary>
		/// Holds the boss name and HP; setCurrentHP marks the boss dead at 0, and only init clears
		/// that.
		/// </summary>
		public class MonsterData {
			
			int m_nMaxHP;
			int m_nCurrentHP;

			bool m_bIsDie;
			string m_sBossName = string.Empty;



			public MonsterData() {

			}

			public void init( string bossName, int maxHp, int currentHp )
			{
				m_sBossName = bossName;

				m_nCurrentHP = currentHp;
				m_nMaxHP = maxHp;

				m_bIsDie = false;
			}

			public bool IsDead()
			{
				return m_bIsDie;
			}
			
			public string getBossName()
			{
				return m_sBossName;
			}
			
			public void setMaxHP( int value )
			{
				// A non-positive max HP is stored as 0, which makes the percentage update return
				// early.
				if( 0 >= value )
				{
					value = 0;
				}
				
				m_nMaxHP = value;
			}
			
			public int getMaxHP()
			{
				return m_nMaxHP;
			}
			
			public void setCurrentHP( int value )
			{
				if( 0 > value )
				{
					value = 0;
				}
				
				m_nCurrentHP = value;
				
				if( 0 >= m_nCurrentHP )
				{
					m_bIsDie = true;
				}
			}
			
			public int getCurrentHP()
			{
				return m_nCurrentHP;
			}
		}
		
		public Game52Root m_Mother;
		public RPGWindow m_Window;

		MonsterData m_MonsterDate = new MonsterData();
		
		int m_nPlayerAttack;

		float currentHP;
		float maxHP;
		float fHpPercentage;
		
		// Use this for initialization
		public void onStartInit( Game52Root mother )
		{
			m_Mother = mother;

			m_Window.onStartInit();
		}
		
		public void initGame( string bossName, int bossMaxHP, int bossCurrentHP )
		{			
			m_Window.init();

			// init stores the current HP before setMonsterCurrentHp runs, so the cap at the stored
			// HP lets the starting value through.
			m_MonsterDate.init( bossName, bossMaxHP, bossCurrentHP );

			setMonsterMaxHp( bossMaxHP );
			
			setMonsterCurrentHp( bossCurrentHP, true );
		}

		public void recvPlayerAttack( string playerName, int attack, int bossCurrentHp )
		{
			// Zero or negative attacks show nothing, but the given HP is still applied.
			if( 0 < attack )
			{
				if( playerName.Equals( Game52Root.m_sPlayerName ) )
				{
					setOwnPlayerAttack( attack );
				}
				else
				{
					setOtherPlayerAttack( playerName, attack );
				}
			}
			
			setMonsterCurrentHp( bossCurrentHp, false );
		}
		
		private void setMonsterMaxHp( int maxHp )
		{
			m_MonsterDate.setMaxHP( maxHp );
			m_Window.setHpBarMaxHp( maxHp );
		}

		private void setMonsterCurrentHp( int hp, bool isInit )
		{
            if (m_MonsterDate.IsDead())
            {
                return;
            }
            
			if( 0 >= hp )
			{
				hp = 0;
			}

			// A given HP above the stored one is cut to the stored one, so the shown HP never
			// rises between initGame calls.
			if( hp > m_MonsterDate.getCurrentHP() )
			{
				hp = m_MonsterDate.getCurrentHP();
			}
		
			m_MonsterDate.setCurrentHP( hp );
			m_Window.setHpBarCurrentHp( hp );

			setMonsterHpBarFillAmountAndPercentage( isInit );

			if( 0 >= hp )
			{
				m_Mother.SetBossIsDead( true );
				m_Window.PlayBossDead();
			}
		}
		
		private void setOwnPlayerAttack( int attack )
		{
			m_nPlayerAttack = attack;
			
			setShowPlayerAttackAndHitBoss( Game52Root.m_sPlayerName, m_nPlayerAttack );
		}

		private void setOtherPlayerAttack( string playerName, int attack )
		{
			setShowPlayerAttackAndHitBoss( playerName, attack );
		}
		
		private void setShowPlayerAttackAndHitBoss( string playerName, int attack )
		{
			m_Window.setShowPlayerAttackAndHitBoss( playerName, attack );
		}
		
		private void setMonsterHpBarFillAmountAndPercentage( bool isInit )
		{
			currentHP = m_MonsterDate.getCurrentHP();
			maxHP = m_MonsterDate.getMaxHP();

			if( 0 >= maxHP )
			{
				return;
			}

			// The fill is current/max. The shown percent is floored, but a living boss always
			// shows at least 1. Example: 3 of 1000 HP gives 0.3, which floors to 0 and is shown as
			// 1; 500 of 1000 gives 50.
			fHpPercentage = currentHP / maxHP;
			
			m_Window.setHpBarFillAmount( fHpPercentage, isInit );
			
			fHpPercentage = Mathf.Floor( fHpPercentage * 100.0f );
			
			if( 0 >= fHpPercentage && currentHP > 0.0f )
			{
				fHpPercentage = 1;
			}
			
			m_Window.setHpPercentage( (int)fHpPercentage, isInit );
		}

	}
}
