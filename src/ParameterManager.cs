namespace torneTec.Common.PropertyConfiguration
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;

  using System.ComponentModel;

  using VisualHint.SmartPropertyGrid;
  using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

  using torneTec.Common.MessageHandler;
  using torneTec.Common.PropertyConfiguration.Messages;
  using torneTec.Common.PropertyConfiguration.Adapter;
  using torneTec.Common.PropertyConfiguration.Controls;

  /// <summary>
  /// Fills a PropertyEditor from a tree of property nodes and keeps a map from each item to its
  /// grid row, so that later change notifications refresh only the affected row instead of
  /// repopulating.
  /// </summary>
  internal sealed class ParameterManager : IParameterManager, IDisposable
  {
    /// <summary>
    /// Name of the propertydescriptor container
    /// </summary>
    internal const string PropertyDescriptorContainerName = "Value";

    internal const string UnitPropertyName = "Unit";

    /// <summary>
    /// Row identifier handed to the grid for each appended row; reset to 0 on every Populate and
    /// incremented once per root category, sub category, property or link row.
    /// </summary>
    private int id;
    /// <summary>
    /// Guards propertyMap and ShowProperty. AddPropertyItemToMap writes the map without taking this
    /// lock, so it relies on Populate running on the same thread as Update.
    /// </summary>
    private readonly object lockObject = new object();
    private PropertyEditor grid;
    private IPropertyConfiguratorContext configuratorContext;
    private bool isDisposed;
    private bool populateInProgress;
    /// <summary>
    /// One entry per item; a duplicate item overwrites the earlier row, so only its last row
    /// receives updates.
    /// </summary>
    private Dictionary<IPropertyItem, PropertyEnumerator> propertyMap;

    private delegate void UpdateProperty(IPropertyItem propertyItem, PropertyItemChangeStates changeState);

    /// <summary>
    /// Initializes a new instance of the <see cref="ParameterManager"/> class.
    /// </summary>
    /// <param name="grid">The grid.</param>
    /// <param name="configuratorContext">The configuration context.</param>
    /// <exception cref="System.ArgumentNullException">grid</exception>
    public ParameterManager(PropertyEditor grid, IPropertyConfiguratorContext configuratorContext)
    {
      // configuratorContext is not checked here, yet Populate and Update dereference it, so a null
      // context fails only on first use.
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }

      this.grid = grid;
      this.configuratorContext = configuratorContext;
      this.propertyMap = new Dictionary<IPropertyItem, PropertyEnumerator>(100);
    }

    /// <summary>
    /// Gets a value indicating whether the populate cycle is in progress.
    /// </summary>
    /// <value><c>true</c> if the populate cycle is on progress; otherwise, <c>false</c>.</value>
    public bool PopulateInProgress
    {
      get { return this.populateInProgress; }
    }

    /// <summary>
    /// Populates the grid to the specified root nodes.
    /// </summary>
    /// <param name="rootNodes">The root nodes.</param>
    /// <remarks>
    /// Grid.Clear has a restriction: even the grid is set to invisible, Grid.Clear will first create a display object and initializes it with data.
    /// This results in the behaviour, that the grid is not really visible.</remarks>
    public void Populate(ICollection<IPropertyNode> rootNodes)
    {
      if (rootNodes == null)
      {
        throw new ArgumentNullException("rootNodes");
      }

      try
      {
        // Set before anything else so that Update calls arriving during population are ignored;
        // the finally block resets it even when population throws.
        this.populateInProgress = true;

        // Messages submitted while populating, such as the empty-list notice and format errors,
        // are collected inside this message context.
        using (this.configuratorContext.MessageWrapper.CreateContext())
        {
          // An empty list is not an error: the notice is submitted and the grid is still cleared,
          // leaving it empty.
          if (rootNodes.Count == 0)
          {
            this.configuratorContext.MessageWrapper.Submit(new EmptyParameterList());
          }

          // Clear event table
          this.ClearPropertyMap();

          // Clearing the map first means any Update that slips through finds no row and returns,
          // rather than touching rows about to be removed.
          this.grid.SuspendLayout();
          this.grid.BeginUpdate();
          var displayMode = this.grid.DisplayMode;

          // The original mode is kept in displayMode and restored after population, so the user's
          // view setting survives a repopulate.
          if (displayMode != PropertyGrid.DisplayModes.Categorized)
          {
            // Temporarily switch to categorized display mode while populating
            this.grid.DisplayMode = PropertyGrid.DisplayModes.Categorized;
          }

          this.grid.Clear();
          // Ids restart at 0 because Clear removes every row that could hold an earlier id.
          this.id = 0;

          foreach (var rootNode in rootNodes)
          {
            var propEnum = this.AddRootCategory(rootNode);
            this.PopulateNode(rootNode, propEnum);
          }

          // Starts from the first displayed row; in categorized mode the loop below skips category
          // rows so the first real parameter gets selected.
          var pe = this.grid.FirstDisplayedProperty.MoveFirst();

          if (displayMode == PropertyGrid.DisplayModes.Categorized)
          {
            // Stops at the first row that is neither a root nor a sub category, or at RightBound
            // when there are only categories.
            while (pe != pe.RightBound)
            {
              if (pe != null)
              {
                if (pe.Property is RootCategory || pe.Property is SubCategory)
                {
                  pe.MoveNext();
                }
                else
                {
                  break;
                }
              }
            }
          }

          // Select first parameter
          this.grid.SelectProperty(pe);

          // Set back to saved display mode
          if (this.grid.DisplayMode != displayMode)
          {
            // Focus returns to the navigator control only when the mode had to be switched back.
            this.grid.DisplayMode = displayMode;
            this.configuratorContext.Configurator.ConfiguratorUserControl.PropertyNavigatorCtrl.Focus();
          }

          // Adjust columns (avoid ugly jitter after adding long property names)
          this.grid.AdjustLabelColumn();

          // Ensure that first element is visible
          this.grid.EnsureVisible(this.grid.FirstDisplayedProperty);

          // An exception during population ends the update and the layout in the catch below.
          this.grid.EndUpdate();
          this.grid.ResumeLayout();
          this.grid.Refresh();
        }
      }
      catch
      {
        this.grid.EndUpdate();
        this.grid.ResumeLayout();
        throw;
      }
      finally
      {
        this.populateInProgress = false;
      }
    }

    /// <summary>
    /// Populates the main node.
    /// </summary>
    /// <param name="root">The root.</param>
    /// <param name="catEnum">The category enumerator.</param>
    private void PopulateNode(IPropertyNode root, PropertyEnumerator catEnum)
    {
      // Items that are not IPropertyValue are treated as sub nodes. A hyperlink control takes
      // precedence over grouping, and grouped values go through their own path.
      foreach (var propertyItem in root.PropertyItems)
      {
        var propertyValue = propertyItem as IPropertyValue;

        if (propertyValue != null)
        {
          var hyperlinkCtrl = propertyValue.PropertyControl as PropertyHyperlinkCtrl;

          if (hyperlinkCtrl == null)
          {
            var groupedPropertyValue = propertyValue as IPropertyValueGrouped;

            if (groupedPropertyValue == null)
            {
              this.AddProperty(propertyValue, catEnum);
            }
            else
            {
              this.AddGroupedProperty(groupedPropertyValue, catEnum);
            }
          }
          else
          {
            this.AddHyperlinkProperty(propertyValue, catEnum);
          }
        }
        else
        {
          this.AddSubCategory(propertyItem as IPropertyNode, catEnum);
        }
      }
    }

    /// <summary>
    /// Adds the root category.
    /// </summary>
    /// <param name="propertyNode">The root node.</param>
    /// <returns>Root category.</returns>
    private PropertyEnumerator AddRootCategory(IPropertyNode propertyNode)
    {
      // Root categories take their display name from the node. A node value, when present, is
      // shown formatted in the category header.
      var propEnum = this.grid.AppendRootCategory(this.id++, propertyNode.DisplayName);
      var property = propEnum.Property;

      if (propertyNode.Value != null)
      {
        this.AddCategoryValue(propertyNode, property);
      }

      this.SetCommonData(propertyNode, propEnum);

      // Expansion is applied after SetCommonData, so the row is already mapped and carries its
      // visibility and enabled state.
      this.grid.ExpandProperty(propEnum, propertyNode.Expanded);

      return propEnum;
    }

    /// <summary>
    /// Adds the sub category.
    /// </summary>
    /// <param name="propertyNode">The propertynode.</param>
    /// <param name="parentEnum">The parent enumerator.</param>
    /// <returns>Parent enumerator.</returns>
    private PropertyEnumerator AddSubCategory(IPropertyNode propertyNode, PropertyEnumerator parentEnum)
    {
      // The sub category row is created before its children are populated, so children receive
      // higher ids than their parent.
      var propEnum = this.grid.AppendSubCategory(parentEnum, this.id++, propertyNode.DisplayName);
      var newProperty = propEnum.Property;

      if (propertyNode.Value != null)
      {
        this.AddCategoryValue(propertyNode, newProperty);
      }

      this.SetCommonData(propertyNode, propEnum);

      // Children are added before expanding so the expand call covers the complete subtree.
      this.PopulateNode(propertyNode, propEnum);
      this.grid.ExpandProperty(propEnum, propertyNode.Expanded);

      return propEnum;
    }

    /// <summary>
    /// Adds a property to the given parent enumerator.
    /// </summary>
    /// <param name="propertyValue">The property value.</param>
    /// <param name="parentEnum">The parent category.</param>
    /// <returns>Property enumerator.</returns>
    private PropertyEnumerator AddProperty(IPropertyValue propertyValue, PropertyEnumerator parentEnum)
    {
      // Attributes are computed before the row exists because the grid takes them at append time,
      // for example the display-values list and the modified marker.
      var attributes = GetAttributes(propertyValue);

      PropertyEnumerator propEnum;

      var ptd = new PropertyItemTypeDescriptor(propertyValue);

      // The descriptor wraps the value item; the grid reads and writes it through the member named
      // by PropertyDescriptorContainerName.
      propEnum = this.grid.AppendProperty(parentEnum, this.id++, propertyValue.Name, ptd, PropertyDescriptorContainerName, propertyValue.Description, attributes);

      var newProperty = propEnum.Property;
      newProperty.Tag = propertyValue;
      // Culture is set before PreviousValue so the stored value is interpreted with the configured
      // language.
      newProperty.Value.CultureInfo = this.configuratorContext.Language;
      newProperty.Value.PreviousValue = propertyValue.Value;

      // The validator needs the feel assigned by SetLookAndFeel only indirectly: it reads the
      // control's Feel, not the grid row's.
      this.CreateValidator(propertyValue, propEnum);
      SetLookAndFeel(propertyValue, propEnum);

      // ImageIndex of -1 means no image. The grid's ImageList is the fallback only when the
      // control supplies none; with the control's own list the index is not copied here.
      if (propertyValue.ImageIndex != -1)
      {
        var imagesCtrl = propertyValue.PropertyControl as IPropertyImages;

        // if no explicit ImageList was set use the grid's ImageList
        if ((imagesCtrl == null || imagesCtrl.Images == null) && this.grid.ImageList != null)
        {
          newProperty.Value.ImageList = this.grid.ImageList;
          newProperty.Value.ImageSize = this.grid.ImageList.ImageSize;
          newProperty.Value.ImageIndex = propertyValue.ImageIndex;
        }
        else if (imagesCtrl != null && imagesCtrl.Images != null)
        {
          var imageList = imagesCtrl.Images;

          newProperty.Value.ImageList = imageList;
          newProperty.Value.ImageSize = imageList.ImageSize;
        }
      }

      newProperty.Value.BackColor = propertyValue.ValueBackColor;
      newProperty.Value.ForeColor = propertyValue.ValueForeColor;
      newProperty.Value.ReadOnly = propertyValue.ReadOnly;

      // Done last because SetCommonData also registers the row in the map, and Update may then
      // touch a fully configured row.
      this.SetCommonData(propertyValue, propEnum);

      return propEnum;
    }

    /// <summary>
    /// Adds the grouped property.
    /// </summary>
    /// <param name="groupedProperty">The grouped property value.</param>
    /// <param name="catEnum">The category enumerator.</param>
    /// <returns>Property enumerator.</returns>
    private PropertyEnumerator AddGroupedProperty(IPropertyValueGrouped groupedProperty, PropertyEnumerator catEnum)
    {
      var attributes = GetAttributes(groupedProperty);
      PropertyEnumerator propEnum;

      // Linked groups get a string parent row that the grid keeps in sync with its children
      // (NoLinkWithChildren = false). Unlinked groups are ordinary properties whose children stay
      // independent.
      if (groupedProperty.Linked)
      {
        propEnum = this.grid.AppendManagedProperty(catEnum, this.id++, groupedProperty.Name, typeof(string), string.Empty, groupedProperty.Description, attributes);

        propEnum.Property.Value.NoLinkWithChildren = false;
        // Culture must be set before children are appended, otherwise the parent's combined value
        // is built with the wrong formatting.
        propEnum.Property.Value.CultureInfo = this.configuratorContext.Language;    // <= CultureInfo must be set before values of properties are added else incorrect values (+ exceptions) will be displayed

        foreach (var pv in groupedProperty.PropertyValues)
        {
          var pvGrouped = pv as IPropertyValueGrouped;

          if (pvGrouped == null)
          {
            this.AddProperty(pv, propEnum);
          }
          else
          {
            // Recursivley add all other grouped properties
            this.AddGroupedProperty(pvGrouped, propEnum);
          }
        }

        // The feel is set after the children are added, on the managed parent row only.
        propEnum.Property.Feel = this.grid.GetRegisteredFeel("edit");
        this.SetCommonData(groupedProperty, propEnum);

        // Display adjusted value
        groupedProperty.Value = propEnum.Property.Value.DisplayString;
      }
      else
      {
        propEnum = this.AddProperty(groupedProperty, catEnum);
        propEnum.Property.Value.NoLinkWithChildren = true;

        foreach (var pv in groupedProperty.PropertyValues)
        {
          var pvGrouped = pv as IPropertyValueGrouped;

          if (pvGrouped == null)
          {
            this.AddProperty(pv, propEnum);
          }
          else
          {
            // Recursivley add all other grouped properties
            this.AddGroupedProperty(pvGrouped, propEnum);
          }
        }
      }

      // Grouped rows always start expanded, whatever the item's Expanded flag says.
      this.grid.ExpandProperty(propEnum, true);

      return propEnum;
    }

    /// <summary>
    /// Link rows store the item in Tag and are mapped like any other row, but get no value,
    /// validator or look.
    /// </summary>
    private PropertyEnumerator AddHyperlinkProperty(IPropertyValue propertyValue, PropertyEnumerator parentEnum)
    {
      var propEnum = this.grid.AppendHyperLinkProperty(parentEnum, this.id++, propertyValue.DisplayName, propertyValue.Description);
      var property = propEnum.Property;
      property.Tag = propertyValue;

      this.SetCommonData(propertyValue, propEnum);

      return propEnum;
    }

    /// <summary>
    /// Sets common property attributes.
    /// </summary>
    /// <param name="propertyItem">The property item.</param>
    /// <param name="propertyEnum">The property enumerator.</param>
    private void SetCommonData(IPropertyItem propertyItem, PropertyEnumerator propertyEnum)
    {
      var property = propertyEnum.Property;

      // Color.Empty means "not set", so the grid's default color is left alone instead of being
      // overwritten.
      if (propertyItem.BackColor != Color.Empty)
      {
        property.BackColor = propertyItem.BackColor;
      }

      property.Comment = propertyItem.Description;
      property.DisplayName = propertyItem.DisplayName;

      if (propertyItem.ForeColor != Color.Empty)
      {
        property.ForeColor = propertyItem.ForeColor;
      }

      property.ImageIndex = propertyItem.ImageIndex;
      property.Tag = propertyItem;
      property.Font = propertyItem.Font;

      // Enabled and visible state are applied on creation too, so a hidden item starts hidden
      // without needing a later Update.
      this.grid.EnableProperty(propertyEnum, propertyItem.Enabled);
      this.grid.ShowProperty(propertyEnum, propertyItem.Visible);

      this.AddPropertyItemToMap(propertyItem, propertyEnum);
    }

    /// <summary>
    /// Creates the validator.
    /// </summary>
    /// <param name="propertyValue">The property value item.</param>
    /// <param name="propertyEnum">The property enumerator.</param>
    /// <remarks>
    /// Only line edit and updown assigns PropertyValueRangeValidator.
    /// </remarks>
    private void CreateValidator(IPropertyValue propertyValue, PropertyEnumerator propertyEnum)
    {
      // Without a range, no validator is assigned; on a Range update the previous validator is
      // then removed.
      var range = propertyValue.Range;

      // Check if property is constrained to a value

      if (range != null)
      {
        PropertyValidatorBase validator = null;

        var propertyCtrl = propertyValue.PropertyControl;

        if (propertyCtrl != null)
        {
          // Only string values get length validation, and only for text-edit feels. Strings with
          // other feels fall through to the generic range validator below.
          if (propertyValue.Value.GetType() == typeof(string))
          {
            switch (propertyCtrl.Feel)
            {
              case PropertyValueFeel.FeelEdit:
              case PropertyValueFeel.FeelEditButton:
              case PropertyValueFeel.FeelEditPassword:
              case PropertyValueFeel.FeelMultilineEdit:
              case PropertyValueFeel.FeelEditList:
                validator = new PropertyValueTextRangeValidator(propertyEnum, range, this.configuratorContext.Configurator.ValidatePropertyChange);
                break;
            }
          }
          else if (propertyCtrl.Feel == PropertyValueFeel.FeelTrackbar || propertyCtrl.Feel == PropertyValueFeel.FeelUpDown)
          {
            // Trackbar and up-down feels get a min/max validator. Other non-string feels fall
            // through to the generic validator.
            validator = new MinMaxValidator(propertyEnum, range);
          }
        }
        else
        {
          // This throws if Value is null, because GetType is called on it; the same applies in the
          // branch above.
          if (propertyValue.Value.GetType() == typeof(string))
          {
            validator = new PropertyValueTextRangeValidator(propertyEnum, range, this.configuratorContext.Configurator.ValidatePropertyChange);
          }
        }
          
        if (validator == null)
        {
          var parentGroup = propertyValue.Parent as IPropertyValueGrouped;

          // Children of a linked group need the grouped validator, since their edits arrive
          // through the parent row.
          if (parentGroup == null || !parentGroup.Linked)
          {
            validator = new PropertyValueRangeValidator(propertyEnum, propertyValue.Range);
          }
          else
          {
            validator = new PropertyValueGroupedRangeValidator(propertyEnum, propertyValue.Range);
          }
        }            

        propertyEnum.Property.Value.Validator = validator;
      }
      else
      {
        propertyEnum.Property.Value.Validator = null;
      }
    }

    /// <summary>
    /// Gets the display attributes.
    /// </summary>
    /// <param name="propertyValue">The property value item.</param>
    /// <returns>Attributes array.</returns>
    private static Attribute[] GetAttributes(IPropertyValue propertyValue)
    {
      // Only controls deriving from PropertyDisplayValueBase provide a fixed list of displayed
      // values.
      var propCtrl = propertyValue.PropertyControl as PropertyDisplayValueBase;

      List<Attribute> attributes = new List<Attribute>(1);

      if (propCtrl != null && propCtrl.DisplayValues != null)
      {
        var displayValues = new string[propCtrl.DisplayValues.Count];
        propCtrl.DisplayValues.CopyTo(displayValues, 0);
        attributes.Add(new PropertyValueDisplayedAsAttribute(displayValues));
      }

      // A null default value differs from any real value, so the grid shows a row as modified
      // whenever Modified is not None.
      if (propertyValue.Modified != ModificationType.None)
      {
        attributes.Add(new DefaultValueAttribute((string)null));
      }

      return attributes.ToArray();
    }

    /// <summary>
    /// Sets the look and feel.
    /// </summary>
    /// <param name="propertyValue">The property value.</param>
    /// <param name="propertyEnum">The property enumerator.</param>
    private static void SetLookAndFeel(IPropertyValue propertyValue, PropertyEnumerator propertyEnum)
    {
      var propertyControl = propertyValue.PropertyControl;
      var property = propertyEnum.Property;

      if (propertyControl != null)
      {
        // With a unit, PropertyUnitLook replaces the control's own look, so unit and control look
        // are never combined.
        if (string.IsNullOrEmpty(propertyValue.Unit))
        {
          // use look for control
          property.Look = PropertyLookMapper.GetLook(propertyControl, propertyEnum.Property);
        }
        else
        {
          // add extra dummy value to pass unit directly.
          property.AddValue("unit", propertyValue, UnitPropertyName, null);
          property.Look = new PropertyUnitLook();      // use special look that displays unit
        }

        // The feel is set in both cases, so unit rows keep the control's editing behavior.
        property.Feel = PropertyFeelMapper.GetFeel(propertyEnum, propertyControl);
      }
      else
      {
        // add extra unit value
        if (!string.IsNullOrEmpty(propertyValue.Unit))
        {
          // add extra dummy value to pass unit directly.
          property.AddValue("unit", propertyValue, UnitPropertyName, null);
          property.Look = new PropertyUnitLook();      // use special look that displays unit
        }
      }
    }

    private void AddCategoryValue(IPropertyNode propertyNode, Property property)
    {
      var formattedValue = string.Empty;
      var value = propertyNode.Value;

      try
      {
        // A bad DisplayValueFormat falls back to plain culture formatting and submits a format
        // error naming the node, rather than failing population.
        formattedValue = FormatHelper.FormatValueToString(propertyNode.Value, this.configuratorContext.Language, propertyNode.DisplayValueFormat);
      }
      catch (FormatException)
      {
        // Format value by default!
        formattedValue = string.Format(this.configuratorContext.Language, "{0}", value);

        this.configuratorContext.MessageWrapper.Submit(new ParameterFormatError(propertyNode.DisplayName));
      }

      // Only root categories show a value; for sub categories the formatted text is computed and
      // then discarded.
      var rootCategory = property as RootCategory;
      if (rootCategory != null)
      {
        rootCategory.ValueText = formattedValue;
      }
    }

    public void Update(IEnumerable<PropertyItemChangedEventArgs> properties)
    {
      // Changes during Populate are dropped because the rows are being rebuilt from the current
      // item state anyway.
      if (this.populateInProgress)
      {
        return;
      }

      // Marshals to the UI thread. The enumerable is consumed later, so the caller must not change
      // it meanwhile.
      if (this.grid.InvokeRequired)
      {
        this.grid.BeginInvoke(new Action<IEnumerable<PropertyItemChangedEventArgs>>(this.Update), properties);
        return;
      }

      foreach (var item in properties)
      {
        this.Update(item.Item, item.ChangeStates);
      }
    }

    /// <summary>
    /// Updates the property specified by the property item with the given change state (re-populate only the changed parts of this property).
    /// </summary>
    /// <param name="propertyItem">The property item.</param>
    /// <param name="changeState">State of the change.</param>
    private void Update(IPropertyItem propertyItem, PropertyItemChangeStates changeState)
    {
      if (propertyItem == null)
      {
        throw new ArgumentNullException("propertyItem");
      }

      // Checked before the lookup so no-op notifications cost nothing.
      if (changeState == PropertyItemChangeStates.None)
      {
        return;
      }

      // Check in the event table, if the node exists
      PropertyEnumerator propEnum;

      lock (this.lockObject)
      {
        // Items that have no row, for example after the map was cleared or before population, are
        // ignored.
        if (!this.propertyMap.TryGetValue(propertyItem, out propEnum))
        {
          return;
        }
      }

      var property = propEnum.Property;
      var propertyValue = propertyItem as IPropertyValue;

      // The range is applied first, so a new value is checked against the new range.
      if ((changeState & PropertyItemChangeStates.Range) != 0)
      {
        if (propertyValue != null)
        {
          this.CreateValidator(propertyValue, propEnum);
        }
      }

      // Requested and Dependend changes write the new value into the grid and mark the
      // configuration dirty. Triggered changes only repaint the shown text.
      if (propertyItem.Modified == ModificationType.Requested || propertyItem.Modified == ModificationType.Dependend)
      {
        if ((changeState & PropertyItemChangeStates.DisplayValues) != 0)
        {
          if (propertyValue != null)
          {
            var propCtrl = propertyValue.PropertyControl as PropertyDisplayValueBase;

            if (propCtrl != null && propCtrl.DisplayValues != null)
            {
              var displayValues = new string[propCtrl.DisplayValues.Count];
              propCtrl.DisplayValues.CopyTo(displayValues, 0);
              // Refreshed before the value is set, so a new value can match an entry in the new
              // list.
              propEnum.Property.Value.ResetDisplayedValues(displayValues);
            }
          }
        }

        if ((changeState & PropertyItemChangeStates.Value) != 0)
        {
          // Property value will be changed
          this.SetPropertyValue(property, propertyItem);

          // Mark as modified        
          property.Value.SetAttribute(new DefaultValueAttribute(property.Value.PreviousValue));

          this.configuratorContext.Configurator.SetConfigurationDirty(true);
        }

        if ((changeState & PropertyItemChangeStates.DisplayName) != 0)
        {
          property.DisplayName = propertyItem.DisplayName;
        }
      }
      else if (propertyItem.Modified == ModificationType.Triggered)
      {
        bool buttonAutoEdit = false;

        // Button controls need the real value set in the grid so an open in-place editor can show
        // it.
        if (propertyValue != null && propertyValue.PropertyControl != null && propertyValue.PropertyControl is PropertyButtonCtrl)
        {
          buttonAutoEdit = true;
        }

        // indicate, that the property items value was changed (triggered by another property)
        if (changeState == PropertyItemChangeStates.Value && !buttonAutoEdit)
        {
          this.UpdateTriggeredValue(propEnum, propertyItem);
          return;
        }

        if ((changeState & PropertyItemChangeStates.Value) != 0)
        {
          this.SetPropertyValue(propEnum.Property, propertyItem);

          if (buttonAutoEdit)
          {
            if (propEnum.Property.Selected)
            {
              if (this.grid.InPlaceControl != null)
              {
                var iipc = this.grid.InPlaceControl as IInPlaceControl;

                if (iipc != null)
                {
                  // Points the open editor at this row again and redraws it so it shows the new
                  // value without closing the edit.
                  iipc.OwnerPropertyEnumerator = propEnum;
                  this.grid.InPlaceControl.Invalidate(true);
                }
              }
            }
          }
        }
      }

      // The remaining flags apply whatever the Modified kind is, unless the triggered value-only
      // branch returned early.
      if ((changeState & PropertyItemChangeStates.ReadOnly) != 0)
      {
        if (propertyValue != null)
        {
          property.Value.ReadOnly = propertyValue.ReadOnly;
        }
      }

      if ((changeState & PropertyItemChangeStates.Enable) != 0)
      {
        this.grid.EnableProperty(propEnum, propertyItem.Enabled);
      }

      if ((changeState & PropertyItemChangeStates.Visible) != 0)
      {
        // ShowProperty takes the lock, because it can affect the row enumerators held in the map.
        lock (this.lockObject)
        {
          this.grid.ShowProperty(propEnum, propertyItem.Visible);
        }
      }
    }

    /// <summary>
    /// Updates triggered value.
    /// </summary>
    /// <param name="propEnum">The property enumerator.</param>
    /// <param name="propertyItem">The property item.</param>
    private void UpdateTriggeredValue(PropertyEnumerator propEnum, IPropertyItem propertyItem)
    {
      // A null value or any formatting exception shows "-" instead of failing, because this path
      // only paints text.
      string sValue = string.Empty;

      if (propertyItem != null && propertyItem.Value != null)
      {
        try
        {
          sValue = FormatHelper.FormatValueToString(propertyItem.Value, this.configuratorContext.Language, propertyItem.DisplayValueFormat);

          var prop = propertyItem as IPropertyValue;

          if (prop != null && !string.IsNullOrEmpty(prop.Unit))
          {
            // For example, 12.5 with unit "mm" becomes "12.5 mm", formatted with the configured
            // culture.
            sValue = string.Format(this.configuratorContext.Language, "{0} {1}", sValue, prop.Unit);
          }
        }
        catch
        {
          sValue = PropertyConfiguratorConstants.FAILED_PROPERTY_UPDATE_STRING;
        }
      }
      else
      {
        sValue = PropertyConfiguratorConstants.FAILED_PROPERTY_UPDATE_STRING;
      }

      this.grid.DrawPropertyValue(propEnum, sValue);
    }

    /// <summary>
    /// Sets the property value.
    /// </summary>
    /// <param name="property">The property.</param>
    /// <param name="propertyItem">The property item.</param>
    private void SetPropertyValue(Property property, IPropertyItem propertyItem)
    {
      // Values go through the grid's setter. Categories only update their header text, and only
      // root categories have one.
      if (propertyItem is IPropertyValue)
      {
        property.Value.SetValue(propertyItem.Value);
      }
      else
      {
        var rootCategory = property as RootCategory;

        if (rootCategory != null)
        {
          string formattedValue = FormatHelper.FormatValueToString(propertyItem.Value, this.configuratorContext.Language, propertyItem.DisplayValueFormat);
          
          // An empty formatted text keeps the previous header instead of blanking it.
          if (!string.IsNullOrEmpty(formattedValue))
          {
            rootCategory.ValueText = formattedValue;
          }
        }
      }
    }

    /// <summary>
    /// Adds the property item to map.
    /// </summary>
    /// <param name="propertyItem">The property item to add.</param>
    /// <param name="propEnum">The prop enum.</param>
    private void AddPropertyItemToMap(IPropertyItem propertyItem, PropertyEnumerator propEnum)
    {
      // The indexer overwrites, so mapping the same item again replaces its row instead of
      // throwing.
      this.propertyMap[propertyItem] = propEnum;
    }

    /// <summary>
    /// Clears the property to enumarator map.
    /// </summary>
    private void ClearPropertyMap()
    {
      lock (this.lockObject)
      {
        this.propertyMap.Clear();
      }
    }

    /// <summary>
    /// Picks the message class from the range's boundary kind and whether text-length validation
    /// applies. The range must not be null.
    /// </summary>
    internal static BaseMessage CreateValidationErrorMessage(IPropertyValue propertyValue, PropertyValidatorBase validator, object value)
    {
      BaseMessage validationMsg = null;

            IPropertyValueRange range = propertyValue.Range;

      PropertyValueTextRangeValidator rangeValidator = validator as PropertyValueTextRangeValidator;

      if (range.Boundary == RangeBoundaries.Default)
      {
        if (rangeValidator != null)
        {
          // For text, Min is reported as the length limit.
          validationMsg = new ValidationErrorTextLength(propertyValue.DisplayName, propertyValue.Range.Min);        // Use Min property
        }
        else
        {
          validationMsg = new ValidationErrorMinMax(value, propertyValue.DisplayName, propertyValue.Range.Min, propertyValue.Range.Max);
        }
      }
      else
      {
        bool leftOpen = range.Boundary == RangeBoundaries.LeftOpen;
        // The two flags together mean both ends are open. LeftOpen alone is a single flag value,
        // so leftOpen is false when RightOpen is also set.
        bool bothOpen = range.Boundary == (RangeBoundaries.LeftOpen | RangeBoundaries.RightOpen);

        if (rangeValidator != null)
        {
          if (leftOpen)
          {
            validationMsg = new ValidationErrorTextLengthLeftOpen2(propertyValue.DisplayName, propertyValue.Range.Min, propertyValue.Range.Max);     // Use Max property
          }
          else
          {
            validationMsg = new ValidationErrorTextLength(propertyValue.DisplayName, propertyValue.Range.Min);
          }
        }
        else if (bothOpen)
        {
          validationMsg = new ValidationErrorMinMaxLefRightOpen(value, propertyValue.DisplayName, propertyValue.Range.Min, propertyValue.Range.Max);
        }
        else if (leftOpen)
        {
          validationMsg = new ValidationErrorMinMaxLeftOpen(propertyValue.DisplayName, propertyValue.Range.Min, propertyValue.Range.Max, value);
        }
        else
        {
          validationMsg = new ValidationErrorMinMaxRightOpen(propertyValue.DisplayName, propertyValue.Range.Min, propertyValue.Range.Max, value);
        }
      }

      return validationMsg;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      // Idempotent: a second call does nothing. Afterwards Populate and Update fail, because grid
      // and context are null.
      if (!this.isDisposed)
      {
        this.isDisposed = true;

        this.ClearPropertyMap();

        this.grid = null;
        this.configuratorContext = null;
      }
    }
  }
}
