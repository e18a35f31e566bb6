using UnityEngine;
using Xunit;

/// <summary>
/// The shared classes written at the root of src/ as their callers use them.
/// </summary>
public class SharedPartsTests
{
    /// <summary>
    /// The lobby music picked in the sound panel is muted by every round Game13 restarts (its
    /// packet 0, the rebate balance); leaving the game after two rounds brings it back.
    /// </summary>
    [Fact]
    public void LobbyMusicComesBackAfterTwoRoundsOfGame13()
    {
        EngineHost.Reset();
        new GameObject("DorleNex Online").AddComponent<XMain>().enabled = false;
        var sound = new GameObject("PanelSound");
        sound.SetActive(false);
        var panel = sound.AddComponent<Lobby.SoundPanel>();
        panel.enabled = false;      // its Start (sliders, toggles) is not this job
        panel.musicList = sound.AddComponent<UIPopupList>();
        panel.musicList.items.AddRange(new[] { "0", "1" });
        panel.musicList.value = "1";
        sound.SetActive(true);
        panel.onSelectMusic();
        AudioSource music = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
        Assert.Equal("1", music.clip.name);        // the track picked

        // Game13's scene: the paper, texts and buttons its main finds, nine boxes, seven gifts.
        var scene = new GameObject("Game13");
        scene.SetActive(false);
        var game = scene.AddComponent<Game13.Game13>();
        game.m_bTestMode = true;
        PlayButtonTests.Kid(scene, "GameRoot/Paper");
        foreach (string label in new[] { "Texts/txtFeedbackMoney", "Texts/txtTotalBet" })
            PlayButtonTests.Kid(scene, "GameRoot/" + label, typeof(UILabel));
        foreach (string button in new[] { "Buttons/btnBet", "Buttons/btnPlay" })
            PlayButtonTests.Kid(scene, "GameRoot/" + button, typeof(UIButton));
        for (int i = 0; i < 9; i++)
        {
            var unit = PlayButtonTests.Kid(scene, "GameRoot/Box/Item" + i, typeof(UISprite)).AddComponent<Game13.PokeBoxUnit>();
            unit.m_sprFront = unit.GetComponent<UISprite>();
            unit.m_txtNumber = PlayButtonTests.Kid(unit.gameObject, "Number", typeof(UILabel)).GetComponent<UILabel>();
            PlayButtonTests.Kid(scene, "GameRoot/Gift/Numbers/Item" + i + "/LightNumber");
            if (i < 7)
            {
                PlayButtonTests.Kid(scene, "GameRoot/Gift/Gift/Item" + i + "/Money", typeof(UILabel));
                PlayButtonTests.Kid(scene, "GameRoot/Gift/Gift/Item" + i + "/Card", typeof(UISprite));
            }
        }
        scene.transform.Find("GameRoot/Box").gameObject.AddComponent<Game13.PokeBox>();
        scene.transform.Find("GameRoot/Gift").gameObject.AddComponent<Game13.GiftBox>();
        scene.transform.Find("GameRoot").gameObject.AddComponent<Game13.Game13Main>();
        scene.SetActive(true);
        EngineHost.RunFrame();

        var restart = typeof(Game13.Game13).GetMethod("handleOnGameRestart", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        for (int round = 0; round < 2; round++)
            restart.Invoke(game, new object[] { new System.IO.MemoryStream(new byte[] { 0, 0, 0x08, 0x34 }) });
        Assert.True(music.mute);
        Assert.Equal("2100", scene.transform.Find("GameRoot/Texts/txtFeedbackMoney").GetComponent<UILabel>().text);

        Object.Destroy(scene);      // back to the lobby
        EngineHost.RunFrame();
        Assert.False(music.mute);
        EngineHost.Reset();
    }
}
