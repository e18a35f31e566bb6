/*
 * Builds a grid of w by h frame-effect objects at Start and shows or hides each one by index. Each
 * clone is parented to the child named Panel plus its row, so object i lands in row i / w. Its
 * column i % w sets its x offset from movePosX in steps of deltaX. A static instance is found
 * lazily for other code to reach, and OnDestroy clears it.
 */
using UnityEngine;

namespace Game05
{
    /// <summary>
    /// 此脚本主要用于边框的特效
    /// </summary>
    public class FrameEffect : MonoBehaviour
    {
        public GameObject framePrefeb;
        public int w = 5;
        public int h = 3;
        public int deltaX;
        public int deltaY;
        public float movePosX = -348;
        private GSpriteAniCtrl[] frameAniCtrl;

        private static FrameEffect instance = null;
        public static FrameEffect GetInstance
        {
            get
            {
                if (instance == null)
                {
                    FrameEffect t = FindObjectOfType(typeof(FrameEffect)) as FrameEffect;
                    if (t != null)
                        instance = t;
                }
                return instance;
            }
        }

        void Start()
        {
            GameObject instantiatedPrefab;
            int i = 0;
            int total = w * h;

            frameAniCtrl = new GSpriteAniCtrl[total];

            for (i = 0; i < total; i++)
            {
                instantiatedPrefab = Instantiate(framePrefeb);
                // Example with w = 5: index 7 goes under Panel1 at x = movePosX + 2 * deltaX, with
                // y and z at 0.
                int panelIndex = (i / w);
                instantiatedPrefab.transform.parent = transform.Find(string.Format("Panel{0}", panelIndex));
                instantiatedPrefab.transform.localScale = new Vector3(1f, 1f, 1f);
                instantiatedPrefab.transform.localPosition = new Vector3((movePosX + (deltaX * (i % w))), 0, 0);
                instantiatedPrefab.name = string.Format("Frame{0}", i);

                frameAniCtrl[i] = instantiatedPrefab.GetComponent<GSpriteAniCtrl>();
                frameAniCtrl[i].gameObject.SetActive(false);
            }
        }

        // 播放、关闭边框特效动画
        public void FrameEffectPlay(int index, bool isShow)
        {
            // index must be below w * h and Start must already have filled the array; showing also
            // sets bPlayOnce, and hiding clears it.
            frameAniCtrl[index].gameObject.SetActive(isShow);
            frameAniCtrl[index].bPlayOnce = isShow;
        }

        void OnDestroy()
        {
            instance = null;
        }
    }
}
