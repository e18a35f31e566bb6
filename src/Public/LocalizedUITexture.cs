/*
 * Sets the UITexture's texture for the current language, using RentetiaUtility.languageCode as an
 * index into textures.
 */
using UnityEngine;


namespace Public{
public class LocalizedUITexture:MonoBehaviour
{
    public Texture[] textures;

    // Use this for initialization
    void Start()
    {
        refresh();
    }


    public void refresh()
    {
        var texture = GetComponent<UITexture>();
        if (texture)
        {
            // A code past the end of the array leaves the current texture in place.
            if (Utility.RentetiaUtility.languageCode < textures.Length)
            {
                texture.mainTexture = textures[Utility.RentetiaUtility.languageCode];
            }

        }
    }
}
}
