/*
 * Carries the values a game is initialised with; Reset zeroes each field and every slot position
 * in place, keeping the existing array.
 */
namespace Evdevia
{
    public class InitializationData
    {
        public int MachineNo;
        public int BetRatio;
        public int HammerValue;
        // 是否是免压
        public bool IsReplay;
        public int[] SlotLocation = new int[3];
        public void Reset()
        {
            this.MachineNo = 0;
            this.BetRatio = 0;
            this.HammerValue = 0;
            this.IsReplay = false;
            for (int i = 0, iLen = SlotLocation.Length; i < iLen; i++)
            {
                this.SlotLocation[i] = 0;
            }
        }
    }
}
