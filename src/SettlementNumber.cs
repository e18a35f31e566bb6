/*
 * Shows a non-negative integer as a row of SpriteMesh digit children named prefixName plus the
 * digit, adding copies of numberPrefab when more digits are needed and hiding unused ones. Digits
 * are stored and placed from least significant to most significant, each one digitWidth further
 * left. PlaySettlementAnimation reveals the digits one by one every timeInterval seconds in that
 * order, while the pending digit flickers through random values at half alpha. Optional sound
 * plays during the reveal. SetNumber must run before playing, since the animation reads the stored
 * digits.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettlementNumber : MonoBehaviour
{
    public enum Alignment
    {
        LEFT,
        CENTER,
        RIGHT,
    }

    public Alignment alignment;
    public float digitWidth;
    public SpriteMesh numberPrefab;
    public string prefixName;

    public float timeInterval;
    public AudioClip sound;
    public int soundTimeInterval = 1;

    private List<SpriteMesh> mNumberSprites = new List<SpriteMesh>();
    /// <summary>
    /// Digits of the last value, least significant first: 305 is stored as 5, 0, 3.
    /// </summary>
    private List<int> mNumbers = new List<int>();

    private bool mPlaying;
    private float mElapsedTime;
    private float mPreviousTime;
    private float mShowNextTime;
    private int mCurrentIndex;

    public void OnDisable()
    {
        if (mPlaying)
        {
            StopSettlementAnimation();
        }
    }

    public void SetNumber(int value)
    {
        // Negative values are shown as 0.
        if (value < 0) value = 0;
        SetAllDigits(value);
    }

    private void SetAllDigits(int value)
    {
        mNumberSprites.Clear();
        // Existing digit sprites are rediscovered from the children each call, inactive ones
        // included, in hierarchy order.
        gameObject.GetComponentsInChildren(true, mNumberSprites);

        // get digits of number
        int tempValue = value;
        int digitCount = 0;
        int digitMax = mNumberSprites.Count;

        if (value > 0)
        {
            mNumbers.Clear();
            // calc i-th digit
            for (; tempValue > 0; tempValue /= 10)
            {
                // 305 yields 5, then 0, then 3, giving a digit count of 3.
                mNumbers.Add(tempValue % 10);
                digitCount++;
            }
        }
        else if (value == 0)
        {
            mNumbers.Clear();
            mNumbers.Add(0);
            digitCount = 1;
        }

        // fit sprite count to digit count
        if (digitCount > digitMax)
        {
            // When more digits are needed than sprites exist, every existing sprite is used and
            // the rest are cloned from the prefab. At least one sprite therefore exists before
            // alignment reads index 0.
            for (int i = 0; i < digitMax; ++i)
            {
                mNumberSprites[i].gameObject.SetActive(true);
                mNumberSprites[i].SpriteName = prefixName + mNumbers[i];
            }

            // add digit
            for (int i = digitMax; i < digitCount; ++i)
            {
                SpriteMesh newDigit = Instantiate<SpriteMesh>(numberPrefab);
                newDigit.gameObject.SetActive(true);
                newDigit.transform.SetParent(transform, false);
                newDigit.Alpha = 1.0f;
                newDigit.SpriteName = prefixName + mNumbers[i];
                mNumberSprites.Add(newDigit);
            }
        }
        else
        {
            // inactivate unused digits
            for (int i = 0; i < digitCount; ++i)
            {
                mNumberSprites[i].gameObject.SetActive(true);
                mNumberSprites[i].SpriteName = prefixName + mNumbers[i];
            }

            // Surplus sprites are hidden rather than destroyed, so a later, longer number reuses
            // them.
            for (int i = digitCount; i < digitMax; ++i)
            {
                mNumberSprites[i].gameObject.SetActive(false);
            }
        }

        // align
        float startX = 0;
        // With digitWidth 10 and pivot 0.5, three digits start at x = 25 (LEFT), 10 (CENTER) and
        // -5 (RIGHT), and each later digit steps 10 to the left.
        float pivotX = mNumberSprites[0].PivotOffset.x;
        
        switch (alignment)
        {
            case Alignment.LEFT:
                startX = digitWidth * (digitCount + pivotX - 1);
                break;
            case Alignment.CENTER:
                // (digitCount - 1) / 2 is integer division, so an even count loses a half; the odd
                // branch subtracts 0.5 to match. With pivot 0.5, four digits sit at 15, 5, -5 and
                // -15, and three at 10, 0 and -10.
                if ((digitCount & 1) == 0)
                {
                    startX = digitWidth * ((digitCount - 1) / 2 + pivotX);
                }
                else
                {
                    startX = digitWidth * ((digitCount - 1) / 2 + pivotX - 0.5f);
                }
                break;
            case Alignment.RIGHT:
                startX = digitWidth * (pivotX - 1);
                break;
        }

        float x = startX;
        // Hidden sprites are positioned too, so they sit in the right place if a longer number
        // reuses them.
        for (int i = 0, imax = mNumberSprites.Count; i < imax; ++i)
        {
            Vector3 tempPosition = mNumberSprites[i].transform.localPosition;
            tempPosition.x = x;
            mNumberSprites[i].transform.localPosition = tempPosition;
            x -= digitWidth;
        }
    }

    public void PlaySettlementAnimation()
    {
        mElapsedTime = 0f;
        mPreviousTime = 0f;
        // The first digit settles after one interval, and each later digit one interval after the
        // one before it.
        mShowNextTime = timeInterval;
        mCurrentIndex = 0;
        mPlaying = true;

        for (int i = 0, imax = mNumberSprites.Count; i < imax; i++)
        {
            var digit = mNumberSprites[i];

            if (i == 0)
            {
                digit.Alpha = 0.5f;
                // Every sprite except the first is hidden; the first shows a random placeholder at
                // half alpha.
                digit.SpriteName = prefixName + Random.Range(0, 9);
            }
            else
            {
                digit.Alpha = 0f;
            }
        }
    }

    public void StopSettlementAnimation()
    {
        if (mPlaying)
        {
            mPlaying = false;
            // Only the digits of the current number are restored, and extra sprites stay hidden.
            for (int i = 0, imax = mNumbers.Count; i < imax; i++)
            {
                var digit = mNumberSprites[i];
                digit.Alpha = 1f;
                digit.SpriteName = prefixName + mNumbers[i];
            }
        }
    }

    public void Update()
    {
        if (mPlaying)
        {
            mElapsedTime += Time.deltaTime;
            bool startNext = false;

            // A while loop rather than an if lets one long frame settle several digits in turn.
            while (mElapsedTime >= mShowNextTime && mPreviousTime < mShowNextTime)
            {
                var current = mNumberSprites[mCurrentIndex];
                current.Alpha = 1f;
                current.SpriteName = prefixName + mNumbers[mCurrentIndex];

                // Once the most significant digit settles, playback ends and this frame skips the
                // sound and the time bookkeeping.
                if (mCurrentIndex == mNumbers.Count - 1)
                {
                    mPlaying = false;
                    return;
                }

                var next = mNumberSprites[mCurrentIndex + 1];
                next.Alpha = 0.5f;
                next.SpriteName = prefixName + Random.Range(0, 9);

                mShowNextTime += timeInterval;
                ++mCurrentIndex;
                startNext = true;
            }

            // In frames where no digit settled, the pending digit keeps flickering to a new random
            // value.
            if (!startNext)
            {
                mNumberSprites[mCurrentIndex].SpriteName = prefixName + Random.Range(0, 9);
            }

            // Sound plays on every soundTimeInterval-th frame while playing, so this value must be
            // non-zero.
            if (sound != null && Time.frameCount % soundTimeInterval == 0)
            {
                AudioSource source = SoundPlayer.PlaySound(sound                      , false,
                                                           SoundPlayer.FadeType.None  , SoundPlayer.SoundType.Sound,
                                                           0f                         , 1f,
                                                           false);
            }

            mPreviousTime = mElapsedTime;
        }
    }
}
