// Stand-in for the looks (value renderers) of the third-party property grid; written from the
// callers in src/ (PropertyLookMapper, ParameterManager, PropertyEditor,
// DSPropertyMultilineEditLook, DsDrawManager).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>Draws a value in its cell; the base draws the value's text.</summary>
    public class PropertyLook
    {
        public PropertyValue Value { get; set; }
        /// <summary>Draws the value in valueRect.</summary>
        protected internal virtual void OnDraw(Graphics g, Rectangle valueRect, Color textColor) => DrawText(g, valueRect, textColor, Value.DisplayString);

        internal void DrawText(Graphics g, Rectangle r, Color textColor, string text, bool multiline = false)
        {
            Value.DrawValue(g, r, textColor, Value.OwnerEnumerator, text, multiline, PropertyValue.DrawValueIn.Grid);
        }

        /// <summary>The first line of r, one row high.</summary>
        internal Rectangle Line(Rectangle r) => new Rectangle(r.X, r.Y, r.Width, Math.Min(r.Height, Value.OwnerEnumerator.Grid.BasicPropertyHeight));

        /// <summary>A box of width at the left of the first line (inset by 2), and in after the rest of r.</summary>
        internal Rectangle Box(Rectangle r, int width, int height, out Rectangle after)
        {
            Rectangle line = Line(r);
            Rectangle box = new Rectangle(r.X + 2, line.Y + (line.Height - height) / 2, width, height);
            after = new Rectangle(box.Right + 2, r.Y, Math.Max(0, r.Right - box.Right - 2), r.Height);
            return box;
        }
    }

    /// <summary>A checkbox, checked when the value shows the first displayed value, then the text.</summary>
    public class PropertyCheckboxLook : PropertyLook
    {
        protected internal override void OnDraw(Graphics g, Rectangle valueRect, Color textColor)
        {
            string text = Value.DisplayString;
            string[] shown = Value.GetDisplayedValues();
            Rectangle after;
            ControlPaint.DrawCheckBox(g, Box(valueRect, 13, 13, out after), ButtonState.Flat | (shown.Length == 2 && text == shown[0] ? ButtonState.Checked : ButtonState.Normal));
            DrawText(g, after, textColor, text);
        }
    }

    /// <summary>A checked radio button before the chosen value.</summary>
    public class PropertyRadioButtonLook : PropertyLook
    {
        protected internal override void OnDraw(Graphics g, Rectangle valueRect, Color textColor)
        {
            Rectangle after;
            ControlPaint.DrawRadioButton(g, Box(valueRect, 13, 13, out after), ButtonState.Flat | ButtonState.Checked);
            DrawText(g, after, textColor, Value.DisplayString);
        }
    }

    /// <summary>The value hidden as a row of '*'.</summary>
    public class PropertyPasswordLook : PropertyLook
    {
        protected internal override void OnDraw(Graphics g, Rectangle valueRect, Color textColor)
        {
            DrawText(g, valueRect, textColor, new string('*', Value.DisplayString.Length));
        }
    }

    /// <summary>A colour swatch followed by the colour's name.</summary>
    public class PropertyColorLook : PropertyLook
    {
        protected internal override void OnDraw(Graphics g, Rectangle valueRect, Color textColor)
        {
            object v = Value.Value;
            Color c = Color.Empty;
            try
            {
                c = v is Color ? (Color)v : (Color)new ColorConverter().ConvertFromString(null, Value.CultureInfo, Value.DisplayString);
            }
            catch (Exception)
            {
            }
            Rectangle after;
            Rectangle box = Box(valueRect, 20, Line(valueRect).Height - 5, out after);
            DrawSwatch(g, box, c);
            g.DrawRectangle(Pens.Black, box);
            DrawText(g, after, textColor, Text(c));
        }

        internal virtual void DrawSwatch(Graphics g, Rectangle box, Color c)
        {
            using (SolidBrush b = new SolidBrush(c))
                g.FillRectangle(b, box);
        }

        internal virtual string Text(Color c) => Value.DisplayString;
    }

    /// <summary>A colour swatch over a checkerboard, with the alpha in the text.</summary>
    public class PropertyAlphaColorLook : PropertyColorLook
    {
        internal override void DrawSwatch(Graphics g, Rectangle box, Color c)
        {
            g.FillRectangle(Brushes.White, box);
            for (int y = 0; y < box.Height; y += 4)
                for (int x = y / 4 % 2 * 4; x < box.Width; x += 8)
                    g.FillRectangle(Brushes.LightGray, box.X + x, box.Y + y, Math.Min(4, box.Width - x), Math.Min(4, box.Height - y));
            base.DrawSwatch(g, box, c);
        }

        internal override string Text(Color c)
        {
            return c.IsNamedColor ? c.Name : string.Format(Value.CultureInfo, "{0}, {1}, {2}, {3}", c.A, c.R, c.G, c.B);
        }
    }

    /// <summary>A font's name written in that font.</summary>
    public class PropertyFontNameLook : PropertyLook
    {
        protected internal override void OnDraw(Graphics g, Rectangle valueRect, Color textColor)
        {
            Font f = Value.Value as Font;
            string name = f != null ? f.Name : Value.DisplayString;
            using (Font sample = new Font(name, Value.Font.Size))
                TextRenderer.DrawText(g, name, sample, Line(valueRect), textColor, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
        }
    }

    /// <summary>A date/time in the picker's Format or CustomFormat.</summary>
    public class PropertyDateTimeLook : PropertyLook
    {
        public DateTimePickerFormat Format { get; set; } = DateTimePickerFormat.Long;

        public string CustomFormat { get; set; }

        protected internal override void OnDraw(Graphics g, Rectangle valueRect, Color textColor)
        {
            object v = Value.Value;
            string format = Format == DateTimePickerFormat.Short ? "d" : Format == DateTimePickerFormat.Time ? "T" : Format == DateTimePickerFormat.Custom ? CustomFormat : "D";
            DrawText(g, valueRect, textColor, v is DateTime ? ((DateTime)v).ToString(format, Value.CultureInfo) : Value.DisplayString);
        }
    }

    /// <summary>The text laid into an edit mask.</summary>
    public class PropertyMaskedEditLook : PropertyLook
    {
        internal readonly string mask;

        public PropertyMaskedEditLook(string mask)
        {
            this.mask = mask;
        }

        protected internal override void OnDraw(Graphics g, Rectangle valueRect, Color textColor)
        {
            string text = Value.DisplayString;
            if (!string.IsNullOrEmpty(mask))
            {
                MaskedTextProvider provider = new MaskedTextProvider(mask, Value.CultureInfo);
                provider.Set(text);
                text = provider.ToDisplayString();
            }
            DrawText(g, valueRect, textColor, text);
        }
    }

    /// <summary>A bar filled between the validator's Min and Max (else 0 and 100), then the value.</summary>
    public class PropertyProgressBarLook : PropertyLook
    {
        private readonly bool showValue;
        private readonly string format;

        public PropertyProgressBarLook(bool showValue) : this(showValue, null) { }

        /// <summary>format applies to floating-point values (e.g. "#.00").</summary>
        public PropertyProgressBarLook(bool showValue, string format)
        {
            this.showValue = showValue;
            this.format = format;
        }

        protected internal override void OnDraw(Graphics g, Rectangle valueRect, Color textColor)
        {
            object v = Value.Value;
            CultureInfo culture = Value.CultureInfo;
            PropertyValidatorMinMax range = Value.Validator as PropertyValidatorMinMax;
            double min = 0, max = 100, val = 0;
            try
            {
                val = Convert.ToDouble(v, culture);
                min = range == null ? min : Convert.ToDouble(range.Min, culture);
                max = range == null ? max : Convert.ToDouble(range.Max, culture);
            }
            catch (Exception)
            {
            }
            string text = (v is double || v is float || v is decimal) && !string.IsNullOrEmpty(format) ? ((IFormattable)v).ToString(format, culture) : Value.DisplayString;
            int textWidth = showValue ? TextRenderer.MeasureText(text, Value.Font).Width + 4 : 0;
            Rectangle after;
            Rectangle bar = Box(valueRect, Math.Max(4, valueRect.Width - textWidth - 6), Line(valueRect).Height - 7, out after);
            g.FillRectangle(SystemBrushes.Window, bar);
            g.FillRectangle(SystemBrushes.Highlight, bar.X, bar.Y, max > min ? (int)(bar.Width * Math.Max(0, Math.Min(1, (val - min) / (max - min)))) : 0, bar.Height);
            g.DrawRectangle(SystemPens.ControlDark, bar);
            if (showValue)
                DrawText(g, after, textColor, text);
        }
    }

    /// <summary>The value followed by the row's "unit" value.</summary>
    public class PropertyUnitLook : PropertyLook
    {
        protected internal override void OnDraw(Graphics g, Rectangle valueRect, Color textColor)
        {
            PropertyValue unit = Value.OwnerEnumerator.Property.GetValue("unit");
            string text = Value.DisplayString;
            if (unit != null && !string.IsNullOrEmpty(unit.DisplayString))
                text += " " + unit.DisplayString;
            DrawText(g, valueRect, textColor, text);
        }
    }

    /// <summary>Text wrapped over the row, whose height follows the text.</summary>
    public class PropertyMultilineEditLook : PropertyLook
    {
        /// <summary>Fits the row's HeightMultiplier to the text's lines; called when the look is set and when the value is written.</summary>
        public virtual void ControlHeightMultiplier()
        {
            Value.OwnerEnumerator.Property.HeightMultiplier = Value.DisplayString.Split('\n').Length;
        }

        protected internal override void OnDraw(Graphics g, Rectangle valueRect, Color textColor)
        {
            DrawText(g, valueRect, textColor, Value.DisplayString, true);
        }
    }

    /// <summary>Draws the grid's parts; the stand-in paints in the grid itself, so this is only derived from.</summary>
    public class DotnetDrawManager
    {
    }
}
