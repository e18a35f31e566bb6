/*
 * Drives one slot icon's sprite, placement, depth and tint. SetIcon or SetWildIcon pick the sprite
 * through GameMain's game data and place the sprite inside the unit, while Init places the unit
 * itself. SetColorStep and RecoveryColorStep record the current tint as a fade's start and choose
 * its target. Each later tick call then advances that fade by frame time until it completes and
 * the unit returns to Idle.
 */
namespace Talvitix
{
    using UnityEngine;

    public class SlotUnit : MonoBehaviour
    {
        public enum enuSlotUnitStep
        {
            Idle,
            SetColor,
            RecoveryColor
        }

        public Transform _Trans;
        public UISprite m_UnitIcon;
        protected int m_iIconIndex;
        public enuSlotUnitStep m_eSlotUnitStep;
        private float m_Tick;
        [SerializeField]
        private float m_fColorTime = 0.5f;
        [SerializeField]
        private Color m_colorMark;
        /// <summary>
        /// Tint captured when a fade starts, so a fade begun during another continues from the
        /// colour on screen instead of jumping.
        /// </summary>
        private Color m_colorForm;
        private float fTime;

        public float Alpha
        {
            get
            {
                return this.m_UnitIcon.alpha;
            }
            set
            {
                this.m_UnitIcon.alpha = value;
            }
        }

        public Color IconColor
        {
            get
            {
                return this.m_UnitIcon.color;
            }
            set
            {
                this.m_UnitIcon.color = value;
            }
        }

        /// <summary>
        /// Moves the unit's transform, while SetSpritePosDepth moves the sprite's own transform, so
        /// the two offsets add up. SetIcon sets depth to 0, so a depth given here is lost if
        /// SetIcon runs afterwards.
        /// </summary>
        public void Init(Vector3 _pos, int _depth)
        {
            this._Trans.localPosition = _pos;
            this.m_UnitIcon.depth = _depth;
        }

        public void InitColor()
        {
            this.m_eSlotUnitStep = enuSlotUnitStep.Idle;
            this.IconColor = Color.white;
        }

        public void SetSpritePosDepth(Vector3 _pos, int _depth)
        {
            this.m_UnitIcon.transform.localPosition = _pos;
            this.m_UnitIcon.depth = _depth;
        }

        /// <summary>
        /// Unity does not call this itself; the owner must call it every frame or fades never
        /// progress.
        /// </summary>
        public void tick()
        {
            switch (this.m_eSlotUnitStep)
            {
                case enuSlotUnitStep.SetColor:
                    this.updateSetColor();
                    break;

                case enuSlotUnitStep.RecoveryColor:
                    this.updateRecoveryColor();
                    break;
            }
        }

        private void updateSetColor()
        {
            this.m_Tick += Time.deltaTime;
            // With the default 0.5 s, after 0.25 s fTime is 0.5 and the colour is halfway;
            // Color.Lerp clamps the fraction, so an overshoot past 1 lands exactly on the target.
            this.fTime = this.m_Tick / this.m_fColorTime;
            this.IconColor = Color.Lerp(this.m_colorForm, this.m_colorMark, this.fTime);
            if (this.fTime >= 1f)
            {
                this.m_eSlotUnitStep = enuSlotUnitStep.Idle;
            }
        }

        private void updateRecoveryColor()
        {
            this.m_Tick += Time.deltaTime;
            this.fTime = this.m_Tick / this.m_fColorTime;
            this.IconColor = Color.Lerp(this.m_colorForm, Color.white, this.fTime);
            if (this.fTime >= 1f)
            {
                this.m_eSlotUnitStep = enuSlotUnitStep.Idle;
            }
        }

        /// <summary>
        /// A negative index keeps the current sprite name but still resizes the sprite and puts it
        /// back at the unit's origin with depth 0.
        /// </summary>
        public void SetIcon(int _IconNum)
        {
            this.m_iIconIndex = _IconNum;
            if (this.m_iIconIndex >= 0)
            {
                this.m_UnitIcon.spriteName = GameMain.GetInstance.m_GameData.GetIconName(this.m_iIconIndex);
            }
            this.m_UnitIcon.MakePixelPerfect();
            this.SetSpritePosDepth(Vector3.zero, 0);
        }

        public void SetWildIcon(int _IconNum, Vector3 _Pos, int _Depth)
        {
            this.m_iIconIndex = _IconNum;
            if (this.m_iIconIndex >= 0)
            {
                this.m_UnitIcon.spriteName = GameMain.GetInstance.m_GameData.GetIconName(this.m_iIconIndex);
            }
            this.m_UnitIcon.MakePixelPerfect();
            this.SetSpritePosDepth(_Pos, _Depth);
        }

        /// <summary>
        /// Fades toward the serialized m_colorMark; RecoveryColorStep runs the same way but ends at
        /// white.
        /// </summary>
        public void SetColorStep()
        {
            this.m_eSlotUnitStep = enuSlotUnitStep.SetColor;
            this.m_Tick = 0f;
            this.m_colorForm = this.IconColor;
        }

        public void RecoveryColorStep()
        {
            this.m_eSlotUnitStep = enuSlotUnitStep.RecoveryColor;
            this.m_Tick = 0f;
            this.m_colorForm = this.IconColor;
        }

        public void SetEnable(bool _isEnabled)
        {
            this.m_UnitIcon.enabled = _isEnabled;
        }
    }
}
