/*
 * An IAlterable that reacts only to its configured value name. If the integer maps to a material
 * in AlteredMaterials, that material replaces the first entry of the materals array of the sibling
 * SetMaterialRendererEvent. Other names, unmapped values or a missing event are ignored.
 */
using UnityEngine;
using CinemaDirector;
using CinemaDirector.Extends;
using System;

namespace PachiSlot.CutsceneTool
{
    public class EventAlteredMaterials : MonoBehaviour, IAlterable
    {

        [SerializeField]
        string AlteredValueName;

        [Serializable]
        public class MaterialDictionary : SerializableDictionary<int, Material> { }
        [SerializeField]
        MaterialDictionary AlteredMaterials;

        public void AlterValue(string valueName, int value)
        {
            if (!AlteredValueName.Equals(valueName))
                return;

            if (!AlteredMaterials.ContainsKey(value))
                return;


            SetMaterialRendererEvent setMaterialRendererEvent = GetComponent<SetMaterialRendererEvent>();
            if(setMaterialRendererEvent != null)
            {
                setMaterialRendererEvent.materals[0] = AlteredMaterials[value];
            }
        }
    }

}
