using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Lobby;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>
/// src/Data/SystemTxt.txt against the code that reads it: every message id src passes to
/// GetSystemMsg has its line, and a refusal box shows its text.
/// </summary>
public class SystemTxtTests
{
    // Web addresses (sign-in service pages and downloads) that would reach an outside host.
    static readonly int[] LeftOut = { 12354, 21179, 21237, 21241, 21242 };

    static string Src([CallerFilePath] string testFile = "")
    {
        return Path.Combine(Path.GetDirectoryName(testFile), "..", "src");
    }

    static void LoadTable()
    {
        Assert.True(RentetiaUtility.initSystemMsgs(File.ReadAllLines(Path.Combine(Src(), "Data", "SystemTxt.txt"))));
    }

    /// <summary>Ids given as decimal or hex literals (also either side of a ?:) and as SystemMessageDefine constants.</summary>
    [Fact]
    public void EveryIdSrcPassesHasItsText()
    {
        LoadTable();
        var ids = new HashSet<int>();
        var call = new Regex(@"GetSystemMsg\s*\(\s*(?:\(int\)\s*)?\(?([^()]*?)\)?\s*\)");
        var number = new Regex(@"^(0x[0-9a-fA-F]+|\d+)(?:\s*/\*.*\*/)?$|\?\s*(\d+)\s*:\s*(\d+)$");
        foreach (string file in Directory.GetFiles(Src(), "*.cs", SearchOption.AllDirectories))
            foreach (Match m in call.Matches(File.ReadAllText(file)))
            {
                Match n = number.Match(m.Groups[1].Value.Trim());
                for (int g = 1; g <= 3; g++)
                    if (n.Groups[g].Success)
                        ids.Add(n.Groups[g].Value.StartsWith("0x") ? Convert.ToInt32(n.Groups[g].Value, 16) : int.Parse(n.Groups[g].Value));
            }
        foreach (FieldInfo f in typeof(SystemMessageDefine).GetFields())
            ids.Add((int)f.GetValue(null));
        ids.ExceptWith(LeftOut);

        Assert.True(ids.Count > 300);
        Assert.Empty(ids.Where(id => RentetiaUtility.GetSystemMsg(id).Length == 0));
    }

    /// <summary>
    /// GameSelectHandler.CanGotoGame refuses a game the version data closes (658) and an index
    /// with no game entry (334), each in the message box.
    /// </summary>
    [Fact]
    public void RefusedGameShowsItsMessage()
    {
        EngineHost.Reset();
        try
        {
            Program.Boot();
            UILabel message = XMain.instance.GetComponentInChildren<UIMsgBox>(true).m_Message;
            LoadTable();
            GameSelect.Dispose();
            var street = new GameObject("GameSelect");
            street.SetActive(false);
            var select = street.AddComponent<GameSelect>();
            select.gameStreetDataFile = new TextAsset("1\t2\tTrue\t0\t0\tFalse\tTrue\t1\t0");
            typeof(GameSelect).GetMethod("InitializeGameEntryData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(select, new object[] { 5 });
            RentetiaUtility.initSceneVerMaps("game02,00000000");
            BasicInfo.Level = 5;

            Assert.False(GameSelectHandler.CanGotoGame(2));
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal("此遊戲目前未開放", message.text);
            UIMsgBox.ClearMsgBox();

            Assert.False(GameSelectHandler.CanGotoGame(99));
            Assert.Equal("查無此遊戲", message.text);
            UIMsgBox.ClearMsgBox();
        }
        finally
        {
            GameSelect.Dispose();
            EngineHost.Reset();
        }
    }
}
