using UnityEngine;
namespace Game12
{
    public class Game12Main : MonoBehaviour
    {
    }
}
