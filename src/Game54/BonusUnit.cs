/*
 * Holds one unit's sprites and its silver sword, gold sword and lion special-attack effects, and
 * relays those effects' end events to an owner, tagged with the unit index. AwakeInit must run
 * first: it stores the index and points each effect's end callback here. That lets one listener on
 * m_SwordEnd or m_LionSpecialAttackEnd serve several units. The sprite helpers read and write
 * entries of m_Sprites by index.
 */
using UnityEngine;

namespace Game54
{
    public class BonusUnit : MonoBehaviour 
    {
        public delegate void m_delegate (int _unitNum, string _state);

        public m_delegate m_SwordEnd;

        public m_delegate m_LionSpecialAttackEnd;

        int m_UnitNum;

        public UISprite[] m_Sprites;

        public SwordAnimEvent m_SilverSword;

        public SwordAnimEvent m_GoldSword_Success;

        public SwordAnimEvent m_GoldSword_Fail;

        public LionSpecialAttackAnimEvent m_LionSpecialAttack;

        public void AwakeInit(int _unitNum)
        {
            m_UnitNum = _unitNum;

            // All three swords share one handler, so a listener can tell them apart only by the
            // state string the effect passes.
            m_SilverSword.m_SwordAnimEnd = onSwordAnimEnd;
            m_GoldSword_Success.m_SwordAnimEnd = onSwordAnimEnd;
            m_GoldSword_Fail.m_SwordAnimEnd = onSwordAnimEnd;
            m_LionSpecialAttack.m_LionSpecialAttackAnimEnd = onLionSpecialAttackAnimEnd;
        }
        #region Sprite 設定
        public void SpriteName(int _index,string _spritename)
        {
            // An index outside m_Sprites throws IndexOutOfRangeException, and the same holds for
            // every accessor in this region.
            m_Sprites[_index].spriteName = _spritename;
        }

        public string SpriteName(int _index)
        {
            return m_Sprites[_index].spriteName;
        }

        public void Alpha(int _index, float _alpha)
        {
            m_Sprites[_index].alpha = _alpha;
        }

        public float GetAlph(int _index)
        {
            return m_Sprites[_index].alpha;
        }

        public void Depth(int _index,int _depth)
        {
            m_Sprites[_index].depth = _depth;
        }

        public void MakePixelPerfect(int _index)
        {
            m_Sprites[_index].MakePixelPerfect();
        }
        #endregion

        #region SilverSword
        public void ActiveSilverSword(bool _isActive)
        {
            m_SilverSword.gameObject.SetActive(_isActive);
        }

        public void SetSilverSwordAngle(Vector3 _Rot)
        {
            m_SilverSword.transform.localEulerAngles = _Rot;
        }
        #endregion

        #region GoldSword

        /// <summary>
        /// Only the object chosen by _isSuccess is toggled and the other keeps its state, so hiding
        /// both takes two calls.
        /// </summary>
        public void ActiveGoldSword(bool _isActive,bool _isSuccess)
        {
            if (_isSuccess)
            {
                m_GoldSword_Success.gameObject.SetActive(_isActive);
            }
            else
                m_GoldSword_Fail.gameObject.SetActive(_isActive);
        }
        #endregion

        #region LionSpecialAttack
        public void ActiveLionSpecialAttack(bool _isActive)
        {
            m_LionSpecialAttack.gameObject.SetActive(_isActive);
        }
        #endregion

        //-------------------------------SwordAnimEvent--------------------------------
        private void onSwordAnimEnd(string _state)
        {
            // With no listener assigned, the end event is dropped silently.
            if(m_SwordEnd != null)
            {
                m_SwordEnd(m_UnitNum,_state);
            }
        }

        private void onLionSpecialAttackAnimEnd(string _state)
        {
            if(m_LionSpecialAttackEnd !=null)
                m_LionSpecialAttackEnd(m_UnitNum, _state);
        }
    }
}
