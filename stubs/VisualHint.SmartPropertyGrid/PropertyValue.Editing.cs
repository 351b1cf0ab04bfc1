// Stand-in for the third-party property grid: the editing path of a row's value (commit,
// validation, notifications), written from the callers in src/ (ParameterManager, the
// validators in src/Adapter/, PropertyEditor's overrides).
using System;

namespace VisualHint.SmartPropertyGrid
{
    public partial class PropertyValue
    {
        /// <summary>True while the grid commits this value; a nested SetValue (a validator's correction) only writes.</summary>
        internal bool Committing;

        /// <summary>The row owning this value.</summary>
        internal Property Row => owner;

        /// <summary>Sets the value from code, through the same path as an edit (validation, notifications).</summary>
        public void SetValue(object value) => owner.ParentGrid.CommitValue(this, value);

        /// <summary>
        /// Writes the value; a linked managed parent splits its text at ";" and commits the parts
        /// onto its children.
        /// </summary>
        internal void Write(object value)
        {
            if (descriptor != null || NoLinkWithChildren || owner.ChildList.Count == 0)
            {
                WriteValue(value);
                return;
            }
            string[] parts = Convert.ToString(value, CultureInfo).Split(';');
            int i = 0;
            foreach (Property child in owner.ChildList)
                if (child.Value != null && i < parts.Length)
                {
                    string part = parts[i++].Trim();
                    if (part != child.Value.DisplayString)
                        owner.ParentGrid.CommitText(child.Value, part);
                }
        }
    }
}
