// Stand-in for UnityEngine.TextAsset: a text file asset (the stand-in ships no assets, so one holds
// only the text it was made with).
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }
}
