using UnityEngine;
namespace Game12
{
    public class Mahjong : MonoBehaviour
    {
    }
}
