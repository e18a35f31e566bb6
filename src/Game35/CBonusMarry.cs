/*
 * Drives the 30-cell light ring of the bonus round. Start builds the cells in ring order, and tick
 * advances every cell's own fade each frame before running the sequence chosen by animateType.
 * showOff plays a fixed 30-frame wave. run circles a light that slows in stages as it nears
 * destination, then fixes and flashes that cell and calls marryEnd. The run stops only when the
 * light sits on destination at the slowest stage, so destination must lie in 0..29.
 */
using UnityEngine;
using System.Collections.Generic;
using Game35;

namespace Game35
{
public class CBonusMarry : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Each cell gets its ring index as id; fields must exist before reset or tick is called.
        fields = new List<CMarryField>();
        GameObject asset;

        for (a = 0; a < 30; a++)
        {
            asset = Instantiate(CRes._Res.m_preCMarryField, Vector3.zero, Quaternion.identity);

            asset.name = "marryField_" + a;
            asset.transform.parent = transform;
            asset.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            var it = asset.GetComponent<CMarryField>();
            fields.Add(it);
            it.initCMarryField(a);
        }



		// Places the cells around a rectangle in index order: 0–8 along y=133, 9–14 along x=1079,
		// 15–23 back along y=501 and 24–29 along x=490. This puts 29 next to 0 and makes cells 9,
		// 14, 24 and 29 the corners.
		for (a = 0; a < 9; a++) {
			fields[a].m_base.x = 549 + a * 58.9f;
			fields[a].m_base.y = 133;
		}

		for (a = 0;a < 6;a++) {
			fields[a + 9].m_base.x = 1079;
			fields[a + 9].m_base.y = 133 + a * 73.7f;
		}

		for (a = 0; a < 9; a++) {
			fields[a + 15].m_base.x = 1079 - (a + 1) * 58.9f;
			fields[a + 15].m_base.y = 501;
		}


		for (a = 0; a < 6; a++) {
			fields[a + 24].m_base.x = 490;
			fields[a + 24].m_base.y = 501 - a * 73.6f;
		}

