/*
 * Static helpers that add, move and remove keys on a Unity AnimationCurve while keeping the
 * neighbouring keys' tangents consistent. After each edit, every neighbour of the touched key
 * whose tangentMode is 10 (IsAuto) is re-smoothed with weight 0. A neighbour whose broken mode
 * marks a linear side facing the edit gets a straight-line tangent toward its neighbour. AddKey
 * also writes the neighbours back from copies taken before the insert. Modes are read by plain
 * arithmetic in IsAuto, IsBroken, IsLeftLinear and IsRightLinear, and SetKeyLeftLinear and
 * SetKeyRightLinear write new modes that these same tests recognise.
 */
using UnityEngine;

namespace CinemaDirector
{
    /// <summary>
    /// Unity AnimationCurve Helper
    /// </summary>
    public static class AnimationCurveHelper
    {
        /// <summary>
        /// Adds a keyframe to a curve on the same position
        /// </summary>
        public static int AddKey(AnimationCurve curve, Keyframe keyframe)
        {
            // skip first check
            if (curve.length == 0)
            {
                // With no existing keys there are no neighbours to repair, so Unity's own index is
                // returned unchanged.
                return curve.AddKey(keyframe);
            }

            // workaround for curve position issue (bug exists in CurveEditor)
            if (curve.length == 1)
            {
                // Copy the only key before inserting so it can be written back afterwards.
                var preKey = curve[0];
                var resIndex = curve.AddKey(keyframe);
                
                // AddKey gives -1 when the key was not added; with a single key on the curve the
                // existing key sits at index 0, which is returned instead.
                if (resIndex == -1)
                {
                    return 0;
                }

                // The new key went in front, so the old key is now at index 1 and is restored
                // there; otherwise it stayed at index 0.
                if (resIndex == 0)
                {
                    curve.MoveKey(1, preKey);
                }
                else
                {
                    curve.MoveKey(0, preKey);
                }

                return resIndex;
            }

            // These start as the last and first keys, the neighbours of a new key placed after or
            // before every existing key.
            var preKeyframe = curve[curve.length - 1];
            var nextKeyframe = curve[0];

            // find between keys
            for (int i = 0; i < curve.length - 1; i++)
            {
                // Only a pair whose times strictly bracket the new time replaces the defaults. For
                // example, with keys at 0, 1 and 2 and a new time of 1.5, the pair at 1 and 2 is
                // chosen; a time equal to an existing key never matches.
                Keyframe k1 = curve[i];
                Keyframe k2 = curve[i + 1];
                if (k1.time < keyframe.time)
                {
                    if (keyframe.time < k2.time)
                    {
                        preKeyframe = k1;
                        nextKeyframe = k2;
                    }
                }
            }

            //add new keyframe and move keys
            int index = curve.AddKey(keyframe);

            // if new keyframe is not the first one
            if (index > 0)
            {
                // Rewrite the left neighbour from its pre-insert copy, then reapply its tangent
                // rule using its mode.
                int pre = curve.MoveKey(index - 1, preKeyframe);

                var method = curve[index - 1].tangentMode;

                if (IsAuto(method)) 
                {
                    curve.SmoothTangents(index - 1, 0.0F);
                }

                // Only a right-linear side faces the new key, so only the out tangent is
                // recomputed.
                if (IsBroken(method)) 
                {
                    if (IsRightLinear(method)) 
                    {
                        SetKeyRightLinear(curve, index - 1);
                    }
                }
            }

            // if new keyframe is not the last one
            if (index >= 0 && index < curve.length - 1)
            {
                // The index >= 0 test skips the failed-insert result of -1; the right neighbour is
                // restored and only its left-linear side is recomputed.
                int next = curve.MoveKey(index + 1, nextKeyframe);

                var method = curve[index + 1].tangentMode;

                if (IsAuto(method)) 
                {
                    curve.SmoothTangents(index + 1, 0.0F);
                }

                if (IsBroken(method)) 
                {
                    if (IsLeftLinear(method)) 
                    {
                        SetKeyLeftLinear(curve, index + 1);
                    }
                }
            }

            // Can be -1 when Unity refused the key.
            return index;
        }

