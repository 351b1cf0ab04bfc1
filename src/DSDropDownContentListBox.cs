/*
 * Provides a drop-down list box for in-place editing that uses AccessibleNames.InPlaceDropDownList
 * as both its control name and its accessible name.
 */
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration
{
    /// <KeepExternalReferences/>
    class DSDropDownContentListBox : DropDownContentListBox, IDropDownContent
    {
        public DSDropDownContentListBox()
            : base()
        {
            this.Name = Accessibility.AccessibleNames.InPlaceDropDownList;
            this.AccessibleName = this.Name;
        }
    }
}
