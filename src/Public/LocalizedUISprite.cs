/*
 * Picks the UISprite's sprite name for the current language, using RentetiaUtility.languageCode as
 * an index into spriteNames.
 */
using UnityEngine;

namespace Public{
public class LocalizedUISprite : MonoBehaviour
{
    public string[] spriteNames;

    // Use this for initialization
    void Start()
    {
        refresh();
    }
    
    public void refresh()
    {
        var sprite = GetComponent<UISprite>();
        if (sprite)
        {
            // A code past the end of the array leaves the sprite unchanged.
            if (Utility.RentetiaUtility.languageCode < spriteNames.Length)
            {
                sprite.spriteName = spriteNames[Utility.RentetiaUtility.languageCode];
            }
            
        }    
    }
}
}
