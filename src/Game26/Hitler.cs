/*
 * Runs the pull-and-release launcher. pull starts a charging state in which the force rises 0.02
 * per frame up to 1 and is drawn on the gauge and the plunger. Releasing either mouse button or
 * Return hands the force to grandmom. A short release state then plays the shot sound, snaps both
 * displays back to 0 on its third frame and detaches a hooked ball. animateType holds the state: 0
 * idle, 1 charging, 2 releasing.
 */
using UnityEngine;

namespace Game26
{
    public class Hitler : MonoBehaviour
    {
        public ShooterEnergy energy;
        public Shooter shooter;
        public NormalGameMgr grandmom;
        int counter = 0;
        float currentForce = 0;
        int animateType = 0;
        int animateCounter = 0;

        AudioSource hitlerSound;
        AudioSource hitlerKeepForce;

        void Update()
        {
            if (animateType == 1)
            {
                counter++;

                energy.movePosition(currentForce);
                shooter.movePosition(currentForce);
                // The force reaches its cap of 1 after about 50 frames, around when the held-force
                // loop sound starts at counter 51.
                currentForce += 0.02f;
                if (currentForce > 1)
                    currentForce = 1.0f;

                if (counter == 1)
                {
                    // grandmom is told that charging began only when a ball is hooked.
                    if (shooter.BALL != null)
                        grandmom.hitlerCurrentForce();
                }
                else if (counter == 51)
                {
                    hitlerKeepForce = grandmom.playSound(13, true);
                }

                if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetKeyUp(KeyCode.Return))
                {
                    release();
                }
            }
            else if (animateType == 2)
            {
                animateCounter++;
                if (animateCounter == 1)
                {
                    AudioSource action = grandmom.playSound(7, false);
                }
                else if (animateCounter == 3)
                {
                    energy.movePosition(0);
                    shooter.movePosition(0);
                    // Only a hooked ball is detached and reported; without one the plunger just
                    // returns to rest.
                    if (shooter.BALL != null)
                    {
                        unhookBall();
                        grandmom.findIfServerResponse();
                    }

                    animateType = 0;
                }
            }
        }

        public void pull()
        {
            // Ignored while charging or releasing, so a new pull can't restart a shot in progress.
            if (animateType != 0)
                return;

            currentForce = 0;
            counter = 0;
            animateType = 1;
            hitlerSound = grandmom.playSound(6, false);
        }

        public void release()
        {
            // Only a charging shot can be released.
            if (animateType != 1)
                return;
            if(hitlerSound != null)
                hitlerSound.Stop();
            if (hitlerKeepForce != null)
                hitlerKeepForce.Stop();
            // The force is handed over now, before the release animation, so the value at the
            // moment of release is what grandmom receives.
            grandmom.currentGameStatus = 2;
            grandmom.suggestForce = currentForce;
            animateCounter = 0;
            animateType = 2;
        }

        public void hookBall(UISprite ball)
        {
            shooter.hookBall(ball);
        }

        public void unhookBall()
        {
            energy.movePosition(0);
            shooter.movePosition(0);
            shooter.BALL = null;
        }
    }
}
