using System;
using System.Drawing;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;
using PropertyValue = VisualHint.SmartPropertyGrid.PropertyValue;

using torneTec.Common.MessageHandler;
using torneTec.Common.PropertyConfiguration.Adapter;
using torneTec.Common.PropertyConfiguration.Controls;
using torneTec.Common.PropertyConfiguration.Messages;
using torneTec.Common.PropertyConfiguration.Accessibility;

namespace torneTec.Common.PropertyConfiguration
{
  /// <summary>
  /// Custom VisualHint.PropertyGrid with additional features for
  /// keyboard navigation and custom look and feel of the property items
  /// </summary>
  internal class PropertyEditor : PropertyGrid, IHelpProviderInternal
  {
    #region Members

    private IPropertyConfiguratorContext configuratorContext;

    private PropertyConfigurator configurator;

    public static readonly PropertyGrid.NavigationKeyModes TabbedBrowsingMode = NavigationKeyModes.TabNavigationOnly;

    public static readonly PropertyGrid.NavigationKeyModes DefaultBrowsingMode = NavigationKeyModes.Default;

    #endregion

    #region Properties

    internal IPropertyConfiguratorContext ConfiguratorContext
    {
      get
      {
        return configuratorContext;
      }
    }

    #endregion

    #region Construction

    public PropertyEditor(IPropertyConfiguratorContext configuratorContext)
      : base()
    {
      this.configuratorContext = configuratorContext;
      this.configurator = configuratorContext.Configurator;

      this.RegisterCustomLookFeel();

      Name = AccessibleNames.PropertyEditor;
      AccessibleName = Name;

      if (Toolbar != null)
      {
        Toolbar.Name = AccessibleNames.PropertyGridToolBar;
        Toolbar.AccessibleName = Toolbar.Name;
      }

      // With this mode invalid input is reported through OnValueValidation, which turns it into
      // messages.
      ValueNotValidBehaviorMode = ValueNotValidBehaviorModes.RaiseValueValidationEvent;

      ShowDefaultValues = true;

      // add key event handler to check for user aborting the editing of an multiline textbox
      base.InternalGrid.PreviewKeyDown += new PreviewKeyDownEventHandler(InternalGrid_PreviewKeyDown);
    }
    #endregion
    #region Property change events
    /// <summary>
    /// Is called before any property value has been changed on the UI.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPropertyChanging(PropertyChangingEventArgs e)
    {
      VisualHint.SmartPropertyGrid.PropertyValue propertyValue = e.PropertyEnum.Property.Value;
      // An existing validator is kept; only properties without one get the configurator's change
      // validator.
      if (propertyValue.Validator == null)
      {
        // always use a validator before the value of a property is changed in order to prevent runtime exceptions
        e.PropertyEnum.Property.Value.Validator = new PropertyValueChangeValidator(e.PropertyEnum, configurator.ValidatePropertyChange);
      }

      base.OnPropertyChanging(e);
    }

    /// <summary>
    /// Is called after the value of a property has been changed.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;

        Property prop = e.PropertyEnum.Property;
        IPropertyValue propertyValue = prop.Tag as IPropertyValue;

        // Every property shown here is expected to carry an IPropertyValue in its Tag; a different
        // Tag throws here.
        propertyValue.Modified = ModificationType.Requested;

        // Set before the event, so a handler that commits at once (the embedded control) clears it.
        configurator.SetConfigurationDirty(true);

        PropertyValueChangedEventArgs pcArgs = new PropertyValueChangedEventArgs(propertyValue);
        configurator.OnPropertyValueChanged(pcArgs);

        // An AdditionalValueKey already set by an earlier handler is not overwritten.
        if (e.AdditionalValueKey == null)
          e.AdditionalValueKey = pcArgs;

