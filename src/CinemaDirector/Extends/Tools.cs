/*
 * Animator and hierarchy helpers: finding the first layer that holds a state, checking a state on
 * one or all layers, checking a parameter name, and forcing a GameObject and its ancestors active,
 * then restoring their flags. The two hierarchy methods work as a pair, since the list from
 * SetActiveInHirechy is ordered child to root and RestoreActiveInHirechy walks upward in the same
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector.Extends
{
    public class Tools {
        public static int LayerIndexOf(Animator animator, string state)
        {
            return LayerIndexOf(animator, Animator.StringToHash(state));
        }
        public static int LayerIndexOf(Animator animator, int stateID)
        {
            // Stays -1 when no layer has the state; otherwise the lowest matching layer wins.
            int layerIndex = -1;
            for (int i = 0; i < animator.layerCount; ++i)
            {
                if (animator.HasState(i, stateID))
                {
                    layerIndex = i;
                    break;
                }
            }
            return layerIndex;
        }
        public static bool HasState(Animator animator, int layerIndex, int stateID)
        {
            // -1, as returned by LayerIndexOf on failure, means search every layer.
            if (layerIndex == -1)
            {
                for (int i = 0; i < animator.layerCount; ++i)
                {
                    if (animator.HasState(i, stateID))
                        return true;
                }
                return false;
            }
            else
            {
                return animator.HasState(layerIndex, stateID);
            }
        }
        public static bool HasTrigger(Animator animator, string name)
        {
            // Matches any parameter with this name, whatever its type.
            foreach(AnimatorControllerParameter parameter in animator.parameters)
            {
                if (parameter.name == name) return true;
            }
            return false;
        }

        // 激活一个 游戏物体链 （从底向上）
        public static List<bool> SetActiveInHirechy(GameObject go)
        {
            List<bool> rtn = new List<bool>();
            Transform trans =  go.transform;
            while (trans != null)
            {
                // Records activeSelf before activating; for example, an inactive child under an
                // active root yields [false, true].
                rtn.Add(trans.gameObject.activeSelf);
                trans.gameObject.SetActive(true);
                trans = trans.parent;
            }
            return rtn;
        }

        // 恢复一个 游戏物体链 （从底向上）
        public static void RestoreActiveInHirechy(GameObject go,List<bool> activeRecord)
        {
            Transform trans = go.transform;
            int count = activeRecord.Count;
            // The record's count decides how many levels up are restored.
            for (int c = 0; c < count; ++c)
            {
                trans.gameObject.SetActive(activeRecord[c]);
                trans = trans.parent;
            }
        }
    }

}
