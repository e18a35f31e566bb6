/*
 * Holds one escaping animal in the free game: its type, state, reel and row, plus the box and icon
 * views that show it. Init must run before use. It sets the state to Wait, the reel to 5 and the
 * row from the level, and passes the type and level to each view that is not null.
 */
using UnityEngine;

namespace Game60
{
	namespace FreeGame
	{
		public class EscapeAnimalObj
		{
			public enum AnimalState
			{
				Wait,
				Running,
				Lock,
				RunAwaySuccess
			}
			public FGBoxAnimal m_BoxAnimal;
			public FGIconAnimal m_IconAnimal;
			AnimalState _animalState;
			FreeGameMgr.enumAnimalType _animalType;
			int _reel;
			int _row;
			bool _isAppearFirst;

			public EscapeAnimalObj(FGBoxAnimal box, FGIconAnimal icon)
			{
				m_BoxAnimal = box;
				m_IconAnimal = icon;
			}
			public AnimalState m_AnimalState
			{
				get
				{
					return _animalState;
				}
				set
				{
					_animalState = value;
				}
			}
			public FreeGameMgr.enumAnimalType m_AnimalType
			{
				get
				{
					return _animalType;
				}
			}
			public int m_nReel
			{
				get
				{
					return _reel;
				}
				set
				{
					_reel = value;
				}
			}
			public int m_nRow
			{
				get
				{
					return _row;
				}
			}
			public bool IsAppearFirst
			{
				get
				{
					return _isAppearFirst;
				}
				set
				{
					_isAppearFirst = value;
				}
			}
			public void Init(FreeGameMgr.enumLevel level, FreeGameMgr.enumAnimalType animalType)
			{
				_reel = 5;
				_animalState = AnimalState.Wait;
				_animalType = animalType;
				_isAppearFirst = true;
				// Row runs opposite to level, as in FreeGameMgr.ChengeRowToLevel: Level1 is row 2
				// and Level3 is row 0. Any other level keeps the previous row.
				if (level == FreeGameMgr.enumLevel.Level1)
				{
					_row = 2;
				}
				else if (level == FreeGameMgr.enumLevel.Level2)
				{
					_row = 1;
				}
				else if (level == FreeGameMgr.enumLevel.Level3)
				{
					_row = 0;
				}
				if (m_BoxAnimal != null)
				{
					m_BoxAnimal.SetAnimal(animalType);
					m_BoxAnimal.SetPos(level);
				}
				if (m_IconAnimal != null)
				{
					m_IconAnimal.SetAnimal(animalType);
					m_IconAnimal.SetPos(level);
				}
			}
		}
	}
}
