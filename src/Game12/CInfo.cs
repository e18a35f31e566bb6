using UnityEngine;
namespace Game12
{
    public class CInfo : MonoBehaviour
    {
    }
}
