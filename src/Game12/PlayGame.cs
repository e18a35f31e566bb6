using UnityEngine;
namespace Game12
{
    public class PlayGame : MonoBehaviour
    {
    }
}
