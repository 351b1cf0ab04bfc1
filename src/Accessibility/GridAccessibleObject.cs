/*
 * Exposes the property editor grid to accessibility clients as a three-level tree: a table object
 * for the editor, one outline-item row for each visible property, and two cells per row for the
 * label and the value. The table numbers rows by walking the editor's visible properties
 * depth-first and keeps the numbers in a two-way map, so a row can ask for its own index and
 * navigation can step to neighbouring rows by index. Rows and cells are created new on each
 * request and read the editor's live selection, expansion and item rectangles every time. A value
 * cell's default action opens the property's in-place editor.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.PropertyConfiguration.Adapter;
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration.Accessibility
{
    /// <summary>
    /// Class defines the accessibility properties for the property editor (property grid). 
    /// </summary>
    internal sealed class GridAccessibleObject : AccessibleObject
    {
        /// <summary>
        /// The editor whose rows, selection, focus and enablement this object reports; set once in
        /// the constructor.
        /// </summary>
        private PropertyEditor grid;
        /// <summary>
        /// Two-way map between row index and that row's enumerator. TotalCount replaces it with a
        /// new instance on each rebuild, so the indexes are only as current as the last rebuild.
        /// </summary>
        private PropertiesBiDictionary<int, PropertyEnumerator> propEnums = new PropertiesBiDictionary<int, PropertyEnumerator>();
        /// <summary>
        /// Constructor is for internal use only 
        /// </summary>
        /// <param name="ctrl">the property editor (grid)</param>
        public GridAccessibleObject(PropertyEditor ctrl)
        {
            grid = ctrl;
        }

        /// <summary>
        /// Returns number of direct childs
        /// </summary>
        public override int GetChildCount() { return TotalCount(); }

        /// <summary>
        /// Returns direct child (row) from given index.
        /// </summary>
        /// <param name="index">index of child</param>
        public override AccessibleObject GetChild(int index)
        {
            // A row not held yet rebuilds the index first; anything outside 0..Count-1 then
            // returns null, which ends navigation at the first and last row.
            if (index >= propEnums.Count)
                TotalCount();
            if ((index >= 0) && ((index < propEnums.Count)))
                return new NodeAccessibleObject(this, propEnums[index]);
            return null;
        }

        /// <summary>
        /// Returns selected child.
        /// </summary>
        public override AccessibleObject GetSelected()
        {
            // The editor signals that nothing is selected by returning an enumerator at its right
            // bound, which is reported here as null.
            PropertyEnumerator propEnum = grid.SelectedPropertyEnumerator;
            if (propEnum != propEnum.RightBound)
                return new NodeAccessibleObject(this, propEnum);
            return null;
        }

        /// <summary>
        /// Return parent
        /// </summary>
        public override AccessibleObject Parent { get { return grid.AccessibilityObject; } }

        /// <summary>
        /// Return name from the accessible object.
        /// </summary>
        public override string Name
        {
            get
            {
                // A name that was set explicitly wins; otherwise the fixed name below is reported.
                string name = base.Name;
                if (string.IsNullOrEmpty(name))
                    return "dsProperties";
                return name;
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// Returns role of this accessibility object.
        /// </summary>
        public override AccessibleRole Role { get { return AccessibleRole.Table; } }

        /// <summary>
        /// Returns bounds of this accessibility object.
        /// </summary>
        public override Rectangle Bounds { get { return Parent.Bounds; } }

        /// <summary>
        /// Iinitiate control focus with flag handling 
        /// </summary>
        /// <param name="flags">select focus</param>
        public override void Select(AccessibleSelection flags)
        {
            // Taking focus moves keyboard focus to the editor control itself, and the base
            // handling is skipped in that case.
            if ((flags & AccessibleSelection.TakeFocus) != 0)
            {
                grid.Focus();
                return;
            }
            base.Select(flags);
        }

        /// <summary>
        /// Return state of this accessibility object.
        /// </summary>
        public override AccessibleStates State
        {
            get
            {
                // The editor's enablement and visibility are added on top of whatever the base
                // state reports.
                AccessibleStates state = base.State;
                if (!grid.Enabled)
                    state |= AccessibleStates.Unavailable;
                if (!grid.Visible)
                    state |= AccessibleStates.Invisible;
                return state;
            }
        }

        internal AccessibleObject NavigateFromChild(NodeAccessibleObject child, AccessibleNavigation navdir)
        {
            // Rows are addressed by their index in the flattened visible order, so Down and Next
            // both go to the following row, e.g. from index 1 to GetChild(2). Left, Right and
            // other directions give null.
            switch (navdir)
            {
                case AccessibleNavigation.Down:
                case AccessibleNavigation.Next:
                    return GetChild(child.ChildId + 1);

                case AccessibleNavigation.Up:
                case AccessibleNavigation.Previous:
                    return GetChild(child.ChildId - 1);
            }
            return null;
        }

        private int TotalCount()
        {
            // A new map is built on each call, so rows collapsed or hidden since the last rebuild
            // drop out and later rows get new indexes.
            propEnums = new PropertiesBiDictionary<int, PropertyEnumerator>();

            // Walks the visible rows depth-first. With rows A, an expanded B with child C, and D,
            // the indexes become A=0, B=1, C=2, D=3; children of collapsed rows are not visited.
            var pEnum = grid.FirstProperty.GetVisibleDeepEnumerator();
            pEnum.MoveFirst();
            int cnt = 0;
            while (pEnum != pEnum.RightBound)
            {
                // Stores an enumerator obtained for this position rather than pEnum itself,
                // because pEnum keeps moving along the rows.
                PropertyEnumerator rowEnum = pEnum.GetVisibleDeepEnumerator();
                // add enumerator
                propEnums.Add(cnt++, rowEnum);
                pEnum.MoveNext();
            }
            return propEnums.Count;
        }

        internal static string GetPropertyName(Property prop)
        {
            // Properties whose tag is not an IPropertyItem give an empty string, which the callers
            // treat as having no name.
            var item = prop.Tag as IPropertyItem;
            if (item != null) return item.Name;
            return string.Empty;
        }

        internal int GetPropertyIndex(PropertyEnumerator pEnum)
        {
            // An enumerator not indexed yet rebuilds the index first, so no GetChildCount is needed
            // before a child asks for its ChildId.
            if (!propEnums.ContainsValue(pEnum))
                TotalCount();
            return propEnums[pEnum];
        }

        //*********************************************************************
        internal sealed class NodeAccessibleObject : AccessibleObject
        {
            private PropertyEnumerator propEnum;
            private GridAccessibleObject owner;

            public NodeAccessibleObject(GridAccessibleObject owner, PropertyEnumerator propEnum)
            {
                this.owner = owner;
                this.propEnum = propEnum;
            }

            /// <summary>
            /// Every row has exactly two cells, index 0 for the label and 1 for the value, matching
            /// GetChild below.
            /// </summary>
            public override int GetChildCount() { return 2; }

            public override string Name
            {
                get
                {
                    // Without an explicit name, the item name from the tag is used, then a name
                    // built from the property id; e.g. id 7 gives dsProperty7.
                    if (string.IsNullOrEmpty(base.Name))
                    {
                        string name = GetPropertyName(propEnum.Property);
                        if (string.IsNullOrEmpty(name))
                        {
                            return $"dsProperty{propEnum.Property.Id}";
                        }
                        return name;
                    }
                    return base.Name;
                }
                set
                {
                    base.Name = value;
                }
            }

            public override AccessibleObject GetChild(int index)
            {
                if (index == 0)
                    return new PropertyAccessibleObject(this, GridColumn.Label);
                if (index == 1)
                    return new PropertyAccessibleObject(this, GridColumn.Value);
                return null;
            }

            public override AccessibleObject GetSelected()
            {
                // Reports the editor's current selection, not this row, wrapped as a row of the
                // same owner; gives null when nothing is selected.
                PropertyVisibleDeepEnumerator pEnum = Editor.SelectedPropertyEnumerator;
                if (pEnum != pEnum.RightBound)
                    return new NodeAccessibleObject(owner, pEnum);
                return null;
            }

            public override void Select(AccessibleSelection flags)
            {
                Property prop = propEnum.Property;
                // Only a selection request has an effect, and only on a row that is not yet
                // selected. The row is scrolled into view first and is selected only if that
                // succeeds; other flags are ignored.
                if ((flags & AccessibleSelection.TakeSelection) != 0 && !prop.Selected)
                    if (prop.ParentGrid.EnsureVisible(propEnum))
                        prop.ParentGrid.SelectProperty(propEnum);
            }

            public override AccessibleObject Navigate(AccessibleNavigation navdir)
            {
                // Row navigation goes through the owner so that it uses the owner's index map.
                return GridAO.NavigateFromChild(this, navdir);
            }

            public override AccessibleRole Role { get { return AccessibleRole.OutlineItem; } }

            public override string DefaultAction
            {
                get
                {
                    // Only rows with children offer an action. Its text follows the current
                    // expansion state, so it names what DoDefaultAction will do.
                    if (Expandable)
                    {
                        Property prop = propEnum.Property;
                        if (prop.Expanded)
                            return "Collapse";
                        return "Expand";
                    }
                    return base.DefaultAction;
                }
            }

            public override void DoDefaultAction()
            {
                if (Expandable)
                {
                    Property prop = propEnum.Property;
                    // Toggles expansion: an expanded row is collapsed and a collapsed row is
                    // expanded.
                    prop.ParentGrid.ExpandProperty(propEnum, !prop.Expanded);                    
                }
            }

            public override AccessibleObject Parent { get { return owner; } }

            public override Rectangle Bounds
            {
                get
                {
                    // The editor's item rectangle for this row is shifted below the toolbar and
                    // converted to screen coordinates.
                    Rectangle rect = Editor.GetItemRect(this.propEnum);
                    return RecalcToolBar(rect);
                }
            }


            public override AccessibleStates State
            {
                get
                {
                    AccessibleStates states = base.State;
                    states |= AccessibleStates.Selectable;
                    Property prop = propEnum.Property;
                    // A row counts as unavailable when the property is disabled or its value is
                    // read-only; a property with no value is checked for Enabled only.
                    if (!prop.Enabled || (prop.Value != null && prop.Value.ReadOnly))
                        states |= AccessibleStates.Unavailable;
                    if (prop.Selected)
                        states |= AccessibleStates.Selected;
                    // Expanded or Collapsed is reported only for rows that have children.
                    if (Expandable)
                        states |= prop.Expanded ? AccessibleStates.Expanded : AccessibleStates.Collapsed;
                    if (!IsVisible)
                        states |= AccessibleStates.Invisible;
                    return states;
                }
            }

            internal int ChildId
            {
                // Looked up on each call, so a row's id follows the owner's current map.
                get { return GridAO.GetPropertyIndex(propEnum); }
            }

            internal Rectangle RecalcToolBar(Rectangle rect)
            {
                // When the toolbar is shown, the rectangle moves down by the toolbar's height and
                // keeps its size. E.g. (0,20,200,18) with a 25-pixel toolbar becomes
                // (0,45,200,18), then (1,46,198,16) after the one-pixel shrink, and is then
                // converted to screen coordinates.
                if (Editor.ToolbarVisibility)
                {
                    rect.Y = rect.Top + Editor.Toolbar.Bounds.Height;
                }
                rect.Inflate(-1, -1);
                return Editor.RectangleToScreen(rect);
            }

            /// <summary>
            /// Parent always returns owner, so this cast gives the owning table.
            /// </summary>
            private GridAccessibleObject GridAO { get { return Parent as GridAccessibleObject; } }


            private PropertyEditor Editor { get { return propEnum.Property.ParentGrid as PropertyEditor; } }

            /// <summary>
            /// Check whether an property enumerator has child property enumerators.
            /// </summary>
            private bool Expandable { get { return propEnum.Children.Count > 0; } }

            /// <summary>
            /// True only when the whole row rectangle lies inside the client area, so a row partly
            /// scrolled out counts as not visible.
            /// </summary>
            internal bool IsVisible { get { return Editor.ClientRectangle.Contains(Editor.GetItemRect(propEnum)); } }

            internal PropertyEnumerator PropertyEnumerator => propEnum;
        }
        //*********************************************************************

        private sealed class PropertyAccessibleObject : AccessibleObject
        {
            Property prop;
            GridColumn column;
            NodeAccessibleObject parent;

            public PropertyAccessibleObject(NodeAccessibleObject parent, GridColumn column)
            {
                this.parent = parent;
                // The property is captured once here, and later reads use this reference rather
                // than the row's enumerator.
                prop = parent.PropertyEnumerator.Property;
                this.column = column;
            }

            public override AccessibleRole Role { get { return AccessibleRole.Cell; } }

            public override string Name
            {
                get
                {
                    if (string.IsNullOrEmpty(base.Name))
                    {
                        // Without an explicit name, a cell is named from the property's item name
                        // with a label or value prefix; an untagged property gives just the
                        // prefix.
                        if (column == GridColumn.Label)
                            return "dsPropLbl_" + GetPropertyName(prop);
                        return "dsPropVal_" + GetPropertyName(prop);
                    }
                    return base.Name;
                }
                set
                {
                    base.Name = value;
                }
            }

            public override void Select(AccessibleSelection flags)
            {
                // Taking focus opens the in-place editor instead of using the base handling.
                if ((flags & AccessibleSelection.TakeFocus) != 0)
                {
                    DoDefaultAction();
                    return;
                }
                base.Select(flags);
            }

            public override AccessibleStates State
            {
                get
                {
                    AccessibleStates states = base.State;
                    // A cell whose row is not fully visible adds only Invisible to the base state
                    // and skips the other flags.
                    if (!parent.IsVisible)
                    {
                        states |= AccessibleStates.Invisible;
                        return states;
                    }

                    if (!prop.Enabled)
                        states |= AccessibleStates.Unavailable;
                    // Only the value cell is focusable, since it is the only cell that can open an
                    // editor.
                    if (column == GridColumn.Value)
                        states |= AccessibleStates.Focusable;

                    return states;
                }
            }

            public override Rectangle Bounds
            {
                get
                {
                    // Label and value rectangles are both taken from the row's item rectangle,
                    // then get the same toolbar offset and screen conversion as the row.
                    var pEnum = parent.PropertyEnumerator.GetVisibleDeepEnumerator();

                    Rectangle itemRect = Editor.GetItemRect(pEnum);
                    Rectangle rect;
                    if (column == GridColumn.Label)
                        rect = prop.GetLabelColumnRect(itemRect, pEnum);
                    else
                        rect = prop.GetValueRect(itemRect);

                    return parent.RecalcToolBar(rect);
                }
            }

            public override string Value
            {
                get
                {
                    // The label cell reads as the property's display name.
                    if (column == GridColumn.Label)
                        return prop.DisplayName;

                    var value = prop.Value;
                    if (value != null)
                    {
                        string display = value.DisplayString;

                        // A property that also has a unit value gets the unit appended after a
                        // space, e.g. 12 and ms give "12 ms".
                        var unitValue = prop.GetValue("unit");
                        if (unitValue != null)
                        {
                            display = string.Format("{0} {1}", display, unitValue.DisplayString);
                        }

                        return display;
                    }

                    // Without a value, a root category reports its category text and any other
                    // property reports null.
                    var category = prop as RootCategory;
                    if (category != null)
                    {
                        return category.ValueText;
                    }

                    return null;
                }
            }

            public override AccessibleObject Navigate(AccessibleNavigation navdir)
            {
                // Cells are addressed 0 and 1 within their row. Down from the label reaches the
                // value cell, while Down from the value or Up from the label asks for index 2 or
                // -1 and gets null.
                int id = (column == GridColumn.Label ? 0 : 1);
                switch (navdir)
                {
                    case AccessibleNavigation.Down:
                    case AccessibleNavigation.Next:
                        return Parent.GetChild(id + 1);

                    case AccessibleNavigation.Up:
                    case AccessibleNavigation.Previous:
                        return Parent.GetChild(id - 1);
                }

                return null;
            }

            public override AccessibleObject Parent { get { return parent; } }

            public override void DoDefaultAction()
            {
                // Only the value cell of a property that has a feel can be edited, and only while
                // its row is fully visible.
                if (!HasInPlaceCtrl)
                    return;

                if (parent.IsVisible)
                {
                    // Any in-place control still showing is hidden first. The feel then shows its
                    // control over this cell's value rectangle, and that control takes focus.
                    Control control = Editor.InPlaceControl;
                    if (control != null)
                    {
                        if (control.Visible)
                            control.Hide();
                    }
                    var pEnum = parent.PropertyEnumerator;
                    control = prop.Feel.ShowControl(prop.GetValueRect(Editor.GetItemRect(pEnum)), pEnum);
                    control.Focus();
                }
            }

            public override string DefaultAction
            {
                get
                {
                    if (HasInPlaceCtrl)
                    {
                        return "Edit";
                    }
                    return base.DefaultAction;
                }
            }

            /// <summary>
            /// Shared by DefaultAction and DoDefaultAction so that the advertised Edit action and
            /// the edit itself agree.
            /// </summary>
            private bool HasInPlaceCtrl { get { return column == GridColumn.Value && prop.Feel != null; } }

            private PropertyEditor Editor { get { return prop.ParentGrid as PropertyEditor; } }
        }
    }

    /// <summary>
    /// Represents a simple one to one key-pair vs value-pair dictionary.
    /// </summary>
    internal class PropertiesBiDictionary<TKey, TVal>
    {
        /// <summary>
        /// Add, the indexer setters and Clear write both dictionaries together, so each key maps to
        /// one value and back.
        /// </summary>
        private Dictionary<TKey, TVal> keyValDict = new Dictionary<TKey, TVal>();
        private Dictionary<TVal, TKey> valKeyDict = new Dictionary<TVal, TKey>();

        /// <summary>
        /// Returns the value associated to the specified key
        /// </summary>
        public TVal this[TKey key]
        {
            // The two indexers differ only by parameter type; here an int looks up an enumerator
            // and an enumerator looks up its int.
            get { return keyValDict[key]; }
            set
            {
                keyValDict[key] = value;
                valKeyDict[value] = key;
            }
        }

        /// <summary>
        /// Returns the key associated to the specified value
        /// </summary>
        public TKey this[TVal val]
        {
            get { return valKeyDict[val]; }
            set
            {
                valKeyDict[val] = value;
                keyValDict[value] = val;
            }
        }

        public void Add(TKey key, TVal value)
        {
            // A duplicate key or value makes Dictionary.Add throw ArgumentException.
            keyValDict.Add(key, value);
            valKeyDict.Add(value, key);
        }

        public bool ContainsKey(TKey key)
        {
            return keyValDict.ContainsKey(key);
        }

        public bool ContainsValue(TVal value)
        {
            // Checks the values of the forward dictionary with a linear scan.
            return keyValDict.ContainsValue(value);
        }

        public void Clear()
        {
            keyValDict.Clear();
            valKeyDict.Clear();
        }

        /// <summary>
        /// Counted from the forward dictionary.
        /// </summary>
        public int Count { get { return keyValDict.Count; } }
    }

    /// <summary>
    /// Defines the accessible names.
    /// </summary>    
    public static class AccessibleNames
    {
        /// <summary>
        /// The accessible name for the property editor (grid). 
        /// </summary>
        public static readonly string PropertyEditor = "dsPropertyEditor";
        /// <summary>
        /// The accessible name for the property editor toolbar.
        /// </summary>
        public static readonly string PropertyGridToolBar = "dsPropertyGridToolBar";
        /// <summary>
        /// The accessible name for the inplace edit control.
        /// </summary>
        public static readonly string InPlaceEdit = "dsPropInPlaceEdit";
        /// <summary>
        /// The accessible name for the inplace edit button control.
        /// </summary>
        public static readonly string InPlaceEditButton = "dsPropInPlaceEditButton";
        /// <summary>
        /// The accessible name for the inplace button control.
        /// </summary>
        public static readonly string InPlaceButton = "dsPropInPlaceButton";
        /// <summary>
        /// The accessible name for the inplace checkbox control.
        /// </summary>
        public static readonly string InPlaceCheckbox = "dsPropInPlaceCheckbox";
        /// <summary>
        /// The accessible name for the inplace radiobutton control.
        /// </summary>
        public static readonly string InPlaceRadioButton = "dsPropInPlaceRadioButtonGroup";
        /// <summary>
        /// The accessible name for the inplace dropdown control. 
        /// </summary>
        public static readonly string InPlaceDropDownList = "dsPropInPlaceDropDownList";
    }
}
