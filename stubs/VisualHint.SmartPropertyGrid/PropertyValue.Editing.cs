// Stand-in for the third-party property grid: the editing path of a row's value (commit,
// validation, notifications), written from the callers in src/ (ParameterManager, the
// validators in src/Adapter/, PropertyEditor's overrides).
namespace VisualHint.SmartPropertyGrid
{
    public partial class PropertyValue
    {
        /// <summary>Sets the value from code, through the same path as an edit.</summary>
        public void SetValue(object value)
        {
            PreviousValue = Value;
            WriteValue(value);
        }
    }
}
