/*
 * Groups the history records: ten bonus entries, player and machine data, and eight earlier data
 * sets. The constructor fills both arrays so no slot is null, and Reset clears each record in
 * place, keeping the same instances and array sizes.
 */
using PachiSlot.History;

namespace Evdevia
{
    public class HistoryData
    {
        public BonusData[] BonusHistory = new BonusData[10];
        public GenericData PlayerData = new GenericData();
        public GenericData MachineData = new GenericData();
        public GenericData[] PreviousData = new GenericData[8];

        public HistoryData()
        {
            for (int i = 0, iLen = BonusHistory.Length; i < iLen; i++)
            {
                BonusHistory[i] = new BonusData();
            }

            for (int i = 0, iLen = PreviousData.Length; i < iLen; i++)
            {
                PreviousData[i] = new GenericData();
            }
        }

        public void Reset()
        {
            PlayerData.Reset();
            MachineData.Reset();
            for (int i = 0, iLen = PreviousData.Length; i < iLen; i++)
            {
                PreviousData[i].Reset();
            }
            for (int i = 0, iLen = BonusHistory.Length; i < iLen; i++)
            {
                BonusHistory[i].Reset();
            }
        }
    }
}
