/*
 * Moves the object it is attached to around a fixed loop of 34 local positions, one step every 0.1
 * seconds, so a full circuit takes 3.4 seconds. The loop is driven by InvokeRepeating.
 */
using UnityEngine;

/**SingleLight.cs
 * 选择游戏-游戏区域的流水灯
 **/

namespace Lobby
{
    public class SingleLight : MonoBehaviour
    {

        private int index = 0;
        /// <summary>
        /// X and Y coordinates are paired by index. Both arrays hold 34 entries, and the path ends
        /// next to where it starts, so wrapping around closes the loop.
        /// </summary>
        private static float[] posX = {
        									0f, 16f, 33f, 50f, 66f, 84f, 101f, 
        									113f, 113f, 113f, 113f, 101f,
        									84f, 66f, 50f, 33f, 16f, 0f, -17f, 
        									-34f, -51f, -68f, -84f, -102f, 
        									-114f, -114f, -114f, -114f, -102f, 
        									-84f, -68f, -51f, -34f, -17f
        							  };
        private static float[] posY = { 
        									34f, 34f, 34f, 34f, 34f, 34f, 31f, 
        									22f, 6f, -10f, -26f, -36f, 
        									-36f, -36f, -36f, -36f, -36f, -36f, 
        									-36f, -36f, -36f, -36f, -36f, -36f, 
        									-26f, -10f, 6f, 22f, 31f, 34f, 
        									34f, 34f, 34f, 34f
        							};

        void Start()
        {
            // Cancelling first makes sure there is only one repeating timer per light.
            CancelInvoke("GraphicUpdate");
            InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
        }

        void GraphicUpdate()
        {
            // Wraps around after the last point so the light keeps cycling.
            if (index >= posX.Length)
            {
                index = 0;
            }

            transform.localPosition = new Vector3(posX[index], posY[index]);
            index++;
        }
    }

}
