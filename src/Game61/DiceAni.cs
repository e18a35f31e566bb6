/*
 * Plays a dice throw for a given point by firing a trigger such as DP4_2, where the suffix picks
 * one of three variants at random.
 */
using UnityEngine;

namespace Game61
{
    public class DiceAni : MonoBehaviour
    {
        private Animator m_DiceAni;
        private void Awake()
        {
            m_DiceAni = gameObject.GetComponent<Animator>();
            m_DiceAni.gameObject.SetActive(false);
        }

        public void setDicePlay(int point)
        {
            // Hiding the object and then activating it again restarts the Animator before the new
            // trigger is set.
            reset();
            int iRandom = UnityEngine.Random.Range(1, 4);
            string strPlayAni = "DP" + point + "_" + iRandom;
            m_DiceAni.gameObject.SetActive(true);
            m_DiceAni.SetTrigger(strPlayAni);
        }

        public void reset()
        {
            m_DiceAni.gameObject.SetActive(false);
        }
    }
}
