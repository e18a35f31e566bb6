/*
 * Drives one slot column: a bar shows one to seven stacked icon sprites, and the bar type is that
 * count. The type picks the sprite-name suffix, the top y position and the spacing used to lay the
 * icons out. A bar is filled from given icon ids (SetTypeIcon, SetFreeGameUnit) or from random
 * draws (SetRandomTypeIcon through RandomIcon). Ids become sprite names through the name array
 * passed to Init, so Init must run first. A wild multiplier sprite is shown directly, or through
 * an effect object whose end callback then shows it, and black overlay sprites dim or clear single
 * icons.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game54 {
    public class SlotUnit : MonoBehaviour {

        [HideInInspector]
        public Transform _Trans;

        /// <summary>
        /// Icon id to base sprite name table; it is the caller's array, so later changes to its
        /// elements show here.
        /// </summary>
        private String[] m_arySName;
        public List<UISprite> m_UnitIcon;
        public List<UISprite> m_UnitBlack;

        public UISprite m_WildNum;
        public UISprite m_WildNum_Effect;
        public EffectEvent m_WildNum_Show;

        public UIUnityRenderer[] m_WildNum_Mat;
        public Texture[] m_WildNum_Img;

        /// <summary>
        /// Number of icons in the current bar, 1 to 7 once set; it stays -1 until a bar is filled,
        /// and getBarType returns it as is.
        /// </summary>
        private int m_NowBarType = -1;
        /// <summary>
        /// Ids drawn for a random bar, grouped so equal ids sit next to each other.
        /// </summary>
        private List<int> m_RandomIconList = new List<int>();
        /// <summary>
        /// randomIcon is RandomIcon's output and bonusCount counts id 12 draws in the current
        /// random bar. index_x and index_y are loop counters shared by all methods, and each loop
        /// assigns them before use.
        /// </summary>
        private int randomIcon = -1, bonusCount = 0 , index_x=0, index_y=0;

        /// <summary>
        /// Reused position; only y is ever set, so x and z stay 0 for every icon.
        /// </summary>
        private Vector3 setPos = new Vector3(0, 0, 0);

        /// <summary>
        /// Hides all icons and the wild number and hooks the effect end callback; _arySName must
        /// cover every icon id the bars use, 0 to 12 for random bars.
        /// </summary>
        public void Init(Vector3 _pos, ref string[] _arySName) {
            _Trans = transform;
            _Trans.localPosition = _pos;

            for (index_x = 0; index_x < m_UnitIcon.Count; index_x++) {
                m_UnitIcon[index_x].alpha = 0f;
            }
            m_arySName = _arySName;
            m_WildNum.alpha = 0f;
            NGUITools.SetActive(m_WildNum_Show.gameObject, false);
            m_WildNum_Show.m_EffectEnd = OnWildEffectEnd;
        }

        /// <summary>
        /// _TargetIcons[0] is skipped and ids start at index 1, so the list needs _type + 1
        /// entries.
        /// </summary>
        public void SetTypeIcon(Boolean _isFreeGame, int _type, List<int> _TargetIcons) {
            m_WildNum.alpha = 0f;
            NGUITools.SetActive(m_WildNum_Show.gameObject, false);
            m_NowBarType = _type;

            for (index_x = 0; index_x < m_NowBarType; index_x++) {
                m_UnitIcon[index_x].spriteName = m_arySName[_TargetIcons[index_x + 1]] + GetTypeString(m_NowBarType);
                m_UnitIcon[index_x].MakePixelPerfect();
                // Id 12 icons get depth 3, 4 and so on by position, so they draw above the other
                // icons at depth 2, and a lower one draws above a higher one.
                if (_TargetIcons[index_x + 1] == 12) {
                    m_UnitIcon[index_x].depth = 3 + index_x;
                } else {
                    m_UnitIcon[index_x].depth = 2;
                }
                // Icons step down from the type's start y by the type's spacing; for type 3 this
                // gives 177, 1 and -175.
                setPos.y = GetTypeHeightStart(m_NowBarType) - (GetIconsHeight(m_NowBarType) * index_x);
                m_UnitIcon[index_x].transform.localPosition = setPos;
                m_UnitIcon[index_x].alpha = 1f;
            }
            // Icons past the bar's count are hidden, because the bar size can change between
            // calls.
            for (index_x = m_NowBarType; index_x < m_UnitIcon.Count; index_x++) {
                m_UnitIcon[index_x].alpha = 0f;
            }
        }

        /// <summary>
        /// Outside the free game the type is random and the wild number is hidden; in the free game
        /// every bar has seven icons and the wild display is left as it is.
        /// </summary>
        public void SetRandomTypeIcon(Boolean _isFreeGame, Boolean _isExpect) {
            bonusCount = 0;
            if (!_isFreeGame) {
                m_WildNum.alpha = 0f;
                NGUITools.SetActive(m_WildNum_Show.gameObject, false);
                // The integer Range excludes its upper bound, so the type is 1 to 7.
                m_NowBarType = UnityEngine.Random.Range(1, 8);
            } else {
                m_NowBarType = 7;
            }
            m_RandomIconList.Clear();
            for (index_x = 0; index_x < m_NowBarType; index_x++) {
                RandomIcon(m_NowBarType, _isFreeGame, _isExpect);
                // A new id is appended; a repeated id is inserted in front of its first copy, so
                // equal ids end up together. For example, draws 3, 5, 3 give 3, 3, 5. Each pass
                // adds one id, so the list ends with m_NowBarType entries.
                if (!m_RandomIconList.Contains(randomIcon)) {
                    m_RandomIconList.Add(randomIcon);
                } else {
                    for (index_y = 0; index_y < m_RandomIconList.Count; index_y++) {
                        if (m_RandomIconList[index_y] == randomIcon) {
                            break;
                        }
                    }
                    m_RandomIconList.Insert(index_y, randomIcon);
                }
            }
            for (index_x = 0; index_x < m_RandomIconList.Count; index_x++) {
                m_UnitIcon[index_x].spriteName = m_arySName[m_RandomIconList[index_x]] + GetTypeString(m_NowBarType);
                m_UnitIcon[index_x].MakePixelPerfect();
                // Depths here are one lower than in SetTypeIcon: id 12 gets 2 plus its position,
                // and other ids get 1.
                if (m_RandomIconList[index_x] == 12) {
                    m_UnitIcon[index_x].depth = 2 + index_x;
                } else {
                    m_UnitIcon[index_x].depth = 1;
                }
                setPos.y = GetTypeHeightStart(m_NowBarType) - (GetIconsHeight(m_NowBarType) * index_x);
                m_UnitIcon[index_x].transform.localPosition = setPos;
                m_UnitIcon[index_x].alpha = 1f;
            }
            for (index_x = m_NowBarType; index_x < m_UnitIcon.Count; index_x++) {
                m_UnitIcon[index_x].alpha = 0f;
            }
        }
        
        /// <summary>
        /// _wildNum picks a sprite through GetWildNumStr and, in the effect path, a texture from
        /// m_WildNum_Img, so it must be a valid index into that array.
        /// </summary>
        public void SetWildNum(int _wildNum, bool _isEffect) {
            // The effect path hides the static number; OnWildEffectEnd shows it with the effect's
            // sprite name once the effect reports CloseWildEffect.
            if (_isEffect) {
                m_WildNum_Effect.spriteName = GetWildNumStr(_wildNum);
                m_WildNum.alpha = 0f;
                NGUITools.SetActive(m_WildNum_Show.gameObject, true);
                m_WildNum_Mat[0].material.SetTexture("_MainTex", m_WildNum_Img[_wildNum]);
                m_WildNum_Mat[1].material.SetTexture("_MainTex", m_WildNum_Img[_wildNum]);
            } else {
                m_WildNum.spriteName = GetWildNumStr(_wildNum);
                m_WildNum.alpha = 1f;
            }
        }

        /// <summary>
        /// State 0 hides all overlays. State 1 sets the sprite of the first _iconCount overlays.
        /// State 2 sets the alpha of the overlay at index _iconCount from the icon id in _iconNum.
        /// State 3 hides the overlays whose indices are in _barData, which must then be non-null.
        /// Other states change nothing.
        /// </summary>
        public void SetBG_Black(int _blackState, int _iconCount = -1, int _iconNum = -1, List<int> _barData = null) {
            // 0 : OFF , 1 : BLACK
            if (_blackState == 0) {
                for (index_x = 0; index_x < m_UnitBlack.Count; index_x++) {
                    m_UnitBlack[index_x].alpha = 0f;
                }
            } else if (_blackState == 1) {
                for (index_x = 0; index_x < _iconCount; index_x++) {
                    // The suffix is the count minus 2, matching GetTypeString, so a five-icon bar
                    // uses icon_Black_03; alpha is not touched in this state.
                    m_UnitBlack[index_x].spriteName = "icon_Black_0" + (_iconCount - 2);
                    m_UnitBlack[index_x].MakePixelPerfect();
                    m_UnitBlack[index_x].depth = 1;
                }
            } else if (_blackState == 2) {
                // Ids 4 to 9 get a lighter 0.7 overlay, and all other ids get full alpha 1.
                if (_iconNum > 3 && _iconNum < 10) {
                    m_UnitBlack[_iconCount].alpha = 0.7f;
                } else {
                    m_UnitBlack[_iconCount].alpha = 1f;
                }
            } else if (_blackState == 3) {
                for (index_x = 0; index_x < _barData.Count; index_x++) {
                    m_UnitBlack[_barData[index_x]].alpha = 0f;
                }
            }
        }

        /// <summary>
        /// Runs when m_WildNum_Show reports an event; only CloseWildEffect swaps from the effect to
        /// the static number.
        /// </summary>
        private void OnWildEffectEnd(String _state) {
            if (_state == "CloseWildEffect") {
                NGUITools.SetActive(m_WildNum_Show.gameObject, false);
                m_WildNum.spriteName = m_WildNum_Effect.spriteName;
                m_WildNum.alpha = 1f;
            }
        }

        /// <summary>
        /// _FakeIcons[0] holds the icon count and the ids follow, so the list needs count + 1
        /// entries; all icons share depth 2, with no stacking for id 12.
        /// </summary>
        public void SetFreeGameUnit(List<int> _FakeIcons) {
            m_WildNum.alpha = 0f;
            NGUITools.SetActive(m_WildNum_Show.gameObject, false);
            m_NowBarType = _FakeIcons[0];
            for (index_x = 0; index_x < m_NowBarType; index_x++) {
                m_UnitIcon[index_x].spriteName = m_arySName[_FakeIcons[index_x + 1]] + GetTypeString(m_NowBarType);
                m_UnitIcon[index_x].MakePixelPerfect();
                m_UnitIcon[index_x].depth = 2;
                setPos.y = GetTypeHeightStart(m_NowBarType) - (GetIconsHeight(m_NowBarType) * index_x);
                m_UnitIcon[index_x].transform.localPosition = setPos;
                m_UnitIcon[index_x].alpha = 1f;
            }
            for (index_x = m_NowBarType; index_x < m_UnitIcon.Count; index_x++) {
                m_UnitIcon[index_x].alpha = 0f;
            }
        }

        public int getBarType() {
            return m_NowBarType;
        }

        /// <summary>
        /// Sets randomIcon. A one-icon bar always gets 10, and free-game draws are 0 to 11. Other
        /// draws, whatever _isExpect is, exclude 10 and allow 12 only until one 12 has been drawn
        /// in the bar, so a normal bar holds at most one 12.
        /// </summary>
        private void RandomIcon(int _type, Boolean _isFreeGame, Boolean _isExpect) {
            if (_type == 1) {
                randomIcon = 10;
            } else {
                if(_isFreeGame) {
                    randomIcon = UnityEngine.Random.Range(0, 12);
                } else {
                    if(_isExpect) {
                        if(bonusCount == 0) {
                            randomIcon = UnityEngine.Random.Range(0, 13);
                            while (randomIcon == 10) {
                                randomIcon = UnityEngine.Random.Range(0, 13);
                            }
                            if (randomIcon == 12) {
                                bonusCount++;
                            }
                        } else {
                            randomIcon = UnityEngine.Random.Range(0, 12);
                            while (randomIcon == 10) {
                                randomIcon = UnityEngine.Random.Range(0, 12);
                            }
                        }
                    } else {
                        if(bonusCount == 0) {
                            randomIcon = UnityEngine.Random.Range(0, 13);
                            while (randomIcon == 10) {
                                randomIcon = UnityEngine.Random.Range(0, 13);
                            }
                            if (randomIcon == 12) {
                                bonusCount++;
                            }
                        } else {
                            randomIcon = UnityEngine.Random.Range(0, 12);
                            while (randomIcon == 10) {
                                randomIcon = UnityEngine.Random.Range(0, 12);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sprite suffix for bar types 2 to 7; type 1 and unknown types use the bare name.
        /// </summary>
        private string GetTypeString(int _type) {
            if (_type == 1) return string.Empty;
            if (_type == 2) return "_00";
            if (_type == 3) return "_01";
            if (_type == 4) return "_02";
            if (_type == 5) return "_03";
            if (_type == 6) return "_04";
            if (_type == 7) return "_05";
            return string.Empty;
        }

        /// <summary>
        /// Y of the top icon per type; with the spacing from GetIconsHeight the column sits about
        /// centred on 0, for example type 7 runs from 228 down to -228.
        /// </summary>
        private float GetTypeHeightStart(int _type) {
            if (_type == 1) return 0f;
            if (_type == 2) return 135f;
            if (_type == 3) return 177f;
            if (_type == 4) return 199f;
            if (_type == 5) return 212f;
            if (_type == 6) return 221f;
            if (_type == 7) return 228f;
            return 0f;
        }

        private float GetIconsHeight(int _type) {
            if (_type == 1) return 530f;
            if (_type == 2) return 266f;
            if (_type == 3) return 176f;
            if (_type == 4) return 132f;
            if (_type == 5) return 106f;
            if (_type == 6) return 88f;
            if (_type == 7) return 76f;
            return 0f;
        }

        /// <summary>
        /// Maps 0 to 6 to the 1X to 7X cat sprite; any other value gives 1X.
        /// </summary>
        private string GetWildNumStr(int _Num) {
            if (_Num == 0) { return "icon_cat_1X"; }
            if (_Num == 1) { return "icon_cat_2X"; }
            if (_Num == 2) { return "icon_cat_3X"; }
            if (_Num == 3) { return "icon_cat_4X"; }
            if (_Num == 4) { return "icon_cat_5X"; }
            if (_Num == 5) { return "icon_cat_6X"; }
            if (_Num == 6) { return "icon_cat_7X"; }
            return "icon_cat_1X";
        }
    }
}
