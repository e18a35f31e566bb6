/*
 * Builds two matching columns of light sprites and runs a tour effect that flashes one light in
 * each column at a time, bouncing from the first light to the last and back. initCLightMachina
 * must run before the first Update, because tick walks both lists up to the stored light count. It
 * appends to aryRightLight and aryLeftLight without creating them, so both lists must already
 * exist. Each CSingleLight keeps its own fade state and only moves when this class ticks it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game35
{
    public class CLightMachina : MonoBehaviour
    {
        public List<CSingleLight> aryRightLight;
        public List<CSingleLight> aryLeftLight;

        public string m_sLightSprite = "bg10";
        private int m_iLightNum;
        public int m_iRunTime;
        /// <summary>
        /// Frames between tour steps: 5 by default, or 8 when exactly three lights per column are
        /// built.
        /// </summary>
        private int m_iChangeCount = 5;

        private int a;
        int animateType = 0;
        int animateCount = 0;
        int lightIndex = 0;
        bool forward;
        public List<CSingleLight> lights;

        /// <summary>
        /// Light i of each column is placed iHeight below light i-1, using a top-left pivot. For
        /// example, the normal game passes 3 lights, height 132 and y 211, which gives y values of
        /// 211, 343 and 475.
        /// </summary>
        public void initCLightMachina( UIAtlas atlas, Vector2 rightPos, Vector2 Leftpos, int iLightNum, int iHeight, int iRunTime )
        {
            lights = new List<CSingleLight>();

            m_iLightNum = iLightNum;
            m_iRunTime = iRunTime;

            if (iLightNum == 3)
                m_iChangeCount = 8;

            
            for (a = 0; a < iLightNum; a++)
            {
                UISprite rightSprite = NGUITools.AddSprite(this.gameObject, atlas, m_sLightSprite, int.MaxValue);
                rightSprite.name = "RightSingleLight_" + a;
                CSingleLight csl1 = rightSprite.gameObject.AddComponent<CSingleLight>();
                rightSprite.MakePixelPerfect();
                rightSprite.depth = 4;

                // CBaseWidget is fetched rather than added, because AddComponent<CSingleLight>
                // runs CSingleLight.Awake, which attaches it.
                CBaseWidget cbw = rightSprite.gameObject.GetComponent<CBaseWidget>();
                cbw.m_widget.pivot = UIWidget.Pivot.TopLeft;
                cbw.x = rightPos.x;
                cbw.y = rightPos.y + iHeight * a;

                aryRightLight.Add(rightSprite.gameObject.GetComponent<CSingleLight>());

                UISprite leftSprite = NGUITools.AddSprite(this.gameObject, atlas, m_sLightSprite, int.MaxValue);
                leftSprite.name = "LeftSingleLight_"+a;
                CSingleLight csl2 = leftSprite.gameObject.AddComponent<CSingleLight>();
                leftSprite.MakePixelPerfect();
                leftSprite.depth = 4;

                cbw = leftSprite.gameObject.GetComponent<CBaseWidget>();
                cbw.m_widget.pivot = UIWidget.Pivot.TopLeft;
                cbw.x = Leftpos.x;
                cbw.y = Leftpos.y + iHeight * a;

                aryLeftLight.Add(leftSprite.gameObject.GetComponent<CSingleLight>());
            }
        }

        private void Update()
        {
            tick();
        }

        void tick()
        {
            // Every light is ticked each frame, so a light that was touched still fades out after
            // the tour ends.
            for (a = 0; a < m_iLightNum; a++)
            {
                aryRightLight[a].tick();
                aryLeftLight[a].tick();
            }

            if (animateType == 1)
            {
                if (animateCount % m_iChangeCount == 0)
                {
                    aryRightLight[lightIndex].touch();
                    aryLeftLight[lightIndex].touch();

                    // With three lights the index runs 0,1,2,1,0,1,2. Stepping past the end resets
                    // it to m_iLightNum-2 and turns it back, and stepping below 0 resets it to 1
                    // and turns it forward.
                    if (forward)
                    {
                        lightIndex++;
                        if (lightIndex >= m_iLightNum)
                        {
                            lightIndex = m_iLightNum - 2;
                            forward = false;
                        }
                    }
                    else
                    {
                        lightIndex--;
                        if (lightIndex < 0)
                        {
                            lightIndex = 1;
                            forward = true;
                        }
                    }
                }


                // The count is checked before it is incremented. With m_iRunTime 48 and a step
                // every 8 frames, the tour runs counts 0 to 48 and touches lights at 0, 8, …, 48.
                if (animateCount >= m_iRunTime)
                    animateType = 0;

                animateCount++;
            }
        }

        /// <summary>
        /// Only stops stepping; lights that are mid-flash finish fading.
        /// </summary>
        public void stopAll()
        {
            animateType = 0;
        }
        /// <summary>
        /// Restarts from the first light going forward, even if a tour is already running.
        /// </summary>
        public void tourLightEffect()
        {
            lightIndex = 0;
            forward = true;
            animateCount = 0;
            animateType = 1;
        }
    }
}
