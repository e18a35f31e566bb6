/*
 * Turns the sibling UITexture into a semi-transparent black mask using XMain's black texture. A
 * mask authored at the 1280x720 base size is widened, and its BoxCollider, if any, is re-centred
 * for the widget's pivot.
 */
using UnityEngine;

public class UITextureWithBlackBG : MonoBehaviour
{
    UITexture m_utMask = null;
    /// <summary>
    /// Alpha of the mask colour, from 0 (invisible) to 255 (opaque); the default is 100.
    /// </summary>
    public byte alphaValue = 100;

    /// <summary>
    /// Target size for a base-sized mask: 1560x720, wider than the 1280x720 base.
    /// </summary>
    int Height = 720;
    int Width = 1560;

    int baseHeight = 720;
    int baseWidth = 1280;
    
    void Start()
    {
        setMaskAlpha(alphaValue);

        if (m_utMask != null)
        {
            // Only a mask still at exactly the base size is resized, so masks sized by hand are
            // left alone.
            if (m_utMask.width == baseWidth && m_utMask.height == baseHeight)
                setMaskSizeAndTryUpdateCollider(Height, Width);
        }
    }

    public void setMaskAlpha(byte _alphaValue)
    {
        alphaValue = _alphaValue;
        // Fetches the UITexture on first call; without the black texture the mask keeps its
        // current look.
        if (m_utMask == null)
            m_utMask = GetComponent(typeof(UITexture)) as UITexture;
        if (XMain.instance.blackTexture != null)
        {
            m_utMask.mainTexture = XMain.instance.blackTexture;
            m_utMask.color = new Color32(255, 255, 255, alphaValue);
        }
    }

    void setMaskSizeAndTryUpdateCollider(int iheight, int iWidth)
    {
        // Resizing with a centre pivot grows the mask evenly on both sides; the original pivot is
        // restored afterwards.
        UIWidget.Pivot BasePivot = m_utMask.pivot;
        m_utMask.pivot = UIWidget.Pivot.Center;
        m_utMask.height = iheight;
        m_utMask.width = iWidth;
        m_utMask.pivot = BasePivot;

        BoxCollider MaskCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
        if (MaskCollider != null)
        {
            updateColliderProperty(MaskCollider, BasePivot);
        }
    }
    /// <summary>
    /// Offsets the collider centre by half the collider's size toward the widget's pivot. Example:
    /// with a TopLeft pivot and a 1560x720 collider the centre becomes (780, -360). Any pivot
    /// without a case leaves the centre unchanged.
    /// </summary>
    void updateColliderProperty(BoxCollider collider, UIWidget.Pivot BasePivot)
    {
        float tSicolliderSizeWidth = collider.size.x;
        float tSicolliderCenterWidth = tSicolliderSizeWidth / 2;

        float tSicolliderSizeheight = collider.size.y;
        float tSicolliderCenterheight = tSicolliderSizeheight / 2;

        switch (BasePivot)
        {
        case UIWidget.Pivot.TopLeft:
            collider.center = new Vector3( tSicolliderCenterWidth, -tSicolliderCenterheight);
            break;
        case UIWidget.Pivot.Top:
            collider.center = new Vector3( 0, -tSicolliderCenterheight);
            break;
        case UIWidget.Pivot.TopRight:
            collider.center = new Vector3(-tSicolliderCenterWidth, -tSicolliderCenterheight);
            break;
        case UIWidget.Pivot.Left:
            collider.center = new Vector3( tSicolliderCenterWidth, 0);
            break;
        case UIWidget.Pivot.Center:
            collider.center = new Vector3( 0,  0);
            break;
        case UIWidget.Pivot.Right:
            collider.center = new Vector3(-tSicolliderCenterWidth, 0);
            break;
        case UIWidget.Pivot.BottomLeft:
            collider.center = new Vector3( tSicolliderCenterWidth, tSicolliderCenterheight);
            break;
        case UIWidget.Pivot.Bottom:
            collider.center = new Vector3( 0, tSicolliderCenterheight);
            break;
        case UIWidget.Pivot.BottomRight:
            collider.center = new Vector3(-tSicolliderCenterWidth, tSicolliderCenterheight);
            break;
        }
    }
}
