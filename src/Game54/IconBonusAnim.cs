/*
 * Shows one bonus icon at a time, together with its word animation and a two-stage lion animation,
 * and hides them all on request. PlayIconBonus(true) maps the bonus type to an icon index, shows
 * that icon, starts the first lion animation and enters IconDelay. Update then counts seven
 * frames, plays that set's follow-up animation and returns to Idle. Start hooks LionAnimEnd into
 * the first animation of every lion set, so each time that delegate fires the seven-frame delay
 * restarts and the follow-up plays again. PlayIconBonus(false) stops everything.
 */
using UnityEngine;

namespace Game54
{
    public class IconBonusAnim : MonoBehaviour
    {
        public enum enuIconBonusStep
        {
            Idle = 0,
            IconDelay,
        }

        public enuIconBonusStep m_eIconBonusStep = new enuIconBonusStep();

        public GameObject[] m_IconBonus;
        public FrameAnim[] m_BonusWord;

        public FrameAnim[] m_LionAnim_0;
        public FrameAnim[] m_LionAnim_1;
        public FrameAnim[] m_LionAnim_2;

        /// <summary>
        /// Index chosen by the last PlayIconBonus(true); Update and the delay that LionAnimEnd
        /// restarts both use it to pick the lion set.
        /// </summary>
        private int m_IconIndex = 0;

        private int index_x = 0;
        private int index_y = 0;

        private int Timer = 0;

        private void Start()
        {
            // Each lion array needs at least one element here; Update also reads element 2 of set
            // 0 and element 1 of sets 1 and 2.
            m_LionAnim_0[0].m_FrameAnimEnd = LionAnimEnd;
            m_LionAnim_1[0].m_FrameAnimEnd = LionAnimEnd;
            m_LionAnim_2[0].m_FrameAnimEnd = LionAnimEnd;
        }

        private void Update()
        {
            switch (m_eIconBonusStep)
            {
                case enuIconBonusStep.Idle:
                    break;
                case enuIconBonusStep.IconDelay:
                    // Timer is 0 on entry to this state, so the follow-up plays on the seventh
                    // Update call.
                    Timer++;
                    if (Timer == 7)
                    {
                        Timer = 0;
                        // Indices 3 and above play no follow-up but still drop back to Idle.
                        if (m_IconIndex == 0)
                        {
                            m_LionAnim_0[2].Play();
                        }
                        else if (m_IconIndex == 1)
                        {
                            m_LionAnim_1[1].Play();
                        }
                        else if (m_IconIndex == 2)
                        {
                            m_LionAnim_2[1].Play();
                        }

                        m_eIconBonusStep = enuIconBonusStep.Idle;
                    }
                    break;
            }
        }

        public void PlayIconBonus(bool _active, int _type = 0, bool _isPlaySound = false)
        {
            if (_active)
            {
                Timer = 0;
                // Type 1 or any unlisted type gives 999, and types 5 to 7 give 3 to 5; with only
                // three lion sets, any index past the m_IconBonus length shows nothing.
                m_IconIndex = GetBonusIcon_Index(_type);
                // This early return leaves the step as it was, although Timer has already been
                // reset to 0.
                if (m_IconIndex >= m_IconBonus.Length)
                {
                    return;
                }
                m_IconBonus[m_IconIndex].SetActive(true);
                m_BonusWord[m_IconIndex].Play(_isPlaySound);

                if (m_IconIndex == 0)
                {
                    m_LionAnim_0[0].Play();
                    m_LionAnim_0[1].Play();
                }
                else if (m_IconIndex == 1)
                {
                    m_LionAnim_1[0].Play();
                }
                else if (m_IconIndex == 2)
                {
                    m_LionAnim_2[0].Play();
                }

                m_eIconBonusStep = enuIconBonusStep.IconDelay;
            }
            else
            {
                m_eIconBonusStep = enuIconBonusStep.Idle;

                // m_BonusWord must have at least as many elements as m_IconBonus, since both are
                // read with the same index; lion sets are stopped only for the first three
                // indices.
                for (index_x = 0; index_x < m_IconBonus.Length; index_x++)
                {
                    m_IconBonus[index_x].SetActive(false);
                    m_BonusWord[index_x].Stop();

                    if (index_x == 0)
                    {
                        for (index_y = 0; index_y < m_LionAnim_0.Length; index_y++)
                        {
                            m_LionAnim_0[index_y].Stop();
                        }
                    }
                    else if (index_x == 1)
                    {
                        for (index_y = 0; index_y < m_LionAnim_1.Length; index_y++)
                        {
                            m_LionAnim_1[index_y].Stop();
                        }
                    }
                    else if (index_x == 2)
                    {
                        for (index_y = 0; index_y < m_LionAnim_2.Length; index_y++)
                        {
                            m_LionAnim_2[index_y].Stop();
                        }
                    }
                }
            }
        }

        private void LionAnimEnd()
        {
            // Re-entering IconDelay with Timer at 0 makes Update replay the follow-up seven frames
            // after each firing of the first animation's end delegate.
            Timer = 0;
            m_eIconBonusStep = enuIconBonusStep.IconDelay;
        }

        private int GetBonusIcon_Index(int _type = 0)
        {
            // Types 2, 3 and 4 map to icon indices 0, 1 and 2.
            switch (_type)
            {
                case 1:
                    return 999;
                case 2:
                    return 0;
                case 3:
                    return 1;
                case 4:
                    return 2;
                case 5:
                    return 3;
                case 6:
                    return 4;
                case 7:
                    return 5;
            }

            return 999;
        }
    }
}