        // The previous value becomes the new default, so the grid shows the changed value as
        // differing from what it replaced.
        if (prop.Value != null)
          prop.Value.SetAttribute(new System.ComponentModel.DefaultValueAttribute(prop.Value.PreviousValue));
      }
      finally
      {
        // The finally block restores the cursor even when a configurator handler throws.
        this.Cursor = Cursors.Default;
      }
      base.OnPropertyChanged(e);
    }

    /// <summary>
    /// Is called after a property is selected.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPropertySelected(PropertySelectedEventArgs e)
    {
      if (e.PropertyEnum.Property != null)
      {
        IPropertyItem propertyItem = e.PropertyEnum.Property.Tag as IPropertyItem;

        if (propertyItem != null)
        {
          configurator.OnPropertySelectionChanged(new PropertySelectionChangedEventArgs(propertyItem));
        }
      }
      // Only claims the active control when the grid really holds focus, so a programmatic
      // selection does not steal it.
      if (GridContainsFocus)
        SetActiveControlinUserControl();
      base.OnPropertySelected(e);
    }

    /// <summary>
    /// Is called after a property has been validated against a validator.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnValueValidation(ValueValidationEventArgs e)
    {
      Property prop = e.InvalidPropEnum.Property;
      PropertyValue propValue = prop.Value; // validated value
      object toValidate = e.ValueToValidate; // value to be validated
      string type;

      // Reason for why the validation was called
      switch (e.ValueValidationResult)
      {
        case VisualHint.SmartPropertyGrid.PropertyValue.ValueValidationResult.InvalidType:
          type = propValue.UnderlyingType.Name;
          configuratorContext.MessageWrapper.Submit(new InvalidParameterType(prop.DisplayName, toValidate, type));
          break;

        case VisualHint.SmartPropertyGrid.PropertyValue.ValueValidationResult.BadPropertyEnumerator:
          configuratorContext.MessageWrapper.Submit(new UnexpectedConfigurationError());
          break;

        // The update session begun during the change is ended while messages are raised, then a
        // new one is started so the grid's own later EndUpdate stays balanced.
        case VisualHint.SmartPropertyGrid.PropertyValue.ValueValidationResult.OutsideOfAcceptableRange:
          PropertyValueChangeValidator valChangeValidator = prop.Value.Validator as PropertyValueChangeValidator;
          IPropertyValue propValueItem = prop.Tag as IPropertyValue;
          try
          {
            // end updating from method OnPropertyChanging and start new updating
            base.EndUpdate();
            // Validators other than the configurator's change validator produce a standard error
            // message; the change validator reports through PropertyValidationFail instead, which
            // may be unset.
            if (valChangeValidator == null)
            {
              BaseMessage err = ParameterManager.CreateValidationErrorMessage(propValueItem, propValue.Validator, toValidate);

              configuratorContext.MessageWrapper.Submit(err);
            }
            else if (configurator.PropertyValidationFail != null)
            {
              configurator.PropertyValidationFail(propValueItem, toValidate);
            }
          }
          finally
          {
            // start new updating
            base.BeginUpdate();
          }
          break;
      }
      base.OnValueValidation(e);
    }

    /// <summary>
    /// Is called when the commit ends.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnEndCommitChanges(CommitChangesEventArgs e)
    {
      PropertyValue propertyValue = e.PropertyEnum.Property.Value;
      if (propertyValue.Validator is PropertyValueChangeValidator)
        propertyValue.Validator = null;
      base.OnEndCommitChanges(e);
    }
    #endregion

    #region Property click event
    /// <summary>
    /// Signals that the property hyperlink has been clicked.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnHyperLinkPropertyClicked(PropertyHyperLinkClickedEventArgs e)
    {
      IPropertyValue propertyValue = e.PropertyEnum.Property.Tag as IPropertyValue;
      if (propertyValue != null)
      {
        // please do not change the sequence.
        // in other case SetParameter event will be called twice.
        configurator.OnPropertyButtonClicked(new PropertyButtonClickedEventArgs(propertyValue));
      }
      base.OnHyperLinkPropertyClicked(e);
    }

    /// <summary>
    /// Signals that the property button has been clicked.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPropertyButtonClicked(VisualHint.SmartPropertyGrid.PropertyButtonClickedEventArgs e)
    {
      IPropertyValue propertyValue = e.PropertyEnum.Property.Tag as IPropertyValue;
      PropertyButtonClickedEventArgs pcArgs = new PropertyButtonClickedEventArgs(propertyValue);
      configurator.OnPropertyButtonClicked(pcArgs);

      base.OnPropertyButtonClicked(e);
    }

    /// <summary>
    /// Is called after a property in the property grid has been expanded or collapsed.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPropertyExpanded(PropertyExpandedEventArgs e)
    {
      PropertyItemBase item = e.PropertyEnum.Property.Tag as PropertyItemBase;
      if (item != null)
      {
        // Keeps the model item's expanded state in step with the grid.
        item.Expanded = e.Expanded;
      }
      base.OnPropertyExpanded(e);
    }
    #endregion
    #region Property style
    /// <summary>
    /// Is called when the up/down button of a hoster control has been clicked.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPropertyUpDown(PropertyUpDownEventArgs e)
    {
      Property prop = e.PropertyEnum.Property;
      IPropertyValue propertyValue = prop.Tag as IPropertyValue;

      // Only properties with a range get custom stepping; others keep the grid's default
      // behaviour.
      if (propertyValue != null && propertyValue.Range != null)
      {
        // The displayed string is converted to a value, stepped by the range and converted back,
        // so the range decides step size and limits.
        object value = prop.Value.ConvertDisplayedStringToValue(e.Value);
        object newVal;

        // increase value
        if (e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.Up)
          newVal = propertyValue.Range.Increase(value);
        else
          newVal = propertyValue.Range.Decrease(value);

        e.Value = e.PropertyEnum.Property.Value.ConvertValueToDisplayedString(newVal);
      }
      base.OnPropertyUpDown(e);
    }

    /// <summary>
    /// Is called when an inplace control has been created.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnInPlaceCtrlCreated(InPlaceCtrlCreatedEventArgs e)
    {
      Control inPlaceCtrl = e.InPlaceCtrl;
      PropInPlaceTextbox ipt = inPlaceCtrl as PropInPlaceTextbox;
      if (ipt != null)
      {
        ipt.AccessibleName = AccessibleNames.InPlaceEdit;
        // The textbox name is taken from the accessible name just set.
        ipt.Name = inPlaceCtrl.AccessibleName;
      }
      else if (string.IsNullOrEmpty(inPlaceCtrl.AccessibleName))
      {
        inPlaceCtrl.AccessibleName = "ds" + inPlaceCtrl.GetType().Name;
        inPlaceCtrl.Name = inPlaceCtrl.AccessibleName;
      }

      base.OnInPlaceCtrlCreated(e);
    }

    /// <summary>
    /// Is called when an inplace control becomes visible.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnInPlaceCtrlVisible(InPlaceCtrlVisibleEventArgs e)
    {
      IInPlaceControl ctrl = e.InPlaceCtrl as IInPlaceControl;

      PropInPlaceTextbox propEdit = ctrl as PropInPlaceTextbox;
      if (propEdit != null)
      {
        Property prop = e.PropertyEnum.Property;
        if (propEdit.Multiline)
        {
          IPropertyValue propValue = prop.Tag as IPropertyValue;
          // The Tag is dereferenced without a null check, so multiline properties must carry an
          // IPropertyValue.
          PropertyMultilineTextboxCtrl textCtrl = propValue.PropertyControl as PropertyMultilineTextboxCtrl;

          if (textCtrl != null)
          {
            propEdit.AcceptsReturn = textCtrl.AcceptsReturn;
          }

          // Height is fitted to the text; a vertical scrollbar appears only when the row cap was
          // reached.
          bool isEqualToMaxRows = UpdateHeightMultiplier(prop, true);
          if (isEqualToMaxRows)
            propEdit.ScrollBars = ScrollBars.Vertical;
        }

        PropertyValueTextRangeValidator textRangeValidator = e.PropertyEnum.Property.Value.Validator as PropertyValueTextRangeValidator;
        if (textRangeValidator != null)
        {
          int max;
          // A text range validator with only a maximum limits typing length; the maximum must
          // parse as an int.
          if (textRangeValidator.MaxOnly && int.TryParse(textRangeValidator.Range.Max.ToString(), out max))
            propEdit.MaxLength = max;
        }

      }
      else if (ctrl is PropInPlaceUpDown)
      {
        // Up-down and date controls commit on leaving the editor; checkbox and radio button commit
        // at once.
        ctrl.RealtimeChange = false;
      }
      else if (ctrl is PropInPlaceButton)
      {
        PropInPlaceButton propBtn = ctrl as PropInPlaceButton;

        IPropertyValue propValue = e.PropertyEnum.Property.Tag as IPropertyValue;
        PropertyButtonCtrl btnCtrl = propValue.PropertyControl as PropertyButtonCtrl;

        if (btnCtrl != null)
        {
          propBtn.ButtonText = btnCtrl.ButtonText;
        }
      }
      else if (ctrl is PropInPlaceCheckbox)
      {
        ctrl.RealtimeChange = true;
      }
      else if (ctrl is PropInPlaceDateTime)
      {
        ctrl.RealtimeChange = false;

        IPropertyValue propValue = e.PropertyEnum.Property.Tag as IPropertyValue;
        PropertyDateTimeCtrl dateCtrl = propValue.PropertyControl as PropertyDateTimeCtrl;

        if (dateCtrl != null)
        {
          ((PropInPlaceDateTime)ctrl).ShowUpDown = dateCtrl.ShowUpDown;
        }
      }
      else if (ctrl is PropInPlaceRadioButton)
      {
        ctrl.RealtimeChange = true;
      }
      base.OnInPlaceCtrlVisible(e);
    }

    /// <summary>
    /// Is called when an inplace control has been hidden.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnInPlaceCtrlHidden(InPlaceCtrlVisibleEventArgs e)
    {
      PropInPlaceTextbox ctrl = e.InPlaceCtrl as PropInPlaceTextbox;

      if (ctrl != null)
      {
        Property prop = e.PropertyEnum.Property;
        if (ctrl.Multiline)
        {
          // The height is fitted again to the committed text once editing ends.
          UpdateHeightMultiplier(prop, true);

          if (ctrl.ScrollBars != ScrollBars.None)
            ctrl.ScrollBars = ScrollBars.None;
        }

        // The textbox instance is reused for other properties, so the limits set for this one are
        // reset.
        ResetToDefaults(ctrl);
      }

      base.OnInPlaceCtrlHidden(e);
    }
    #endregion
    #region Key and Mouse Events

    /// <summary>
    /// Get called when the property editor gets the focus
    /// </summary>
    /// <param name="e"></param>
    protected override void OnGotFocus(EventArgs e)
    {
      SetActiveControlinUserControl();
      base.OnGotFocus(e);
    }

    /// <summary>
    /// Get called when clicking into the property editor
    /// </summary>
    /// <param name="e"></param>
    protected override void OnClick(EventArgs e)
    {
      SetActiveControlinUserControl();
      base.OnClick(e);
    }

    /// <summary>
    /// Get called when mouse is down 
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      SetActiveControlinUserControl();
      base.OnMouseDown (e);
    }

    /// <summary>
    /// Tells a top-level window implementing IActiveControl that this editor is now active; other
    /// windows are left alone.
    /// </summary>
    private void SetActiveControlinUserControl()
    {
      Control top = TopLevelControl;
      if (top != null)
      {
        IActiveControl ac = top as IActiveControl;
        if (ac != null)
          ac.SetActiveControl(this);
      }
    }

    #endregion

    #region IHelpProviderInternal Members

    public int GetHelpIndex()
    {
      int helpId = -1;
      // Assumes a property is selected; returns -1 when its Tag carries no IPropertyValue.
      IPropertyValue propertyValue = SelectedPropertyEnumerator.Property.Tag as IPropertyValue;
      if (propertyValue != null)
        helpId = propertyValue.HelpId;

      return helpId;
    }

    #endregion

    #region internal: EnsurePropertyVisible

    /// <summary>
    /// Scans the visible properties in display order, scrolls to the first whose Tag is
    /// propertyItem and selects it when scrolling succeeds; false when propertyItem is not visible.
    /// </summary>
    internal bool EnsurePropertyVisible(IPropertyItem propertyItem)
    {
      PropertyEnumerator pe = FirstProperty.GetVisibleDeepEnumerator();
      pe.MoveFirst();
      while (pe != pe.RightBound)
      {
        PropertyEnumerator rowEnum = pe.GetVisibleDeepEnumerator();

        IPropertyItem rowItem = rowEnum.Property.Tag as IPropertyItem;
        if (rowItem != null && rowItem == propertyItem)
        {
          bool ret = base.EnsureVisible(rowEnum);
          if (ret && !rowEnum.Property.Selected)
            base.SelectProperty(rowEnum);
          return ret;
        }

        pe.MoveNext();
      }
      return false;
    }
    #endregion

    #region internal: DialogReadOnlyStatusChanged

    internal void DialogReadOnlyStatusChanged(object sender, DialogReadOnlyStatusChangedEventArgs e)
    {
      // Disabling the selected property first lets its in-place editor close before the whole grid
      // is disabled; it is enabled again with the grid, unless its item is disabled.
      PropertyEnumerator selected = SelectedPropertyEnumerator;
      if (selected != null)
      {
        IPropertyItem item = selected.Property == null ? null : selected.Property.Tag as IPropertyItem;
        if (e.ReadOnly || (item != null && item.Enabled))
          EnableProperty(selected, !e.ReadOnly);
      }

      Enabled = !e.ReadOnly;
    }

    #endregion

    #region internal: DrawPropertyValue

    /// <summary>
    /// Is called to draw a property value in relaying on a given <see cref="PropertyLook"/>.
    /// The function will always use the <see cref="PropertyLook"/> which will be found at the given 
    /// enumerator position.
    /// </summary>
    /// <param name="propEnum"></param>
    /// <param name="strValue"></param>
    internal void DrawPropertyValue(PropertyEnumerator propEnum, string strValue)
    {
      if (propEnum != null && propEnum.Property.Value != null)
      {
        PropertyValue pv = propEnum.Property.Value;
        using (System.Drawing.Graphics g = InternalGrid.CreateGraphics())
        {
          System.Drawing.Color fColor = DisabledForeColor;

          System.Drawing.Rectangle rect = propEnum.Property.GetValueRect(GetItemRect(propEnum));
          System.Drawing.Rectangle r = rect;
          // The fill is one pixel inside the value cell so the grid lines stay visible.
          r.Inflate(-1, -1);

          using (System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(pv.BackColor))
          {
            g.FillRectangle(b, r);
            pv.DrawValue(g, rect, fColor, propEnum, strValue, false, default(PropertyValue.DrawValueIn));
          }
        }
      }
    }
    #endregion

    #region Private members

    /// <summary>
    /// Registers the underlying property customer look and feels to the current property editor
    /// </summary>
    private void RegisterCustomLookFeel()
    {
      RegisterFeel(PropertyFeelMapper.CustomFeelButtonEdit, new DSFeelEditButton(this, true));
      RegisterFeel(PropertyFeelMapper.CustomFeelButtonEditReadonly, new DSFeelEditButton(this, false));
      RegisterFeel(PropertyFeelMapper.CustomFeelCheckBox, new CustomCheckboxFeel(this));
      RegisterFeel(PropertyFeelMapper.CustomFeelRadioButton, new CustomRadioButtonFeel(this));

      // Booleans use the custom checkbox look and feel; every other type falls back to the plain
      // edit feel.
      RegisterLookAttachment(typeof(bool), typeof(PropertyCheckboxLook));
      RegisterFeelAttachment(typeof(bool), PropertyFeelMapper.CustomFeelCheckBox);
      DefaultFeel = GetRegisteredFeel("edit");

      RegisterDropDownContent(typeof(string), typeof(DSDropDownContentListBox));
      RegisterDropDownContent(typeof(char), typeof(DSDropDownContentListBox));
      RegisterDropDownContent(typeof(byte), typeof(DSDropDownContentListBox));
      RegisterDropDownContent(typeof(short), typeof(DSDropDownContentListBox));
      RegisterDropDownContent(typeof(int), typeof(DSDropDownContentListBox));
      RegisterDropDownContent(typeof(Int64), typeof(DSDropDownContentListBox));
      RegisterDropDownContent(typeof(double), typeof(DSDropDownContentListBox));
      RegisterDropDownContent(typeof(sbyte), typeof(DSDropDownContentListBox));
      RegisterDropDownContent(typeof(ushort), typeof(DSDropDownContentListBox));
      RegisterDropDownContent(typeof(uint), typeof(DSDropDownContentListBox));
      RegisterDropDownContent(typeof(UInt64), typeof(DSDropDownContentListBox));
      RegisterDropDownContent(typeof(bool), typeof(DSDropDownContentListBox));
      RegisterDropDownContent(typeof(Enum), typeof(DSDropDownContentListBox));
    }

    private static void ResetToDefaults(PropInPlaceTextbox propEdit)
    {
      propEdit.MaxLength = 0;
      propEdit.AcceptsReturn = false;
    }

    internal bool UpdateHeightMultiplier(Property property, bool checkDefaultValue)
    {
      bool reachedMaxRows = false;

      IPropertyValue propValue = property.Tag as IPropertyValue;
      // A cap of 0 means the row count is unlimited.
      int maxRows = 0; // maxRows has to be greater than 0 to be considered

      if (propValue != null)
      {
        PropertyMultilineTextboxCtrl textCtrl = propValue.PropertyControl as PropertyMultilineTextboxCtrl;
        if (textCtrl != null)
          maxRows = textCtrl.MaxRows;
      }

      int preferedHeightMultiplier = GetPreferedHeightMultiplier(property);
      if (preferedHeightMultiplier != property.HeightMultiplier)
      {
        // Growth stops at MaxRows; the caller shows a scrollbar when the cap is hit.
        if (maxRows > 0 && preferedHeightMultiplier > maxRows)
        {
          preferedHeightMultiplier = maxRows;
          reachedMaxRows = true;
        }

        // With checkDefaultValue set, a property still holding its default value keeps its current
        // height.
        if (!checkDefaultValue || !property.Value.IsDefault)
          property.HeightMultiplier = preferedHeightMultiplier;
      }

      return reachedMaxRows;
    }

    internal int GetPreferedHeightMultiplier(Property property)
    {
      int preferedHeightMultiplier = 1;

      string displayString = property.Value.DisplayString;
      if (string.IsNullOrEmpty(displayString))
        return preferedHeightMultiplier;

      using (Graphics g = InternalGrid.CreateGraphics())
      {
        Rectangle valueRect = property.GetValueRect(GetItemRect(property.Value.OwnerEnumerator));
        Size textSize = TextRenderer.MeasureText(g, displayString, property.Value.Font, valueRect.Size,
                                                 TextFormatFlags.ExternalLeading | TextFormatFlags.WordBreak);

        // Rows are the measured text height divided by one row height, rounded up; 40 px of text
        // over 17 px rows gives 3.
        preferedHeightMultiplier = (int)Math.Ceiling((double)textSize.Height / BasicPropertyHeight);

        // Never fewer than one row.
        if (preferedHeightMultiplier < 1)
          preferedHeightMultiplier = 1;

        return preferedHeightMultiplier;
      }
    }
    #endregion

    private void InternalGrid_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      // check for aborting the multiline editing
      // during aborting this textbox the inplacecontrol will not be
      // focused any longer
      if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return)
      {
        if (InPlaceControl != null)
        {
          // Only acts once the in-place control has lost focus, so the key is not handled twice
          // while it is still editing.
          if (!InPlaceControl.Focused)
            this.ProcessDialogKey(e.KeyData);
        }
      }
    }

    protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
    {
      return new PropertyEditorAccessibleObject(this);
    }

  }
}
