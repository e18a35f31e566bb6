/*
 * Runs a w by h grid of FrameUnit reels that spin and settle on given texture indices. Awake
 * clones framePrefeb once per cell, lays the clones out row by row and gives each a back-reference
 * to this controller. start copies the per-cell destinations, and Update then starts the units
 * either one every other frame or all in the same frame. Each unit calls jobDone when its settle
 * ends, and the empty virtual finished hook runs once that count reaches the number of cells.
 * stopAll and stopLine only affect units that are still accelerating.
 */
using UnityEngine;

namespace Public
{
    public class FrameMachina : MonoBehaviour
    {

        public UIAtlas atlas;

        public string[] textureNames;
        
        public int textureHeight = 150;
        public int textureWidth = 150;

        public int w = 5;
        public int h = 3;

        /// <summary>
        /// x位移像素
        /// </summary>
        [SerializeField]
        public int deltaX = 0;

        /// <summary>
        /// y位移像素
        /// </summary>
        [SerializeField]
        public int deltaY = 0;

        /// <summary>
        /// 框子控件预设物
        /// </summary>
        [SerializeField]
        public GameObject framePrefeb;

        /// <summary>
        /// 每个框
        /// </summary>
        protected  FrameUnit[] singleFields;
        /// <summary>
        /// 转动结束时候各个框的期望最终结果
        /// </summary>
        protected int[] allDestination;
	
        /// <summary>
        /// Controller state: 0 is idle, 1 is a staggered start in progress, and 2 starts every unit
        /// on the next Update. step is the next cell to start, counter counts the frames of a
        /// staggered start, and done counts the units that have called jobDone.
        /// </summary>
        private int animateType = 0;
        private int counter = 0;
        private int step = 0;
        private int done = 0;
            
        void Awake()
        {
            GameObject go;
            
            int cellCount = w * h;
            singleFields = new FrameUnit[cellCount];
            allDestination = new int[cellCount];
            for(int i = 0; i< cellCount ;i++)
            {
                go = GameObject.Instantiate(framePrefeb);
                go.transform.parent = transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                // Cell i sits in column i % w and row i / w, offset right by deltaX and down by
                // deltaY; with w = 5, cell 7 lands at (2*deltaX, -deltaY).
                go.transform.localPosition = new Vector3( deltaX * (i % w) , -1 * deltaY * (i/w),  0);
                singleFields[i] = go.GetComponent<FrameUnit>();
                // Every unit uses textureHeight as both its clip size and its sprite size.
                singleFields[i].construct(this, atlas, textureNames, textureHeight);
            }
        }

        void Update()
        {
            //动画前后都为0，直接返回
            if (animateType == 0)
            {
                return;
            }
            //状态1，轮播中，每隔1帧启动一个
            else if (animateType == 1)
            {
                // Starts one unit on every even frame, so with 15 cells the last one starts 28
                // frames after the first; the state then returns to idle.
                if (counter % 2 == 0)
                {
                    singleFields[step].start(allDestination[step]);
                    ++step;
                    if (step == singleFields.Length)
                    {
                        animateType = 0;
                    }
                }
                ++counter;
            }
            //状态2，急停
            else if (animateType == 2)
            {
                step = 0;
                while (step < singleFields.Length)
                {
                    singleFields[step].start(allDestination[step]);
                    ++step;
                }
                animateType = 0;
            }


        }

        /// <summary>
        /// 启动转动
        /// </summary>
        /// <param name="type">类型：0 滚动 1 急停</param>
        /// <param name="idestination">各自框的结果，从单个框(第一行到第二行顺序)依次使用</param>
        public void start(int type, int[] idestination)
        {
            // Copies only idestination.Length values. A shorter array leaves the remaining cells
            // with their previous destinations, and an array longer than w*h throws
            // IndexOutOfRangeException.
            for (int i = 0; i < idestination.Length; ++i)
                allDestination[i] = idestination[i];

            counter = 0;
            step = 0;
            // Resetting done here lets jobDone count this run's completions from zero.
            done = 0;

            // Type 1 maps to the all-at-once state 2; any other value gives the staggered state 1.
            if (type == 1)
            {
                animateType = 2;
            }
            else
            {
                animateType = 1;
            }
        }

        /// <summary>
        /// 暴力结束所有框
        /// </summary>
        public void stopAll()
        {
            for (int k = 0; k < singleFields.Length; ++k)
            {
                singleFields[k].stop();
            }
        }

        /// <summary>
        /// 暴力结束一列
        /// </summary>
        /// <param name="line">0 - w</param>
        public void stopLine(int line)
        {
            for (int k = 0; k < h; ++k)
            {
                singleFields[k * w + line].stop();
            }
        }

        /// <summary>
        /// 完成一个框，所有的框都停止后会触发之
        /// </summary>
        public void jobDone()
        {
            // Each unit calls this once per settle, so finished fires when done reaches the cell
            // count.
            done++;
            if (done == singleFields.Length)
            {
                finished();               
            }
        }

        public virtual void finished(){}

    }//end Class

}//end namespace
