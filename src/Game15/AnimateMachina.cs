/*
 * Unity component that holds LineWinMachina and BarAnimateMachina references, set in the
 * Inspector, plus animation flag and counter state.
 */
using UnityEngine;

namespace Game15
{
    public class AnimateMachina : MonoBehaviour
    {
        public LineWinMachina line;
        public BarAnimateMachina bar;

        private bool startAnimation = false;
        private int counter;
    }
}
