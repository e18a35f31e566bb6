/*
 * On start, points the sibling UISprite at XMain's message-box atlas and applies spriteName,
 * skipping if the sprite, atlas or XMain is unavailable.
 */
using UnityEngine;

public class UISpriteWithMessageBoxAtlas : MonoBehaviour 
{
    public string spriteName;

    void Start()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null)
        {
            if (!XMain.isDestroy)
            {
                if (XMain.instance.MessageBoxAtlas != null)
                {
                    sprite.atlas = XMain.instance.MessageBoxAtlas;
                    sprite.spriteName = spriteName;
                }
            }
        }
    }
}
