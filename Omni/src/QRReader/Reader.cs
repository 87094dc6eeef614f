/*
 * Turns the text of a scanned QR code into one of two results, each naming its kind through the
 * Function property. A code that starts with "<" after leading whitespace is parsed as XML, and
 * its first CardId element gives a loyalty-contact result. Any other text, malformed XML, or XML
 * with no CardId or an empty one becomes a list of barcodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using QRReader.Enum;
using QRReader.Objects.ParseResult;

namespace QRReader.Enum
{
    public enum QRCodeFunctions { MultipleBarcodes, LoyaltyContact }
}

namespace QRReader.Objects.ParseResult
{
    /// <summary>What a scanned QR code asks for.</summary>
    public abstract class ParseResult
    {
        public abstract QRCodeFunctions Function { get; }
    }

    /// <summary>Several item barcodes in one code, one after another.</summary>
    public class MultipleBarcodesParseResult : ParseResult
    {
        public MultipleBarcodesParseResult(List<string> barcodes) { this.barcodes = barcodes; }

        public override QRCodeFunctions Function => QRCodeFunctions.MultipleBarcodes;

        public readonly List<string> barcodes;
    }

    /// <summary>A member card: the XML form &lt;QRCodeObject&gt;&lt;CardId&gt;...&lt;/CardId&gt;&lt;/QRCodeObject&gt;.</summary>
    public class LoyaltyContactParseResult : ParseResult
    {
        public LoyaltyContactParseResult(string cardId) { CardId = cardId; }

        public override QRCodeFunctions Function => QRCodeFunctions.LoyaltyContact;

        public string CardId { get; }
    }
}

namespace QRReader
{
    public static class Reader
    {
        /// <summary>
        /// Any of these characters ends a barcode, so "A;B C\r\nD" splits into A, B, C and D.
        /// </summary>
        private static readonly char[] Separators = { '\r', '\n', ';', ',', ' ', '\t' };

        /// <summary>A member-card XML gives its card id; any other text is a list of barcodes.</summary>
        public static ParseResult ParseQRCode(string code)
        {
            // A null code is treated as empty, which gives an empty barcode list.
            code = code ?? string.Empty;
            if (code.TrimStart().StartsWith("<"))
            {
                try
                {
                    // Only the first CardId in no namespace counts, at any depth; its Value joins
                    // all text inside it.
                    string cardId = XDocument.Parse(code).Descendants("CardId").FirstOrDefault()?.Value;
                    // A CardId that is present but empty falls through to the barcode split.
                    if (!string.IsNullOrEmpty(cardId))
                        return new LoyaltyContactParseResult(cardId);
                }
                catch (XmlException)
                {
                }
            }
            // RemoveEmptyEntries drops the empty pieces between adjacent separators, so "A,,B"
            // yields two barcodes.
            return new MultipleBarcodesParseResult(code.Split(Separators, StringSplitOptions.RemoveEmptyEntries).ToList());
        }
    }
}
