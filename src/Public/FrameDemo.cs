/*
 * Button hooks for a FrameMachina. start0 starts the frames staggered and start1 starts them all
 * at once. Both pass a fresh h*w int array whose default zero elements make every frame settle on
 * textureNames[0]. stop0 to stop4 stop columns 0 to 4, and stopAll stops every frame.
 */
using UnityEngine;

namespace Public
{
    /// <summary>
    /// 吃东西老虎机框框动画效果：一个主控，含多个集成脚本FrameUnit
    /// </summary>
    public class FrameDemo : MonoBehaviour
    {
        [SerializeField]
        public FrameMachina frameMachina;

        public void start1()
        {
            frameMachina.start(1, new int[frameMachina.h * frameMachina.w]);
        }

        public void start0()
        {   
            frameMachina.start(0, new int[frameMachina.h * frameMachina.w]);
        }

        public void stopAll()
        {
            frameMachina.stopAll();
        }
        public void stop0()
        {
            frameMachina.stopLine(0);
        }
        public void stop1()
        {
            frameMachina.stopLine(1);
        }
        public void stop2()
        {
            frameMachina.stopLine(2);
        }
        public void stop3()
        {
            frameMachina.stopLine(3);
        }
        public void stop4()
        {
            frameMachina.stopLine(4);
        }

    }//end Demo
}//end namespace
