/*
 * Shows one animal in a box during the free game and reports the box's animation moments to the
 * free-game flow. SetAnimal picks the animal's sharp and blurred sprite names. SetPos places the
 * box by level and remembers that level. Play sets one Animator trigger after clearing the others.
 * The remembered level decides which collide-flag method reports and which number
 * WhenAnimalRunAwayFromBox sends, so SetPos must run before those. OnStart hides the box, and Show
 * and Hide turn the object under m_trans on and off.
 */
using UnityEngine;

namespace Game60
{
	namespace FreeGame
	{
		public class FGBoxAnimal : MonoBehaviour
		{
			public enum enumAniType
			{
				BoxDrop,
				AnimalRun,
				AppleAppear,
				AnimalBack
			}
			enumAniType m_enumAniType;
			[SerializeField]
			Animator m_anim;
			[SerializeField]
			Transform m_trans;
			[SerializeField]
			UISprite m_sprBoxAnimal;
			[SerializeField]
			UISprite m_sprAnimalBlur;
			FreeGameMgr.enumAnimalType m_enumAnimalType;
			FreeGameMgr.enumLevel m_enumLevel;
			Vector3 m_pos;
			public void OnStart()
			{
				Hide();
			}
			public void Show()
			{
				m_trans.gameObject.SetActive(true);
			}
			public void Hide()
			{
				m_trans.gameObject.SetActive(false);
			}
			public void SetAnimal(FreeGameMgr.enumAnimalType animalType)
			{
				// The type is recorded first, so an animal type outside the four cases keeps the
				// previous sprites.
				m_enumAnimalType = animalType;
				switch (animalType)
				{
					case FreeGameMgr.enumAnimalType.Cow:
						m_sprBoxAnimal.spriteName = "Cow";
						m_sprAnimalBlur.spriteName = "Cow_2";
						break;
					case FreeGameMgr.enumAnimalType.Pig:
						m_sprBoxAnimal.spriteName = "Pig";
						m_sprAnimalBlur.spriteName = "Pig_2";
						break;
					case FreeGameMgr.enumAnimalType.Sheep:
						m_sprBoxAnimal.spriteName = "Sheep";
						m_sprAnimalBlur.spriteName = "Sheep_2";
						break;
					case FreeGameMgr.enumAnimalType.Chicken:
						m_sprBoxAnimal.spriteName = "Chicken";
						m_sprAnimalBlur.spriteName = "Chicken_2";
						break;
				}
			}
			public FreeGameMgr.enumAnimalType GetAnimalType()
            {
				return m_enumAnimalType;
            }
			public void SetPos(FreeGameMgr.enumLevel level)
			{
				m_enumLevel = level;
				// x is the same for every level, and y rises by 150 per level: 370, 520, 670.
				// m_pos is a field, so a level outside the three keeps the previous y.
				m_pos.x = 371.8f;
				switch (level)
				{
					case FreeGameMgr.enumLevel.Level1:
						m_pos.y = 370.0f;
						break;
					case FreeGameMgr.enumLevel.Level2:
						m_pos.y = 520.0f;
						break;
					case FreeGameMgr.enumLevel.Level3:
						m_pos.y = 670.0f;
						break;
				}
				m_trans.localPosition = m_pos;
			}
			public void Play(enumAniType aniType)
			{
				// Clearing all four triggers first stops a trigger left from an earlier call from
				// firing as well.
				ClearTrigger();
				m_enumAniType = aniType;
				switch (aniType)
				{
					case enumAniType.BoxDrop:
						m_anim.SetTrigger("in");
						break;
					case enumAniType.AnimalRun:
						m_anim.SetTrigger("run");
						break;
					case enumAniType.AppleAppear:
						m_anim.SetTrigger("apple");
						break;
					case enumAniType.AnimalBack:
						m_anim.SetTrigger("back");
						break;
				}
			}
			public enumAniType GetAniType()
			{
				return m_enumAniType;
			}
			/// <summary>
			/// Of the three collide-flag methods, only the one that matches the level from SetPos
			/// calls the flow; the other two do nothing.
			/// </summary>
			public void WhenBoxDropCollideFlagLevelOne()
			{
				if (m_enumLevel == FreeGameMgr.enumLevel.Level1)
				{
					Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetBoxDropCollideFlag();
				}
			}
			public void WhenBoxDropCollideFlagLevelTwo()
			{
				if (m_enumLevel == FreeGameMgr.enumLevel.Level2)
				{
					Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetBoxDropCollideFlag();
				}
			}
			public void WhenBoxDropCollideFlagLevelThree()
			{
				if (m_enumLevel == FreeGameMgr.enumLevel.Level3)
				{
					Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetBoxDropCollideFlag();
				}
			}
			public void WhenBoxDropOnGround()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetBoxDropOnGround();
			}
			public void WhenAnimalRunAwayFromBox()
			{
				// The level is sent as its enum number: Level1 is 0, Level2 is 1, Level3 is 2.
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetAnimalRunAwayFromBox((int)m_enumLevel);
			}
			public void WhenAppleDrop()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetAppleDropEnd();
			}
			public void WhenAnimalBackToBox()
			{
				Game60Main.instance.m_FreeGameMgr.m_FGGameFlow.SetAnimalBackToBoxEnd();
			}
			void ClearTrigger()
			{
				m_anim.ResetTrigger("in");
				m_anim.ResetTrigger("run");
				m_anim.ResetTrigger("apple");
				m_anim.ResetTrigger("back");
			}
		}
	}
}
