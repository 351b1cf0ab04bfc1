/*
 * Exposes a settable Windows Forms ImageList through the Images property.
 */
#region Using directives

using System.Windows.Forms;

#endregion

namespace torneTec.Common.PropertyConfiguration.Controls
{
   public interface IPropertyImages
   {
      ImageList Images { get; set; }
   }
}
