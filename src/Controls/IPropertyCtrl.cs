/*
 * Exposes a property control's look and feel objects as read-only properties.
 */
namespace torneTec.Common.PropertyConfiguration.Controls
{
   public interface IPropertyCtrl
   {
      PropertyValueLook Look { get; }
      PropertyValueFeel Feel { get; }
   }
}
