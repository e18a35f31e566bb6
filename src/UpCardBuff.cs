/*
 * Drives the upCardBuff badge sprite for a card. setUpCardBuff resets the badge's position, scale
 * and tweens, and cancels any pending stop. It shows the badge, using the card index as the sprite
 * name, only when ItemInfo.isUpCard accepts the card. playUpCardAnim restarts the position and
 * scale tweens on a visible badge, and stopUpCardAnim schedules the removal two seconds later.
 */
using Lobby;
using UnityEngine;

public class UpCardBuff : MonoBehaviour {
    public UISprite upCardBuff;

    public void setUpCardBuff(int cardIndex) {
        if (upCardBuff == null) {
            return;
        }

        upCardBuff.transform.localPosition = new Vector3(134f, -124f);
        upCardBuff.transform.localScale = Vector3.one;
        // The alpha tween runs for 0.5 seconds here and 0.2 seconds while the animation plays.
        var alpha = upCardBuff.GetComponent<TweenAlpha>();
        if (alpha != null) {
          alpha.duration = 0.5f;
        }

        var TweenPos = upCardBuff.GetComponent<TweenPosition>();
        if (TweenPos != null) {
            TweenPos.enabled = false;
        }

        var TweenSca = upCardBuff.GetComponent<TweenScale>();
        if (TweenSca != null) {
            TweenSca.enabled = false;
        }

        // Cancelling prevents a stop scheduled earlier from removing a badge that has just been
        // reset.
        CancelInvoke("doStopUpCardAnim");

        if (!ItemInfo.isUpCard(cardIndex)) {
            upCardBuff.gameObject.SetActive(false);
            return;
        }

        upCardBuff.gameObject.SetActive(true);
        upCardBuff.spriteName = cardIndex.ToString();
    }

    public void playUpCardAnim() {
        if (upCardBuff == null) {
            return;
        }

        if (!upCardBuff.gameObject.activeSelf) {
            return;
        }

        var alpha = upCardBuff.GetComponent<TweenAlpha>();
        if (alpha != null) {
          alpha.duration = 0.2f;
        }

        var TweenPos = upCardBuff.GetComponent<TweenPosition>();
        if (TweenPos != null) {
            TweenPos.enabled = true;
            TweenPos.ResetToBeginning();
            TweenPos.PlayForward();
        }

        var TweenSca = upCardBuff.GetComponent<TweenScale>();
        if (TweenSca != null) {
            TweenSca.enabled = true;
            TweenSca.ResetToBeginning();
            TweenSca.PlayForward();
        }
    }


    public void stopUpCardAnim() {
        CancelInvoke("doStopUpCardAnim");
        // Repeated calls restart the two-second delay rather than stacking stops.
        Invoke("doStopUpCardAnim", 2f);
    }

    private void doStopUpCardAnim() {
        //一定得放在此處 , 不能讓aniEvent來呼叫 , 會產生 filp mesh error

        if (XMain.isDestroy == false && XMain.instance.lobby != null) {
            // Hands removal to the lobby while XMain and its lobby exist; otherwise the object
            // destroys itself.
            XMain.instance.lobby.DeleteUpCardBuff();
        }
        else {
          Destroy(gameObject);
        }
    }
}
