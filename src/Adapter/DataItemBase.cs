using System.Drawing;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Abstract class to add properties.
    /// </summary>
	public abstract class DataItemBase  : IDataItem
	{
        #region private memebers
        private string name;
        private string displayName;
        private string description;
        private Color backColor;
        private Color foreColor;
        private string xmlData;
        private Font font;
        private ModificationType modified;
        /// <summary>
        /// -1 marks "no help id" and imageIdx -1 "no image"; items start visible and expanded.
        /// </summary>
        private int helpId = -1;
        private bool visible = true;
        private int imageIdx = -1;
        private bool expanded = true;
        #endregion

        #region constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name"></param>
        protected DataItemBase(string name)
        {           
            // Display name and description both start as the name until set separately.
            this.name = name;
            this.displayName = name;
            this.description = name;
        }
        #endregion

        #region public members

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Gets or sets the help id.
        /// </summary>
        /// <value>The help id.</value>
        public int HelpId
        {
            get { return helpId; }
            set { helpId = value; }
        }

        /// <summary>
        /// Gets or sets the visible.
        /// </summary>
        /// <value>The visible.</value>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// Gets or sets the index of the image.
        /// </summary>
        /// <value>The index of the image.</value>
        public int ImageIndex
        {
            get { return imageIdx; }
            set { imageIdx = value; }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>The color of the back.</value>
        public Color BackColor
        {
            // Colors default to Color.Empty and font to null until assigned.
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the fore.
        /// </summary>
        /// <value>The color of the fore.</value>
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        /// <summary>
        /// Gets or sets the XML data.
        /// </summary>
        /// <value>The XML data.</value>
        public string XmlData
        {
            get { return xmlData; }
            set { xmlData = value; }
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>The font.</value>
        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        /// <summary>
        /// Gets or sets the modified.
        /// </summary>
        /// <value>The modified.</value>
        public ModificationType Modified
        {
            get { return modified; }
            set { modified = value; }
        }

        /// <summary>
        /// Gets or sets the expanded.
        /// </summary>
        /// <value>The expanded.</value>
        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        #endregion
	}
}
