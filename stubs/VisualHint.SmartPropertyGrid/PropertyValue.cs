// Stand-in for the value part of a row of the third-party property grid; written from the
// callers in src/ (ParameterManager, PropertyEditor, the feels, looks, validators and
// in-place controls). The editing path is in PropertyValue.Editing.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>
    /// The value of a row: read and written through the container member's PropertyDescriptor
    /// (honouring ICustomTypeDescriptor), or held by the grid for managed rows.
    /// </summary>
    public partial class PropertyValue
    {
        /// <summary>Why a value was refused.</summary>
        public enum ValueValidationResult { InvalidType, BadPropertyEnumerator, OutsideOfAcceptableRange }

        /// <summary>Where a value is drawn.</summary>
        public enum DrawValueIn { Grid, DropDown }

        private readonly Property owner;
        private readonly object container;
        private readonly PropertyDescriptor descriptor;
        private readonly Type managedType;
        private object managedValue;
        private object knownValue;
        private readonly List<Attribute> attributes = new List<Attribute>();
        private Color backColor;
        private bool readOnly;

        internal PropertyValue(Property owner, object container, string memberName, Attribute[] attributes)
            : this(owner, (Type)null, (object)null, attributes)
        {
            this.container = container;
            descriptor = TypeDescriptor.GetProperties(container)[memberName];
            if (descriptor == null)
                throw new ArgumentException("No member " + memberName + " in the container.", "memberName");
            knownValue = descriptor.GetValue(container);
        }

        internal PropertyValue(Property owner, Type valueType, object value, Attribute[] attributes)
        {
            this.owner = owner;
            managedType = valueType;
            managedValue = value;
            CultureInfo = CultureInfo.CurrentCulture;
            NoLinkWithChildren = true;
            ImageIndex = -1;
            if (attributes != null)
                foreach (Attribute a in attributes)
                    SetAttribute(a);
        }

        /// <summary>A cursor on the row owning this value.</summary>
        public PropertyEnumerator OwnerEnumerator => new PropertyVisibleDeepEnumerator(owner.ParentGrid, owner);

        /// <summary>The current value; a linked managed parent joins its children's shown values with "; ".</summary>
        internal object Value
        {
            get
            {
                if (descriptor != null)
                    return descriptor.GetValue(container);
                if (NoLinkWithChildren || owner.ChildList.Count == 0)
                    return managedValue;
                List<string> parts = new List<string>();
                foreach (Property child in owner.ChildList)
                    if (child.Value != null)
                        parts.Add(child.Value.DisplayString);
                return string.Join("; ", parts.ToArray());
            }
        }

        /// <summary>The value as the grid last wrote it: the container's member may have changed since.</summary>
        internal object KnownValue => descriptor != null ? knownValue : Value;

        /// <summary>Writes the value without validation or notifications, then repaints.</summary>
        internal void WriteValue(object value)
        {
            knownValue = value;
            if (descriptor != null)
                descriptor.SetValue(container, value);
            else
                managedValue = value;
            PropertyMultilineEditLook multiline = owner.Look as PropertyMultilineEditLook;
            if (multiline != null && owner.Value == this)
                multiline.ControlHeightMultiplier();
            owner.ParentGrid.RowsChanged();
        }

        /// <summary>The value converted for display in CultureInfo.</summary>
        public string DisplayString => ConvertValueToDisplayedString(Value);

        public Type UnderlyingType => descriptor != null ? descriptor.PropertyType : managedType;

        /// <summary>The converter of the member's descriptor, else of the value type.</summary>
        public TypeConverter TypeConverter => descriptor != null ? descriptor.Converter : TypeDescriptor.GetConverter(managedType);

        public CultureInfo CultureInfo { get; set; }
        /// <summary>The value before the last change.</summary>
        public object PreviousValue { get; set; }
        /// <summary>False: a managed parent shows its children's values joined with "; ".</summary>
        public bool NoLinkWithChildren { get; set; }
        public PropertyValidatorBase Validator { get; set; }
        /// <summary>Text colour of the value; Color.Empty uses the grid's.</summary>
        public Color ForeColor { get; set; }
        /// <summary>Image shown before the value: ImageList[ImageIndex], else the image of the value's place in the displayed values.</summary>
        public ImageList ImageList { get; set; }
        public Size ImageSize { get; set; }
        public int ImageIndex { get; set; }
        /// <summary>The row's font, else the grid's.</summary>
        public Font Font => owner.Font ?? owner.ParentGrid.Font;

        /// <summary>False when a DefaultValueAttribute is set and differs from the value (drawn bold).</summary>
        public bool IsDefault
        {
            get
            {
                DefaultValueAttribute def = GetAttribute<DefaultValueAttribute>();
                return def == null || Equals(def.Value, Value);
            }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; owner.ParentGrid.RowsChanged(); }
        }

        /// <summary>Background of the value cell; unset gives the grid's background.</summary>
        public Color BackColor
        {
            get { return backColor.IsEmpty ? owner.ParentGrid.BackColor : backColor; }
            set { backColor = value; }
        }

        /// <summary>True when the value cannot be edited.</summary>
        public bool IsReadOnly(PropertyEnumerator propEnum) => readOnly || (descriptor != null && descriptor.IsReadOnly);

        /// <summary>The strings a list shows: a PropertyValueDisplayedAsAttribute's, else the converter's standard values.</summary>
        public string[] GetDisplayedValues()
        {
            PropertyValueDisplayedAsAttribute shown = GetAttribute<PropertyValueDisplayedAsAttribute>();
            if (shown != null)
                return (string[])shown.DisplayedValues.Clone();
            List<string> list = new List<string>();
            foreach (object v in StandardValues())
                list.Add(ConvertValueToDisplayedString(v));
            return list.ToArray();
        }

        /// <summary>Replaces the strings of the PropertyValueDisplayedAsAttribute.</summary>
        public void ResetDisplayedValues(string[] displayedValues) => SetAttribute(new PropertyValueDisplayedAsAttribute(displayedValues));

        /// <summary>Adds the attribute, replacing one of the same type.</summary>
        public void SetAttribute(Attribute attribute)
        {
            attributes.RemoveAll(a => a.GetType() == attribute.GetType());
            attributes.Add(attribute);
            owner.ParentGrid.RowsChanged();
        }

        /// <summary>The text shown for value: a displayed-as string, else the converter's text.</summary>
        public string ConvertValueToDisplayedString(object value)
        {
            PropertyValueDisplayedAsAttribute shown = GetAttribute<PropertyValueDisplayedAsAttribute>();
            int i = shown == null || value == null ? -1 : new ArrayList(StandardValues()).IndexOf(value);
            if (i >= 0 && i < shown.DisplayedValues.Length)
                return shown.DisplayedValues[i];
            if (value == null)
                return string.Empty;
            try
            {
                ITypeDescriptorContext context = GetTypeDescriptorContext(null);
                if (TypeConverter.CanConvertTo(context, typeof(string)))
                    return (string)TypeConverter.ConvertTo(context, CultureInfo, value, typeof(string)) ?? string.Empty;
            }
            catch (Exception)
            {
            }
            return Convert.ToString(value, CultureInfo);
        }

        /// <summary>The value for a shown text; throws when the text does not convert.</summary>
        public object ConvertDisplayedStringToValue(string text)
        {
            PropertyValueDisplayedAsAttribute shown = GetAttribute<PropertyValueDisplayedAsAttribute>();
            ArrayList std = new ArrayList(StandardValues());
            int i = shown == null ? -1 : Array.IndexOf(shown.DisplayedValues, text);
            if (i >= 0 && i < std.Count)
                return std[i];
            ITypeDescriptorContext context = GetTypeDescriptorContext(null);
            if (UnderlyingType == typeof(string) && !TypeConverter.CanConvertFrom(context, typeof(string)))
                return text;
            return TypeConverter.ConvertFrom(context, CultureInfo, text);
        }

        /// <summary>A context naming the container and the member's descriptor.</summary>
        public ITypeDescriptorContext GetTypeDescriptorContext(PropertyEnumerator propEnum) => new Context(container, descriptor);

        /// <summary>Draws the image and text in valueRect; a non-default value is bold.</summary>
        public void DrawValue(Graphics g, Rectangle valueRect, Color textColor, PropertyEnumerator propEnum, string text, bool multiline, DrawValueIn drawIn)
        {
            Rectangle r = valueRect;
            int index = ImageList == null ? -1 : ImageIndex >= 0 ? ImageIndex : Array.IndexOf(GetDisplayedValues(), text);
            if (index >= 0 && index < ImageList.Images.Count)
            {
                Size size = ImageSize.IsEmpty ? ImageList.ImageSize : ImageSize;
                g.DrawImage(ImageList.Images[index], r.X + 2, r.Y + (r.Height - size.Height) / 2, size.Width, size.Height);
                r.X += size.Width + 4;
                r.Width -= size.Width + 4;
            }
            TextFormatFlags flags = TextFormatFlags.NoPrefix | (multiline ? TextFormatFlags.WordBreak : TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            if (owner.ParentGrid.EllipsisOnValues)
                flags |= TextFormatFlags.EndEllipsis;
            r.X += 2;
            r.Width -= 2;
            using (Font font = new Font(Font, IsDefault ? Font.Style : FontStyle.Bold))
                TextRenderer.DrawText(g, text, font, r, textColor, flags);
        }

        private T GetAttribute<T>() where T : Attribute => (T)attributes.Find(a => a is T);

        private ICollection StandardValues()
        {
            ITypeDescriptorContext context = GetTypeDescriptorContext(null);
            TypeConverter conv = TypeConverter;
            return conv != null && conv.GetStandardValuesSupported(context) ? (ICollection)conv.GetStandardValues(context) ?? new object[0] : new object[0];
        }

        private sealed class Context : ITypeDescriptorContext
        {
            public Context(object instance, PropertyDescriptor descriptor)
            {
                Instance = instance;
                PropertyDescriptor = descriptor;
            }

            public IContainer Container => null;
            public object Instance { get; private set; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            public bool OnComponentChanging() => true;
            public void OnComponentChanged() { }
            public object GetService(Type serviceType) => null;
        }
    }

    /// <summary>Shows a value as one of a list of strings, in the order of the converter's standard values.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class PropertyValueDisplayedAsAttribute : Attribute
    {
        public PropertyValueDisplayedAsAttribute(string[] displayedValues)
        {
            DisplayedValues = displayedValues ?? new string[0];
        }

        public string[] DisplayedValues { get; private set; }
    }
}
