namespace LSRetail.Omni.OfflinePrintManager
{
    /// <summary>Text: a line printed once; ItemLines: a line printed once for each sale line.</summary>
    public enum LineType { Text, ItemLines }

    public enum ColumnAlignment { Left, Center, Right }

    /// <summary>One column of a template line: its text, width in characters and alignment.</summary>
    public class OfflinePrintColumn
    {
        public string Text { get; set; } = string.Empty;
        public bool InUse { get; set; }
        public int Width { get; set; }
        public ColumnAlignment Alignment { get; set; }
    }

    /// <summary>One line of the offline receipt template, and the text it came to once filled in.</summary>
    public class OfflinePrintLine
    {
        public LineType LineType { get; set; }
        public string Text { get; set; } = string.Empty;
        public ColumnAlignment Alignment { get; set; }
        public int Width { get; set; }
        public OfflinePrintColumn Column1 { get; set; } = new OfflinePrintColumn();
        public OfflinePrintColumn Column2 { get; set; } = new OfflinePrintColumn();
        public OfflinePrintColumn Column3 { get; set; } = new OfflinePrintColumn();
        public string LineText { get; set; } = string.Empty;
    }
}
