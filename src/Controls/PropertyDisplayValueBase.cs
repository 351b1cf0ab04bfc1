using System;
using System.Collections.Generic;

namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Abstract class for property ctrl's that uses display values.
    /// </summary>
    public abstract class PropertyDisplayValueBase
    {
        #region private memebers
        private IList<string> displayValues;
        #endregion
          
        #region constructors

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="displayValues">The display values.</param>
        protected PropertyDisplayValueBase(IList<string> displayValues)
        {
            // Null is rejected only here; the DisplayValues setter accepts null.
            if (displayValues == null)
            {
                throw new ArgumentNullException("displayValues");
            }
            // The list is kept by reference, so later changes by the caller show through.
            this.displayValues = displayValues;
        }
        #endregion
   
        #region public members

        /// <summary>
        /// Gets or sets the display values.
        /// </summary>
        /// <value>The items.</value>
        public IList<string> DisplayValues
        {
            get { return displayValues; }
            set
            {
                // No null check, unlike the constructor.
                displayValues = value;
            }
        }
        #endregion
    }
}
