// Stands in for the Spine runtime's Unity layer (Spine.Unity): components that hold a skeleton built
// from a SkeletonDataAsset and, for SkeletonAnimation, an AnimationState that the engine loop moves
// on each frame. Nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData mSkeletonData;
        AnimationStateData mStateData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (mSkeletonData == null)
                mSkeletonData = new SkeletonData();
            return mSkeletonData;
        }

        public AnimationStateData GetAnimationStateData()
        {
            if (mStateData == null)
                mStateData = new AnimationStateData(GetSkeletonData(true));
            return mStateData;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;

        protected bool valid;
        Skeleton mSkeleton;

        public Skeleton skeleton
        {
            get
            {
                Initialize(false);
                return mSkeleton;
            }
        }

        public Skeleton Skeleton
        {
            get { return skeleton; }
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }

        /// <summary>Builds the skeleton (in its initial skin) unless built already and not overwritten.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite)
                return;
            if (skeletonDataAsset == null)
                skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            mSkeleton = new Skeleton();
            if (!string.IsNullOrEmpty(initialSkinName))
                mSkeleton.SetSkin(initialSkinName);
            valid = true;
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;

        AnimationState mState;

        /// <summary>The animation state; Initialize(true) replaces it, dropping its listeners.</summary>
        public AnimationState state
        {
            get
            {
                Initialize(false);
                return mState;
            }
        }

        public AnimationState AnimationState
        {
            get { return state; }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite)
                return;
            base.Initialize(overwrite);
            mState = new AnimationState(skeletonDataAsset.GetAnimationStateData());
        }

        void Update()
        {
            if (valid)
                mState.Update(Time.deltaTime * timeScale);
        }
    }

    /// <summary>A skeleton that an Animator drives; it keeps no animation state of its own.</summary>
    public class SkeletonAnimator : SkeletonRenderer
    {
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.r = color.r;
            skeleton.g = color.g;
            skeleton.b = color.b;
            skeleton.a = color.a;
        }
    }
}
