/*
 * Builds a static table of the 12 icon sprites from an atlas when the component wakes, in
 * eIconType order, and serves their names to other code.
 */
using UnityEngine;

namespace Game33
{
    public class IconSource : MonoBehaviour
    {
        public enum eIconType
        {
            eWeapon,
            ePoseidon,
            eShark,
            eTurtle,
            eOctopus,
            eAnglerfish,
            eLobster,
            eStarfish,
            eClam,
            eChest,
            eRedMermaid,
            eGlodMermaid,
        }

        public UIAtlas m_atlasIcon;

        /// <summary>
        /// Must hold at least 12 sprite names, in eIconType order.
        /// </summary>
        public string[] m_arySName;

        /// <summary>
        /// Static, so every instance shares it, and it is filled only after an IconSource has run
        /// Awake.
        /// </summary>
        public static UISpriteData[] m_IconSpriteDatas = new UISpriteData[12];

        private void Awake()
        {
            for (int i = 0; i < 12; i++)
            {
                m_IconSpriteDatas[i] = new UISpriteData();
                m_IconSpriteDatas[i] = m_atlasIcon.GetSprite(m_arySName[i]);
            }
        }

        public static string getSpriteName(eIconType type)
        {
            return m_IconSpriteDatas[(int)type].name;
        }

        /// <summary>
        /// Any index below 0 or past the table, such as -1 or 12, returns the eClam sprite.
        /// </summary>
        public static string getSpriteName(int index)
        {
            if (index < 0 || index > m_IconSpriteDatas.Length - 1)
            {
                index = (int)eIconType.eClam;
            }
            return m_IconSpriteDatas[index].name;
        }
    }
}