        /// <summary>
        /// Moves key with respect to auto tangent method
        /// </summary>
        public static int MoveKey(AnimationCurve curve, int index, Keyframe keyframe)
        {
            // The moved key always keeps the tangent mode of the key it replaces, whatever mode
            // the caller's keyframe carried.
            keyframe.tangentMode = curve[index].tangentMode;

            // Unity returns the key's new index, which differs from index when the new time passes
            // another key.
            var newIndex = curve.MoveKey(index, keyframe);

            // An auto key is only smoothed; a broken key gets each of its linear sides recomputed
            // against its new neighbours.
            if (IsAuto(keyframe.tangentMode)) 
            {
                curve.SmoothTangents(newIndex, 0.0F);
            } 
            else if (IsBroken(keyframe.tangentMode)) 
            {
                if (IsLeftLinear(keyframe.tangentMode)) 
                {
                    SetKeyLeftLinear(curve, newIndex);
                }

                if (IsRightLinear(keyframe.tangentMode)) 
                {
                    SetKeyRightLinear(curve, newIndex);
                }
            }

            // The keys now beside the moved key are repaired; keys that were beside it before the
            // move are not revisited.
            if (newIndex > 0)
            {
                var method = curve[newIndex - 1].tangentMode;

                if (IsAuto(method)) 
                {
                    curve.SmoothTangents(newIndex - 1, 0.0F);
                }

                if (IsBroken(method) && IsRightLinear(method)) 
                {
                    SetKeyRightLinear(curve, newIndex - 1);
                }
            }

            if (newIndex < curve.length - 1)
            {
                var method = curve[newIndex + 1].tangentMode;

                if (IsAuto(method)) 
                {
                    curve.SmoothTangents(newIndex + 1, 0.0F);
                }

                if (IsBroken(method) && IsLeftLinear(method)) 
                {
                    SetKeyLeftLinear(curve, newIndex + 1);
                }
            }

            return newIndex;
        }

        /// <summary>
        /// Removes the key with respect to auto tangent methods
        /// </summary>
        public static void RemoveKey(AnimationCurve curve, int index)
        {
            // After removal, the former left neighbour is at index - 1 and the former right
            // neighbour has shifted down to index.
            curve.RemoveKey(index);

            if (index > 0)
            {
                var method = curve[index - 1].tangentMode;

                if (IsAuto(method))
                {
                    curve.SmoothTangents(index - 1, 0.0F);
                }

                if (IsBroken(method) && IsRightLinear(method)) 
                {
                    SetKeyRightLinear(curve, index - 1);
                }
            }

            // True only when a key followed the removed one.
            if (index < curve.length)
            {
                var method = curve[index].tangentMode;

                if (IsAuto(method)) 
                {
                    curve.SmoothTangents(index, 0.0F);
                }

                if (IsBroken(method)) 
                {
                    if (IsLeftLinear(method)) 
                    {
                        SetKeyLeftLinear(curve, index);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the right side of the keyframe to linear
        /// </summary>
        public static void SetKeyRightLinear(AnimationCurve curve, int index)
        {
            Keyframe key0 = curve[index];

            // The last key has no right neighbour and keeps its own out tangent.
            float slope0 = key0.outTangent;

            // last key
            if (index < curve.length - 1)
            {
                Keyframe key1 = curve[index + 1];
                // Slope is rise over run to the next key; for example, key0 at (0, 0) and key1 at
                // (2, 4) give an out tangent of 2.
                slope0 = (key1.value - key0.value) / (key1.time - key0.time);
            }

            var key = new Keyframe(key0.time, key0.value, key0.inTangent, slope0);

            // update weight method
            var leftMethod = key0.tangentMode == 0 || IsAuto(key0.tangentMode) ? 0 : (key0.tangentMode % 8 - 1);
            key.tangentMode = leftMethod + 16 + 1;

            curve.MoveKey(index, key);
        }

        /// <summary>
        /// Sets the left side of the keyframe to linear
        /// </summary>
        public static void SetKeyLeftLinear(AnimationCurve curve, int index)
        {
            Keyframe key0 = curve[index];

            float slope = key0.inTangent;

            // first key
            if (index > 0)
            {
                Keyframe key = curve[index - 1];
                // Slope from the previous key to this one; the first key keeps its own in tangent.
                slope = (key0.value - key.value) / (key0.time - key.time);
            }

            var key1 = new Keyframe(key0.time, key0.value, slope, key0.outTangent);

            // update weight method
            var rightMethod = key0.tangentMode > 16 ? key0.tangentMode / 8 * 8 : 0;
            key1.tangentMode = rightMethod + 1 + 4;

            curve.MoveKey(index, key1);
        }

        public static bool IsAuto(int tangentMode)
        {
            // Only the exact value 10 counts as auto.
            return tangentMode == 10;
        }

        public static bool IsBroken(int tangentMode)
        {
            // Any odd non-negative mode counts as broken.
            return tangentMode % 2 == 1;
        }

        public static bool IsRightLinear(int tangentMode)
        {
            // True for modes 16 to 23.
            return tangentMode / 8 == 2;
        }

        public static bool IsLeftLinear(int tangentMode)
        {
            // True for odd modes with remainder 5 mod 8, such as 5, 13 and 21.
            return IsBroken(tangentMode) && (tangentMode % 8) == 5;
        }
    }
}
