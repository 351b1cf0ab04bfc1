/*
 * Lets an implementer be told which control should become active.
 */
using System.Windows.Forms;

namespace torneTec.Common.PropertyConfiguration
{
    internal interface IActiveControl
    {
        void SetActiveControl(Control activeControl);
    }
}
