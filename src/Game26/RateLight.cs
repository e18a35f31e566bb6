/*
 * Groups the fruit rows and the continue line of a rate display, and forwards calls to them by
 * fruit index.
 */
namespace Game26
{
    using UnityEngine;

    public class RateLight : MonoBehaviour
    {
        public RateLightRow[] fruits;
        public RateLightLine continueLine;

        public int getFruitLightQuantity(int index)
        {
            // The count of lit steps in that row, from 0 to 4.
            return this.fruits[index].currentAt;
        }

        public void lineAt(int line)
        {
            if (line <= 10)
            {
                this.continueLine.lightOneContinue(line - 4);
            }
            else
            {
                this.continueLine.lightOneContinue(7);
            }
        }

        public void setFruitLight(int fruitKind)
        {
            this.fruits[fruitKind].addOne();
        }

        public void setFruitLightDirect(int fruitKind)
        {
            this.fruits[fruitKind].addOneDirect();
        }

        public void reset()
        {
            for (int i = 0; i < this.fruits.Length; i++)
            {
                this.fruits[i].reset();
            }
            this.continueLine.turnOff();
        }

        public void flashGotScore()
        {
            // Only rows with a full count, and a line with a target set, respond; the others
            // ignore this call.
            this.continueLine.flashGotScore();
            for (int i = 0; i < this.fruits.Length; i++)
            {
                this.fruits[i].flashGotScore();
            }
        }
    }
}
