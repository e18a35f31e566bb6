/*
 * Draws the overlays on one reel column: a tint over each cell, win frames, wild markers, icon
 * animations and a bonus frame. Every method takes a bar type from 1 to 7. That type picks the
 * sprite-name suffix, and through two height tables it places cell i at start minus i times the
 * cell height. SetUnitBlack lays down the tint, SetUnitEffect then uncovers and frames the winning
 * cells, and ResetUnitEffect switches all effects off; sprite names stay until they are
 * overwritten.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game54
{
    public class SlotEffectBar : MonoBehaviour
    {
        private int m_NowBarType = -1;
        /// <summary>
        /// Black, the tint given to every unit in SetInit and SetIconEffect.
        /// </summary>
        private Color setColor = new Color(0f, 0f, 0f);
        private Vector3 setPos = new Vector3(0f, 0f, 0f);
        private Transform m_Trans;
        /// <summary>
        /// Refers to the same array the caller passed, not a copy.
        /// </summary>
        private string[] m_arySName;

        public List<SlotEffectUnit> m_EffectUnit;
        public FrameAnim m_BonusFrame;
        private int index_i;

        public void SetInit(Transform _parent, Vector3 _pos, ref string[] _arySName)
        {
            m_Trans = transform;
            m_Trans.parent = _parent;
            m_Trans.localPosition = _pos;
            m_arySName = _arySName;

            for (index_i = 0; index_i < m_EffectUnit.Count; index_i++)
            {
                m_EffectUnit[index_i].Color = setColor;
                m_EffectUnit[index_i].Alpha = 0.0f;
                m_EffectUnit[index_i].Frame(false, 0);
                m_EffectUnit[index_i].FGIconAnim(false, 0);
            }

            m_BonusFrame.Stop();
        }

        /// <summary>
        /// 設置單位滾輪刻色
        /// </summary>
        /// <param name="_type">Type.</param>
        /// <param name="_BlackList">Black list.</param>
        public void SetUnitBlack(int _type, List<int> _BlackList)
        {
            m_NowBarType = _type;

            // The type doubles as the cell count, so type 3 tints units 0 to 2. The caller puts
            // the type in _BlackList[0] and one icon number per cell from entry 1 on; type 1 uses
            // name 10 for its single cell.
            for (index_i = 0; index_i < m_NowBarType; index_i++)
            {
                if (m_NowBarType == 1)
                {
                    m_EffectUnit[index_i].SpriteName = m_arySName[10] + GetTypeString(m_NowBarType);
                }
                else
                {
                    m_EffectUnit[index_i].SpriteName = m_arySName[_BlackList[index_i + 1]] + GetTypeString(m_NowBarType);
                }
                m_EffectUnit[index_i].Alpha = 0.7f;

                setPos.x = 0;
                // Example for type 3: start 177 and cell height 176 give y 177, 1 and -175.
                setPos.y = GetTypeHeightStart(m_NowBarType) - (GetIconsHeight(m_NowBarType) * index_i);
                m_EffectUnit[index_i].Position = setPos;
            }
        }

        /// <summary>
        ///設置滾輪特效
        /// </summary>
        /// <param name="_type">滾輪種類.</param>
        /// <param name="_TargetIcons">跑線小圖.</param>
        public void SetUnitEffect(int _type, List<int> _TargetIcons)
        {
            m_NowBarType = _type;

            for (index_i = 0; index_i < _TargetIcons.Count; index_i++)
            {
                setPos.x = 0;
                setPos.y = GetTypeHeightStart(m_NowBarType) - (GetIconsHeight(m_NowBarType) * _TargetIcons[index_i]);
                // Target numbers are zero-based cell indices and also pick the effect unit, so
                // unit k stands on cell k.
                m_EffectUnit[_TargetIcons[index_i]].Position = setPos;

                // Alpha 0 hides the tint that SetUnitBlack laid on this cell.
                m_EffectUnit[_TargetIcons[index_i]].Alpha = 0.0f;

                // The match uses the name that SetUnitBlack or SetIconEffect last gave this unit,
                // which is a base name plus suffix. Plain icon_cat needs an empty suffix (type 1
                // or an unlisted type), while icon_cat_05 matches, for example, base icon_cat with
                // type 7.
                if (m_EffectUnit[_TargetIcons[index_i]].SpriteName == "icon_cat")
                {
                    m_EffectUnit[_TargetIcons[index_i]].Wild_Big(true);
                }
                else if (m_EffectUnit[_TargetIcons[index_i]].SpriteName == "icon_cat_05")
                {
                    m_EffectUnit[_TargetIcons[index_i]].Wild_Small(true);
                }

                m_EffectUnit[_TargetIcons[index_i]].Frame(true, m_NowBarType);
            }
        }

        public void SetIconEffect(int _type, int _indexNum, int _iconNum)
        {
            m_NowBarType = _type;
            // Replaces one cell's name and tint at half opacity; setPos.x keeps its earlier value,
            // which every method sets to 0.
            m_EffectUnit[_indexNum].SpriteName = m_arySName[_iconNum] + GetTypeString(m_NowBarType);
            setPos.y = GetTypeHeightStart(m_NowBarType) - (GetIconsHeight(m_NowBarType) * _indexNum);
            m_EffectUnit[_indexNum].Position = setPos;
            m_EffectUnit[_indexNum].Color = setColor;
            m_EffectUnit[_indexNum].Alpha = 0.5f;
        }

        public void SetBonusFrame(bool _active)
        {
            if (m_BonusFrame == null)
                return;

            if (_active)
            {
                m_BonusFrame.Play();
            }
            else
            {
                m_BonusFrame.Stop();
            }
        }

        public void SetIconWild_Num(int _wildNum)
        {
            // The wild count always goes to unit 0, whichever cell holds the wild.
            m_EffectUnit[0].setWild_Big_Num(_wildNum);
        }

        public void SetIconEffect_BG(int _type, int _indexNum, bool _isPlaySound)
        {
            m_NowBarType = _type;
            setPos.y = GetTypeHeightStart(m_NowBarType) - (GetIconsHeight(m_NowBarType) * _indexNum);
            m_EffectUnit[_indexNum].Position = setPos;
            // The sound flag goes straight to the unit; SlotEffectMgr sets it only for the first
            // icon.
            m_EffectUnit[_indexNum].BGIconAnim(true, _type, _isPlaySound);
        }

        public void SetIconEffect_FG(int _type, int _indexNum)
        {
            m_NowBarType = _type;
            setPos.y = GetTypeHeightStart(m_NowBarType) - (GetIconsHeight(m_NowBarType) * _indexNum);
            m_EffectUnit[_indexNum].Position = setPos;
            m_EffectUnit[_indexNum].FGIconAnim(true, _type);
        }

        public void SetIconEffect_FG_Add(int _type, int _indexNum)
        {
            m_NowBarType = _type;
            setPos.y = GetTypeHeightStart(m_NowBarType) - (GetIconsHeight(m_NowBarType) * _indexNum);
            m_EffectUnit[_indexNum].Position = setPos;
            m_EffectUnit[_indexNum].FGIconAnim_Add(true);
        }

        public void CloseUnitFrameLineSound()
        {
            for (index_i = 0; index_i < m_EffectUnit.Count; index_i++)
            {
                m_EffectUnit[index_i].SetFrameSound_Close();
            }
        }

        public void ResetUnitEffect()
        {
            // Sprite names, tint colour and positions are kept; only visibility and animations are
            // turned off.
            for (index_i = 0; index_i < m_EffectUnit.Count; index_i++)
            {
                m_EffectUnit[index_i].Alpha = 0.0f;
                m_EffectUnit[index_i].Wild_Big(false);
                m_EffectUnit[index_i].Wild_Small(false);
                m_EffectUnit[index_i].Frame(false, 0);
                m_EffectUnit[index_i].FGIconAnim(false, 0);
                m_EffectUnit[index_i].FGIconAnim_Add(false);
                m_EffectUnit[index_i].BGIconAnim(false, 0, false);
            }

            m_BonusFrame.Stop();
        }

        private string GetTypeString(int _type)
        {
            // Type 1 and unlisted types get no suffix; types 2 to 7 get _00 to _05.
            switch (_type)
            {
                case 1:
                    return string.Empty;
                case 2:
                    return "_00";
                case 3:
                    return "_01";
                case 4:
                    return "_02";
                case 5:
                    return "_03";
                case 6:
                    return "_04";
                case 7:
                    return "_05";
            }

            return string.Empty;
        }

        private float GetTypeHeightStart(int _type)
        {
            // For each type n from 2 to 7, n times the icon height falls between 528 and 532, near
            // the 530 of type 1. The start is about (n - 1) / 2 icon heights, so the n positions
            // spread evenly above and below 0. Unlisted types give 0 in both tables, which stacks
            // every cell at y 0.
            switch (_type)
            {
                case 1:
                    return 0;
                case 2:
                    return 135;
                case 3:
                    return 177;
                case 4:
                    return 199;
                case 5:
                    return 212;
                case 6:
                    return 221;
                case 7:
                    return 228;
            }

            return 0;
        }

        private float GetIconsHeight(int _type)
        {
            switch (_type)
            {
                case 1:
                    return 530;
                case 2:
                    return 266;
                case 3:
                    return 176;
                case 4:
                    return 132;
                case 5:
                    return 106;
                case 6:
                    return 88;
                case 7:
                    return 76;
            }

            return 0;
        }

    }
}
