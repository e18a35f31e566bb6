/*
 * An IAlterable that reacts only to its configured value name. If the incoming integer is a key in
 * AlteredAnimations, it sets the mapped state name on the PlayAnimatorEvent on the same
 * GameObject. An unknown name, an unmapped value or a missing event leaves everything unchanged.
 */
using UnityEngine;
using System;
using CinemaDirector;

namespace PachiSlot.CutsceneTool
{
    public class EventAlteredAnimation : MonoBehaviour, IAlterable
    {

        [SerializeField]
        string AlteredValueName;

        [Serializable]
        public class AnimationDictionary : SerializableDictionary<int, string> { }
        [SerializeField]
        AnimationDictionary AlteredAnimations;

        public void AlterValue(string valueName, int value)
        {
            if (!AlteredValueName.Equals(valueName))
                return;

            if (!AlteredAnimations.ContainsKey(value))
                return;

            PlayAnimatorEvent playAnimaterEvent = GetComponent<PlayAnimatorEvent>();
            if (playAnimaterEvent != null)
            {
                playAnimaterEvent.StateName = AlteredAnimations[value];
            }
        }

    }

}
