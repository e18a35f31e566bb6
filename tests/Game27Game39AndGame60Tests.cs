using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class Game27Game39AndGame60Tests
{
	static GameObject Go()
	{
		return new GameObject();
	}

	[Fact]
	public void Game27ResultPacketPaysTheOwnWinningAreas()
	{
		EngineHost.Reset();
		var main = Go().AddComponent<Game27.Game27Main>();
		var area = Go().AddComponent<Game27.BetArea>();
		var balance = Go().AddComponent<Game27.BalanceResult>();
		balance.m_goBalanceResult = Go();
		for (int i = 0; i < 15; i++)
		{
			balance.m_txtBets[i] = Go().AddComponent<UILabel>();
			balance.m_txtWins[i] = Go().AddComponent<UILabel>();
		}
		area.m_Mother = main;
		area.m_BalanceResult = balance;
		balance.init(area);
		main.m_BetArea = area;
		main.m_Dealer = Go().AddComponent<Game27.Dealer>();
		main.m_Dealer.m_goDealer = Go();
		area.m_nSelfBets[49] = 1000;
		area.m_nSelfBets[45] = 500;
		area.m_nSelfBets[48] = 700;

		// Dice 4, 5, 4; own win 3000; no extra multipliers.
		byte[] packet = { 28, 4, 5, 4, 0, 0, 0x0B, 0xB8, 0 };
		Assert.True(main.recvResult(ref packet));

		Assert.Equal(2, area.m_nWinItems[49]);
		Assert.Equal(2020, area.m_nWinScores[49]);
		Assert.Equal(1650, area.m_nWinScores[45]);
		Assert.Equal(0, area.m_nWinItems[48]);
		Assert.Equal(1, area.m_nWinItems[22]);
		Assert.Equal(1, area.m_nWinItems[10]);
		Assert.Equal(3000, balance.m_nWins[14]);
		Assert.Equal(1, Game27.Game27Main.getResultType(4, 5, 4));
	}

	[Fact]
	public void Game27OpeningAnotherSectionDropsTheUnconfirmedStakesFromTheTotal()
	{
		EngineHost.Reset();
		var main = Go().AddComponent<Game27.Game27Main>();
		Scene.Fill(main);
		Scene.Prefab<Game27.ChipAnimation>(main.m_BetArea.m_ChipAnimationMag, "m_prefabChipAni");
		foreach (Game27.ChipBetAniMag mag in main.m_BetArea.m_MyBetArea.m_chipBetAniMags)
			Scene.Prefab<Game27.ChipBetAni>(mag, "m_prefabChipBetAni");
		main.m_BetArea.init(main);
		main.m_Root.m_bOfflineMode = true;
		main.m_nState = (byte)Game27.Game27Main.State.Bet;
		Game27.MyBetArea panel = main.m_BetArea.m_MyBetArea;
		panel.setCanSelectChip(true);
		panel.selectChip(1);            // 500

		// 500 staked in section 2, then section 3 opened without OK: the stake is dropped.
		panel.openBetArea(2);
		panel.clickBet(13);
		Assert.Equal(500, main.m_BetArea.getSelfTotalBet());
		panel.openBetArea(3);
		Assert.Equal(0, main.m_BetArea.getSelfTotalBet());
		Assert.Equal("0", main.m_txtSelfTotalBet.text);
		panel.clickBet(27);
		panel.onClickOk();
		Assert.Equal(500, main.m_BetArea.getSelfTotalBet());

		// The next round repeats it (continue) and opens a section: the total stays 500.
		main.m_BetArea.setRecordBet();
		main.m_BetArea.reset();
		main.onContinueClick();
		panel.openBetArea(1);
		Assert.Equal(500, main.m_BetArea.getSelfTotalBet());
	}

	[Fact]
	public void Game60SpinResultGivesReelStopsExpectationAndBonusGame()
	{
		EngineHost.Reset();
		var main = Go().AddComponent<Game60.Game60Main>();
		int[] icons = { 0, 10, 1, 2, 10, 3, 4, 5, 6, 7, 0, 1, 2, 3, 4 };
		var bt = new List<byte> { 20, 0, 0, 0, 0, 0, 0, 0x27, 0x10, 0, 0, 0, 0, 0, 0, 0, 0 };
		for (int i = 0; i < 7; i++)
			bt.Add((byte)(icons[2 * i] | (icons[2 * i + 1] << 4)));
		bt.Add((byte)icons[14]);
		bt.AddRange(new byte[] { 21, 22, 23, 23, 24, 21, 22, 21, 24 });
		bt.AddRange(new byte[] { 0, 0, 0, 0, 0, 0, 1 });
		var buffer = new ByteArray(bt.ToArray());
		buffer.position = 1;

		Game60.Game60Data data = main.ReadGameData(buffer);

		Assert.Equal(icons, data.m_aryMainResult3x5);
		Assert.Equal(24, data.m_aryMainResult3x3[8]);
		Assert.Equal(10000, data.m_ifinalPlayerGold);
		Assert.True(data.m_bBG);
		Assert.False(data.m_bFG);
		Assert.Equal(2, main.GetBonusIconCount());
		Assert.True(main.GetIsExpectAniPlay());
		Assert.Equal(Game60.Game60Main.eExpectMode.Mode0, main.m_eExpectMode);
		Assert.Equal(0, data.m_iMainGameWinMoney);
	}

	[Fact]
	public void Game39SpinResultMarksTreeHouseCellsAndQueuesMaryRounds()
	{
		EngineHost.Reset();
		var main = Go().AddComponent<Game39.Game39Main>();
		var bt = new List<byte> { 20 };
		bt.AddRange(new byte[16]);
		// Cell 5 carries the server's wild (20); cell 8 (a special reel) holds a 1.
		bt.AddRange(new byte[] { 0, 3, 1, 4, 5, 20, 2, 6, 1, 7, 3, 2, 5, 6, 4, 7, 1, 3, 8, 0 });
		bt.Add(4);
		bt.Add(2);
		bt.AddRange(new byte[] { 7, 1, 3, 5, 0 });
		bt.AddRange(new byte[28]);
		bt.AddRange(new byte[] { 11, 2, 4, 0, 1 });
		bt.AddRange(new byte[28]);
		bt.Add(0);
		bt.Add(0);
		var buffer = new ByteArray(bt.ToArray());
		buffer.position = 1;

		Game39.ResultsData results = main.ReadResults(buffer);

		Assert.True(results.isTreeHouse);
		Assert.Equal(9, results.mainResult[5]);
		Assert.True(results.changeSlotIndex[0]);
		Assert.True(results.changeSlotIndex[2]);
		Assert.False(results.changeSlotIndex[8]);
		Assert.False(results.changeSlotIndex[4]);
		Assert.Equal(2, main.GetMaryGameDataTimes());
		Assert.Equal(7, main.GetMaryGameData().maryResult);
		Assert.Equal(5, main.GetFSValue());
		Assert.Equal(11, main.GetMaryGameData().maryResult);
		Assert.True(main.GetIsGenius() == false);
		Assert.Equal(0, main.GetMaryGameDataTimes());
		Assert.Equal(68, main.lines.Length);
	}

	/// <summary>
	/// Game39's flying multiplier: a bonus icon's rate is laid out with the bonus prefix X, not
	/// the spin prefix A of the type the readout had before.
	/// </summary>
	[Fact]
	public void Game39IconRateUsesTheNewIconsPrefix()
	{
		EngineHost.Reset();
		var go = Go();
		go.SetActive(false);
		var rate = go.AddComponent<Game39.IconRateAni>();
		rate.jumpAni = go.AddComponent<Game39.JumpAni>();
		rate.jumpAni.end = Go();
		rate.NumPrefab = new GameObject("Num", typeof(UISprite));
		rate.NumPrefab.transform.parent = go.transform;

		rate.IconRateAniPlay(3, Vector3.zero, Game39.BonusIconAni.ImgType.BONUS, 0);

		var digits = new List<string>();
		foreach (UISprite sprite in go.GetComponentsInChildren<UISprite>(true))
			if (sprite.gameObject != rate.NumPrefab)
				digits.Add(sprite.spriteName);
		Assert.Equal(new[] { "rate_X", "rate_3" }, digits);
	}
}
