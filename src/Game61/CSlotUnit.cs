/*
 * Shows one reel icon as an NGUI sprite, taking sprite names from an array given at init. It also
 * has helpers to grey the icon out and to switch the wild art between free and normal play.
 */
using UnityEngine;

namespace Game61
{
    public class CSlotUnit : Public.CSlotUnit {
        //---------------------------------------------------------------------------
        public override void init(int iWidth, int iHeight, UIAtlas atlas, string[] arySName) {
            m_sprite = GetComponent<UISprite>();
            _Trans = transform;

            m_sprite.atlas = atlas;
            m_arySName = arySName;
            setIcon(0);
        }
        
        public override void setIcon(int index) {
            base.setIcon(index);

            m_sprite.MakePixelPerfect();
            // Icons 0 and 9 get depth 2 so they draw above neighbouring icons at depth 1.
            if (index == 0 || index == 9)
            {
                m_sprite.depth = 2;
            }
            else
            {
                m_sprite.depth = 1;
            }
        }

        public void SetBlack(bool b) {
            if(b) {
                m_sprite.color = Color.gray;
            } else {
                m_sprite.color = Color.white;
            }
        }

        public void SetGameMode(CGameData.enuGameType GameType)
        {
            if (GameType ==  CGameData.enuGameType.Free)
            {
                // init keeps the caller's array reference, so any other holder of the same array
                // sees this rename.
                m_arySName[CGameData.WILD_ICON] = "FG_Wild1x1_x2";
            }
            else
            {
                m_arySName[CGameData.WILD_ICON] = "icon_01_Wild";
            }
        }
        //---------------------------------------------------------------------------
    }
}
