/*
 * Shows or hides two Inspector-assigned groups of scene objects, fire and water, each toggled by
 * its own setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectMgr : MonoBehaviour
{
    public GameObject FireGroup;

    public GameObject WaterGroup;

    public EffectMgr() {}

    /// <summary>
    /// Needs WaterGroup assigned first, or this throws.
    /// </summary>
    public void SetWaterFall_obj(bool _objstate)
    {
        WaterGroup.SetActive(_objstate);
    }

    public void SetFireFall_obj(bool _objstate)
    {
        FireGroup.SetActive(_objstate);
    }

}
