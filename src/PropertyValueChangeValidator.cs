using torneTec.Common.PropertyConfiguration.Adapter;
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Represents a validator that validates changes of grid's property values.
    /// </summary>
    public sealed class PropertyValueChangeValidator : PropertyValidatorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValueChangeValidator"/> class.
        /// </summary>
        /// <param name="pEnum">A <see cref="PropertyEnumerator"/> instance.</param>
        /// <param name="changeValidator">A <see cref="PropertyChangeValidator"/> instance to validate changes.</param>
        public PropertyValueChangeValidator(PropertyEnumerator pEnum, PropertyChangeValidator changeValidator)
        {
            _changeValidator = changeValidator;
        }

        /// <summary>
        /// Checks whether a property value change should be applied or abandoned.
        /// </summary>
        /// <remarks>This method overrides <see cref="PropertyValidatorBase.Check"/>.</remarks>
        /// <param name="propEnum">A <see cref="PropertyEnumerator"/> instance.</param>
        /// <param name="value">The new value.</param>
        /// <param name="modify">Whether the new value has already been applied or not.</param>
        /// <returns><see langword="true"/> to set the new value; otherwise <see langword="false"/>.</returns>
        public override bool Check(PropertyEnumerator propEnum, object value, bool modify)
        {
            bool result = true;
            // Only the check before the value is applied goes to the delegate; once the value is
            // applied it is always accepted. A property whose Tag is not an IPropertyValue is
            // never vetoed.
            if (modify == false && _changeValidator != null)
            {
                IPropertyValue propertyValue = propEnum.Property.Tag as IPropertyValue;
                if (propertyValue != null)
                    result = _changeValidator(propertyValue, value);
            }

            return result;
        }

        private PropertyChangeValidator _changeValidator;
    }
}
