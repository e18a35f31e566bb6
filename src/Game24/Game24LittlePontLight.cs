/*
 * Drives a row of point sprites through several light patterns, advancing one step per frame in
 * Update. AniState picks the pattern and its speed: ChangeAniState turns it into a LightState, and
 * ChangeLightState draws that pattern in the same frame. Timers count frames, not seconds. Each
 * pattern acts only when timer reaches its threshold, then zeroes it. lightCount must be set
 * before Awake, which looks up children Point0 onward. startIndex is shared by the whirl and
 * back-and-forth patterns.
 */
using UnityEngine;


namespace Game24
{
    public class Game24LittlePontLight : MonoBehaviour
    {
        public enum LightState
        {
            Idle,
            ChangeColor,
            AllFlicker,
            Whirl,
            BackAndForth
        }
        public enum AniState
        {
            NoAction,
            Idle,
            GoGoChange,
            Score,
            ProbableLine
        }
        public AniState currentAniState;
        public LightState currentLightState;

        public int lightCount;
        int startIndex;
        /// <summary>
        /// The colour AllFlickerAni paints on its next pass; it flips between grey and white after
        /// each full pass.
        /// </summary>
        Color lightAlpha = Color.grey;

        GameObject[] point;
        UISprite[] pointSprite;

        /// <summary>
        /// When set, the next ChangeColor pass first lays out an alternating white and grey
        /// pattern.
        /// </summary>
        bool isInitial;
        public bool isToLeft = true;
        public int BackAndForthSpacingNum = 5;
        /// <summary>
        /// A field rather than a local because both the whirl and back-and-forth loops use it; it
        /// is zeroed after each pass.
        /// </summary>
        int lightIndex;//計算之用

        /// <summary>
        /// Frames counted in GoGoChange toward the next swap between flicker and whirl.
        /// </summary>
        float chanceTime;
        float timer;
        float whirlSpeed;
        void Awake()
        {
            isInitial = true;
            point = new GameObject[lightCount];
            pointSprite = new UISprite[lightCount];
            for (int i = 0; i < lightCount; i++)
            {
                point[i] = transform.gameObject.transform.Find("Point" + i).gameObject;
                pointSprite[i] = point[i].GetComponent<UISprite>();
            }
        }

        public void Reset()
        {
            // Idle is kept so its back-and-forth pattern keeps running. Any other state drops to
            // NoAction, which greys every point on the next frame and then switches to Idle.
            if (currentAniState != AniState.Idle)
                currentAniState = AniState.NoAction;
        }

        public void GoGoChanceStatePlay()
        {
            currentLightState = LightState.AllFlicker;
            currentAniState = AniState.GoGoChange;
        }

        public void ProbableLineStatePlay()
        {
            isInitial = true;
            currentAniState = AniState.ProbableLine;
        }

        public void ScoreStatePlay()
        {
            currentAniState = AniState.Score;
        }

        void Update()
        {
            // Order matters: the LightState chosen here is drawn in the same frame.
            ChangeAniState();
            ChangeLightState();
        }

        public void ChangeAniState()
        {
            switch (currentAniState)
            {
                case AniState.NoAction:
                    currentLightState = LightState.Idle;
                    break;
                case AniState.Idle:
                    timer++;
                    whirlSpeed = 10;
                    currentLightState = LightState.BackAndForth;
                    break;
                // GoGoChange sets no LightState here; it starts from the AllFlicker set by
                // GoGoChanceStatePlay, and GoGoChangeAni then alternates it.
                case AniState.GoGoChange:
                    timer++;
                    whirlSpeed = 5;
                    GoGoChangeAni(70);
                    break;
                case AniState.Score:
                    timer++;
                    // With whirlSpeed 1 the whirl steps every frame. Idle uses 10 and GoGoChange
                    // uses 5.
                    whirlSpeed = 1;
                    currentLightState = LightState.Whirl;
                    break;
                case AniState.ProbableLine:
                    // ChangeColorAni uses its own fixed threshold of 5, so whirlSpeed is not
                    // needed here.
                    timer++;
                    currentLightState = LightState.ChangeColor;
                    break;
                default:
                    break;
            }

        }
        private void ChangeLightState()
        {
            switch (currentLightState)
            {
                case LightState.Idle:
                    SetPointSpriteAlpha(false);
                    break;
                case LightState.ChangeColor:
                    ChangeColorAni(5);
                    break;
                case LightState.AllFlicker:
                    AllFlickerAni(5);
                    break;
                case LightState.Whirl:
                    WhirlAni(whirlSpeed, 3);
                    break;
                case LightState.BackAndForth:
                    BackAndForthAni(whirlSpeed, BackAndForthSpacingNum);
                    break;
                default:
                    break;
            }

        }


