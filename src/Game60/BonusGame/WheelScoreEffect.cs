/*
 * Shows the unit the wheel stopped on. ShowScore restarts the animator object and picks one of
 * three animations by unit. Multiplier units get the number sprite and other units the animal
 * sprite, both from a table built in Init, while ANIMAL_All uses its own trigger with no sprite
 * change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game60.BonusGame
{
    public class WheelScoreEffect : MonoBehaviour
    {
        [Serializable]
        public struct SpriteInfo
        {
            public string sSpriteName;
            public int width;
            public int height;
            public Vector3 vOffset;
        }

        [Serializable]
        private class UnitUpriteInfo : UnityDictionary.DictionaryUnit<BonusData.EWheelUnit, SpriteInfo> { }

        [SerializeField] private string m_sTriggerAll = string.Empty;
        [SerializeField] private string m_sTriggerAnimal = string.Empty;
        [SerializeField] private string m_sTriggerNum = string.Empty;
        [SerializeField] private Animator m_animator;
        [SerializeField] private UISprite m_uiNumSprite;
        [SerializeField] private UISprite m_uiAnimalSprite;
        [SerializeField] private UnitUpriteInfo[] m_unitSpriteInfo;

        /// <summary>
        /// Keyed by wheel unit; a unit missing from it leaves the animator object active with no
        /// trigger fired.
        /// </summary>
        private Dictionary<BonusData.EWheelUnit, SpriteInfo> m_unitSpriteTable;

        public void Init()
        {
            m_unitSpriteTable = UnityDictionary.GetDictionary<BonusData.EWheelUnit, SpriteInfo>(m_unitSpriteInfo);
        }

        public void ResetView()
        {
            m_animator.gameObject.SetActive(false);
        }

        public void ShowScore(BonusData.EWheelUnit _eWheelWin)
        {
            // Resetting before activating switches the object off and on again when it was already
            // shown.
            ResetView();
            m_animator.gameObject.SetActive(true);
            
            // ANIMAL_All is tested before IsMulti, so it always takes the all animation.
            if (_eWheelWin == BonusData.EWheelUnit.ANIMAL_All)
            {
                ShowAll();
            }
            else if (BonusData.IsMulti(_eWheelWin))
            {
                ShowMulti(_eWheelWin);
            }
            else
            {
                ShowAnimal(_eWheelWin);
            }
        }

        private void ShowAnimal(BonusData.EWheelUnit eWheelWin)
        {
            if (m_unitSpriteTable.ContainsKey(eWheelWin))
            {
                SpriteInfo info = m_unitSpriteTable[eWheelWin];
                SetSprite(ref m_uiAnimalSprite, info);
                m_animator.SetTrigger(m_sTriggerAnimal);
            }
        }

        private void ShowMulti(BonusData.EWheelUnit eWheelWin)
        {
            if (m_unitSpriteTable.ContainsKey(eWheelWin))
            {
                SpriteInfo info = m_unitSpriteTable[eWheelWin];
                SetSprite(ref m_uiNumSprite, info);
                m_animator.SetTrigger(m_sTriggerNum);
            }
        }

        /// <summary>
        /// Sets the sprite name, width, height and local position. The offset replaces the position
        /// outright, unlike WheelUnit, which adds a base offset.
        /// </summary>
        private void SetSprite(ref UISprite _uiSprite, SpriteInfo info)
        {
            _uiSprite.spriteName = info.sSpriteName;
            _uiSprite.SetDimensions(info.width, info.height);
            _uiSprite.transform.localPosition = info.vOffset;
        }

        private void ShowAll()
        {
            m_animator.SetTrigger(m_sTriggerAll);
        }
    }

}
