// Stand-in for the row types of the third-party property grid; written from the callers in src/
// (ParameterManager, PropertyEditor, GridAccessibleObject, the feels, looks and validators).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>One row of the grid: a label, an optional value and child rows.</summary>
    public class Property
    {
        private string displayName;
        private int heightMultiplier = 1;
        private PropertyLook look, attachedLook;
        private PropertyFeel feel;
        private Dictionary<object, PropertyValue> extraValues;
        internal readonly List<Property> ChildList = new List<Property>();
        internal Property Parent;
        internal bool OwnEnabled = true, OwnVisible = true, IsHyperLink;
        internal int Top, DisplayDepth;

        internal Property(PropertyGrid grid, int id, string name)
        {
            ParentGrid = grid;
            Id = id;
            displayName = name;
            ImageIndex = -1;
            Expanded = true;
        }

        /// <summary>The id given when the row was appended.</summary>
        public int Id { get; private set; }
        public PropertyGrid ParentGrid { get; private set; }
        /// <summary>The value part, null for categories and hyperlinks.</summary>
        public PropertyValue Value { get; internal set; }
        public object Tag { get; set; }
        public string Comment { get; set; }
        /// <summary>Label colours; Color.Empty uses the grid's.</summary>
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        /// <summary>Index of the label image in the grid's ImageList, -1 for none.</summary>
        public int ImageIndex { get; set; }
        /// <summary>Font of the row; null uses the grid's.</summary>
        public Font Font { get; set; }
        /// <summary>True when the child rows are shown.</summary>
        public bool Expanded { get; internal set; }
        /// <summary>False when the row or one of its parents is disabled.</summary>
        public bool Enabled => OwnEnabled && (Parent == null || Parent.Enabled);
        public bool Selected => ParentGrid.SelectedRow == this;

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; ParentGrid.RowsChanged(); }
        }

        /// <summary>Draws the value; null uses the look registered for the value type.</summary>
        public PropertyLook Look
        {
            get { return look; }
            set
            {
                look = value;
                if (look != null && look.Value == null)
                    look.Value = Value;
                PropertyMultilineEditLook multiline = look as PropertyMultilineEditLook;
                if (multiline != null && Value != null)
                    multiline.ControlHeightMultiplier();
                ParentGrid.RowsChanged();
            }
        }

        /// <summary>Edits the value; null uses the feel registered for the value type, else DefaultFeel.</summary>
        public PropertyFeel Feel
        {
            get { return feel != null || Value == null ? feel : ParentGrid.GetAttachedFeel(Value.UnderlyingType) ?? ParentGrid.DefaultFeel; }
            set { feel = value; }
        }

        /// <summary>Row height in units of the grid's BasicPropertyHeight.</summary>
        public int HeightMultiplier
        {
            get { return heightMultiplier; }
            set { heightMultiplier = Math.Max(1, value); ParentGrid.RowsChanged(); }
        }

        internal PropertyLook EffectiveLook
        {
            get
            {
                if (look == null && attachedLook == null && Value != null)
                {
                    attachedLook = ParentGrid.CreateAttachedLook(Value.UnderlyingType);
                    if (attachedLook != null)
                        attachedLook.Value = Value;
                }
                return look ?? attachedLook;
            }
        }

        /// <summary>The value cell inside the row rectangle itemRect.</summary>
        public Rectangle GetValueRect(Rectangle itemRect)
        {
            int x = itemRect.X + ParentGrid.LabelColumnWidth + 1;
            return new Rectangle(x, itemRect.Y, Math.Max(0, itemRect.Right - x), Math.Max(0, itemRect.Height - 1));
        }

        /// <summary>The label cell inside the row rectangle itemRect.</summary>
        public Rectangle GetLabelColumnRect(Rectangle itemRect, PropertyEnumerator propEnum)
        {
            int x = itemRect.X + ParentGrid.LabelIndent(this);
            return new Rectangle(x, itemRect.Y, Math.Max(0, itemRect.X + ParentGrid.LabelColumnWidth - x), Math.Max(0, itemRect.Height - 1));
        }

        /// <summary>Adds a keyed extra value bound to the member memberName of container.</summary>
        public PropertyValue AddValue(object key, object container, string memberName, Attribute[] attributes)
        {
            if (extraValues == null)
                extraValues = new Dictionary<object, PropertyValue>();
            return extraValues[key] = new PropertyValue(this, container, memberName, attributes);
        }

        /// <summary>The extra value of that key, null when absent.</summary>
        public PropertyValue GetValue(object key)
        {
            PropertyValue value = null;
            if (extraValues != null)
                extraValues.TryGetValue(key, out value);
            return value;
        }
    }

    /// <summary>A top-level category row; it can show a text in its header.</summary>
    public class RootCategory : Property
    {
        private string valueText;

        internal RootCategory(PropertyGrid grid, int id, string name) : base(grid, id, name) { }

        /// <summary>Text shown in the header band.</summary>
        public string ValueText
        {
            get { return valueText; }
            set { valueText = value; ParentGrid.RowsChanged(); }
        }
    }

    /// <summary>A category row below another category.</summary>
    public class SubCategory : Property
    {
        internal SubCategory(PropertyGrid grid, int id, string name) : base(grid, id, name) { }
    }
}
