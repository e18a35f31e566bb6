using UnityEngine;
namespace Game12
{
    public class CAni : MonoBehaviour
    {
    }
}
