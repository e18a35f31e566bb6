/*
 * Owns the free game's flow, mediator and paytable, and passes start and update calls down to
 * them. Unity's Start runs OnStart once. OnUpdate is not a Unity message, so it runs only when
 * called, and each call updates the flow, the game-over fade and three icon animals.
 */
using UnityEngine;

namespace Game60
{
	namespace FreeGame
	{
		public class FreeGameMgr : MonoBehaviour
		{
			public enum enumAnimalType
			{
				Cow,
				Pig,
				Sheep,
				Chicken
			}
			public enum enumLevel
			{
				Level1,
				Level2,
				Level3
			}
			public FGGameFlow m_FGGameFlow;
			public FGMediator m_FGMediator;
			public FreeGamePaytable m_FreeGamePaytable = new FreeGamePaytable();
			enumLevel level;
			public enumLevel ChengeRowToLevel(int row)
			{
				// Level1 is the default when row is not 0, 1 or 2. For example, row 0 gives Level3
				// and row 2 gives Level1, and the result is also kept in the level field.
				level = enumLevel.Level1;
				if (row == 0)
				{
					level = enumLevel.Level3;
				}
				else if (row == 1)
				{
					level = enumLevel.Level2;
				}
				else if (row == 2)
				{
					level = enumLevel.Level1;
				}
				return level;
			}
			void Start()
			{
				OnStart();
			}
			public void OnStart()
			{
				m_FGGameFlow.OnStart();
				m_FGMediator.m_FGTitle.OnStart();
				m_FGMediator.m_FGGameOver.OnStart();
				m_FGMediator.m_Car.OnStart();
				m_FGMediator.m_FGRound.OnStart();
				m_FGMediator.m_FGIconFemale.OnStart();
				m_FGMediator.m_FGIconMale.OnStart();
				// Only the Cow, Pig and Sheep entries, indices 0 to 2, are started here and
				// updated in OnUpdate; the Chicken entry is not.
				m_FGMediator.m_FGIconAnimal[(int)enumAnimalType.Cow].OnStart();
				m_FGMediator.m_FGIconAnimal[(int)enumAnimalType.Pig].OnStart();
				m_FGMediator.m_FGIconAnimal[(int)enumAnimalType.Sheep].OnStart();
				m_FGMediator.m_FGBoxAnimal[(int)enumAnimalType.Cow].OnStart();
				m_FGMediator.m_FGBoxAnimal[(int)enumAnimalType.Pig].OnStart();
				m_FGMediator.m_FGBoxAnimal[(int)enumAnimalType.Sheep].OnStart();
			}
			public void OnUpdate()
			{
				m_FGGameFlow.OnUpdate();
				m_FGMediator.m_FGGameOver.OnUpdate();
				m_FGMediator.m_FGIconAnimal[(int)enumAnimalType.Cow].OnUpdate();
				m_FGMediator.m_FGIconAnimal[(int)enumAnimalType.Pig].OnUpdate();
				m_FGMediator.m_FGIconAnimal[(int)enumAnimalType.Sheep].OnUpdate();
			}
		}
	}
}
