/*
 * Requests skeleton data and animation state data from a list of Spine SkeletonDataAssets. This
 * happens in Awake when LoadInAwake is set, or otherwise only when Load is called.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace Game60.BonusGame
{
    /// <summary>
    /// 用於做spine的初始化動作, 以減少寫法
    /// </summary>
    public class SpineSkeletonLoader : MonoBehaviour
    {
        // 需要做初始化的spine
        [SerializeField, Header("- 放入需要做初始化的SkeletonDataAsset")]
        SkeletonDataAsset[] m_skeletonDataAsset = null;

        // 是否要在Awake階段做初始化
        [SerializeField, Header("- 是否在Awake階段自動做初始化的動作")]
        bool LoadInAwake = false;

        /// <summary>
        /// 程式的進入點
        /// </summary>
        void Awake()
        {
            if(this.LoadInAwake)
            {
                this.Load();
            }
        }

        public void Load()
        {
            // Null slots are skipped, and an empty array does nothing. Passing false to
            // GetSkeletonData leaves load errors logged. The returned objects are not stored by
            // this component.
            for(int i = 0; i < this.m_skeletonDataAsset.Length; i++)
            {
                if(this.m_skeletonDataAsset[i] != null)
                {
                    // Spine動畫初始館
                    SkeletonData skeletonData = this.m_skeletonDataAsset[i].GetSkeletonData(false);

                    // Spine動畫AnimationStateData
                    AnimationStateData animationStateData = this.m_skeletonDataAsset[i].GetAnimationStateData();
                }
            }
        }
    }
}
