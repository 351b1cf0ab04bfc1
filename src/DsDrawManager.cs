/*
 * Provides a draw manager that adds nothing to SmartPropertyGrid's DotnetDrawManager.
 */
using torneTec.Common.PropertyConfiguration.Adapter;
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration
{
    class DsDrawManager : VisualHint.SmartPropertyGrid.DotnetDrawManager
    {
        public DsDrawManager()
        {
        }
    }
}
