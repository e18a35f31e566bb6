/*
 * Plays the fort's prize sequence as a frame-counted timeline. PlayShinee chooses the prize and
 * starts it. Update shows the prize icon and pointer, then hides them, and starts the fort
 * animator and shoot effect, with the waterspout effect only for index 1. Then come two sound
 * cues, and the sequence ends with Reset. m_FortAniEnd is called once per sequence: at frame 40 of
 * the first phase when there is a waterspout, otherwise at frame 40 of the second phase.
 */
using UnityEngine;

namespace Selmenex
{
    //魚缸Ani
    public class CFortAni : MonoBehaviour
    {
        private Animator m_fortAni;
        public GameObject m_ShootEffect;
        public GameObject m_waterspoutEffect;

        /// <summary>
        /// Callback fired once per PlayShinee sequence. Its timing depends on whether the
        /// waterspout plays.
        /// </summary>
        public m_delegate m_FortAniEnd;

        private UIWidget m_FgPointer;
        private UITexture[] m_FgShinee = new UITexture[2];

        private bool m_Play;
        private int m_iTick;
        private int m_iState;
        private bool bWaterspout = false;
        private int iWinIndex;

        void Start()
        {
            m_fortAni = gameObject.GetComponent<Animator>();
            m_fortAni.enabled = false;

            m_ShootEffect.gameObject.SetActive(false);
            m_waterspoutEffect.gameObject.SetActive(false);

            // These child paths must exist under this object, or Find returns null and Start
            // throws.
            m_FgPointer = gameObject.transform.Find("fg_pointer_effect").GetComponent<UIWidget>();
            m_FgPointer.gameObject.SetActive(false);

            m_FgShinee[0] = gameObject.transform.Find("IconShine/fg_prop_swirl_effect").GetComponent<UITexture>();
            m_FgShinee[0].gameObject.SetActive(false);

            m_FgShinee[1] = gameObject.transform.Find("IconShine/fg_prop_torpedo_effect").GetComponent<UITexture>();
            m_FgShinee[1].gameObject.SetActive(false);
        }

        /// <summary>
        /// Index 1 lights the first shine texture, and any other value lights the second. The
        /// pointer shows either way.
        /// </summary>
        public void PlayWinItem(int index)
        {
            if (index == 1)
            {
                m_FgShinee[0].gameObject.SetActive(true);
            }
            else
            {
                m_FgShinee[1].gameObject.SetActive(true);
            }

            m_FgPointer.gameObject.SetActive(true);
        }

        private void CloseWinItem()
        {
            // Shaders are reloaded before the shine objects are hidden, so their materials are
            // refreshed for the next showing.
            resetShader(m_FgShinee[0].transform);
            resetShader(m_FgShinee[1].transform);

            m_FgShinee[0].gameObject.SetActive(false);
            m_FgShinee[1].gameObject.SetActive(false);
            m_FgPointer.gameObject.SetActive(false);
        }

        //避免時間差 紙片刷新
        public void resetShader(Transform trans)
        {
            if (trans.GetComponent<Renderer>() != null)
            {
                // Uses sharedMaterials, so the shader reassignment reaches every renderer sharing
                // these materials. Each shader is swapped for the one Shader.Find returns under
                // the same name.
                Material[] aryMat = trans.GetComponent<Renderer>().sharedMaterials;
                foreach (Material material in aryMat)
                {
                    if (material != null)
                    {
                        material.shader = Shader.Find(material.shader.name);
                    }
                }
            }

            foreach (Transform child in trans)
            {
                // Recurses through the whole child hierarchy.
                resetShader(child);
            }
        }

        public void playFortWaterEffect(bool b)
        {
            m_fortAni.enabled = true;
            m_ShootEffect.gameObject.SetActive(true);
            if (b)
                m_waterspoutEffect.gameObject.SetActive(true);
        }

        public void Reset()
        {
            m_fortAni.enabled = false;
            // Rebind returns the Animator to its default pose, so the next enable replays from the
            // start.
            m_fortAni.Rebind();
            m_ShootEffect.gameObject.SetActive(false);
            m_waterspoutEffect.gameObject.SetActive(false);

            m_FgPointer.gameObject.SetActive(false);
            m_FgShinee[0].gameObject.SetActive(false);
            m_FgShinee[1].gameObject.SetActive(false);
        }

        public void PlayShinee(int index)
        {
            //index == 1   ExtraProp
            //index == 2   HyperProp 

            iWinIndex = index;

            // Only index 1 gets the waterspout. It also moves the end callback to the start of the
            // shooting phase.
            if (index == 1)
            {
                bWaterspout = true;
            }
            else
            {
                bWaterspout = false;
            }

            // Restarts the timeline at phase 0, frame 0. Calling this mid-sequence restarts it.
            m_iState = 0;
            m_iTick = 0;
            m_Play = true;
        }

        void Update()
        {

            if (m_Play)
            {

                if (m_iState == 0)
                {
                    m_iTick++;
                    // Phase 0 timeline: the prize shows at frame 10. At frame 40 the prize is
                    // hidden, the fort effects start, and phase 1 begins with the tick reset to 0.
                    if (m_iTick == 10)
                    {
                        PlayWinItem(iWinIndex);
                    }
                    else if (m_iState == 4 * 9)
                    {
                        CloseWinItem();
                    }
                    else if (m_iTick == 40)
                    {
                        m_iTick = 0;
                        m_iState = 1;

                        CloseWinItem();
                        playFortWaterEffect(bWaterspout);

                        if (bWaterspout)
                        {
                            if (m_FortAniEnd != null)
                            {
                                m_FortAniEnd();
                            }
                        }
                    }
                }
                else if (m_iState == 1)
                {
                    m_iTick++;
                    // Phase 1: the first shot sound plays at frame 40 after the fort starts, and
                    // the second at 60. At 150 playback stops and everything is reset, about 190
                    // frames after PlayShinee.
                    if (m_iTick == 40)
                    {
                        
                        // 魚紅包開炮 音效
                        CSoundManager.GetInstance.PlayFxSound(22);
                        // The non-waterspout case reports the end here, so each path calls
                        // m_FortAniEnd exactly once.
                        if (!bWaterspout)
                        {
                            if (m_FortAniEnd != null)
                            {
                                m_FortAniEnd();
                            }
                        }
                    }
                    else if (m_iTick == 60)
                    {
                        // 魚紅包開炮 音效
                        CSoundManager.GetInstance.PlayFxSound(25);
                    }
                    else if (m_iTick == 150)
                    {
                        m_Play = false;

                       
                            Reset();
                    }
                }
            }

        }

        public delegate void m_delegate();
    }
}
