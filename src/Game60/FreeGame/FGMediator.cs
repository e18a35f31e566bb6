/*
 * A Unity component that only holds Inspector-assigned references to free-game scene objects and
 * widgets; it defines no methods of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game60.FreeGame
{
    public class FGMediator : MonoBehaviour
    {
        public Background m_Background;
        public Car m_Car;
        public FGTitle m_FGTitle;
        public FGGameOver m_FGGameOver;
        public FGRound m_FGRound;
        public FGIconFemale m_FGIconFemale;
        public FGIconMale m_FGIconMale;
        /// <summary>
        /// Array lengths come from the Inspector, so they may be empty or hold unassigned null
        /// slots.
        /// </summary>
        public FGIconAnimal[] m_FGIconAnimal;
        public FGBoxAnimal[] m_FGBoxAnimal;
        public UIWidget m_WidgetFGIcon;
	}
}
