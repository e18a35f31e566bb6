namespace PachiSlot.CutsceneTool
{
    /// <summary>
    /// A named number handed to a cutscene; every IAlterable under it decides by the name whether
    /// the value is its own.
    /// </summary>
    public class AlteredValue
    {
        public readonly string Name;
        public readonly int Value;

        public AlteredValue(string name, int value)
        {
            Name = name;
            Value = value;
        }

        public override bool Equals(object obj)
        {
            AlteredValue other = obj as AlteredValue;
            return other != null && Name == other.Name && Value == other.Value;
        }

        public override int GetHashCode()
        {
            return (Name == null ? 0 : Name.GetHashCode()) ^ Value;
        }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    public interface IAlterable
    {
        void AlterValue(string valueName, int value);
    }
}
