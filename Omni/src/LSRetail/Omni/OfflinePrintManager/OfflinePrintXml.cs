/*
 * FormatPrintTemplateXml turns the named template into OfflinePrintLine objects, and ReplaceText
 * fills tokens in them in place. FormatTextLine or FormatTextColumns then lay each line out as
 * fixed-width text through Align, so tokens must be replaced before formatting. A line holds
 * either plain text or columns, never both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LSRetail.Omni.OfflinePrintManager
{
    /// <summary>
    /// Reads the offline receipt template (XML kept in the system settings) and lays its lines out as text.
    /// Form: &lt;PrintTemplates&gt;&lt;Template Name="Receipt" Width="40"&gt;&lt;Line Type="Text|ItemLines"
    /// Align="Left|Center|Right"&gt;text, or up to three &lt;Column Width="n" Align=".."&gt;text&lt;/Column&gt;&lt;/Line&gt;...
    /// Tokens in brackets ([RN], [TLD]...) are filled in by the caller.
    /// </summary>
    public class OfflinePrintXml
    {
        private const int DefaultWidth = 40;

        public List<OfflinePrintLine> FormatPrintTemplateXml(string xml, string templateName)
        {
            var lines = new List<OfflinePrintLine>();
            if (string.IsNullOrWhiteSpace(xml))
                return lines;

            // Templates are found at any depth and matched by name ignoring case; the first match
            // wins. Blank XML or no match gives an empty list, and malformed XML throws from
            // XDocument.Parse.
            XElement template = XDocument.Parse(xml).Descendants("Template")
                .FirstOrDefault(x => string.Equals((string)x.Attribute("Name"), templateName, StringComparison.OrdinalIgnoreCase));
            if (template == null)
                return lines;

            // A missing Width attribute gives the default of 40; a non-numeric one throws from the
            // int? cast.
            int width = (int?)template.Attribute("Width") ?? DefaultWidth;
            foreach (XElement element in template.Elements("Line"))
            {
                var line = new OfflinePrintLine
                {
                    LineType = ParseEnum((string)element.Attribute("Type"), LineType.Text),
                    Alignment = ParseEnum((string)element.Attribute("Align"), ColumnAlignment.Left),
                    Width = width
                };
                // Columns after the third are ignored, and the line's own text is kept only when
                // it has no columns.
                List<XElement> columns = element.Elements("Column").Take(3).ToList();
                if (columns.Count == 0)
                    line.Text = element.Value;
                OfflinePrintColumn[] targets = { line.Column1, line.Column2, line.Column3 };
                for (int i = 0; i < columns.Count; i++)
                {
                    targets[i].InUse = true;
                    targets[i].Text = columns[i].Value;
                    // A column without Width shares the line width by integer division; for
                    // example, 40 across three columns gives 13 each, 39 in total.
                    targets[i].Width = (int?)columns[i].Attribute("Width") ?? width / columns.Count;
                    targets[i].Alignment = ParseEnum((string)columns[i].Attribute("Align"), ColumnAlignment.Left);
                }
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>Puts the value in place of the token in every line and column.</summary>
        public void ReplaceText(List<OfflinePrintLine> lines, string token, string value)
        {
            // The token must not be empty, because string.Replace throws on an empty search
            // string.
            value = value ?? string.Empty;
            foreach (OfflinePrintLine line in lines)
            {
                line.Text = line.Text.Replace(token, value);
                line.Column1.Text = line.Column1.Text.Replace(token, value);
                line.Column2.Text = line.Column2.Text.Replace(token, value);
                line.Column3.Text = line.Column3.Text.Replace(token, value);
            }
        }

        /// <summary>The columns in use side by side, each cut or padded to its width.</summary>
        public string FormatTextColumns(OfflinePrintColumn column1, OfflinePrintColumn column2, OfflinePrintColumn column3)
        {
            // Unused or null columns add nothing, and no trimming is done, so the result keeps
            // trailing padding.
            return string.Concat(new[] { column1, column2, column3 }
                .Where(x => x != null && x.InUse)
                .Select(x => Align(x.Text, x.Width, x.Alignment)));
        }

        /// <summary>
        /// The padding Align adds on the right is trimmed, so left-aligned and centred lines end at
        /// their last character.
        /// </summary>
        public string FormatTextLine(OfflinePrintLine line) => Align(line.Text, line.Width, line.Alignment).TrimEnd();

        private static string Align(string text, int width, ColumnAlignment alignment)
        {
            text = text ?? string.Empty;
            // Longer text is cut to the width; for example, twelve characters in a width of 10
            // keep the first ten.
            if (text.Length >= width)
                return text.Substring(0, width);
            switch (alignment)
            {
                case ColumnAlignment.Right:
                    return text.PadLeft(width);
                case ColumnAlignment.Center:
                    // Example: "abc" in width 10 is padded left to (10+3)/2 = 6 characters, then
                    // right to 10, so the spare space splits 3 before and 4 after.
                    return text.PadLeft((width + text.Length) / 2).PadRight(width);
                default:
                    return text.PadRight(width);
            }
        }

        /// <summary>
        /// Names match ignoring case, and a missing or unknown value gives the fallback.
        /// </summary>
        private static T ParseEnum<T>(string value, T fallback) where T : struct =>
            Enum.TryParse(value, true, out T result) ? result : fallback;
    }
}
