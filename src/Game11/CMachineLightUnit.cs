/*
 * Drives one seat light sprite from the machine selector atlas, which Awake creates. The light
 * type and the frame index with its alpha are stored separately and combined into a sprite name
 * whenever either changes.
 */
using UnityEngine;
using Game11;

namespace Game11
{
    public class CMachineLightUnit : MonoBehaviour
    {
        public UISprite m_SeatLight;

        int m_iLightType = 0;
        int m_iSpriteIdx = 0;
        float m_fSpriteAlpha;

        void Awake()
        {

            m_SeatLight = NGUITools.AddSprite(gameObject, Game.m_Res.m_atlasMachineSelector, "y_1");
            m_SeatLight.MakePixelPerfect();
            m_SeatLight.transform.localPosition = new Vector3(-2f, 0);
            m_SeatLight.transform.localScale = new Vector3(1f, 1f);
            m_SeatLight.depth = 2;
            m_SeatLight.name = "SeatLight";
        }

        /// <summary>
        /// Type 0 uses "b_" frames, type 1 "green_" and any other value "y_". The frame number is
        /// idx + 1, so type 1 with idx 2 gives "green_3".
        /// </summary>
        void updateSeatLight()
        {
            if (m_iLightType == 0)
            {
                m_SeatLight.spriteName = "b_" + (m_iSpriteIdx + 1);
            }
            else if (m_iLightType == 1)
            {
                m_SeatLight.spriteName = "green_" + (m_iSpriteIdx + 1);
            }
            else
            {
                m_SeatLight.spriteName = "y_" + (m_iSpriteIdx + 1);
            }
            m_SeatLight.alpha = m_fSpriteAlpha;
        }

        public bool IsShow()
        {
            return m_SeatLight.gameObject.activeSelf;
        }
        public void show(bool bShow)
        {
            m_SeatLight.gameObject.SetActive(bShow);
        }

        /// <summary>
        /// m_fSpriteAlpha starts at 0, so calling this before upDataLightStatus leaves the light
        /// fully transparent.
        /// </summary>
        public void setLightType(int iType)
        {
            m_iLightType = iType;
            updateSeatLight();
        }


        public void upDataLightStatus(int idx, float fAlpha)
        {
            m_iSpriteIdx = idx;
            m_fSpriteAlpha = fAlpha;
            updateSeatLight();
        }
    }


}
