/*
 * Defines a MonoBehaviour holding one egg GameObject reference and a nested Stage enum; its Start
 * and Update bodies are empty.
 */
using UnityEngine;


using UnityEngine.UI;

namespace Activity
{
    public class GrabEggDisplayer : MonoBehaviour
    {

        /// <summary>
        /// Members take the default ordinals 0 through 7 in declared order, with None as 0.
        /// </summary>
        public enum Stage
        {
            None,
            Wait1,
            Wait2,
            Wait3,
            Start,//卵を握る
            WaitSelection,
            ResultRepresentation,
            Dispear,
        }

        GameObject egg;

        void Start()
        {

        }


        void Update()
        {

        }

    }
}
