using UnityEngine;

namespace Game48
{
    /// <summary>
    /// The man at the chilly table, a sprite animation per state ("man_{state}_{frame:00}").
    /// "EatFood" eats the dish: a 0 dish is beer ("DrinkBeer" halfway, "Drink_Over" at the end),
    /// any other a chilly ("EatChilly", "EatChilly_Over"); "Reaction" and "Dead" end with
    /// "Reaction_Over" and "Dead_Over"; "Standby" loops. Each of these is reported to
    /// m_Mother.ChillyManAnimOver. tick is called once a frame by ChillyGameMgr.
    /// </summary>
    public class ChillyManAnim : MonoBehaviour
    {
        public ChillyGameMgr m_Mother;
        public UISprite m_Sprite;
        /// <summary>The food on the man's dish while he eats.</summary>
        public UISprite m_DishFood;
        public int m_SpriteMaxIndex = 19;
        public int PlaySpeed = 2;

        private string m_State = "Standby";
        private bool m_AnimPlay;
        private int m_iTimer;
        private int m_SpriteIndex;

        public void tick()
        {
            if (!m_AnimPlay)
                return;
            if (++m_iTimer < PlaySpeed)
                return;
            m_iTimer = 0;
            m_SpriteIndex++;

            if (m_SpriteIndex == m_SpriteMaxIndex / 2)
            {
                if (m_State == "EatChilly" || m_State == "DrinkBeer")
                    m_Mother.ChillyManAnimOver(m_State);
            }
            if (m_SpriteIndex > m_SpriteMaxIndex)
            {
                m_SpriteIndex = 0;
                if (m_State != "Standby")
                {
                    m_AnimPlay = false;
                    m_Mother.ChillyManAnimOver(m_State == "DrinkBeer" ? "Drink_Over" : m_State + "_Over");
                    return;
                }
            }
            m_Sprite.spriteName = "man_" + m_State + "_" + m_SpriteIndex.ToString("00");
        }

        public void PlayChillyManAnim(string _State, int _Food)
        {
            if (_State == "EatFood")
            {
                _State = (_Food == 0) ? "DrinkBeer" : "EatChilly";
                m_DishFood.spriteName = "food" + _Food;
                m_DishFood.alpha = 1f;
            }
            m_State = _State;
            m_AnimPlay = true;
            m_iTimer = 0;
            m_SpriteIndex = 0;
            m_Sprite.spriteName = "man_" + m_State + "_00";
        }

        public void ResetValue()
        {
            m_State = "Standby";
            m_AnimPlay = false;
            m_iTimer = 0;
            m_SpriteIndex = 0;
            SetDishFoodClose();
        }

        public void SetDishFoodClose()
        {
            m_DishFood.alpha = 0f;
        }
    }
}
