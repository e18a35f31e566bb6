/*
 * Checks a server's spin result by recounting the win on the client. StartData reads a ByteArray
 * from position 1: the player's balance, the server's game win, a 17-cell grid packed as nibbles,
 * any free rounds with replaced cells, and any bonus rounds. Each grid is fed to a CMissionList
 * and the wins are summed into iClientMoney. CheckMoney then compares that sum with the server's
 * value and logs any mismatch. It overwrites the lobby balance with the server balance, transmits
 * a one-byte packet and calls SendStart, which sends the next bet and deducts it locally.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace Torvarex
{
  public class CTestServerMoney : MonoBehaviour
  {

    //  ----------------------------  variable define
    int iGameMoney;
    // server money
    long lServerMoney;
    // iMoney 是local 算出來的錢數
    int iClientMoney;
    // Grid
    // class
    CMissionList m_MissionList = new CMissionList();

    /// <summary>
    /// Set by each send and cleared only in CheckMoney, so SendStart sends at most once between two
    /// results.
    /// </summary>
    bool m_bSend = false;

    // SendStart 送了幾次
    int m_iSendTime = 0;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Sets the read position to 1 itself, so byte 0 is skipped and every later field must arrive
    /// in exactly the order read here.
    /// </summary>
    public void StartData(ByteArray bt, long bet)
    {


      // var new
      m_MissionList = new CMissionList();
      // Reset so a previous result's total does not carry into this comparison.
      iClientMoney = 0;

      // set databyte array
      bt.position = 1;

      // count
      int i = 0;
      int k = 0;

      // tmp
      byte tmp;
      List<int> aryTmp = new List<int>();

      // MoneyTest
      lServerMoney = bt.readInt(4);
      // Player balance, written back to the lobby in CheckMoney whether or not the totals match.
      Debug.Log("玩家的錢: " + lServerMoney);

      // 送過來的Game金額
      // 重要。 判斷server 算的錢和用戶端算的是不是一樣算錯了。
      iGameMoney = bt.readInt(4);
      // Server's win for this spin, the value the client total must equal.
      Debug.Log("本局贏得: " + iGameMoney);

      // 把Grid每次的結果記下來
      List<List<int>> aryGrid = new List<List<int>>();

      // bt內的數值
      List<int> aryBt = new List<int>();

      // 總長度
      int iGridLen = 17;
      // With iGridLen 17 this runs for i = 0, 2, …, 14: eight bytes give sixteen cells, and the
      // odd length makes the next byte the seventeenth cell.
      for (i = 0; i < iGridLen - 1; i += 2)
      {
        tmp = bt.readUnsignedByte();
        // Low nibble comes first, then high nibble, so byte 0x3A gives cells 10 then 3.
        aryBt.Add(tmp & 15);
        // Shifting right, left, then right again on a byte leaves tmp >> 4, the high nibble in 0
        // to 15.
        aryBt.Add(((tmp >> 4) << 4) >> 4);
      }

      // 如果總數不為偶數， 代表還少一碼
      if (iGridLen % 2 != 0)
      {
        aryBt.Add(bt.readUnsignedByte());
      }

      // 檢查轉出來的數量
      for (i = 0; i < aryBt.Count; ++i)
      {
        aryTmp.Add(aryBt[i]);
      }

      // check item
      m_MissionList.setGridIndex(aryTmp, GameRoot.instance.m_GameControl.totalBetValue, null);

      // 看有沒有中
      if (m_MissionList.m_NormalWinMoney > 0)
      {
        // Added right after each setGridIndex call, so the base grid and every free grid are
        // counted separately.
        iClientMoney += (int)m_MissionList.m_NormalWinMoney;
      }

      // Free 的次數
      int iFreeTime = bt.readUnsignedByte();

      // 把遊戲內替換的Icon
      List<int> aryReplaceIcon = new List<int>();

      // 記錄當前組的
      List<int> aryGroup = new List<int>();

      // ========== 五局
      Debug.Log("Free局數: " + iFreeTime);
      // Each free round reads nine grid bytes, one count byte, then one byte for a count of 1 or 2
      // and two bytes for 4; any other count reads nothing more.
      if (iFreeTime > 0)
      {
        // 4*4
        List<int> aryTmp2 = new List<int>();
        List<int> aryReplaceTmp = new List<int>();

        for (int j = 0; j < iFreeTime; ++j)
        {
          aryReplaceTmp = new List<int>();
          aryTmp2 = new List<int>();


          for (i = 0; i < 16; i += 2)
          {
            // Same nibble layout as the base grid: eight packed bytes, then one whole byte as the
            // last cell.
            tmp = bt.readUnsignedByte();
            aryTmp2.Add(tmp & 15);
            aryTmp2.Add(((tmp >> 4) << 4) >> 4);
          }
          aryTmp2.Add(bt.readUnsignedByte());
          // var
          aryGrid.Add(aryTmp2);


          // 中了多少錢
          m_MissionList.setGridIndex(aryTmp2, GameRoot.instance.m_GameControl.totalBetValue, null);
  
          if (m_MissionList.m_NormalWinMoney > 0)
          {
            iClientMoney += (int)m_MissionList.m_NormalWinMoney;
          }

          //============= 有沒有替換圖示
          int iReplaceNum = bt.readUnsignedByte();
          Debug.Log("這次要替換幾個Icon: " + iReplaceNum);

          // A single replacement uses only the low nibble of its byte.
          if (iReplaceNum == 1)
          {
            tmp = bt.readUnsignedByte();
            aryReplaceTmp.Add(tmp & 15);
          }
          else if (iReplaceNum == 2)
          {
            tmp = bt.readUnsignedByte();
            aryReplaceTmp.Add(tmp & 15);
            aryReplaceTmp.Add(((tmp >> 4) << 4) >> 4);
          }
          else if (iReplaceNum == 4)
          {
            for (k = 0; k < 2; ++k)
            {
              tmp = bt.readUnsignedByte();
              aryReplaceTmp.Add(tmp & 15);
              aryReplaceTmp.Add(((tmp >> 4) << 4) >> 4);
            }
            if (aryReplaceTmp[0] == 0 && aryReplaceTmp[0] <= 3)
              aryGroup.Add(0);
            else if (aryReplaceTmp[0] == 4 && aryReplaceTmp[0] <= 7)
              aryGroup.Add(1);
            else if (aryReplaceTmp[0] == 8 && aryReplaceTmp[0] <= 11)
              aryGroup.Add(2);
            else if (aryReplaceTmp[0] == 12 && aryReplaceTmp[0] <= 15)
              aryGroup.Add(3);
          }


          // 有替換過要存起來
          List<int> tmpGrid = aryGrid[aryGrid.Count - 1];
          for (k = 0; k < aryReplaceTmp.Count; ++k)
          {
            // Replaced cells get a random value from 0 to 7, the upper bound being exclusive. This
            // happens after setGridIndex, so it never changes iClientMoney.
            tmpGrid[aryReplaceTmp[k]] = UnityEngine.Random.Range(0, 8);
            // 儲存每個替換模式
            aryReplaceIcon.Add(aryReplaceTmp[k]);
          }

          aryGrid[aryGrid.Count - 1] = tmpGrid;
        }
      }



      //============== 後面的BONUS
      // 有無翻牌
      int iBonusMode = bt.readUnsignedByte();

      // 把Grid每次的結果記下來
      List<List<int>> aryBonusGrid = new List<List<int>>(); // 加成替代的

      // 加倍符號的Index
      List<int> aryReplaceIndex = new List<int>();

      // 翻寶箱裡面有
      List<int> aryBoxItem = new List<int>();

      // 是否最後一局
      bool bLastIdx = false;

      // make up gameRule
      List<int> aryMakeUpGameRule = new List<int>() { 1, 0, 1, 1, 0, 1 };
      // Stays all zeros when no bonus follows; replaced by 15, 8, 5, 3 once a bonus is read.
      List<int> aryPosBox = new List<int>() { 0, 0, 0, 0 };

      // 每5局會中的比例
      int get15Money = 0; // 本局會有15BoxItem
      int iExtraTime = 0; // 本局Extra Time

      // Bonus data is present only when the mode byte is non-zero.
      if (iBonusMode > 0)
      {
        // 本局特殊時間顯示
        int iForTime = bt.readUnsignedByte();
        Debug.Log("Bonus幾局: " + (iForTime));

        // 幾局會觸發
        int iTriggerNum = bt.readUnsignedByte();
        Debug.Log("第幾局解鎖:  --> " + iTriggerNum);

        // 每局終究有無多得BONUsIcon
        aryPosBox = new List<int>() { 15, 8, 5, 3 };

        // For(DATA數)
        for (i = 0; i < iForTime; ++i)
        {
          // 先看
          List<int> aryBonusGridTmp = new List<int>();
          // Bytes per round: with iTriggerNum 0 every round reads 3 bytes. Otherwise rounds from
          // index iTriggerNum - 1 on read 6 and earlier ones read 3. For example, with iTriggerNum
          // 2, round 0 reads 3 and round 1 onward reads 6.
          iExtraTime = 0;

          // 為了中獎率的數值的h
          if (iTriggerNum == 0)
            get15Money = 3;
          // 解鎖的一局要加在5以上
          else if (i >= iTriggerNum - 1 && iTriggerNum != 0)
            get15Money = 6;
          // 其他的局數要在3以上
          else if (i <= iTriggerNum - 1 && iTriggerNum != 0)
            get15Money = 3;

          // 1*6 的數存下來
          for (k = 0; k < get15Money; ++k)
          {
            tmp = bt.readUnsignedByte();
            aryBonusGridTmp.Add(tmp & 15);
            aryBonusGridTmp.Add(((tmp >> 4) << 4) >> 4);
          }

          // 處理本局只有15BonusIcon的情況，沒有得到一格的情況
          // 把第4碼轉為0
          if (get15Money == 3)
          {
            // Pads six-cell rounds with six zeros so every bonus grid has twelve entries.
            for (k = 0; k < 6; ++k)
            {
              aryBonusGridTmp.Add(0);
            }
          }


          // 抓出解鎖的那局
          if (i == iTriggerNum - 1)
          {
            // Never reset inside the loop, so it stays true for the trigger round and every round
            // after it.
            bLastIdx = true;
          }

          // 重組遊戲機率遊戲
          // 去除
          for (int z = 0; z < 6; ++z)
          {
            // The else-if chain stops at the first of cells 0, 2, 3 and 5 holding 2, so a round
            // clears only that rule entry. Cleared entries stay 0 for all later rounds.
            if (aryBonusGridTmp[0] == 2)
            {
              aryMakeUpGameRule[0] = 0;
            }
            else if (aryBonusGridTmp[2] == 2)
            {
              aryMakeUpGameRule[2] = 0;
            }
            else if (aryBonusGridTmp[3] == 2)
            {
              aryMakeUpGameRule[3] = 0;
            }
            else if (aryBonusGridTmp[5] == 2)
            {
              aryMakeUpGameRule[5] = 0;
            }
          }


          // 檢查現在總共變幾個2
          for (int w = 0; w < aryBonusGridTmp.Count; ++w)
          {
            // Counts cells equal to 2 in this round; reset to zero at the start of each round.
            if (aryBonusGridTmp[w] == 2) iExtraTime++;
          }


          // 抓出來的東西
          aryBonusGrid.Add(aryBonusGridTmp);
          int iBoxItem = bt.readUnsignedByte();
          // One box byte follows every bonus round.
          aryBoxItem.Add(iBoxItem);

          // 如果為多得機率時
          if (iBoxItem == 3 || iBoxItem == 4)
          {
            for (k = 0; k < 4; ++k)
            {
              // Multiplication compounds. Each round with box 3 or 4 multiplies the values again,
              // so two such rounds turn 15 into 15 × m × m.
              aryPosBox[k] *= m_MissionList.m_aryBonusAddBoxMoney[k];
            }
          }



          // 檢查成果的筆數
          m_MissionList.setGridBonus(aryBonusGridTmp, GameRoot.instance.m_GameControl.totalBetValue, aryPosBox, bLastIdx, aryMakeUpGameRule);

          if (m_MissionList.m_iBonusBoxWinMoney.Count > 0)
          {
            // Only the first box win is counted, and it is removed below after being added.
            iClientMoney += m_MissionList.m_iBonusBoxWinMoney[0];
          }

          if (m_MissionList.m_iBonusWinMoney > 0)
          {
            iClientMoney += (int)m_MissionList.m_iBonusWinMoney;
          }


          if (m_MissionList.m_iBonusBoxWinMoney.Count > 0)
          {
            m_MissionList.m_iBonusBoxWinMoney.RemoveAt(0);
          }
        }// Close For


        // Add
        int iAryComnonRealGridNum = bt.readUnsignedByte();
        // Same nibble scheme with a length taken from the data. A count of 5 reads two packed
        // bytes, then one whole byte; a count of 0 reads nothing.
        for (i = 0; i < iAryComnonRealGridNum - 1; i += 2)
        {
          tmp = bt.readUnsignedByte();
          aryReplaceIndex.Add(tmp & 15);
          aryReplaceIndex.Add(((tmp >> 4) << 4) >> 4);

        }

        // 如果總數不為偶數， 代表還少一碼
        if (iAryComnonRealGridNum % 2 != 0)
        {
          aryReplaceIndex.Add(bt.readUnsignedByte());
        }

      }// Close If

      // Runs whether or not free or bonus rounds were present.
      CheckMoney();
    }

    // 判斷寶箱中的寶箱為哪個東西
    int getBoxItem(int key)
    {
      int iBoxItem = 0;
      switch (key)
      {
        case 8:
        case 9:
        case 10:
        case 11:
        case 12:
          iBoxItem = 0;
          break;
        case 6:
        case 7:
          iBoxItem = 1;
          break;
        case 4:
        case 5:
          iBoxItem = 2;
          break;
        case 3:
          iBoxItem = 3;
          break;
      }
      return iBoxItem;
    }

    // 最後判斷為100%判斷成果是不是一樣
    private void CheckMoney()
    {
      // Used only in the mismatch log message.
      long iMoney;
      // Bet 本來不是更本Money 搖完後才會確定錢
      // 目前的錢數
      if (MachineSelector.isSilverMode)
      {
        iMoney = Lobby.BasicInfo.Silver;
      }
      else
      {
        iMoney = Lobby.BasicInfo.Money;
      }

      // 檢查兩個中獎的數值是不是一樣
      if (iClientMoney != iGameMoney)
      {
        Debug.Log("金額有誤");
        Debug.LogError("金額錯誤了唷!! Client: " + iClientMoney + " Server Money: " + iGameMoney
          + " 我加總後所有的錢: " + iMoney);

        using (StreamWriter w = File.AppendText("d:/Game56Log.txt"))
        {
          w.WriteLine("得分有誤----------------Client: " + iClientMoney + " server: " + iGameMoney);
        }

        using (StreamWriter w = File.AppendText("d:/Game56Log.txt"))
        {
          w.WriteLine("錯誤封包----------------: " + GameRoot.instance.sData);
          w.WriteLine("是否有Bonus: " + m_MissionList.m_bBonus + " FreeGame: " + m_MissionList.m_iSpecialMode);
        }
      }

      // 繼續抽獎
      if (MachineSelector.isSilverMode)
      {
        // The cast to int keeps only the low 32 bits of the long server balance.
        Lobby.BasicInfo.Silver = (int)lServerMoney;
      }
      else
      {
        Lobby.BasicInfo.Money = (int)lServerMoney;
      }


      // 向後端發送模式封包
      GameNetworkMgr.Current.Transmit(new byte[] { 23 });
      // Cleared before SendStart so the next bet can go out.
      m_bSend = false;

      // 一旦player回去就出現下一次的錢
      SendStart();
    }

    public void SendStart()
    {
      long iMoney;

      // Bet 本來不是更本Money 搖完後才會確定錢
      // 目前的錢數
      if (MachineSelector.isSilverMode)
      {
        iMoney = Lobby.BasicInfo.Silver;
      }
      else
      {
        iMoney = Lobby.BasicInfo.Money;
      }

      // Returns without sending and leaves m_bSend unchanged when the balance cannot cover the
      // bet.
      if (iMoney < GameRoot.instance.m_GameControl.totalBetValue)
      {
        Debug.Log("餘額不足");
        return;
      }

      // 防短時間送五次
      if (m_bSend) return;

      // Send packet.
      if(m_iSendTime < 15000)
      {
        // Set before transmitting, so repeated calls do nothing until CheckMoney clears it.
        m_bSend = true;
        // The second byte is the bet divided by 100, so a bet of 500 sends 5. The byte cast keeps
        // only the low 8 bits.
        byte[] byteStr = new byte[] { 20, (byte)(GameRoot.instance.m_GameControl.totalBetValue / 100) };
        // Passed by ref, so the array transmitted is whatever this call leaves in byteStr.
        Lobby.ItemPanel.UseDockCard(ref byteStr);
        GameNetworkMgr.Current.Transmit(byteStr);

        // add local fun.
        if (MachineSelector.isSilverMode)
        {
          // Deducted locally right after sending. CheckMoney later replaces the balance with the
          // server's value.
          Lobby.BasicInfo.Silver -= GameRoot.instance.m_GameControl.totalBetValue;
        }
        else
        {
          Lobby.BasicInfo.Money -= GameRoot.instance.m_GameControl.totalBetValue;
        }
        // Counts sends; once it reaches 15000, SendStart sends nothing more.
        m_iSendTime += 1;
      }
    }
  }
}
