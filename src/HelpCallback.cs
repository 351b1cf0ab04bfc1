using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Internal source of the help index used to look up help content.
    /// </summary>
    internal interface IHelpProviderInternal
    {
        /// <summary>
        /// Returns the help index for the current item.
        /// </summary>
        int GetHelpIndex();
    }

    /// <summary>
    /// This interface is used to provide offline help from scratch (by sending help request events from outside 
    /// the property configurator to the client application).
    /// <para>Implement a HTML help provider for sending back help requests.</para>
    /// </summary>
    public interface IHelpProvider
    {
        /// <summary>
        /// Display the help view.
        /// </summary>
        /// <param name="helpContextId">The id for the help content</param>
        /// <param name="helpFile">The help file to display help items from</param>
        /// <param name="parentWindow">The parent window handle of the window to display the help over</param>        
        [System.Runtime.InteropServices.DispId(1)]
        void DisplayHelp(int helpContextId, string helpFile, IntPtr parentWindow);
    }
}
