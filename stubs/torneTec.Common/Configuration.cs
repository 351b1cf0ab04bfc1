// Stand-in for the maker's library torneTec.Common.Configuration (installation environment).
using System;
using System.IO;

namespace torneTec.Common.Configuration
{
    /// <summary>
    /// Gives access to the installation's folders.
    /// </summary>
    public interface IEnvironmentAccessor
    {
        /// <summary>Folder of the online help.</summary>
        string OnlineHelpPath { get; }
    }

    /// <summary>
    /// Folders under TORNETEC_ROOT, else under the application's base folder.
    /// </summary>
    public class EnvironmentAccessor : IEnvironmentAccessor
    {
        /// <inheritdoc/>
        public string OnlineHelpPath
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("TORNETEC_ROOT");
                if (string.IsNullOrEmpty(root))
                {
                    root = AppDomain.CurrentDomain.BaseDirectory;
                }
                return Path.Combine(root, "Doc", "Online");
            }
        }
    }
}
