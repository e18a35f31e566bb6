/*
 * Draws one machine seat and forwards presses on it to the selector. Awake adds a faint status
 * icon and the light unit the selector later gathers. redrawSetup maps a seat record onto icon
 * alpha and light visibility, skipping records that look unchanged.
 */
using UnityEngine;


namespace Game11
{
    public class CPlanetMachineUnit : MonoBehaviour
    {
        private UISprite icon;

        private int m_iWaitCount = 0;
        private int m_iNumber;

        private CPlanetMachineSelector mother;

        private float lastPress;

        public CMachineLightUnit m_lightUnit = null;
        
        void Awake()
        {
            icon = NGUITools.AddSprite(gameObject, Game.m_Res.m_atlasMachineSelector, "table0", int.MaxValue);
            icon.MakePixelPerfect();
            icon.transform.localPosition = Vector3.zero;
            icon.depth = 2;
            icon.name = "CurrentSeatStatus";
            icon.alpha = 0.03f;
            
            m_lightUnit = gameObject.AddComponent<CMachineLightUnit>();
        }

        public void setup(int machineNumber, int machineStatus, UISprite sprTable = null)
        {

        }
        
        public void basicSetup(int itype, UIAtlas atlas, CPlanetMachineSelector imother)
        {
            mother = imother;
            icon.atlas = atlas;
            icon.MakePixelPerfect();

        }

        /// <summary>
        /// A press within 0.5 s of the last asks for the owner name, any other press asks to enter;
        /// a quick double press asks to enter on the first press and starts a name request on the
        /// second.
        /// </summary>
        public void pressed()
        {
            if (Time.time - lastPress < 0.5)
                mother.nameAsk(m_iNumber);
            else
                mother.clickEnter(m_iNumber);
            lastPress = Time.time;
        }

        private int recNumber;
        private int recStatus;
        
        public void redrawSetup(CPlanetMachineSelector.SeatData data, bool forceDraw)
        {
            // The cache starts at seat 0, status 0, so a first call with that record returns
            // without touching the unit.
            if (!forceDraw)
            {
                if (recNumber == data.seatNumber && recStatus == data.seatStatus)
                {
                    return;
                }
            }

            recNumber = data.seatNumber;
            recStatus = data.seatStatus;
            m_iNumber = data.seatNumber;
            
            // Status 0 shows the light with a faint icon, 1 hides the light and makes the icon
            // opaque, 2 hides the light with a faint icon; any other value hides the light and
            // keeps the alpha.
            if (data.seatStatus == 0)
            {
                m_lightUnit.show(true);
            }
            else
            {
                m_lightUnit.show(false);
            }
            
            if (data.seatStatus == 0)
            {
                icon.alpha = 0.03f;
            }
            else if (data.seatStatus == 1)
            {
                icon.alpha = 1.0f;
            }
            else if (data.seatStatus == 2)
            {
                icon.alpha = 0.03f;
            }
        }

        public void setTableType(int iTable)
        {
            m_lightUnit.setLightType(iTable);
        }

}
}
