/*
 * Shows one of several help content objects at a time, chosen by buttons named "button1" to
 * "button8", which map to indices 0 to 7. Start wires every button to onButtonsClick and opens the
 * first content. Each click opens the matching content and plays the first clip in Sounds.
 */
using UnityEngine;

namespace Game27
{
        public class Game27HelpBetArea : MonoBehaviour
        {
                /// <summary>
                /// The default length of 8 matches the eight button names. openContent bounds
                /// indices by this array's actual length.
                /// </summary>
                public GameObject[] m_goContents = new GameObject[8];
                public GameObject[] m_goButtons = new GameObject[8];
                public AudioClip[] Sounds;

                // Use this for initialization
                void Start()
                {
                        for(int i = 0; i < m_goButtons.Length; ++i)
                        {
                                UIEventListener.Get(m_goButtons[i]).onClick = onButtonsClick;
                        }

                        openContent(0);
                }

                void onButtonsClick(GameObject go)
                {
                        // Button names must match exactly, and an unmatched name opens nothing.
                        if(go.name == "button1")
                        {
                                openContent(0);
                        }
                        else if(go.name == "button2")
                        {
                                openContent(1);
                        }
                        else if(go.name == "button3")
                        {
                                openContent(2);
                        }
                        else if(go.name == "button4")
                        {
                                openContent(3);
                        }
                        else if(go.name == "button5")
                        {
                                openContent(4);
                        }
                        else if(go.name == "button6")
                        {
                                openContent(5);
                        }
                        else if(go.name == "button7")
                        {
                                openContent(6);
                        }
                        else if(go.name == "button8")
                        {
                                openContent(7);
                        }
                        // Sounds[0] plays on every click, including clicks that matched no name.
                        AudioSource source = SoundPlayer.PlaySound(Sounds[0], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }

                void openContent(int index)
                {
                        // An out-of-range index returns early and leaves the current content
                        // showing.
                        if(index < 0 || index >= m_goContents.Length)
                        {
                                return;
                        }

                        // Hides everything first, so only the chosen content stays active.
                        for(int i = 0; i < m_goContents.Length; ++i)
                        {
                                m_goContents[i].SetActive(false);
                        }

                        m_goContents[index].SetActive(true);
                }
        }
}
