/*
 * An IAlterable that reacts only to its configured value name. If the integer maps to a texture,
 * it becomes the value of the first texture property of the sibling
 * SetMaterialTextureRendererEvent. Unmatched names, unmapped values, a missing event or an empty
 * property array leave it unchanged.
 */
using UnityEngine;
using CinemaDirector.Extends;
using System;
using CinemaDirector;

namespace PachiSlot.CutsceneTool
{
    public class EventAlteredTexture : MonoBehaviour, IAlterable
    {

        [SerializeField]
        string AlteredValueName;

        [Serializable]
        public class TextureDictionray : SerializableDictionary<int, Texture> { }
        [SerializeField]
        TextureDictionray AlteredTextures;

        public void AlterValue(string valueName, int value)
        {
            if (!AlteredValueName.Equals(valueName))
                return;

            if (!AlteredTextures.ContainsKey(value))
                return;


            SetMaterialTextureRendererEvent setMaterialTexRendererEvent = GetComponent<SetMaterialTextureRendererEvent>();
            if (setMaterialTexRendererEvent != null)
            {
                SetMaterialTextureRendererEvent.TextureProperty[] textureProperties = setMaterialTexRendererEvent.propertyValues;
                // The guard skips an event with no properties, since index 0 would not exist.
                if (textureProperties.Length > 0)
                {
                    textureProperties[0].value = AlteredTextures[value];
                }
            }
        }

    }

}
