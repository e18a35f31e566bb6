// Stands in for UniRx's MainThreadDispatcher: a hidden MonoBehaviour, kept across scene loads,
// on which the frame- and time-based streams run their coroutines in the engine's frame loop.
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher instance;

        internal static void Run(IEnumerator routine)
        {
            // Made again when the engine has destroyed the previous one (a reset of the loop).
            if (instance == null)
            {
                var go = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MainThreadDispatcher>();
            }
            instance.StartCoroutine(routine);
        }
    }
}
