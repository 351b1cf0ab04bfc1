using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using torneTec.Common.BasicDotNetControls.TextBox;

namespace torneTec.Common.PropertyConfiguration
{
  /// <summary>
  /// PropertyDocumentRichTextBox is an extended RichTextBox.
  /// Its purpose is showing the parameter description as plain or rtf text
  /// with a header.
  /// A tooltip shows the complete description text if it is not
  /// completely visible in the description box.
  /// </summary>
  internal sealed class PropertyDocumentRichTextBox : ExtendedRichTextBox
  {
    #region Member

    private ToolTip m_Tooltip;
    private string m_TooltipHeader;
    private string m_TooltipText;
    private bool m_TooltipShown;

    /// <summary>
    /// Anzahl Leerzeilen, die an den Anfang der Description Box gesetzt werden
    /// </summary>
    private static int HEADER_TEXT_LINESPACE;

    /// <summary>
    /// font for headline
    /// </summary>
    private Font m_HeaderFont;

    #endregion

    #region Construction

    /// <summary>
    /// Constructor
    /// </summary>
    public PropertyDocumentRichTextBox()
    {
      // The tooltip is shown manually from OnMouseHover, so it is never bound to this control with
      // SetToolTip.
      m_Tooltip = new ToolTip();
      m_Tooltip.ShowAlways = true;
      m_TooltipText = "";
      m_Tooltip.ToolTipIcon = ToolTipIcon.Info;

      StandardOptions = ExtendedRichTextBoxStandardFunctions.SelectAll | ExtendedRichTextBoxStandardFunctions.Copy;
      DisplayFindDialog = ExtendedRichTextBoxFind.NoOptions;

      ReadOnly = true;
      BackColor = SystemColors.Control;

      m_HeaderFont = new Font(Font, FontStyle.Bold);

      Name = "dsPropertyDescription";
      AccessibleName = Name;
    }

    #endregion

    #region Internal member

    /// <summary>
    /// Für die Ausgabe der Parameterkopfzeile die Headline auf die ersten Zeilen setzen.
    /// </summary>
    /// <param name="headText"></param>
    internal void SetHeadline(string headText)
    {
      // Clear comes first so that any earlier description, plain or RTF, is gone before the
      // headline becomes the first line.
      Clear();
      Text = headText;
      SelectAll();
      // Bolding the whole selection only affects the headline because it is the only text at this
      // point; SetInfoText sets text appended later back to the box's font.
      SelectionFont = m_HeaderFont;
      DeselectAll();

      m_TooltipHeader = headText;
      m_Tooltip.ToolTipTitle = headText;
    }

    /// <summary>
    /// Für die Ausgabe der Parameterbeschreibung kann entweder pur oder als 
    /// rtf-Text gesetzt werden. Die Header Zeilen müssen ggf als Leerzeilen eingesetzt 
    /// werden.
    /// </summary>
    /// <param name="infoText">Text oder RTF Text</param>
    internal void SetInfoText(string infoText)
    {
      try
      {
        // Plain text is appended below the headline; RTF text replaces the whole content,
        // including the headline.
        if (!infoText.StartsWith(@"{\rtf"))
        {
          int infoStart = TextLength;
          // Header immer HEADER_TEXT_LINESPACE Leerzeilen anfügen
          for (int i = 0; i < HEADER_TEXT_LINESPACE+1; i++)
          {
            AppendText(Environment.NewLine);
          }
          AppendText(infoText);
          // Appended text takes the headline's bold font from its last character.
          Select(infoStart, TextLength - infoStart);
          SelectionFont = Font;
          DeselectAll();
        }
        else
        {
          // hier wird die Headline rdes Parameters komplett mit ersetzt.
          Text = "";
          Rtf = infoText;
        }

        SetToolTipTextLineBreaks();
      }
      catch (Exception) 
      {
        Text = "";
        Rtf = "";
      }
    }

