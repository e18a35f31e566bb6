/*
 * Shows one sticker slot, either as an add-button sprite or as a loaded texture. Awake makes sure
 * the UITexture and UISprite exist on the same object and hooks up press handling. SetTexture
 * switches between the empty and filled states, sizing either one to CustomStickerMgr's picture
 * size. The modify button is shown only when the slot is filled.
 */
using System;
using UnityEngine;

[Obsolete("Deprecated")]
public class UICustomStickerUnit : MonoBehaviour
{
    public UIAtlas m_Atlas;
    UITexture m_Texture;
    UISprite m_Sprite;
    public UIButton m_btnModify;
    /// <summary>
    /// Sprite names for the idle and pressed add button, looked up in m_Atlas.
    /// </summary>
    string m_sSpriteNormal = "btn_add1";
    string m_sSpritePress = "btn_add2";
    void Awake ()
    {
        m_Texture = gameObject.GetComponent<UITexture>();
        // Added when missing so later calls can use both components without null checks.
        if( m_Texture == null )
            m_Texture = gameObject.AddComponent<UITexture>();
        m_Sprite = gameObject.GetComponent<UISprite>();
        if (m_Sprite == null)
            m_Sprite = gameObject.AddComponent<UISprite>();
        UIEventListener.Get(gameObject).onPress = onPress;
    }
	public void onPress(GameObject go, bool state)
    {
        if (state)
        {
            // The sprite is enabled only while the slot is empty, so a filled slot ignores press
            // visuals.
            if (m_Sprite.enabled)
            {
                m_Sprite.spriteName = m_sSpritePress;
            }
        }
        else
        {
            if (m_Sprite.enabled)
            {
                m_Sprite.spriteName = m_sSpriteNormal;
            }
        }
    }
    public void SetTexture(Texture tex )
    {
        // A null texture resets the slot to its empty add-button look.
        if (tex == null)
        {
            m_Texture.mainTexture = null;
            m_Sprite.atlas = m_Atlas;
            m_Sprite.enabled = true;
            m_Sprite.spriteName = m_sSpriteNormal;
            m_Sprite.width = CustomStickerMgr.Instance.picWidth;
            m_Sprite.height = CustomStickerMgr.Instance.picHeight;
            NGUITools.SetActive(m_btnModify.gameObject, false);
        }
        else
        {
            // Clearing and disabling the sprite leaves only the texture visible.
            m_Sprite.spriteName = string.Empty;
            m_Sprite.enabled = false;
            m_Texture.mainTexture = tex;
            m_Texture.width = CustomStickerMgr.Instance.picWidth;
            m_Texture.height = CustomStickerMgr.Instance.picHeight;
            NGUITools.SetActive(m_btnModify.gameObject, true);
        }
    }
}
