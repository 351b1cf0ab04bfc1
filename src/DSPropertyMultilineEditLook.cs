/*
 * Multiline edit look that keeps the property value it is given and hands row-height updates for
 * that property back to the owning grid's editor.
 */
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration
{
    //<Enh CR_ID 5250978> - This is  created to overright the definition of ControlHeightMultiplier().
    internal class DSPropertyMultilineEditLook : PropertyMultilineEditLook
    {
        public DSPropertyMultilineEditLook(PropertyValue pVal)
        {
            this.Value = pVal;
        }

        public override void ControlHeightMultiplier()
        {
            // The parent grid must be a PropertyEditor, since any other grid type makes this cast
            // throw InvalidCastException.
            Property prop = Value.OwnerEnumerator.Property;
            ((PropertyEditor)prop.ParentGrid).UpdateHeightMultiplier(prop, false);
        }
    }
}
