/*
 * A component whose Start is empty, so it adds no behavior.
 */
namespace Login
{
    using UnityEngine;

    public class LogoTexture : MonoBehaviour
    {
        private void Start()
        {
        }
    }
}
