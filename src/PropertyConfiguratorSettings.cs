/*
 * Holds user interface settings for the configurator dialog and grid. The static constructor sets
 * defaults and then overrides them from appSettings in a config file named after the executing
 * assembly with ".config" appended. All keys are read in one try block in a fixed order. The first
 * missing key, unparsable value or invalid enum name stops the reading: values read before it stay
 * applied, later ones keep their defaults, and AppSettingSucceeded stays false. Most fields are
 * readonly and so fixed once the type is initialized.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace torneTec.Common.PropertyConfiguration
{
    static class PropertyConfiguratorSettings
    {
        #region Default ctor
        static PropertyConfiguratorSettings()
        {
            // Fields not set here keep the default false, for example gripperHiddenModal and
            // displayPPGToolbarNonModal.
            dialogWidth = 700;
            dialogHeight = 500;
            displayNavigatorNonModal = true;
            displayPPGDescriptionNonModal = true;
            splitterVerticalNonModal = true;
            gridPropertyLabelColor = SystemColors.ControlText;
            gridDisabledForeColor = SystemColors.ControlDark;
            gridReadOnlyForeColor = Color.FromName("SlateGray");
            infoBarOverflow = true;

            appSettingWritingSucceeded = true;
            try
            {
                ExeConfigurationFileMap configMap = new ExeConfigurationFileMap();
                string fileName = Assembly.GetExecutingAssembly().Location;
                // Example: an executing assembly named Lib.dll is paired with Lib.dll.config in
                // the same folder.
                fileName += ".config";
                configMap.ExeConfigFilename = fileName;
                // Only ConfigurationException is caught; then cfgApplication stays null, no keys
                // are read, and every default stands.
                cfgApplication = ConfigurationManager.OpenMappedExeConfiguration(configMap, ConfigurationUserLevel.None);
            }
            catch (ConfigurationException)
            {
            }

            appSettingSucceeded = false;
            if (cfgApplication != null)
            {
                AppSettingsSection appSettings = cfgApplication.AppSettings;
                if (appSettings != null)
                {
                    try
                    {
                        // A missing key makes the indexer return null, so reading Value throws
                        // NullReferenceException, which the handlers below catch.
                        dialogWidth = int.Parse(appSettings.Settings["DialogWidth"].Value);
                        dialogHeight = int.Parse(appSettings.Settings["DialogHeight"].Value);
                        // Example: DialogWidth "800" with DialogHeight "tall" keeps width 800,
                        // stops with a FormatException, and leaves height at 500 and every later
                        // setting at its default.
                        gripperHiddenModal = bool.Parse(appSettings.Settings["GripperHiddenModal"].Value);
                        displayNavigatorNonModal = bool.Parse(appSettings.Settings["DisplayNavigatorNonModal"].Value);
                        displayPPGToolbarNonModal = bool.Parse(appSettings.Settings["DisplayPPGToolbarNonModal"].Value);
                        displayPPGDescriptionNonModal = bool.Parse(appSettings.Settings["DisplayPPGDescriptionNonModal"].Value);
                        splitterVerticalNonModal = bool.Parse(appSettings.Settings["SplitterVerticalNonModal"].Value);
                        displayButtonsNonModal = bool.Parse(appSettings.Settings["DisplayButtonsNonModal"].Value);
                        editorTabbedBrowsing = bool.Parse(appSettings.Settings["EditorTabbedBrowsing"].Value);

                        infoBarOverflow = bool.Parse(appSettings.Settings["InfoBarOverflow"].Value);
                        // An invalid name throws ArgumentException, which stops the reading too.
                        infoBarVisibleMode = (InfoBarVisibleMode)Enum.Parse(
                            typeof(InfoBarVisibleMode), appSettings.Settings["InfoBarVisibleMode"].Value);

                        // Color.FromName does not throw for an unknown name, so a bad color name
                        // does not stop the reading.
                        gridPropertyLabelColor = Color.FromName(appSettings.Settings["GridPropertyLabelColor"].Value);
                        gridDisabledForeColor = Color.FromName(appSettings.Settings["GridDisabledForeColor"].Value);
                        gridReadOnlyForeColor = Color.FromName(appSettings.Settings["GridReadOnlyForeColor"].Value);
                        gridUseOwnPropertyLabelColor = bool.Parse(appSettings.Settings["GridUseOwnPropertyLabelColor"].Value);

                        // Reached only when every key before it parsed.
                        appSettingSucceeded = true;
                    }
                    catch (FormatException)
                    {  // ignore and go on     
                    }
                    catch (NullReferenceException)
                    { // ignore and go on     
                    }
                    catch (ArgumentException)
                    { // ignore and go on     
                    }
                }
            }
        }
        #endregion //Default ctor

        #region Public methods

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void StoreSettings()
        {
        }
        #endregion //Public methods

        #region Settings
        /// <summary>
        /// These two are not readonly, so other code can still change the dialog size after
        /// initialization.
        /// </summary>
        public static int dialogWidth;
        public static int dialogHeight;
        
        public static readonly bool gripperHiddenModal;

        public static readonly bool displayNavigatorNonModal;
        public static readonly bool displayPPGToolbarNonModal;
        public static readonly bool displayPPGDescriptionNonModal;
        public static readonly bool splitterVerticalNonModal;
        public static readonly bool displayButtonsNonModal;

        public static readonly bool editorTabbedBrowsing;

        public static readonly Color gridPropertyLabelColor;
        public static readonly Color gridDisabledForeColor;
        public static readonly Color gridReadOnlyForeColor; 
        public static readonly bool gridUseOwnPropertyLabelColor;

        /// <summary>
        /// The initializer runs before the static constructor body, so Default remains unless the
        /// reading reaches the InfoBarVisibleMode key.
        /// </summary>
        public static readonly InfoBarVisibleMode infoBarVisibleMode = InfoBarVisibleMode.Default;
        public static readonly bool infoBarOverflow;
        #endregion //Settings

        #region Properties
        /// <summary>
        /// True only when every key in the config file was read and parsed.
        /// </summary>
        public static bool AppSettingSucceeded
        {
            get
            {
                return appSettingSucceeded;
            }
        }

        public static bool AppSettingWritingSucceeded
        {
            get
            {
                return appSettingWritingSucceeded;
            }
        }
        #endregion //Properties

        #region Private fields
        static bool appSettingSucceeded;
        static bool appSettingWritingSucceeded;
        static System.Configuration.Configuration cfgApplication;
        #endregion //Private fields
    }
}
