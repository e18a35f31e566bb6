/*
 * Shows a dice roll for values 1 to 6 with a light, then after 48 updates resets the dice, hides
 * the light and clears m_bIsPlay, which BonusGame polls.
 */
using UnityEngine;

namespace Game61
{
    public class BonusDice : MonoBehaviour
    {
        public DiceAni m_Dice;
        public GameObject m_Light;
        [HideInInspector]
        public bool m_bIsPlay = false;

        private int m_iTimer = 0;

        void Update()
        {
            if (m_bIsPlay == false)
                return;

            m_iTimer++;
            if (m_iTimer == 48)
            {
                m_Dice.reset();
                m_Light.SetActive(false);
                m_iTimer = 0;
                m_bIsPlay = false;
            }
        }

        public void Play(int dice)
        {
            // Values outside 1 to 6 are ignored, leaving m_bIsPlay false.
            if (dice <= 0)
                return;
            if (dice > 6)
                return;

            m_Light.SetActive(true);
            m_Dice.setDicePlay(dice);
            m_bIsPlay = true;
        }
    }
}
