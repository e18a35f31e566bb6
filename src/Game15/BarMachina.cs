using UnityEngine;

namespace Game15
{
    /// <summary>
    /// The three-reel bar game of the bar hole. NormalGameMgr hands it the server's three symbols
    /// (or no bingo) with the last ball; MainMachine then spins it, and once the reels stand the
    /// round ends through MainMachine.processEnd. Three equal symbols pay what the server's round
    /// score leaves over the client's.
    /// </summary>
    public class BarMachina : MonoBehaviour
    {
        public UISprite[] reels = new UISprite[3];
        public string symbolPreName = "bar_";
        public int symbolCount = 6;
        /// <summary>
        /// Frames the first reel spins; each next reel stops this many frames later again.
        /// </summary>
        public int spinFrames = 40;
        public MainMachine mother;

        /// <summary>
        /// The symbols the reels stop on, as the server sent them.
        /// </summary>
        public int[] result = new int[3];
        public bool bingo;

        private bool spinning;
        private bool stopping;
        private int frame;
        private int[] shown = new int[3];

        public void preSetupResult(int s0, int s1, int s2)
        {
            result[0] = s0;
            result[1] = s1;
            result[2] = s2;
            bingo = s0 == s1 && s1 == s2;
        }

        /// <summary>
        /// No win: the reels stop on three different symbols.
        /// </summary>
        public void preSetupNoBingo()
        {
            result[0] = 1;
            result[1] = 2;
            result[2] = 3;
            bingo = false;
        }

        public void startSpin()
        {
            spinning = true;
            stopping = false;
            frame = 0;
        }

        public void setupResult()
        {
            stopping = true;
            frame = 0;
        }

        void Update()
        {
            if (!spinning)
                return;
            frame++;
            bool running = false;
            for (int i = 0; i < 3; i++)
            {
                if (stopping && frame >= spinFrames * (i + 1))
                {
                    shown[i] = result[i];
                }
                else
                {
                    shown[i] = shown[i] % symbolCount + 1;
                    running = true;
                }
                if (reels[i] != null)
                    reels[i].spriteName = symbolPreName + shown[i];
            }
            if (running)
                return;
            spinning = false;
            if (bingo)
            {
                long award = mother.mother.m_iServerScore - mother.mother.m_iFinalScore;
                if (award > 0)
                {
                    mother.mother.m_iFinalScore += award;
                    mother.mother.controler.AddScore(award);
                }
            }
            mother.processEnd();
        }
    }

    /// <summary>
    /// One hole's lamp: type 0 normal, 1 return, 2 bar (typeSprites). While the round starts it
    /// shuffles its type; then it stands on one type, lit or dark, or blinks as a hint.
    /// </summary>
    public class HoleLightMachina : MonoBehaviour
    {
        public UISprite mysprite;
        public string[] typeSprites = new string[3];
        private bool shuffling;
        private bool hint;
        private int counter;
        private int type;

        public void startRandomTypeChange()
        {
            shuffling = true;
            hint = false;
            mysprite.alpha = 1f;
        }

        public void stopAtType(int stopType, bool lightOn)
        {
            shuffling = false;
            type = stopType;
            mysprite.spriteName = typeSprites[type];
            mysprite.alpha = lightOn ? 1f : 0.3f;
        }

        public void alwaysLightOn()
        {
            hint = false;
            mysprite.alpha = 1f;
        }

        public void suggestLightOn()
        {
            hint = true;
            counter = 0;
        }

        public void turnOff()
        {
            shuffling = false;
            hint = false;
            mysprite.alpha = 0.3f;
        }

        void Update()
        {
            counter++;
            if (shuffling && counter % 4 == 0)
            {
                type = (type + 1) % typeSprites.Length;
                mysprite.spriteName = typeSprites[type];
            }
            else if (hint)
            {
                mysprite.alpha = (counter / 10) % 2 == 0 ? 1f : 0.3f;
            }
        }
    }

    /// <summary>
    /// The line-win banner: startAnimate(type) shows the banner of that win type ("line" + type)
    /// for a while.
    /// </summary>
    public class LineWinMachina : MonoBehaviour
    {
        public UISprite banner;
        public int showFrames = 90;
        private int counter = -1;

        public void startAnimate(int type)
        {
            banner.spriteName = "line" + type;
            banner.alpha = 1f;
            counter = 0;
        }

        void Update()
        {
            if (counter < 0)
                return;
            counter++;
            if (counter >= showFrames)
            {
                banner.alpha = 0f;
                counter = -1;
            }
        }
    }

    /// <summary>
    /// The bar game's frame animation, placed on AnimateMachina in the scene.
    /// </summary>
    public class BarAnimateMachina : MonoBehaviour
    {
    }
}
