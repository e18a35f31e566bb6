/*
 * Holds this game's fixed tables: six-entry arrays, chip values with their names, and two enums
 * whose member order matches the integer cases of the name lookups below, so a BetAreaType or
 * ResultType cast to int selects its display text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game64
{
  public class GameData
  {
    public int m_nLevel = 0x64;
    public int m_nMoney = 0x7a120;
    public int[] BetLimits = new int[6] {50000, 50000, 10000, 10000, 10000, 10000};
    public int[] BetLevelUnit = new int[6] {1000, 1000, 200, 200, 200, 200};
    public int[] Pays = new int[6] {98, 98, 1460, 292, 292, 1460};
    /// <summary>
    /// ChipValue and ChipName are parallel: the chip at index i has value ChipValue[i] and name
    /// ChipName[i].
    /// </summary>
    public int[] ChipValue = new int[6] {100, 500, 1000, 5000, 10000, 50000};
    public string[] ChipName = new string[6] {"c1", "c2", "c3", "c4", "c5", "c6"};
    public enum BetAreaType
    {
      eEven,
      eOdd,
      eAllRed,
      eThreeRed,
      eThreeWhite,
      eAllWhite
    }

    public enum ResultType
    {
      eTwoRedWhite,
      eAllRed,
      eAllWhite,
      eThreeRed,
      eThreeWhite
    }

    /// <summary>
    /// Finds an exact match in ChipValue, so 5000 gives 3. An amount with no chip, such as 200,
    /// falls through and gives 0, the same as the first chip.
    /// </summary>
    public int GetChipIndex(int money)
    {
      int chipIndex = 0;
      for (int index = 0; index < this.ChipValue.Length; ++index)
      {
        if (money == this.ChipValue[index])
        {
          chipIndex = index;
          break;
        }
      }
      return chipIndex;
    }

    /// <summary>
    /// Cases 0 to 4 follow ResultType order; any other value returns the fixed error text instead
    /// of throwing.
    /// </summary>
    public string GetResultName(int result)
    {
      string resultName = string.Empty;
      switch (result)
      {
        case 0:
          resultName = "雙紅白";
          break;
        case 1:
          resultName = "全紅雙";
          break;
        case 2:
          resultName = "全白雙";
          break;
        case 3:
          resultName = "三紅單";
          break;
        case 4:
          resultName = "三白單";
          break;
        default:
          resultName = "結果索引值錯誤";
          break;
      }
      return resultName;
    }

    /// <summary>
    /// Cases 0 to 5 follow BetAreaType order; any other index returns the fixed error text.
    /// </summary>
    public string GetBetAreaName(int index)
    {
      string areaName = string.Empty;
      switch (index)
      {
        case 0:
          areaName = "雙";
          break;
        case 1:
          areaName = "單";
          break;
        case 2:
          areaName = "全紅";
          break;
        case 3:
          areaName = "三紅";
          break;
        case 4:
          areaName = "三白";
          break;
        case 5:
          areaName = "全白";
          break;
        default:
          areaName = "押注區索引錯誤";
          break;
      }
      return areaName;
    }
  }
}
