using UnityEngine;

namespace Game21
{
    /// <summary>
    /// One column of the board prefab: its three frames, top to bottom.
    /// </summary>
    public class ASTheFrameList : MonoBehaviour
    {
        public ASTheFrame[] ASTheFrame = new ASTheFrame[3];
    }
}
