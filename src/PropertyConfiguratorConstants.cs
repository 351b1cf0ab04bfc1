namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// All constants for views
    /// </summary>
    internal static class PropertyConfiguratorConstants
    {

        #region Constants for PropertyNavigator (TreeView)

        // Constants for PropertyNavigator (TreeView)
        internal const int NODE_TOOLTIP_AUTOPOPDELAY = 3000;        // Try to be legible for 3 seconds
        /// <summary>
        /// Offset of the node tooltip from the right edge, in pixels.
        /// </summary>
        internal const int NODE_TOOLTIP_RIGHTOFFSET = 16;
        internal const int NODE_NODEBOUND_EXTENDING = 6;            // Try adding some space to the bounds of nodes

        #endregion

        #region Constants for PropertyConfigurator (Dialog)

        /// <summary>
        /// The dialog cannot be resized smaller than 350 by 200 pixels.
        /// </summary>
        internal const int DIALOG_MINIMUM_WIDTH = 350;
        internal const int DIALOG_MINIMUM_HEIGHT = 200;
        internal const int BUTTONPANEL_FIXED_HEIGHT = 40;
        /// <summary>
        /// Multiplier applied to a base height when sizing the button panel, e.g. 20 times 2.2
        /// gives 44.
        /// </summary>
        internal const double BUTTONPANEL_HEIGHT_FACTOR = 2.2;

        #endregion

        #region Constants for PropertyEditor

        /// <summary>
        /// The grid panel is never made smaller than 80 pixels.
        /// </summary>
        internal const int EDITOR_DOCUMENTAREA_GRIDPANEL_MINSIZE = 80; // in Pixel

        internal const int EDITOR_DOCUMENTAREA_RTBPANEL_PREFERED_TEXTLINES = 4; // how many lines of text should be visible

        /// <summary>
        /// Default widths in pixels: 100 for the label column and 16 for the left column.
        /// </summary>
        internal const int EDITOR_DEFAULT_LABELCOLUMN_WIDTH = 100;

        internal const int EDITOR_DEFAULT_LEFTCOLUMN_WIDTH = 16;

        internal const int EDITOR_VERTICAL_MARGIN_WIDTH = 4;

        #endregion

        #region Constants for DocumentAreaPanel

        internal const int DOCUMENTAREA_PICTUREBOX_LOCATION_TOP = 3;

        internal const int DOCUMENTAREA_PICTUREBOX_LOCATION_LEFT = 12;

        internal const int DOCUMENTAREA_CONTROL_PADDING = 15; // padding for standard type description control




        #endregion

        #region Constants for Documentarea Typ Control 'Picturebox'

        /// <summary>
        /// The picture box is a fixed 32 by 32 pixel square.
        /// </summary>
        internal const int PICTUREBOX_WIDTH = 32;

        internal const int PICTUREBOX_HEIGHT = 32;

        #endregion

        #region Constants for 'Export' and 'Import' buttons in EditorForm

        internal const int BUTTON_PADDING_LEFT = 5;

        internal const int BUTTON_PADDING_RIGHT = 5;


        #endregion

        #region Constants for Generics...

        /// <summary>
        /// Text shown in place of a value when a property update failed.
        /// </summary>
        internal const string FAILED_PROPERTY_UPDATE_STRING = "-";
        #endregion

        #region Navigator
        /// <summary>
        /// The expand glyph in the navigator is a fixed 9 by 9 pixel square.
        /// </summary>
        internal const int NAVIGATOR_GLYPH_WIDTH = 9;

        internal const int NAVIGATOR_GLYPH_HEIGHT = 9;

        /// <summary>
        /// Number of pixels between the root node and the top-most edge of the glyph.
        /// </summary>
        internal const int NAVIGATOR_TOPINDENT_GLYPH = 4;

        /// <summary>
        /// Glyph indent and line offset differ between the visual styles and the owner-drawn
        /// navigator.
        /// </summary>
        internal const int NAVIGATOR_LEFTINDENT_VISUALSTYLES_GLYPH = 8;
        internal const int NAVIGATOR_LEFTINDENT_OWNERDRAWN_GLYPH = 4;

        internal const int NAVIGATOR_LINEOFFSET_VISUALSTYLES = 12;
        internal const int NAVIGATOR_LINEOFFSET_OWNERDRAWN = 8;

        internal const int NAVIGATOR_BASEINDENT = 19;

        internal const int NAVIGATOR_STATEIMAGE_SIZE = 16;

        internal const int NAVIGATOR_CHECKBOXOFFSET_LEFT = 2;
        /// <summary>
        /// A negative offset moves the checkbox one pixel up.
        /// </summary>
        internal const int NAVIGATOR_CHECKBOXOFFSET_TOP = -1;

        /// <summary>
        /// Represents number of pixels between the text and the bounds of a node.
        /// </summary>
        internal const int NAVIGATOR_BOUNDSOFFSET = 2;


        #endregion

        #region External constants...

        /// <summary>
        /// Name of the environment variable holding the install root; online help lies under
        /// Doc\Online below it.
        /// </summary>
        internal const string TORNETEC_ROOT = "TORNETEC_ROOT";
        internal const string ONLINE_HELP_DIR = @"Doc\Online";
        #endregion


    }
}
