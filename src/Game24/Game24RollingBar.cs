using UnityEngine;

namespace Game24
{
    /// <summary>
    /// One reel ("RollingBar0".."RollingBar2"): its Game24SlotUnit children show the top, middle
    /// and bottom icons of its strip (Game24CentralDogma) around the current position. StartRoll
    /// steps the position forward every m_StepFrames frames; StopRoll runs on to the given stop and
    /// then reports "Bar{n}" to the machine's jobDone.
    /// </summary>
    public class Game24RollingBar : MonoBehaviour
    {
        public UIAtlas m_Atlas;
        public string[] m_IconNames;
        public int m_Width = 120;
        public int m_Height = 120;
        public int m_StepFrames = 2;

        private Game24RollingMachine m_Machine;
        private Game24SlotUnit[] m_Units;
        private string m_BarName;
        private int m_Position;
        private int m_Target = -1;
        private bool m_Rolling;
        private int m_Timer;
        private int m_PicState;

        public void construct(Game24RollingMachine machine)
        {
            m_Machine = machine;
            m_BarName = name.Replace("Rolling", string.Empty);
            m_Units = GetComponentsInChildren<Game24SlotUnit>(true);
            for (int i = 0; i < m_Units.Length; i++)
                m_Units[i].init(m_Width, m_Height, m_Atlas, m_IconNames);
        }

        public void Reset()
        {
            m_Rolling = false;
            m_Target = -1;
            Show();
        }

        public void SetStartIndex(int index)
        {
            m_Position = index % Game24CentralDogma.STRIP_LENGTH;
            Show();
        }

        public int GetCurrentPosition()
        {
            return m_Position;
        }

        public void StartRoll()
        {
            m_Target = -1;
            m_Timer = 0;
            m_Rolling = true;
        }

        public void StopRoll(int target)
        {
            if (m_Rolling)
                m_Target = target;
        }

        /// <summary>0 and 1 are the sprite states of Game24SlotUnit; 2 dims the reel.</summary>
        public void SetPicState(int state)
        {
            m_PicState = state;
            Show();
        }

        void Update()
        {
            if (!m_Rolling || ++m_Timer < m_StepFrames)
                return;
            m_Timer = 0;
            if (m_Target == m_Position)
            {
                m_Rolling = false;
                m_Target = -1;
                m_Machine.jobDone(m_BarName);
                return;
            }
            m_Position = (m_Position + 1) % Game24CentralDogma.STRIP_LENGTH;
            Show();
        }

        private void Show()
        {
            if (m_Units == null)
                return;
            int[] strip = m_Machine.game24Main.game24CentralDogma.GetStrip(GetRollIndex());
            for (int i = 0; i < m_Units.Length; i++)
            {
                int icon = strip[(m_Position + i - 1 + Game24CentralDogma.STRIP_LENGTH) % Game24CentralDogma.STRIP_LENGTH];
                if (m_PicState == 2)
                {
                    m_Units[i].setColor(Color.gray);
                }
                else
                {
                    m_Units[i].setIcon(icon, m_PicState);
                    m_Units[i].setColor(Color.white);
                }
            }
        }

        private int GetRollIndex()
        {
            return m_BarName[m_BarName.Length - 1] - '0';
        }
    }
}