    /// <summary>
    /// Liefert aus dem TextControl einen Text mit Zeilenumbruch (ohne Formatierung)
    /// </summary>
    private void SetToolTipTextLineBreaks()
    {
      // Text is the plain content without formatting, so the line-break scan below works on
      // character indexes shared with GetFirstCharIndexFromLine.
      if (Text.Length > 0)
      {
        if (TextLength > 0) 
        {
          int line = 1;
          int lineStart = 0;
          int nextLineStart = -1;
          string inner = Text;
          StringBuilder sb = new StringBuilder();
          // Walks the displayed lines by asking the control where each wrapped line starts; a
          // non-positive index means there is no further line, and the rest of the text is
          // appended. For example, line starts at 0, 12 and 30 in a 45-character text give the
          // pieces 12..29 and 30..44, and the headline piece 0..11 is skipped.
          do
          {
            nextLineStart = GetFirstCharIndexFromLine(line);
            if (nextLineStart > 0)
            {
              if (nextLineStart <= inner.Length && nextLineStart - lineStart <= inner.Length)
              {
                // im headline tooltip der parameter soll lediglich der Inhalt
                // der beschreibung angezeigt werden, keine headline.
                if (line > HEADER_TEXT_LINESPACE + 1)
                {
                  sb.AppendLine(inner.Substring(lineStart, nextLineStart - lineStart));
                }
                lineStart = nextLineStart;
              }
            }
            else
              sb.Append(inner.Substring(lineStart, inner.Length - lineStart));

            line++;
          } while (nextLineStart > 0);

          m_TooltipText = sb.ToString(); 
        } 
      }
      else
        m_TooltipText = "";
    }

    #endregion

    #region Event overrides

    /// <summary>
    /// Use OnMouseHover event to show the tooltip on demand.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseHover(EventArgs e)
    {
      base.OnMouseHover(e);

      // show the tooltip once per hovering if the text
      // is not completely visible in the client area
      if (!m_TooltipShown)
      {

        Point fpoint = GetPositionFromCharIndex(0);
        Point spoint = GetPositionFromCharIndex(Text.Length);
	      
				// Prüfen, ob das Ende der Beschreibung sichtbar ist
        spoint.Y += (int) Font.SizeInPoints;

        if (!ClientRectangle.Contains(fpoint) || !ClientRectangle.Contains(spoint))
        {
          // den Linienumbruch in Bezug auf den Tooltip setzen
          SetToolTipTextLineBreaks();

          // Ort für die Anzeige und die Anzeigezeit des Tooltips festlegen 
          Point point = new Point(this.Width, 0);
          // Display time grows by 40 ms per character, clamped to 1.5 to 6 seconds; 100 characters
          // give 4000 ms.
          int showtime = m_TooltipText.Length * 40;
          showtime = showtime > 6000 ? 6000 : showtime;
          showtime = showtime < 1500 ? 1500 : showtime;
          m_Tooltip.Show(m_TooltipText, this, point, showtime);
        }
        
        // Set even when the text fits, so a hover that needs no tooltip is not re-measured.
        m_TooltipShown = true;
      }
    }

    /// <summary>
    /// Reset to mouse hovering state on mouse leave event.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseLeave(EventArgs e)
    {
      // Clearing the flag re-arms the tooltip for the next hover.
      m_TooltipShown = false;
      base.OnMouseLeave (e);
    }


    /// <summary>
    /// Gibt die von dem Control verwendeten Ressourcen frei.
    /// </summary>
    /// <param name="disposing">Legen Sie für verwaltete Ressourcen den Wert true fest, wenn diese vom verwalteten Code des Systems aus gelöscht werden sollen; legen Sie für nicht verwaltete Ressourcen den Wert false fest, wenn diese aus Finalisierern vom Garbage Collector aus gelöscht werden sollen.</param>
    protected override void Dispose( bool disposing )
    {
      // Guards against releasing the tooltip and font twice.
      if (IsDisposed)
        return;

      if (disposing)
      {
        try
        {
          if (m_Tooltip != null)
          {
            m_Tooltip.Dispose();
            m_Tooltip = null;
          }
          if (m_HeaderFont != null)
          {
            m_HeaderFont.Dispose();
            m_HeaderFont = null;
          }

        }
        catch (Exception) {}
        }

        base.Dispose (disposing);
    }

    #endregion
  }
}
