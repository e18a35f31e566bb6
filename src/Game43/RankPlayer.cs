/*
 * Unity component with three public UILabel slots and no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game43
{
    public class RankPlayer : MonoBehaviour
    {
        public UILabel pName;
        public UILabel level;
        public UILabel earn;
    }
}
