/*
 * Plain data record of a serial number, condition and probability, with no logic.
 */
namespace Evdevia
{
    public class NextCutscene
    {
        public string serialNumber;
        public string condition;
        public float probility;
    }
}
