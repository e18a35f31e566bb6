/*
 * Steps a UISprite through the names in frames, moving one frame every Speed calls to Update. When
 * it reaches the last frame, a looping animation wraps to the first. A non-looping one holds the
 * last frame, or deactivates its GameObject if IsOverDisable is set. Being disabled always rewinds
 * it to frame 0.
 */
using UnityEngine;

namespace Evrolia{
public class SpriteAni : MonoBehaviour {

    public int Speed = 1;
    public bool IsOverDisable = false;
    public bool IsLoop = false;

    private UISprite m_Sprite;

    public string[] frames;
    int mIndex = 0;
    int Timer = 0;
	
	void Awake () {
        if (m_Sprite == null)
            m_Sprite = gameObject.GetComponent<UISprite>();
	}

    /// <summary>
    /// Resetting here means reactivating the object, including after IsOverDisable hides it,
    /// restarts the animation from frame 0.
    /// </summary>
    void OnDisable()
    {
        Timer = 0;
        mIndex = 0;
        m_Sprite.spriteName = frames[mIndex];
    }
	// Update is called once per frame
	void Update () {
        if (mIndex >= frames.Length - 1)
        {
            if (!IsLoop)
            {
                if (!IsOverDisable)
                    return;
                gameObject.gameObject.SetActive(false);
                return;
            }
        }
        Timer++;
        // Timer must hit Speed exactly, so a Speed of 0 or less never advances the frame.
        if (Timer == Speed)
        {
            mIndex++;
            if (mIndex > frames.Length - 1)
            {
                mIndex = 0;
            }
            m_Sprite.spriteName = frames[mIndex];
            Timer = 0;
        }
	}
}
}
