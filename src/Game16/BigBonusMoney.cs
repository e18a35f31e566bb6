/*
 * Plays the big bonus banner. Ani1Play sets the icon, starts the particles and the music fade, and
 * scales the logo up; Update steps the scale each frame by state and passes the bonus amount to
 * runScore once the logo settles. The caller polls GetIsRunScoreSuccess, then calls EffectStop and
 * Ani2Play, which shrinks the logo to zero and ends in Ani1Stop, restoring the music and resetting
 * the display. isAnimationPlay stays true while a scale animation runs, and callers wait on it.
 */
using UnityEngine;

namespace Game16
{
    public class BigBonusMoney : MonoBehaviour
    {
        private UIWidget textWidget;
        /// <summary>
        /// 0 is idle, 1 shrinks the logo to zero, 2 grows it to 1.45, and 3 settles it back to 1.
        /// </summary>
        private int currentAniState = 0;

        /// <summary>
        /// logoSize follows the live scale through fixSize, while resetLogoSize keeps the scale
        /// read in Start for Reset.
        /// </summary>
        private Vector3 logoSize = new Vector3(0f, 0f, 0f);
        private Vector3 resetLogoSize = new Vector3(0f, 0f, 0f);
        private float currentLogoSizeX = 0f;
        private float currentLogoSizeY = 0f;
        /// <summary>
        /// Scale step per frame, applied to x and y separately.
        /// </summary>
        private float logoSpeed = 0.4f;
        /// <summary>
        /// fixSize writes the scale only while this is set; both stop methods clear it.
        /// </summary>
        private bool isUpdate;
        [HideInInspector]
        public bool isAnimationPlay;

        public UIWidget logo;
        public UISprite icon;
        public ParticleSystem effect, effect2;
        public RunScore runScore;
        private int bonusScore;
        public GameM gameM;
        public void Start()
        {
            textWidget = gameObject.GetComponent<UIWidget>();
            logoSize = logo.transform.localScale;
            resetLogoSize = logoSize;
        }

        void Update()
        {
            if (isAnimationPlay == true)
            {
                if (currentAniState == 0)
                {
                    return;
                }
                else if (currentAniState == 1)
                {
                    // Starting from 1, the logo goes to 0.6, then 0.2, then 0, and then Ani1Stop
                    // runs.
                    if (currentLogoSizeX - logoSpeed > 0)
                    {
                        currentLogoSizeX -= logoSpeed;
                    }
                    else
                    {
                        currentLogoSizeX = 0;
                    }
                    if (currentLogoSizeY - logoSpeed > 0)
                    {
                        currentLogoSizeY -= logoSpeed;
                    }
                    else
                    {
                        currentLogoSizeY = 0;
                    }
                    fixSize();
                    if (currentLogoSizeX <= 0 && currentLogoSizeY <= 0)
                    {
                        Ani1Stop();
                    }
                    // isUpdate is false after Ani1Stop, so this second call leaves the reset scale
                    // in place.
                    fixSize();
                }
                else if (currentAniState == 2)
                {
                    
                    // Starting from 1, the logo goes to 1.4, then clamps at 1.45 and moves to
                    // state 3.
                    if (currentLogoSizeX + logoSpeed < 1.45f)
                    {
                        currentLogoSizeX += logoSpeed;
                    }
                    else
                    {
                        currentLogoSizeX = 1.45f;
                    }
                    if (currentLogoSizeY + logoSpeed < 1.45f)
                    {
                        currentLogoSizeY += logoSpeed;
                    }
                    else
                    {
                        currentLogoSizeY = 1.45f;
                    }
                    if (currentLogoSizeX >= 1.45f && currentLogoSizeY >= 1.45f)
                    {
                        currentAniState = 3;
                    }
                    
                    fixSize();
                }
                else if(currentAniState == 3)
                {

                    // From 1.45 the logo goes to 1.05, then clamps at 1, where Ani3Stop runs.
                    if (currentLogoSizeX - logoSpeed > 1f)
                    {
                        currentLogoSizeX -= logoSpeed;
                    }
                    else
                    {
                        currentLogoSizeX = 1f;
                    }
                    if (currentLogoSizeY - logoSpeed > 1f)
                    {
                        currentLogoSizeY -= logoSpeed;
                    }
                    else
                    {
                        currentLogoSizeY = 1f;
                    }
                    fixSize();
                    if (currentLogoSizeX <= 1f && currentLogoSizeY <= 1f)
                    {
                        Ani3Stop();
                    }

                }
            }
        }
        private void fixSize()
        {
            if (isUpdate)
            {
                logoSize.x = currentLogoSizeX;
                logoSize.y = currentLogoSizeY;
                logo.transform.localScale = logoSize;
            }
                
        }

