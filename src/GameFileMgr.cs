using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the game's data tables (.dat text assets) as lines.
/// </summary>
public static class GameFileMgr
{
    /// <summary>
    /// The non-empty lines of the asset, in order; no asset gives no lines.
    /// </summary>
    public static List<string> LoadDatFile(TextAsset textAsset)
    {
        if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
            return new List<string>();
        return new List<string>(textAsset.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries));
    }
}
