using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Public;
using UnityEngine;
using Xunit;

public class PublicTests
{
    [Fact]
    public void Utf16TextFromAPacketHasItsInvalidUnitsReplaced()
    {
        byte[] data = Encoding.Unicode.GetBytes("xAb\uFFFEc\uD83D\uDE00");
        Assert.Equal("Ab?c??", TextTool.safeGetUTF16String(data, 2, data.Length - 2));
    }

    /// <summary>
    /// A pay line of two way points, (0, 0) and (300, 0), in the line drawer as a game's scene holds
    /// it (Dalnetro's, Game10's, Galrimex's): run, its strip of width 16 reaches the second point
    /// (one quad, its far corners at x 300) by the time the drawer reports all lines ended.
    /// </summary>
    [Fact]
    public void ALineOfTwoWayPointsIsDrawnToItsEnd()
    {
        EngineHost.Reset();
        var go = new GameObject("Lines");
        go.SetActive(false);
        var lines = go.AddComponent<DrawLineMgr>();
        Scene.Fill(lines);
        lines.m_LineRoot.gameObject.AddComponent<Canvas>();
        var points = (Transform)typeof(DrawLineMgr).GetField("m_LinePosData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lines);
        for (int w = 0; w < 2; w++)
            Scene.At(points, "Line0/P" + w, typeof(Transform)).transform.localPosition = new Vector3(w * 300, 0, 0);
        go.SetActive(true);
        var line = lines.m_LineRoot.GetComponentInChildren<CShowLineBaseMeshEffect>();
        var corners = new List<Vector3>();
        lines.onAllLineEnd += () => corners.AddRange((List<Vector3>)typeof(CShowLineBaseMeshEffect).GetField("m_v3ListVertices", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(line));
        lines.RunLine(new List<int> { 0 });
        Assert.True(EngineHost.RunUntil(() => line.getLineShowEnd(), 300));
        Assert.Equal(4, corners.Count);
        for (int k = 0; k < 4; k++)
        {
            Assert.Equal(k < 2 ? 0f : 300f, corners[k].x, 1);
            Assert.Equal(k % 2 == 0 ? -8f : 8f, corners[k].y, 1);
        }
    }
}