        void GoGoChangeAni(float _second)
        {
            chanceTime++;
            // With 70, the pattern swaps every 70 frames: 70 frames of flicker, then 70 of whirl,
            // and so on.
            if (chanceTime >= _second)
            {
                if (currentLightState == LightState.AllFlicker)
                    currentLightState = LightState.Whirl;
                else if (currentLightState == LightState.Whirl)
                    currentLightState = LightState.AllFlicker;
                chanceTime = 0;
            }

        }

        public void SetPointSpriteAlpha(bool _show)
        {
            Color color = _show ? Color.white : Color.grey;
            for (int i = 0; i < lightCount; i++)
            {
                pointSprite[i].color = color;
            }
            // NoAction ends here: after one grey frame the row moves on to the Idle back-and-forth
            // pattern.
            currentAniState = AniState.Idle;
        }




        void ChangeColorAni(float _aniSpeed)
        {
            if (isInitial)
            {
                for (int i = 0; i < lightCount; i++)
                {
                    // Even points start white and odd ones grey, so each later toggle swaps the
                    // two sets.
                    pointSprite[i].color = i % 2 == 0 ? Color.white : Color.grey;
                }
                isInitial = false;
            }

            if (timer >= _aniSpeed)
            {

                for (int i = 0; i < lightCount; i++)
                {
                    // Exact comparison with Color.grey: any colour other than grey becomes grey.
                    pointSprite[i].color = pointSprite[i].color == Color.grey ? Color.white : Color.grey;
                }
                timer = 0;
            }

        }

        void BackAndForthAni(float _aniSpeed, int _spacing)
        {

            if (timer >= _aniSpeed)
            {
                for (lightIndex = 0; lightIndex < lightCount; lightIndex++)
                {
                    if (isToLeft)
                    {
                        // One point in every _spacing is lit, and the lit set shifts by one each
                        // step. For example, with spacing 5 and startIndex 2, points 2, 7 and 12
                        // light. While isToLeft is set, the same pattern is mirrored from the far
                        // end.
                        if (lightIndex % _spacing == startIndex)
                            pointSprite[lightCount - 1 - lightIndex].color = Color.white;
                        else
                            pointSprite[lightCount - 1 - lightIndex].color = Color.grey;
                    }
                    else
                    {
                        if (lightIndex % _spacing == startIndex)
                            pointSprite[lightIndex].color = Color.white;
                        else
                            pointSprite[lightIndex].color = Color.grey;
                    }
                }
                startIndex++;
                // After _spacing steps the offset wraps to 0 and the direction flips, so the light
                // runs one way for _spacing steps and then back.
                if (startIndex > _spacing - 1)
                {
                    startIndex = 0;
                    isToLeft = !isToLeft;
                }
                lightIndex = 0;
                timer = 0;
            }
        }

        void WhirlAni(float _aniSpeed, int _spacing)
        {
            if (timer >= _aniSpeed)
            {
                for (lightIndex = 0; lightIndex < lightCount; lightIndex++)
                {
                    // Same stepping as BackAndForthAni but in one direction only; with spacing 3,
                    // every third point lights and the pattern repeats after three steps.
                    if (lightIndex % _spacing == startIndex)
                        pointSprite[lightIndex].color = Color.white;
                    else
                        pointSprite[lightIndex].color = Color.grey;
                }
                startIndex++;
                if (startIndex > _spacing - 1)
                {
                    startIndex = 0;
                }
                lightIndex = 0;
                timer = 0;
            }

        }

        void AllFlickerAni(float _aniSpeed)
        {
            if (timer >= _aniSpeed)
            {
                for (int i = 0; i < lightCount; i++)
                {
                    pointSprite[i].color = lightAlpha;
                    // Flipping only after the last point keeps every point the same colour within
                    // one pass.
                    if (i == lightCount - 1)
                        lightAlpha = lightAlpha == Color.grey ? Color.white : Color.grey;
                }
                timer = 0;
            }
        }

    }

}
