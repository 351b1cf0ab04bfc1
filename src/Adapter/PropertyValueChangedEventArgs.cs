using System;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Provides information for property value changed events
    /// </summary>
    public class PropertyValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Value is about to change (Validate)
        /// </summary>
        public static readonly int Validate = 0;
        /// <summary>
        /// Value is changed
        /// </summary>
        public static readonly int ValueChanged = 1;

        private IPropertyValue propertyValue;
        private object oldValue;
        private object newValue;
        private int status;

        /// <summary>
        /// Initializes a new instanceof PropertyValueChangedEventArgs class. 
        /// </summary>
        /// <param name="propVal">IPropertyValue instance that has been changed</param>
        /// <param name="stat">state</param>
        public PropertyValueChangedEventArgs(IPropertyValue propVal, int stat)
            : base()
        {
            // With this constructor the old and new values stay null.
            this.propertyValue = propVal;
            this.status = stat;
        }

        /// <summary>
        /// Initializes a new instance of PropertyValueChangedEventArgs class.
        /// </summary>
        /// <param name="propVal">IPropertyValue instance that has been changed</param>
        /// <param name="oldValue">Old value of IPropertyValue</param>
        /// <param name="newValue">new value of IPropertyValue</param>
        /// <param name="stat">State</param>
        public PropertyValueChangedEventArgs(IPropertyValue propVal, object oldValue, object newValue, int stat)
            :base()
        {
            this.propertyValue = propVal;
            this.oldValue = oldValue;
            this.newValue = newValue;
            this.status = stat;
        }
        /// <summary>
        /// IPropertyValue instance that has been changed
        /// </summary>
        public IPropertyValue PropertyValue
        {
            get
            {
                return propertyValue;
            }
        }

        /// <summary>
        /// Old value of IPropertyValue
        /// </summary>
        public object OldValue
        {
            get
            {
                return oldValue;
            }
        }
        /// <summary>
        /// New value of IPropertyValue
        /// </summary>
        public object NewValue
        {
            get
            {
                return newValue;
            }
        }
        /// <summary>
        /// Status
        /// </summary>
        public int Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }
    }
}
