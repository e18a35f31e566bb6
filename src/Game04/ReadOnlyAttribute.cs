using UnityEngine;

namespace Game04
{
    /// <summary>
    /// Marks a field that the Inspector shows under a caption and does not let edit.
    /// </summary>
    public class ReadOnlyAttribute : PropertyAttribute
    {
        public readonly string label;

        public ReadOnlyAttribute(string label)
        {
            this.label = label;
        }
    }
}
