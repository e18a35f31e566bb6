/*
 * Plays a list of cutscenes one after another. Start plays the first and subscribes to its
 * finished event; each finish handler unsubscribes from the cutscene at index, advances, plays the
 * next and subscribes to it, and stops after the last.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
    public class CutsceneQueue : MonoBehaviour
    {
        public List<Cutscene> Cutscenes;

        int index = 0;
        void Start()
        {
            if (Cutscenes != null)
            {
                if (Cutscenes.Count > 0)
                {
                    Cutscenes[index].CutsceneFinished += CutsceneQueue_CutsceneFinished;
                    Cutscenes[index].Play();
                }
            }
        }

        private void CutsceneQueue_CutsceneFinished(object sender, CutsceneEventArgs e)
        {
            Cutscenes[index].CutsceneFinished -= CutsceneQueue_CutsceneFinished;

            if (Cutscenes != null)
            {

                // When the last cutscene finishes, nothing further is played and no handler stays
                // attached.
                if ((index + 1) < Cutscenes.Count)
                {
                    index++;
                    Cutscenes[index].Play();
                    Cutscenes[index].CutsceneFinished += CutsceneQueue_CutsceneFinished;
                }
            }
        }
    }
}
