/*
 * Tests editing through the property grid: in-place controls of each kind, validation and the
 * messages it gives, grouped values, Apply/OK/Cancel commits, and partial updates pushed back from
 * the adapter. Each test wraps one or more PropertyValue items in a TestAdapter and hosts it
 * either embedded or in a modal configurator, whose ShowModal helper runs a callback while the
 * dialog is open. The helpers find a row by matching the grid property's Tag to the item and
 * select it. They drive keys and clicks through the protected OnKeyDown and OnMouseDown, then
 * check the item's value and Modified state, the reported messages, commits and button states.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using torneTec.Common.MessageHandler;
using torneTec.Common.PropertyConfiguration;
using torneTec.Common.PropertyConfiguration.Adapter;
using torneTec.Common.PropertyConfiguration.Controls;
using Xunit;
using Grid = VisualHint.SmartPropertyGrid;

namespace PropertyConfiguration.Tests
{
    public class EditingTests
    {
        [Fact]
        public void EditingAValueSetsItMarksItAndEnablesApply()
        {
            PropertyValue name = new PropertyValue("Name", "pump");
            TestAdapter adapter = new TestAdapter(name);
            using (PropertyConfiguratorModal configurator = HostingTests.Modal(adapter))
            {
                IPropertyValue changed = null;
                bool[] apply = null;
                bool marked = false;
                configurator.ConfiguratorCallback.PropertyValueChanged += (s, e) => changed = e.Property;
                HostingTests.ShowModal(configurator, new object(), form =>
                {
                    PropertyConfiguratorUserControl control = configurator.ConfiguratorUserControl;
                    // Apply is read before any edit and must still be disabled then.
                    bool before = control.ButtonPanel.ApplyButton.Enabled;
                    Type(Select(control.PropertyEditorCtrl, name), "valve");
                    apply = new[] { before, control.ButtonPanel.ApplyButton.Enabled };
                    // A row that is no longer IsDefault is how the grid marks an edited value.
                    marked = !Row(control.PropertyEditorCtrl, name).Property.Value.IsDefault;
                    form.Close();
                });
                // The checks run after the dialog has closed, on values captured inside the
                // callback.
                Assert.Equal("valve", name.Value);
                Assert.Equal(ModificationType.Requested, name.Modified);
                Assert.Same(name, changed);
                Assert.Equal(new[] { false, true }, apply);
                Assert.True(marked);
            }
        }

        [Fact]
        public void AValueChangedHandlerThatThrowsLeavesTheTreeSelectable()
        {
            PropertyValue name = new PropertyValue("Name", "pump");
            using (Embedded host = new Embedded(new TestAdapter(name)))
            {
                // Every value change now throws, so the Enter press inside Type fails.
                host.Adapter.Callback.PropertyValueChanged += (s, e) => { throw new InvalidOperationException(); };
                Assert.ThrowsAny<Exception>(() => Type(Select(host, name), "valve"));
                TreeView tree = host.Configurator.ConfiguratorUserControl.PropertyNavigatorCtrl;
                // Selecting the root's first child makes the grid show that node. A row for
                // ChildValue shows the switch still works after the handler threw.
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Assert.NotNull(host.Row(host.Adapter.ChildValue));
            }
        }

        [Fact]
        public void CallersValidationHookRefusesAValueAndIsToldOfIt()
        {
            PropertyValue name = new PropertyValue("Name", "pump");
            using (Embedded host = new Embedded(new TestAdapter(name)))
            {
                object refused = null;
                // The caller's hook refuses exactly the text "valve" and accepts anything else.
                host.Adapter.Callback.ValidatePropertyChangeHandler = (value, newValue) => (string)newValue != "valve";
                host.Adapter.Callback.PropertyValidationFailHandler = (value, newValue) => refused = newValue;
                host.Configurator.SetSelectedObject(new object(), null);
                Control edit = Select(host, name);
                Type(edit, "valve");
                // The refused text leaves the old value in place.
                Assert.Equal("pump", name.Value);
                Type(edit, "gate");
                // The fail handler got the refused "valve", and the next text "gate" was accepted.
                Assert.Equal("valve", refused);
                Assert.Equal("gate", name.Value);
                // A refusal by the caller's hook is reported to that hook alone: no message whose
                // name starts with "Validation" is submitted.
                Assert.DoesNotContain(host.Messages.Names, n => n.StartsWith("Validation"));
            }
        }

        /// <summary>
        /// For ints the range is 1..10: "11" lies above it, "1" sits on an open left bound, "10" on
        /// an open right bound, and "five" is no int. For a string the range limits the length:
        /// "valves" has 6 characters, more than 4. In the last row "abcd" has 4 characters, which
        /// the right-open range 0..4 excludes. The parameter order differs from message to message.
        /// </summary>
        [Theory]
        [InlineData(5, RangeBoundaries.Default, "11", "ValidationErrorMinMax", "11 Count 1 10")]
        [InlineData(5, RangeBoundaries.LeftOpen, "1", "ValidationErrorMinMaxLeftOpen", "Count 1 10 1")]
        [InlineData(5, RangeBoundaries.RightOpen, "10", "ValidationErrorMinMaxRightOpen", "Count 1 10 10")]
        [InlineData(5, RangeBoundaries.LeftOpen | RangeBoundaries.RightOpen, "10", "ValidationErrorMinMaxLefRightOpen", "10 Count 1 10")]
        [InlineData(5, RangeBoundaries.Default, "five", "InvalidParameterType", "Count five Int32")]
        [InlineData("pump", RangeBoundaries.Default, "valves", "ValidationErrorTextLength", "Count 1")]
        [InlineData("pump", RangeBoundaries.RightOpen, "abcd", "ValidationErrorTextLength", "Count 0", 0)]
        public void RefusedValuesKeepTheOldValueAndGiveTheirMessage(object old, RangeBoundaries boundary, string typed, string message, string parameters, int min = 1)
        {
            // A string item gets the maximum 4 and an int item 10, and min defaults to 1.
            PropertyValue count = new PropertyValue("Count", old) { Range = new PropertyValueRange<int>(min, old is string ? 4 : 10, 1, boundary) };
            using (Embedded host = new Embedded(new TestAdapter(count)))
            {
                Type(Select(host, count), typed);
                Assert.Equal(old, count.Value);
                // Only the last submitted message is checked, the one for the refused edit.
                BaseMessage last = host.Messages.Messages.Last();
                Assert.Equal(message, last.GetType().Name);
                Assert.Equal(parameters, string.Join(" ", last.Parameters));
            }
        }

        [Theory]
        [InlineData(true, "3 4")]
        [InlineData(false, "1 2")]
        public void GroupedValueSplitsAnEditOntoItsChildrenOnlyWhenLinked(bool linked, string children)
        {
            PropertyValue x = new PropertyValue("X", 1), y = new PropertyValue("Y", 2);
            // The group starts with the text "1; 2", and the last argument sets whether an edit is
            // split onto the children.
            PropertyValueGrouped point = new PropertyValueGrouped("Point", "1; 2", linked);
            foreach (PropertyValue child in new[] { x, y })
            {
                point.PropertyValues.Add(child);
                // Each child is added to the group and points back to it.
                child.Parent = point;
            }
            using (Embedded host = new Embedded(new TestAdapter(point)))
            {
                Type(Select(host, point), "3; 4");
                Assert.Equal("3; 4", host.Row(point).Property.Value.DisplayString);
                // When linked, "3; 4" is split so X becomes 3 and Y 4. Otherwise the children keep
                // 1 and 2.
                Assert.Equal(children, x.Value + " " + y.Value);
            }
        }

        /// <summary>
        /// The shape is the in-place control's type name, plus " *" when the text box masks input
        /// and " multiline" when it has several lines. "ab-cd" does not fit the digit mask "00-00",
        /// so the value stays "12-34".
        /// </summary>
        [Theory]
        [InlineData("textbox", "PropInPlaceTextbox", "56-78", "56-78")]
        [InlineData("password", "PropInPlaceTextbox *", "56-78", "56-78")]
        [InlineData("multiline", "PropInPlaceTextbox multiline", "56-78", "56-78")]
        [InlineData("masked", "PropInPlaceTextbox", "56-78", "56-78")]
        [InlineData("masked", "PropInPlaceTextbox", "ab-cd", "12-34")]
        [InlineData("combobox", "PropInPlaceList", "56-78", "56-78")]
        [InlineData("button", "DSInPlaceEditButton", "56-78", "56-78")]
        [InlineData("custom", "DSInPlaceEditButton", "56-78", "56-78")]
        public void TextTypedIntoTheControlReachesTheAdapter(string kind, string shape, string typed, string expected)
        {
            PropertyValue code = new PropertyValue("Code", "12-34") { PropertyControl = Kinds[kind]() };
            using (Embedded host = new Embedded(new TestAdapter(code)))
            {
                Control edit = Select(host, code);
                // The combo box and button controls hold their text box as a child, so it is
                // looked up among their controls.
                TextBox box = edit as TextBox ?? edit.Controls.OfType<TextBox>().First();
                Assert.Equal(shape, edit.GetType().Name + (box.PasswordChar == '*' ? " *" : "") + (box.Multiline ? " multiline" : ""));
                Type(edit, typed);
                Assert.Equal(expected, code.Value);
            }
        }

        [Fact]
        public void MultilineTextOfMoreThanFourRowsScrolls()
        {
            // Six lines are more than the four rows the test expects to see, so the text box must
            // get a vertical scroll bar.
            PropertyValue note = new PropertyValue("Note", "1\n2\n3\n4\n5\n6") { PropertyControl = new PropertyMultilineTextboxCtrl() };
            using (Embedded host = new Embedded(new TestAdapter(note)))
            {
                Assert.Equal(ScrollBars.Vertical, ((TextBox)Select(host, note)).ScrollBars);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ClickOnTheCheckboxSwitchesTheValue(bool withControl)
        {
            PropertyValue on = new PropertyValue("On", true) { PropertyControl = withControl ? new PropertyCheckboxCtrl(new[] { "Yes", "No" }) : null };
            using (Embedded host = new Embedded(new TestAdapter(on)))
            {
                // A click near the control's top-left corner must turn true into false, with or
                // without a checkbox control set.
                Click(Select(host, on), 5, 5);
                Assert.Equal(false, on.Value);
            }
        }

        [Fact]
        public void ClickOnARadioButtonChoosesItsValue()
        {
            PropertyValue level = new PropertyValue("Level", Level.Low) { PropertyControl = new PropertyRadioButtonCtrl(new[] { "low", "mid", "high" }) };
            using (Embedded host = new Embedded(new TestAdapter(level)))
            {
                Control radio = Select(host, level);
                // The point 5/6 of the height down falls in the lower third, which holds "high" if
                // the three options share the height equally.
                Click(radio, 5, radio.Height * 5 / 6);
                Assert.Equal(Level.High, level.Value);
            }
        }

        [Theory]
        [InlineData("listbox", "high", "High")]
        [InlineData("colour", "Blue", "Color [Blue]")]
        [InlineData("alphacolour", "Blue", "Color [Blue]")]
        public void PickingFromTheDropDownSetsTheValue(string kind, string pick, string expected)
        {
            // The list box item starts at Level.Low, and the colour items at Color.Red.
            PropertyValue value = new PropertyValue("Value", kind == "listbox" ? (object)Level.Low : Color.Red) { PropertyControl = Kinds[kind]() };
            using (Embedded host = new Embedded(new TestAdapter(value)))
            {
                ((Grid.PropInPlaceButton)Select(host, value)).RunButton();
                // After RunButton the only visible ListBox inside the grid is the drop-down.
                ListBox list = host.Grid.InternalGrid.Controls.OfType<ListBox>().Single(l => l.Visible);
                list.SelectedItem = pick;
                Press(list, Keys.Return);
                // Colours compare through Color.ToString, which gives "Color [Blue]".
                Assert.Equal(expected, value.Value.ToString());
            }
        }

        [Fact]
        public void UpDownStepsByTheRangesStep()
        {
            // The range steps by 5, starting from 10.
            PropertyValue count = new PropertyValue("Count", 10) { PropertyControl = new PropertyUpDownCtrl(), Range = new PropertyValueRange<int>(0, 100, 5) };
            using (Embedded host = new Embedded(new TestAdapter(count)))
            {
                TextBox box = Select(host, count).Controls.OfType<TextBox>().Single();
                Press(box, Keys.Up);
                Press(box, Keys.Up);
                Press(box, Keys.Down);
                // Up, Up, Down moves the text 10 → 15 → 20 → 15, but the value stays 10 until
                // Enter.
                Assert.Equal(10, count.Value);
                Press(box, Keys.Return);
                Assert.Equal(15, count.Value);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TrackBarRunsOverTheRangeAndSetsTheValue(bool callersOwnControl)
        {
            // The test runs with the library's track bar and with a caller's own IPropertyCtrl
            // that only reports the track bar's look and feel.
            PropertyValue volume = new PropertyValue("Volume", 20) { PropertyControl = callersOwnControl ? (IPropertyCtrl)new OwnTrackBarCtrl() : new PropertyTrackBarCtrl(), Range = new PropertyValueRange<int>(0, 50, 1) };
            using (Embedded host = new Embedded(new TestAdapter(volume)))
            {
                TrackBar bar = (TrackBar)Select(host, volume);
                // The bar spans the range 0..50 and starts at the current value 20.
                Assert.Equal(new[] { 0, 50, 20 }, new[] { bar.Minimum, bar.Maximum, bar.Value });
                bar.Value = 35;
                // Moving the bar sets the value at once, with no Enter.
                Assert.Equal(35, volume.Value);
            }
        }

        [Fact]
        public void DatePickedAndEnteredInTheUpDownPickerSetsTheValue()
        {
            // The argument true asks for the up-down style picker, which the next check confirms.
            PropertyValue when = new PropertyValue("When", new DateTime(2020, 1, 1)) { PropertyControl = new PropertyDateTimeCtrl(true) };
            using (Embedded host = new Embedded(new TestAdapter(when)))
            {
                DateTimePicker picker = (DateTimePicker)Select(host, when);
                Assert.True(picker.ShowUpDown);
                picker.Value = new DateTime(2021, 6, 15);
                // The picked date is committed by Enter.
                Press(picker, Keys.Return);
                Assert.Equal(new DateTime(2021, 6, 15), when.Value);
            }
        }

        [Fact]
        public void FontChosenInTheDialogSetsTheValue()
        {
            PropertyValue font = new PropertyValue("Font", new Font(FontFamily.GenericSansSerif, 10f)) { PropertyControl = new PropertyFontCtrl() };
            using (Embedded host = new Embedded(new TestAdapter(font)))
            {
                // The font dialog is modal, so RunButton blocks. This Idle handler runs inside the
                // dialog's message loop, finds the other visible form with a size list holding
                // "14", picks that size and clicks OK.
                EventHandler idle = null;
                idle = delegate
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != host.Form && f.Visible);
                    ListBox sizes = dialog == null ? null : dialog.Controls.OfType<ListBox>().FirstOrDefault(l => l.Items.Contains("14"));
                    if (sizes != null)
                    {
                        // The handler removes itself before acting, so it acts only once.
                        Application.Idle -= idle;
                        sizes.SelectedItem = "14";
                        dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                    }
                };
                Application.Idle += idle;
                ((Grid.PropInPlaceButton)Select(host, font)).RunButton();
                // Removes the handler again in case the dialog was never found.
                Application.Idle -= idle;
                Assert.Equal(14f, ((Font)font.Value).Size);
            }
        }

        /// <summary>
        /// A null caption marks the hyperlink, which has no button and is clicked in the row
        /// instead. The other rows expect "..." or the custom caption "Pick" on their button.
        /// </summary>
        [Theory]
        [InlineData("hyperlink", null)]
        [InlineData("button", "...")]
        [InlineData("readonlybutton", "...")]
        [InlineData("custom", "Pick")]
        public void ButtonOrLinkClickReachesPropertyButtonClicked(string kind, string caption)
        {
            PropertyValue target = new PropertyValue("Target", "pump") { PropertyControl = Kinds[kind]() };
            using (Embedded host = new Embedded(new TestAdapter(target)))
            {
                IPropertyValue clicked = null;
                host.Adapter.Callback.PropertyButtonClicked += (s, e) => clicked = e.Property;
                Grid.PropInPlaceButton button = Select(host, target) as Grid.PropInPlaceButton;
                if (caption == null)
                {
                    Rectangle row = host.Grid.GetItemRect(host.Row(target));
                    // Clicks right of the label column, at half the row's height.
                    Click(host.Grid.InternalGrid, 2 * host.Grid.LeftColumnWidth + 4, row.Y + row.Height / 2);
                }
                else
                {
                    Assert.Equal(caption, button.ButtonText);
                    button.Controls.OfType<Button>().Single().PerformClick();
                }
                Assert.Same(target, clicked);
            }
        }

        /// <summary>
        /// Apply and OK each commit once and leave Apply disabled. Cancel commits nothing and
        /// leaves Apply enabled, because the edit stays pending.
        /// </summary>
        [Theory]
        [InlineData("Apply", 1, false)]
        [InlineData("OK", 1, false)]
        [InlineData("Cancel", 0, true)]
        public void ApplyAndOKCommitThroughTheAdapterAndCancelDoesNot(string button, int commits, bool applyAfter)
        {
            PropertyValue name = new PropertyValue("Name", "pump");
            TestAdapter adapter = new TestAdapter(name);
            using (PropertyConfiguratorModal configurator = HostingTests.Modal(adapter))
            {
                int dirty = 0;
                bool apply = false;
                // Interlocked is used because the event arrives on another thread.
                configurator.ConfigurationDirty += (s, e) => Interlocked.Increment(ref dirty);
                HostingTests.ShowModal(configurator, new object(), form =>
                {
                    PropertyConfiguratorButtonPanel panel = configurator.ConfiguratorUserControl.ButtonPanel;
                    Type(Select(configurator.ConfiguratorUserControl.PropertyEditorCtrl, name), "valve");
                    // "&" marks a mnemonic in button texts and is dropped before comparing.
                    new[] { panel.ApplyButton, panel.OKButton, panel.CancelButton }.Single(b => b.Text.Replace("&", "") == button).PerformClick();
                    apply = panel.ApplyButton.Enabled;
                    form.Close();
                });
                Assert.Equal(commits, adapter.Commits);
                // ConfigurationDirty is raised on a thread-pool thread.
                SpinWait.SpinUntil(() => Volatile.Read(ref dirty) >= commits, 5000);
                Assert.Equal(commits, dirty);
                Assert.Equal(applyAfter, apply);
            }
        }

        [Theory]
        [InlineData("Apply")]
        [InlineData("OK")]
        public void AFailedCommitKeepsTheDialogOpenAndTheEditsMarked(string button)
        {
            PropertyValue name = new PropertyValue("Name", "pump");
            // The adapter refuses every commit.
            TestAdapter adapter = new TestAdapter(name) { OnCommit = () => false };
            using (PropertyConfiguratorModal configurator = HostingTests.Modal(adapter))
            {
                DialogResult result = HostingTests.ShowModal(configurator, new object(), form =>
                {
                    PropertyConfiguratorButtonPanel panel = configurator.ConfiguratorUserControl.ButtonPanel;
                    Type(Select(configurator.ConfiguratorUserControl.PropertyEditorCtrl, name), "valve");
                    (button == "OK" ? panel.OKButton : panel.ApplyButton).PerformClick();
                    form.Close();
                });
                // Exactly one commit was tried, and the dialog did not end with OK.
                Assert.Equal(1, adapter.Commits);
                Assert.Equal(DialogResult.Cancel, result);
                // The edit keeps its Requested mark after the failed commit.
                Assert.Equal(ModificationType.Requested, name.Modified);
            }
        }

        [Fact]
        public void ApplyKeepsTheEditedNodeSelectedInTheRebuiltTreeAndANewDialogStartsClean()
        {
            PropertyValue name = new PropertyValue("Name", "pump");
            TestAdapter adapter = new TestAdapter(name);
            // The commit rebuilds the adapter's data, so the tree is built anew after Apply.
            adapter.OnCommit = () => { adapter.BuildDataStructure(null, null); return true; };
            using (PropertyConfiguratorModal configurator = HostingTests.Modal(adapter))
            {
                object selected = null;
                HostingTests.ShowModal(configurator, new object(), form =>
                {
                    Type(Select(configurator.ConfiguratorUserControl.PropertyEditorCtrl, name), "valve");
                    configurator.ConfiguratorUserControl.ButtonPanel.ApplyButton.PerformClick();
                    // Taken after Apply, so it shows which node the rebuilt tree selected.
                    selected = configurator.ConfiguratorUserControl.PropertyNavigatorCtrl.SelectedNode.Tag;
                    Type(Select(configurator.ConfiguratorUserControl.PropertyEditorCtrl, name), "gate");
                    // The second edit, "gate", is thrown away by Cancel.
                    configurator.ConfiguratorUserControl.ButtonPanel.CancelButton.PerformClick();
                });
                Assert.Same(adapter.RootNode, selected);
                // The dialog opens again and is closed with OK without any edit, which must not
                // commit again: the count stays 1.
                DialogResult result = HostingTests.ShowModal(configurator, new object(), form => configurator.ConfiguratorUserControl.ButtonPanel.OKButton.PerformClick());
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(1, adapter.Commits);
            }
        }

        /// <summary>
        /// The range is 1..10. The text validator checks length: "" has 0 characters, "0123456789x"
        /// has 11, and "x" has 1, on an open left bound. The grouped validator accepts "7" as text
        /// or 7 as int, and refuses "seven", "11" and null.
        /// </summary>
        [Theory]
        [InlineData("range", RangeBoundaries.Default, 10, true)]
        [InlineData("range", RangeBoundaries.Default, 11, false)]
        [InlineData("range", RangeBoundaries.Default, 0, false)]
        [InlineData("range", RangeBoundaries.LeftOpen, 1, false)]
        [InlineData("range", RangeBoundaries.RightOpen, 1, true)]
        [InlineData("range", RangeBoundaries.RightOpen, 10, false)]
        [InlineData("minmax", RangeBoundaries.Default, 1, true)]
        [InlineData("minmax", RangeBoundaries.LeftOpen, 1, false)]
        [InlineData("text", RangeBoundaries.Default, "pump", true)]
        [InlineData("text", RangeBoundaries.Default, "", false)]
        [InlineData("text", RangeBoundaries.Default, "0123456789x", false)]
        [InlineData("text", RangeBoundaries.LeftOpen, "x", false)]
        [InlineData("grouped", RangeBoundaries.Default, "7", true)]
        [InlineData("grouped", RangeBoundaries.Default, 7, true)]
        [InlineData("grouped", RangeBoundaries.Default, "11", false)]
        [InlineData("grouped", RangeBoundaries.Default, "seven", false)]
        [InlineData("grouped", RangeBoundaries.Default, null, false)]
        public void RangeValidatorsAcceptOnlyValuesInsideTheRange(string kind, RangeBoundaries boundary, object value, bool expected)
        {
            PropertyValue count = new PropertyValue("Count", 5);
            using (Embedded host = new Embedded(new TestAdapter(count)))
            {
                Grid.PropertyEnumerator row = host.Row(count);
                PropertyValueRange<int> range = new PropertyValueRange<int>(1, 10, 1, boundary);
                Grid.PropertyValidatorBase validator =
                    kind == "range" ? new PropertyValueRangeValidator(row, range)
                    : kind == "minmax" ? new MinMaxValidator(row, range)
                    : kind == "text" ? new PropertyValueTextRangeValidator(row, range, null)
                    : (Grid.PropertyValidatorBase)new PropertyValueGroupedRangeValidator(row, range);
                // The last argument false asks only for a check, not for a change to the value.
                Assert.Equal(expected, validator.Check(row, value, false));
            }
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(11, 10)]
        public void RangeValidatorAskedToModifySetsAnOutOfRangeValueToTheBound(int value, int bound)
        {
            PropertyValue count = new PropertyValue("Count", 5);
            using (Embedded host = new Embedded(new TestAdapter(count)))
            {
                Grid.PropertyEnumerator row = host.Row(count);
                // With modify set, an out-of-range value is still refused, but the item is moved
                // to the nearest bound: 0 becomes 1 and 11 becomes 10.
                Assert.False(new PropertyValueRangeValidator(row, new PropertyValueRange<int>(1, 10, 1)).Check(row, value, true));
                Assert.Equal(bound, count.Value);
            }
        }

        /// <summary>
        /// The row string holds the name, shown text, marking, enabled, read-only, displayed
        /// values, range maximum and the configurator's Dirty flag. Each flag carries over only its
        /// own change. A Value change marks the row and makes the configurator dirty only for
        /// Requested or Dependend. Visible removes the row.
        /// </summary>
        [Theory]
        [InlineData(PropertyItemChangeStates.Value, ModificationType.Requested, "Count 7 modified True False 5,7 10 True")]
        [InlineData(PropertyItemChangeStates.Value, ModificationType.Dependend, "Count 7 modified True False 5,7 10 True")]
        [InlineData(PropertyItemChangeStates.Value, ModificationType.Triggered, "Count 7 plain True False 5,7 10 False")]
        [InlineData(PropertyItemChangeStates.DisplayName, ModificationType.Requested, "Renamed 7 plain True False 5,7 10 False")]
        [InlineData(PropertyItemChangeStates.DisplayName, ModificationType.None, "Count 7 plain True False 5,7 10 False")]
        [InlineData(PropertyItemChangeStates.DisplayValues, ModificationType.Requested, "Count 7 plain True False 5,7,9 10 False")]
        [InlineData(PropertyItemChangeStates.Enable, ModificationType.None, "Count 7 plain False False 5,7 10 False")]
        [InlineData(PropertyItemChangeStates.ReadOnly, ModificationType.None, "Count 7 plain True True 5,7 10 False")]
        [InlineData(PropertyItemChangeStates.Range, ModificationType.None, "Count 7 plain True False 5,7 20 False")]
        [InlineData(PropertyItemChangeStates.Visible, ModificationType.None, "hidden")]
        [InlineData(PropertyItemChangeStates.None, ModificationType.Requested, "Count 7 plain True False 5,7 10 False")]
        public void UpdateAppliesOnlyTheFlaggedChangeAndValuesOnlyForTheirModificationKind(PropertyItemChangeStates state, ModificationType modified, string row)
        {
            List<string> shown = new List<string> { "5", "7" };
            PropertyValue count = new PropertyValue("Count", 5) { PropertyControl = new PropertyComboboxCtrl(shown), Range = new PropertyValueRange<int>(0, 10, 1) };
            using (Embedded host = new Embedded(new TestAdapter(count)))
            {
                // Every attribute is changed before the single update, so each case shows which of
                // them the flag lets through.
                count.Value = 7;
                count.DisplayName = "Renamed";
                count.Visible = count.Enabled = false;
                count.ReadOnly = true;
                count.Range = new PropertyValueRange<int>(0, 20, 1);
                count.Modified = modified;
                // Adds a displayed value through the same list the combo box control was given.
                shown.Add("9");
                host.Adapter.Callback.UpdatePropertyItems(new PropertyItemChangedEventArgs(count, state));
                Grid.PropertyEnumerator pe = host.Row(count);
                // A null row means the item is no longer shown.
                Grid.Property p = pe == null ? null : pe.Property;
                Assert.Equal(row, p == null ? "hidden" : string.Join(" ", p.DisplayName, p.Value.DisplayString, p.Value.IsDefault ? "plain" : "modified", p.Enabled, p.Value.ReadOnly,
                    string.Join(",", p.Value.GetDisplayedValues()), ((PropertyValueRangeValidator)p.Value.Validator).Range.Max, host.Configurator.Dirty));
            }
        }

        [Fact]
        public void UpdateChecksANewValueAgainstTheRangeUpdatedWithIt()
        {
            PropertyValue speed = new PropertyValue("Speed", 100) { Range = new PropertyValueRange<int>(0, 500, 1) };
            using (Embedded host = new Embedded(new TestAdapter(speed)))
            {
                speed.Value = 1000;
                speed.Range = new PropertyValueRange<int>(0, 5000, 1);
                speed.Modified = ModificationType.Requested;
                // Value and Range are flagged together. 1000 exceeds the old maximum 500 but not
                // the new 5000, so the value must be checked against the new range.
                host.Adapter.Callback.UpdatePropertyItems(new PropertyItemChangedEventArgs(speed, PropertyItemChangeStates.Value | PropertyItemChangeStates.Range));
                Assert.Equal("1000", host.Row(speed).Property.Value.DisplayString);
                // No message means the value was not refused.
                Assert.Empty(host.Messages.Messages);
            }
        }

        /// <summary>A caller's own control with the track bar's look and feel.</summary>
        private sealed class OwnTrackBarCtrl : IPropertyCtrl
        {
            public PropertyValueLook Look { get { return PropertyValueLook.LookTrackBar; } }
            public PropertyValueFeel Feel { get { return PropertyValueFeel.FeelTrackbar; } }
        }

        private enum Level
        {
            Low,
            Mid,
            High
        }

        /// <summary>
        /// Each entry is a factory, so every test gets a fresh control.
        /// </summary>
        private static readonly Dictionary<string, Func<IPropertyCtrl>> Kinds = new Dictionary<string, Func<IPropertyCtrl>>
        {
            { "textbox", () => new PropertyTextboxCtrl(false) },
            { "password", () => new PropertyTextboxCtrl(true) },
            { "multiline", () => new PropertyMultilineTextboxCtrl() },
            { "masked", () => new PropertyMaskedTextboxCtrl("00-00") },
            { "combobox", () => new PropertyComboboxCtrl(new[] { "12-34" }) },
            { "listbox", () => new PropertyListboxCtrl(new[] { "low", "mid", "high" }) },
            { "colour", () => new PropertyColorCtrl(false) },
            { "alphacolour", () => new PropertyColorCtrl(true) },
            { "hyperlink", () => new PropertyHyperlinkCtrl() },
            { "button", () => new PropertyButtonCtrl(true) },
            { "readonlybutton", () => new PropertyButtonCtrl(false) },
            { "custom", () => new PropertyCustomCtrl(true, "Pick", 42) },
        };

        /// <summary>The grid row that shows the given item.</summary>
        private static Grid.PropertyEnumerator Row(Grid.PropertyGrid grid, IPropertyItem item)
        {
            // Walks the visible rows depth first until the right bound. It returns null when no
            // row has the item as Tag, for instance when the item is hidden.
            for (Grid.PropertyEnumerator pe = grid.FirstProperty.GetVisibleDeepEnumerator(); pe != pe.RightBound; pe.MoveNext())
            {
                if (pe.Property.Tag == item)
                {
                    return pe;
                }
            }
            return null;
        }

        /// <summary>Selects the item's row, as a click on it does, and returns the in-place control shown over its value.</summary>
        private static Control Select(Grid.PropertyGrid grid, IPropertyItem item)
        {
            grid.SelectProperty(Row(grid, item));
            // Pumps messages so the grid shows the in-place control before it is read.
            Embedded.Pump();
            return grid.InPlaceControl;
        }

        private static Control Select(Embedded host, IPropertyItem item)
        {
            return Select(host.Grid, item);
        }

        /// <summary>Types the text into the control's text box and presses Enter.</summary>
        private static void Type(Control edit, string text)
        {
            // Composite controls are searched for their first child text box.
            TextBox box = edit as TextBox ?? edit.Controls.OfType<TextBox>().First();
            box.Text = text;
            Press(box, Keys.Return);
        }

        /// <summary>A key press on the control (key input does not reach windows under Xvfb).</summary>
        private static void Press(Control control, Keys key)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(key) });
        }

        private static void Click(Control control, int x, int y)
        {
            // A single left-button press at the given client coordinates of the control.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }
    }
}
