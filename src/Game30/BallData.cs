/*
 * Unity component that stores a ball's color and remaining amount, both set at once by
 * initBallData.
 */
using Game30;
using UnityEngine;

namespace Game30
{
    public class BallData : MonoBehaviour
    {
        [Header("色")]
        public int m_iColor;

        [Header("残量")]
        public int m_iStage;

        public void initBallData(int color, int state)
        {
            m_iColor = color;
            // The state argument is stored as the remaining amount.
            m_iStage = state;
        }
    }
}
