/*
 * Presents a property item to type-descriptor consumers as a component with a single property.
 * That property is a PropertyValuePropertyDescriptor built once in the constructor and returned
 * for every properties query and as the default property.
 */
using System;
using System.ComponentModel;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    class PropertyItemTypeDescriptor : CustomTypeDescriptor
    {
        private PropertyDescriptor proValDescriptor;

        public PropertyItemTypeDescriptor(IPropertyItem propertyItem)
        {
            // The item must be an IPropertyValue: otherwise the cast yields null and the
            // descriptor constructor fails when it reads Name.
            IPropertyValue propertyValue = propertyItem as IPropertyValue;
            proValDescriptor = new PropertyValuePropertyDescriptor(propertyValue);
        }

        #region Overrides of CustomTypeDescriptor

        public override PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attributes argument is not used for filtering; the same one-entry collection is
            // always returned.
            return new PropertyDescriptorCollection(new PropertyDescriptor[] { proValDescriptor });
        }

        public override PropertyDescriptor GetDefaultProperty()
        {
            return proValDescriptor;
        }
        #endregion
    }
}
