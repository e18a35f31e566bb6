/*
 * Plays a one-shot sprite-frame animation. playStart shows the object and resets the counter,
 * Update moves mainFrame to the next numbered sprite each frame, and stop hides the object after
 * the last frame.
 */
using UnityEngine;

public class BoomMovie : MonoBehaviour {
    public UISprite mainFrame;

    private int counter;
    private int animateType = 0;
    string title = "boom_mobile_";
    int max = 28;

    // Use this for initialization
    void Start () {
        mainFrame.width = 400;
        mainFrame.height = 400;
    }

	// Update is called once per frame
	void Update () {
        if( animateType == 0 )
            return;
        if (animateType == 1)
        {
            // Frames 1 through max (28) are shown, one per Update. Numbers under 10 get a leading
            // zero, so counter 7 gives "boom_mobile_07"; counter 29 stops the animation.
            if (counter <= max)
            {
                if (counter < 10)
                    mainFrame.spriteName = title + "0"+counter;
                else
                    mainFrame.spriteName = title + counter;
                counter++;
            }
            else {
                stop();
            }
        }
    }

    public void stop()
    {
        animateType = 0;
        if (this.gameObject.activeInHierarchy)
            this.gameObject.SetActive(false);
    }

    public void playStart()
    {
        counter = 1;
        mainFrame.spriteName = string.Empty;
        animateType = 1;
        if (!this.gameObject.activeInHierarchy)
            this.gameObject.SetActive(true);
    }
}
