/*
 * A debug OnGUI harness for GameConfig's JSON round trip. On-screen buttons build configs with the
 * Builder and write them to GameConfig.json under Application.dataPath. Other buttons deserialize
 * them back in memory, or read the file directly or through a WWW coroutine. Button rectangles are
 * laid out for a 1280x720 design and scaled to the real screen by factors computed in Awake.
 */
using System.Collections;
using System.IO;
using UnityEngine;

using Newtonsoft.Json;

public class GameConfigTest : MonoBehaviour
{
    GameConfig mConfig1;
    GameConfig mConfig2;

    float XScale = 1;
    float YScale = 1;

    string fileName = @"GameConfig.json";

    void Awake()
    {
        // The factors map design coordinates to pixels; for example, a 1920x1080 screen gives 1.5
        // on both axes.
        XScale = (float)Screen.width / 1280;
        YScale = (float)Screen.height / 720;
    }

    void OutputJsonFile(string jsonContext)
    {
        var filePath = Path.Combine(Application.dataPath, fileName);
        // The file is deleted first because FileMode.CreateNew throws when the file already
        // exists.
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }

        var fs = new FileStream(filePath, FileMode.CreateNew);
        // Disposing the StreamWriter also closes the FileStream it wraps.
        using (var sw = new StreamWriter(fs))
        {
            sw.Write(jsonContext);
        }
    }

    IEnumerator DownloadGameConfig(string url)
    {
        using (var www = new WWW(url))
        {
            yield return www;

            DeserializeJson(www.text);
        }
    }

    void DeserializeJson(string jsonContext)
    {
        var gameConfig = GameConfig.Builder.Get()
                               .SetShouldShowChatRoomVersionSwitch(true)
                               .Create();
        try
        {
            gameConfig = JsonConvert.DeserializeObject<GameConfig>(jsonContext);
        }
        catch { }
    }

    bool Button(float x, float y, float width, float height, string content)
    {
        // Each design value is scaled per axis; for example, x = 10 on a 1.5 scale becomes 15
        // pixels and width 100 becomes 150.
        var rect = new Rect(x * XScale, y * YScale, width * XScale, height * YScale);
        return GUI.Button(rect, content);
    }

    void OnGUI()
    {
        if (Button(10, 300, 100, 30, "reset"))
        {
            mConfig1 = GameConfig.Builder.Get()
                               .SetShouldShowChatRoomVersionSwitch(true)
                               .Create();

            mConfig2 = GameConfig.Builder.Get()
                               .SetShouldShowChatRoomVersionSwitch(false)
                               .Create();
        }

        if (Button(120, 300, 100, 30, "serialized"))
        {
            // Until reset or create json has run, mConfig1 is null and Json.NET writes the literal
            // text null.
            var json = JsonConvert.SerializeObject(mConfig1, Formatting.Indented);
            OutputJsonFile(json);
        }

        if (Button(230, 300, 100, 30, "deserialized"))
        {
            var json = JsonConvert.SerializeObject(mConfig1, Formatting.Indented);
            // This is an in-memory round trip; Json.NET rebuilds the object through the private
            // [JsonConstructor] and the [JsonProperty] fields.
            mConfig2 = JsonConvert.DeserializeObject<GameConfig>(json);
        }

        if (Button(350, 300, 100, 30, "create json"))
        {
            mConfig1 = GameConfig.Builder.Get()
                                .SetShouldShowChatRoomVersionSwitch(false)
                                .SetDefaultChatRoomVersion(3)
                                .Create();

            var json = JsonConvert.SerializeObject(mConfig1, Formatting.Indented);
            OutputJsonFile(json);
        }

        if (Button(450, 300, 100, 30, "readFile"))
        {
            var filePath = Path.Combine(Application.dataPath, fileName);
            // The return exits OnGUI for this event, so the WWW readFile button is neither drawn
            // nor checked in this pass.
            if (!File.Exists(filePath))
                return;
            
            var sr = new StreamReader(filePath);

            var gameConfig = GameConfig.Builder.Get()
                                       .SetShouldShowChatRoomVersionSwitch(false)
                                       .Create();

            var json = sr.ReadToEnd();
            try
            {
                gameConfig = JsonConvert.DeserializeObject<GameConfig>(json);
                sr.Close();
            }
            catch
            {
                sr.Close();
                return;
            }
        }

        if (Button(550, 300, 100, 30, "WWW readFile"))
        {
            var filePath = Path.Combine(Application.dataPath, fileName);
            // This reads the same file as readFile, but through a WWW coroutine in the same way
            // GameConfigMgr.Download fetches remote JSON.
            var code = StartCoroutine(DownloadGameConfig(filePath));
        }
    }
}
