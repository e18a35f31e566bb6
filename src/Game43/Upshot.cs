/*
 * Shows the round result panel with exactly one of the tie, player-win or banker-win objects
 * active, plus each side's point as a sprite; Hide only deactivates the panel.
 */
using UnityEngine;

namespace Game43
{
    public class Upshot : MonoBehaviour
    {
        public GameObject panel;
        public GameObject tie;
        public GameObject playerWin;
        public GameObject bankerWin;
        public UISprite playerPoint;
        public UISprite bankerPoint;

        public void Show()
        {
            int player = GameCenter.instance.gamePanel.dealer.player.point;
            int banker = GameCenter.instance.gamePanel.dealer.banker.point;

            panel.SetActive(true);
            tie.SetActive(player == banker);
            playerWin.SetActive(player > banker);
            bankerWin.SetActive(banker > player);

            // Sprite names use point+1, zero-padded to two places: a point of 7 gives "no_08", and
            // a point of 0 gives "no_01".
            playerPoint.spriteName = "no_" + (player + 1).ToString("D2");
            bankerPoint.spriteName = "no_" + (banker + 1).ToString("D2");
        }

        public void Hide()
        {
            panel.SetActive(false);
        }
    }
}
