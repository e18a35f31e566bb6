using UnityEngine;

namespace Game60.BonusGame
{
/// <summary>
/// Scales an orthographic camera once at Awake so the base resolution fits the current screen's
/// aspect.
/// </summary>
public class ResizeCamera : MonoBehaviour {

    //計算要用的相機
    [SerializeField]
    private Camera resizeCamera;

    //基本解析度
    [SerializeField]
    private float baseWidth = 1280;
    [SerializeField]
    private float baseHeight = 720;

    void Awake()
    {
        if (resizeCamera == null)
            resizeCamera = GetComponent<Camera>();
        if (resizeCamera != null)
            Resize();
    }

    private void Resize()
    {
        // A zero dimension would divide by zero in the ratio.
        if (Screen.width == 0 || Screen.height == 0)
            return;

        //原始長寬比
        float ratio = GetRatio(baseWidth, baseHeight);
        //螢幕目前長寬比
        float screenRatio = GetRatio(Screen.width, Screen.height);

        // Above a 1.8 long-to-short ratio the size is left alone; otherwise it is scaled by
        // base ratio / screenRatio, e.g. 4:3 gives 1.778 / 1.333 ≈ 1.333.
        resizeCamera.orthographicSize *= (screenRatio > 1.8f) ? 1f : ratio / screenRatio;
    }

    //計算長寬比
    private float GetRatio(float _value, float _value2)
    {
        // Always returns long side over short side, so the ratio is at least 1 for any
        // orientation.
        if (_value > _value2)
            return _value / _value2;
    else
        return _value2 / _value;
    }

}
}
