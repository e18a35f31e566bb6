/*
 * Drives how one island looks from a three-value status: assigning Status immediately swaps the
 * background sprite, the flag texture and the colour of the flag and pole shadows. Sprite names
 * are SpriteNamePrefix followed by 1, 2 or 3, built once in Awake. Because the component runs in
 * edit mode, these visuals also update in the editor.
 */
using UnityEngine;

namespace Evdevia
{
    [ExecuteInEditMode]
    public class Island : MonoBehaviour
    {
        public SpriteMesh Background;
        public string SpriteNamePrefix;
        public MeshRenderer FlagMesh;
        public Texture RuledFlagTex;
        public Texture FreeFlagTex;
        public MeshRenderer FlagShadowMesh;
        public MeshRenderer PoleShadowMesh;
        public enum IslandStatus
        {
            BOSS_RULED,
            BOSS_RULED_HIGHLIGHT,
            FREE,
        }

        [SerializeField]
        IslandStatus mStatus = IslandStatus.BOSS_RULED;

        string mRuledSprite;
        string mRuledHighlightSprite;
        string mFreeSprite;

        /// <summary>
        /// Ruled islands get these dark red shadows; free islands get black ones.
        /// </summary>
        static readonly Color RuledShadowColor = new Color(127f / 255f, 9f / 255f, 11f / 255f);
        static readonly Color FreeShadowColor = new Color(0f / 255f, 0f / 255f, 0f / 255f);

        UnityEngine.MaterialPropertyBlock mFlagPropBlock;
        UnityEngine.MaterialPropertyBlock mFlagShadowPropBlock;
        UnityEngine.MaterialPropertyBlock mPoleShadowPropBlock;

        public IslandStatus Status
        {
            get { return mStatus; }
            set { mStatus = value; UpdateStatus(); }
        }

        void Awake()
        {
            mRuledSprite = SpriteNamePrefix + "1";
            mRuledHighlightSprite = SpriteNamePrefix + "2";
            mFreeSprite = SpriteNamePrefix + "3";
            // One property block per renderer, reused on every update, so values are set on each
            // renderer without editing the shared material.
            mFlagPropBlock = new UnityEngine.MaterialPropertyBlock();
            mFlagShadowPropBlock = new UnityEngine.MaterialPropertyBlock();
            mPoleShadowPropBlock = new UnityEngine.MaterialPropertyBlock();
            // Goes through the setter so the visuals are applied on wake, not just the field.
            Status = IslandStatus.BOSS_RULED;
        }

        void UpdateStatus()
        {
            switch (mStatus)
            {
                case IslandStatus.BOSS_RULED:
                    this.Background.SpriteName = mRuledSprite;
                    this.SetTexture(FlagMesh, mFlagPropBlock, "_Main_Tex", RuledFlagTex);
                    this.SetColor(FlagShadowMesh, mFlagShadowPropBlock, "_Shadow_Color", RuledShadowColor);
                    this.SetColor(PoleShadowMesh, mPoleShadowPropBlock, "_Shadow_Color", RuledShadowColor);
                    break;

                case IslandStatus.BOSS_RULED_HIGHLIGHT:
                    // The highlight differs from BOSS_RULED only in its background sprite; flag
                    // and shadows stay the ruled ones.
                    this.Background.SpriteName = mRuledHighlightSprite;
                    this.SetTexture(FlagMesh, mFlagPropBlock, "_Main_Tex", RuledFlagTex);
                    this.SetColor(FlagShadowMesh, mFlagShadowPropBlock, "_Shadow_Color", RuledShadowColor);
                    this.SetColor(PoleShadowMesh, mPoleShadowPropBlock, "_Shadow_Color", RuledShadowColor);
                    break;

                case IslandStatus.FREE:
                    this.Background.SpriteName = mFreeSprite;
                    this.SetTexture(FlagMesh, mFlagPropBlock, "_Main_Tex", FreeFlagTex);
                    this.SetColor(FlagShadowMesh, mFlagShadowPropBlock, "_Shadow_Color", FreeShadowColor);
                    this.SetColor(PoleShadowMesh, mPoleShadowPropBlock, "_Shadow_Color", FreeShadowColor);
                    break;
            }
        }

        void SetTexture(Renderer ren, UnityEngine.MaterialPropertyBlock propBlock, string texName, Texture tex)
        {
            // Reading the block first keeps any other properties already set on the renderer, so
            // only the one named property changes.
            ren.GetPropertyBlock(propBlock);
            propBlock.SetTexture(texName, tex);
            ren.SetPropertyBlock(propBlock);
        }

        void SetColor(Renderer ren, UnityEngine.MaterialPropertyBlock propBlock, string name, Color value)
        {
            ren.GetPropertyBlock(propBlock);
            propBlock.SetColor(name, value);
            ren.SetPropertyBlock(propBlock);
        }
    }
}
