/*
 * Shows a non-negative integer as a row of SpriteMesh children, one per digit, each using the
 * sprite named PrefixName followed by the digit. Awake and each change of Value call ResetMesh.
 * ResetMesh splits the number into digits with CaculateDitits, reuses existing children, creates
 * missing ones from NumberPrefab and hides surplus ones. It then lays the children out
 * NumberOffset apart.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteMeshNumber : MonoBehaviour
{
    public SpriteMesh NumberPrefab;

    public enum Alignment
    {
        LEFT,
        CENTER,
        RIGHT
    }

    [SerializeField]
    int mValue;
    public int Value
    {
        get
        {
            return mValue;
        }
        set
        {
            // The comparison runs before clamping, so a negative value stores 0 and rebuilds even
            // when 0 was already shown.
            if (mValue != value)
            {
                mValue = Mathf.Clamp(value, 0, int.MaxValue);
                ResetMesh(mValue);
            }
        }
    }

    List<int> mNumbers = new List<int>();
    List<SpriteMesh> mNumberSprites = new List<SpriteMesh>();
    public SpriteMeshNumber.Alignment NumberAlign;
    public string PrefixName;
    public float NumberOffset;

    public void Awake()
    {
        ResetMesh(mValue);
    }

    void ResetMesh(int value)
    {
        // calculate digits
        CaculateDitits(value);
        mNumberSprites.Clear();
        // Collects the existing SpriteMesh components below this object, inactive ones included,
        // so digits hidden earlier are reused.
        base.GetComponentsInChildren(true, mNumberSprites);
        int clipTotal = mNumbers.Count;
        int meshCount = mNumberSprites.Count;
        if (clipTotal > meshCount)
        {
            for (int i = 0; i < meshCount; i++)
            {
                mNumberSprites[i].gameObject.SetActive(true);
                mNumberSprites[i].SpriteName = PrefixName + mNumbers[i];
            }

            for (int i = meshCount; i < clipTotal; i++)
            {
                var preNumberSprite = Instantiate(NumberPrefab);
                preNumberSprite.gameObject.SetActive(true);
                preNumberSprite.transform.SetParent(this.transform, false);
                preNumberSprite.Alpha = 1f;
                preNumberSprite.SpriteName = PrefixName + mNumbers[i];
                mNumberSprites.Add(preNumberSprite);
            }
        }
        else
        {
            for (int i = 0; i < clipTotal; i++)
            {
                mNumberSprites[i].gameObject.SetActive(true);
                mNumberSprites[i].SpriteName = PrefixName + mNumbers[i];
            }

            for (int i = clipTotal; i < meshCount; i++)
            {
                mNumberSprites[i].gameObject.SetActive(false);
            }
        }

        float firstClipOffset = 0f;
        // mNumbers always holds at least one digit, so the loops above leave at least one entry at
        // index 0.
        float preClipPivotOffset = mNumberSprites [0].PivotOffset.x * NumberOffset;
        // Example: three digits, NumberOffset 10 and a pivot offset x of 0.5 give a pivot term of
        // 5. LEFT starts at 25, CENTER at 10 and RIGHT at -5, and each later child sits 10 further
        // left.
        switch (NumberAlign)
        {
            case SpriteMeshNumber.Alignment.LEFT:
                firstClipOffset = NumberOffset * (clipTotal - 1) + preClipPivotOffset;
                break;
            case SpriteMeshNumber.Alignment.CENTER:
                firstClipOffset = NumberOffset * (clipTotal - 2) / 2 + preClipPivotOffset;
                break;
            case SpriteMeshNumber.Alignment.RIGHT:
                firstClipOffset = -NumberOffset + preClipPivotOffset;
                break;
        }

        Vector3 clipPos = new Vector3(firstClipOffset, 0);
        // Child i gets x = firstClipOffset - i * NumberOffset, so with a positive offset the ones
        // digit is rightmost; hidden surplus children are placed as well.
        for (int i = 0, imax = mNumberSprites.Count; i < imax; ++i)
        {
            mNumberSprites[i].transform.localPosition = clipPos;
            clipPos.x -= NumberOffset;
        }
    }

    /// <summary>
    /// Fills mNumbers least significant digit first: 1203 gives 3, 0, 2, 1, and 0 gives a single 0.
    /// </summary>
    void CaculateDitits(int value)
    {
        mNumbers.Clear();
        if (value == 0)
        {
            mNumbers.Add(0);
        }
        else
        {
            for (int divideResult = value; divideResult > 0; divideResult = divideResult / 10)
            {
                mNumbers.Add(divideResult % 10);
            }
        }
    }
}