        public void Ani1Play(int score, int iconType)
        {
            AudioSource testSound = SoundManager.GetInstance.PlayOnce(8);

            // An iconType with no case here leaves the previous sprite showing.
            switch (iconType)
            {
                case 1:
                    {
                        icon.spriteName = "barX1";
                        break;
                    }
                case 2:
                    {
                        icon.spriteName = "barX2";
                        break;
                    }
                case 3:
                    {
                        icon.spriteName = "barX3";
                        break;
                    }
                case 4:
                    {
                        icon.spriteName = "barX4";
                        break;
                    }
                case 5:
                    {
                        icon.spriteName = "barX5";
                        break;
                    }
                case 6:
                    {
                        icon.spriteName = "barX6";
                        break;
                    }
                case 7:
                    {
                        icon.spriteName = "barX7";
                        break;
                    }
                case 8:
                    {
                        icon.spriteName = "barX8";
                        break;
                    }
                case 9:
                    {
                        icon.spriteName = "barX9";
                        break;
                    }
                case 10:
                    {
                        icon.spriteName = "barX10";
                        break;
                    }
                case 112:
                    {
                        icon.spriteName = "barX112";
                        break;
                    }
                case 111:
                    {
                        icon.spriteName = "barX111";
                        break;
                    }
                case 113:
                    {
                        icon.spriteName = "barX113";
                        break;
                    }

            }
            gameM.bgMusicFadeOut(true);
            bonusScore = score;
            textWidget.alpha = 1;
            isAnimationPlay = true;
            // The growth starts from the current logo scale.
            currentLogoSizeX = logoSize.x;
            currentLogoSizeY = logoSize.y;
            currentAniState = 2;
            isUpdate = true;
            effect.gameObject.SetActive(true);
            effect2.gameObject.SetActive(true);
            effect.Play();
            effect2.Play();
        }
        public void Ani1Stop()
        {
            gameM.bgMusicFadeOut(false);
            Reset();
            isUpdate = false;

            isAnimationPlay = false;
            currentAniState = 0;
        }

        /// <summary>
        /// The shrink starts from wherever the logo was left, which is 1 after state 3 completes.
        /// </summary>
        public void Ani2Play()
        {
            isAnimationPlay = true;
            currentLogoSizeX = logoSize.x;
            currentLogoSizeY = logoSize.y;
            currentAniState = 1;
            isUpdate = true;
        }
        public void Ani3Stop()
        {
            // The count-up that callers wait on through GetIsRunScoreSuccess receives the score
            // only once the logo has settled.
            runScore.SetScore(bonusScore);
            
            currentAniState = 0;
            isAnimationPlay = false;
            isUpdate = false;
        }
        public bool GetIsRunScoreSuccess()
        {
            return runScore.GetIsRunScoreSuccess();
        }
        public void EffectStop()
        {
            effect.Stop();
            effect2.Stop();
            effect.gameObject.SetActive(false);
            effect2.gameObject.SetActive(false);
            
        }
        /// <summary>
        /// Hides the text, restores the scale read in Start and clears the score.
        /// </summary>
        public void Reset()
        {
            textWidget.alpha = 0;
            logoSize = resetLogoSize;
            logo.transform.localScale = logoSize;
            bonusScore = 0;
            runScore.Reset();
        }
    }
}
