using UnityEngine;
namespace Game11
{
    public class Game : MonoBehaviour
    {
        public static Game11Res m_Res;
    }
}
