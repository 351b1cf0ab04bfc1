using System;
using System.Collections.Generic;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Attribute to define the adapter plug-in
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DataSourceAdapterPluginAttribute : Attribute
    {
        #region private members
        private IList<Type> types;
        #endregion

        #region constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public DataSourceAdapterPluginAttribute()
        {
            // Parameterless form gives an empty list of source types.
            types = new List<Type>(1);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sourceTypes">The source type.</param>
        [CLSCompliant(false)]
        public DataSourceAdapterPluginAttribute(params Type[] sourceTypes) : base()
        {
            // A null array is rejected; an empty params call gives an empty array, not null.
            if (sourceTypes == null)
            {
                throw new ArgumentNullException("sourceTypes");
            }
            // Copied into a new list, so later changes to the caller's array do not reach the
            // attribute.
            types = new List<Type>(sourceTypes);
        }
        #endregion

        #region public members

        /// <summary>
        /// Gets the source types.
        /// </summary>
        /// <value>The source types.</value>
        public ICollection<Type> SourceTypes
        {
            // Exposed as the mutable list, so callers can add or remove types.
            get { return types; }
        }
        #endregion
    }
}
