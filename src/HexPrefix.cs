/*
 * Lists three prefix styles: none, a leading zero, or a leading x.
 */
namespace torneTec.Common.PropertyConfiguration
{
    internal enum HexPrefix
    {
        None, 
        LeadingZero, 
        LeadingX
    }
}
