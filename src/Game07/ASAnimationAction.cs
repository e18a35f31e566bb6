using System;
using UnityEngine;
namespace Game07
{
public class ASAnimationAction : MonoBehaviour
{
    public event Action<string> Finish;

    /// <summary>
    /// Calls every subscriber to Finish with the given string, and does nothing when there are
    /// none.
    /// </summary>
    public void AnimationOver(string str)
    {
        if (Finish != null)
            Finish(str);
    }
}
}
