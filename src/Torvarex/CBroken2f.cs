/*
 * Plays the breaking of one of two iron plates. Start finds the Broken0 and Broken1 frame
 * animations, with 15 frames each named like iron_plate_01_00 through iron_plate_01_14, and the
 * bg_board0 and bg_board1 particle widgets. PlaybrokenAni and PlaybrokenParticle use the second
 * plate for index 4 and the first plate for any other index. tick, called from outside, advances
 * the animations, and reset hides the particles and the light.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Torvarex
{
    public class CBroken2f : MonoBehaviour
    {
        private UIWidget brokenLight;
        private CAnimate[] brokenAni = new CAnimate[2];
        private UIWidget[] brokenParticle = new UIWidget[2];
        private List<string[]> m_listPicName;
        private bool bPlay;
        void Start()
        {
            brokenLight = gameObject.transform.Find("bg_board_light").GetComponent<UIWidget>();
            m_listPicName = new List<string[]>();
            string[] aryRewardName = new string[2] { "iron_plate_01_", "iron_plate_02_"};

            for (int i = 0; i < 2; i++)
            {
                string[] aryPic = new string[15];
                for (int index = 0; index < aryPic.Length; index++)
                {
                    string tempPic = aryRewardName[i] + index.ToString("00");
                    if (tempPic != null) aryPic[index] = tempPic;
                }
                m_listPicName.Add(aryPic);
            }

            for (int i = 0; i < 2; i++)
            {
             
                // Each plate's pieces sit under matching child names: bg_board0 with Broken0 and
                // bg_board1 with Broken1.
                brokenParticle[i] = gameObject.transform.Find("bg_board" + i.ToString()).GetComponent<UIWidget>();
                brokenAni[i] = gameObject.transform.Find("Broken" + i.ToString()).GetComponent<CAnimate>();
                UISprite m_sprite = gameObject.transform.Find("Broken" + i.ToString()).GetComponent<UISprite>();
                brokenAni[i] = m_sprite.GetComponent<CAnimate>();
                brokenAni[i].setInitAnimate(m_sprite, false, i, 2.0f, 15, false);
                if (i == 0) brokenAni[0].setPicStr(m_listPicName[0], true, false, true);
                else brokenAni[1].setPicStr(m_listPicName[1], true, false, true);
                brokenAni[i].stop();
            }
        }

        public void PlaybrokenAni(int index)
        {
            if (index == 4) brokenAni[1].play();
            else brokenAni[0].play();
            // bPlay is not cleared anywhere in this class, so after the first play tick advances
            // both animations on every call, including the plate that was not started.
            bPlay = true;
        }

        public void PlaybrokenParticle(int index)
        {
            if (index == 4) brokenParticle[1].gameObject.SetActive(true);
            else  brokenParticle[0].gameObject.SetActive(true);
            SoundManager.GetInstance.PlayFxSound(36);
            brokenLight.gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the particles and the light only; the frame animations and bPlay are left as they
        /// are.
        /// </summary>
        public void reset()
        {
            brokenParticle[0].gameObject.SetActive(false);
            brokenParticle[1].gameObject.SetActive(false);
            brokenLight.gameObject.SetActive(false);
        }

        public void tick()
        {
            if(bPlay)
            {
                brokenAni[0].tick();
                brokenAni[1].tick();
            }
        }
    }
}
