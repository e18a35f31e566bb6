using System;
using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The ticket lottery, logged in to the server stand-in: the launch bar's ticket count across a
/// draw and the next draw's date.
/// </summary>
public class LobbyLotteryTests
{
    /// <summary>
    /// Three tickets of the draw on the 9th at 20:00, two of them for the next draw; the draw over,
    /// the next draw's date (the 10th) makes those two current: the launch bar counts two tickets.
    /// </summary>
    [Fact]
    public void TheNextDrawsDateCountsEachTicketOnce()
    {
        RoundsTests.LoggedIn(() =>
        {
            Lobby.Lobby lobby = XMain.instance.lobby;
            lobby.launchBar = LobbyPanelsTests.Child<LaunchBar>(lobby.gameObject);
            lobby.launchBar.lotteryTicketLabel = LobbyPanelsTests.Child<UILabel>(lobby.gameObject);
            PanelLottery tickets = LobbyPanelsTests.Child<PanelLottery>(lobby.gameObject, "PanelLottery");
            Scene.Fill(tickets);
            lobby.panelLottery = tickets.gameObject;
            PanelLottery.clear();
            MainService main = GoldPigPageTests.Service();
            DateTime draw = new DateTime(2024, 5, 9, 20, 0, 0);
            LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 173, 1 }, A.NetUtil.ToBytes(draw.ToFileTime()), A.NetUtil.ToBytes(5000)));
            LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 173, 0 }, A.NetUtil.ToShortBytes(3), A.NetUtil.ToBytes(91512345), A.NetUtil.ToBytes(92100001), A.NetUtil.ToBytes(101000002)));
            LobbyJoinedPartsTests.Dispatch(main, new byte[] { 0, 173, 3 });
            Assert.Equal("2", lobby.launchBar.lotteryTicketLabel.text);
            LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 173, 1 }, A.NetUtil.ToBytes(draw.AddDays(1).ToFileTime()), A.NetUtil.ToBytes(5000)));
            Assert.Equal("2", lobby.launchBar.lotteryTicketLabel.text);
            Assert.Equal("[fff33f]本期:0002張" + Environment.NewLine + "下期:0000張[-]", tickets.lblTicketNumber.text);
            EngineHost.RunFrames(5);
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
            PanelLottery.clear();
        });
    }

    /// <summary>
    /// The lottery's clock music started twice on its channel (two zero ticks of the clock), then
    /// stopped: none of it plays on.
    /// </summary>
    [Fact]
    public void TheLotterysClockMusicStartedTwiceStopsWithItsChannel()
    {
        RoundsTests.LoggedIn(() =>
        {
            var sound = LobbyPanelsTests.Child<LotteryPokerSound>(XMain.instance.lobby.gameObject);
            sound.m_Sounds = new AudioClip[3];
            sound.m_Sounds[2] = AudioClip.Create("clock", 44100, 1, 44100, false);
            sound.PlayMusic(2, 1, false);
            sound.PlayMusic(2, 1, false);
            sound.StopMusic(1);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.clip == sound.m_Sounds[2] && a.isPlaying);
        });
    }

    /// <summary>
    /// A new lottery sound woken before the old one is gone: destroying the old one keeps the new
    /// one as the instance its callers use.
    /// </summary>
    [Fact]
    public void TheLotterysOldSoundGoneKeepsTheNewOne()
    {
        EngineHost.Reset();
        var older = LobbyPanelsTests.Child<LotteryPokerSound>(null, "Old");
        var newer = LobbyPanelsTests.Child<LotteryPokerSound>(null, "New");
        UnityEngine.Object.Destroy(older.gameObject);
        EngineHost.RunFrame();
        Assert.Same(newer, LotteryPokerSound.m_Instance);
        EngineHost.Reset();
    }
}