        transform.localPosition = new Vector3(0, -49.0f);
    }

	// Update is called once per frame
	void Update () {
        tick();
	}

    public void reset()
    {

        animateCount = 0;
        animateType = 0;

        for (a = 0; a < fields.Count; a++)
        {
            fields[a].reset();
        }
    }

    private int destination;


    public List<CMarryField> fields;

    private int a;

    private int animateType, animateCount;


    public delegate void FUNDEF_MARRY_END();
    public FUNDEF_MARRY_END marryEnd;

    public CBaseWidget m_base;

    public AudioSource m_marry_Run_F;

    public void tick()
    {
        

		// Cells are ticked every frame even when no sequence runs, so fades started earlier still
		// finish.
		for (a = 0; a < 30; a++) {
            fields[a].tick();
        }


        if(animateType != 0 )
		{
            
           
			animateCount++;
            if (animateType == 1)
            {
                // The wave lights the 14–24 row at frame 1, then one pair of side cells every 3
                // frames toward the 0–9 row (lit at frame 15 together with 29). It then runs back
                // the same way to the 14–24 row at frame 30, where the state ends.
                if (animateCount == 1)
                {
                    AudioSource ad = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.MARRY_SPREAD), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);


                    for (a = 14; a < 25; a++)
                    {
                        fields[a].slowTouch();
                    }
                }
                else if (animateCount == 3)
                {
                    fields[13].slowTouch();
                    fields[25].slowTouch();
                }
                else if (animateCount == 6)
                {
                    fields[12].slowTouch();
                    fields[26].slowTouch();
                }
                else if (animateCount == 9)
                {
                    fields[11].slowTouch();
                    fields[27].slowTouch();
                }
                else if (animateCount == 12)
                {
                    fields[10].slowTouch();
                    fields[28].slowTouch();
                }
                else if (animateCount == 15)
                {
                    fields[29].slowTouch();

                    for (a = 0; a < 10; a++)
                    {
                        fields[a].slowTouch();
                    }

                }
                else if (animateCount == 18)
                {
                    fields[10].slowTouch();
                    fields[28].slowTouch();
                }
                else if (animateCount == 21)
                {
                    fields[11].slowTouch();
                    fields[27].slowTouch();
                }
                else if (animateCount == 24)
                {
                    fields[12].slowTouch();
                    fields[26].slowTouch();
                }
                else if (animateCount == 27)
                {
                    fields[13].slowTouch();
                    fields[25].slowTouch();
                }
                else if (animateCount == 30)
                {
                    for (a = 14; a < 25; a++)
                    {
                        fields[a].slowTouch();
                    }

                    animateType = 0;
                }
            }
			else if(animateType == 2)  //run normal
			{
                // For the first 140 frames speed stays 1; at frame 140 it becomes 2, the stage
                // from which the distance checks below start slowing it.
                if (animateCount < 120)
                {
                    speed = 1;
                }
                else if (animateCount == 140)
                {
                    speed = 2;
                }

                // A move happens when speedCount is a multiple of speed, after which speedCount
                // resets to 1. So speed s moves one cell every s−1 frames for s ≥ 2: speed 2 still
                // moves every frame and speed 23 every 22 frames. Speed 1 moves every frame.
                speedCount++;


                if(speedCount%speed == 0)
				{
                    speedCount = 1;

                    // The fade given to the lit cell matches the stage: touch up to speed 7,
                    // slowTouch up to 13, verySlowTouch above. From speed 5 on, the looping start
                    // sound is stopped once and one step sound plays per move.
                    if (speed <= 7)
                    {
                        fields[currentTourIndex].touch();

                        if (speed >= 5)
                        {
                            if (m_marry_Run_F)
                            {
                                m_marry_Run_F.Stop();
                                m_marry_Run_F = null;
                            }

                            AudioSource ad = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.MARRY_RUN_S), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
                        }
                        
                    }
                    else if (speed <= 13)
                    {
                        fields[currentTourIndex].slowTouch();

                        AudioSource ad = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.MARRY_RUN_S), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
                    }
                    else
                    {
                        fields[currentTourIndex].verySlowTouch();

                        AudioSource ad = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.MARRY_RUN_S), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
                    }


                    // Arrival is checked only at speed 23, and the current cell is lit before the
                    // check, so at faster speeds the light passes destination without stopping.
                    // Corner cells get no extra sound on arrival.
                    if (speed == 23 && currentTourIndex == destination)
					{
                        if (currentTourIndex != 9 && currentTourIndex != 14 && currentTourIndex != 24 && currentTourIndex != 29) {
                            AudioSource ad = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.MARRY_RUN_S), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
                        }

                        fields[currentTourIndex].fixThenFlash();
                        animateType = 0;

                        if(marryEnd != null)
						{
                            marryEnd();
						}
                        return;
                    }


                    // After each move, countMae gives the cells left to destination. Distances 26,
                    // 15, 7, 4 and 2 step the speed 2→3→5→7→13→23, and each change ends the frame.
                    currentTourIndex++;
                    if (currentTourIndex > 29)
                    {
                        currentTourIndex = 0;
                    }

                    if (speed == 2){
                        if (countMae(currentTourIndex) == 26) {
                            speed = 3;
                            return;
                        }
                    }

                    if (speed == 3)
                    {
                        if (countMae(currentTourIndex) == 15) {
                            speed = 5;
                            return;
                        }
                    }

                    if (speed == 5)
                    {
                        if(countMae(currentTourIndex) == 7)
						{
                            speed = 7;
                            return;
						}
                    }

                    if (speed == 7)
                    {
                        if(countMae(currentTourIndex) == 4)
						{
                            speed = 13;
                            return;
						}
                    }

                    if (speed == 13)
                    {
                        if(countMae(currentTourIndex) == 2)
						{
                            speed = 23;
                            return;
						}
                    }

                }



            }

        }
     
	}

    public void showOff()
    {
        animateCount = 0;
        animateType = 1;
    }

    private int currentTourIndex, speed, speedCount;


    /// <summary>
    /// Starts the light on a random cell 13..23 (the integer Random.Range excludes 11). The looping
    /// run sound is kept so tick can stop it at speed 5, and speedCount starts at 0 so the first
    /// frame moves.
    /// </summary>
    public void run(int idestination)
    {
        speedCount = 0;
        destination = idestination;
        speed = 1;
        currentTourIndex = 13 + UnityEngine.Random.Range(0, 11);
        animateCount = 0;
        animateType = 2;

        m_marry_Run_F = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.MARRY_RUN_F), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
    }

    /// <summary>
    /// Forward distance around the 30-cell ring. For example, destination 5 and pos 20 give 5+30−20
    /// = 15, and pos equal to destination gives 0.
    /// </summary>
    public int countMae(int pos)
    {
        if (pos > destination)
        {
            return destination + 30 - pos;
        }
        return destination - pos;
    }
}
}
