/*
 * Holds the widgets of one star-lottery ticket row: issue label, number labels and red markers.
 */
using UnityEngine;

namespace Lobby
{
    public class DorleNexLotteryUnit : MonoBehaviour
    {
        public UILabel issue;
        public UILabel[] numbers;
        public UISprite[] redPoints;
    }
}
