/*
 * Converts flow document XAML to an HTML string. ConvertXamlToHtml parses the text and wraps the
 * result in html and body tags. AppendElement walks the tree recursively, mapping element names
 * through Tags and writing each known element's attributes through AppendAttributes.
 * AppendAttributes turns link targets into href, and turns the attributes listed in Styles into
 * one style attribute whose values are shaped by CssValue. Text is HTML-encoded throughout.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace ObdaLio.Helpers.XAMLtoHTML
{
    /// <summary>
    /// Turns flow document XAML (as XamlWriter saves it) into HTML for e-mail bodies.
    /// </summary>
    public static class HtmlFromXamlConverter
    {
        private static readonly Dictionary<string, string> Tags = new Dictionary<string, string>
        {
            { "FlowDocument", "div" }, { "Section", "div" }, { "Paragraph", "p" }, { "Run", "span" }, { "Span", "span" },
            { "Bold", "b" }, { "Italic", "i" }, { "Underline", "u" }, { "Hyperlink", "a" }, { "LineBreak", "br" },
            { "List", "ul" }, { "ListItem", "li" }, { "Table", "table" }, { "TableRowGroup", "tbody" },
            { "TableRow", "tr" }, { "TableCell", "td" },
        };

        private static readonly Dictionary<string, string> Styles = new Dictionary<string, string>
        {
            { "FontFamily", "font-family" }, { "FontSize", "font-size" }, { "FontWeight", "font-weight" },
            { "FontStyle", "font-style" }, { "Foreground", "color" }, { "Background", "background-color" },
            { "TextAlignment", "text-align" }, { "TextDecorations", "text-decoration" },
        };

        /// <summary>Converts the XAML to an HTML document; elements it does not know keep only their content.</summary>
        public static string ConvertXamlToHtml(string xamlString)
        {
            var html = new StringBuilder("<html><body>");
            // XElement.Parse throws on text that is not well-formed XML. Preserving white space
            // keeps the spaces between runs.
            AppendElement(XElement.Parse(xamlString, LoadOptions.PreserveWhitespace), html);
            return html.Append("</body></html>").ToString();
        }

        private static void AppendElement(XElement element, StringBuilder html)
        {
            string name = element.Name.LocalName;
            // Returning here drops the property element's whole subtree, not just its tag.
            if (name.Contains("."))
                return;   // property elements: resources, column definitions

            string tag;
            // A name not in Tags leaves tag null, so the element writes no tag, but its text and
            // children still come out.
            Tags.TryGetValue(name, out tag);
            if (name == "List" && (string)element.Attribute("MarkerStyle") == "Decimal")
                tag = "ol";
            if (tag != null)
            {
                html.Append('<').Append(tag);
                AppendAttributes(element, html);
                html.Append('>');
            }

            // An element whose text is stored in a Text attribute gets it written before any of
            // its children.
            XAttribute text = element.Attribute("Text");
            if (text != null)
                html.Append(WebUtility.HtmlEncode(text.Value));

            foreach (XNode node in element.Nodes())
            {
                if (node is XElement)
                    AppendElement((XElement)node, html);
                else if (node is XText)
                    html.Append(WebUtility.HtmlEncode(((XText)node).Value));
            }

            // LineBreak maps to br, a void element, so it is the only tag that gets no closing
            // tag.
            if (tag != null && tag != "br")
                html.Append("</").Append(tag).Append('>');
        }

        private static void AppendAttributes(XElement element, StringBuilder html)
        {
            var style = new StringBuilder();
            foreach (XAttribute attribute in element.Attributes())
            {
                string property;
                if (attribute.Name.LocalName == "NavigateUri")
                    html.Append(" href=\"").Append(WebUtility.HtmlEncode(attribute.Value)).Append('"');
                else if (Styles.TryGetValue(attribute.Name.LocalName, out property))
                    style.Append(property).Append(':').Append(CssValue(property, attribute.Value)).Append(';');
            }
            // The style string is encoded too, since it sits inside a quoted attribute.
            if (style.Length > 0)
                html.Append(" style=\"").Append(WebUtility.HtmlEncode(style.ToString())).Append('"');
        }

        private static string CssValue(string property, string value)
        {
            // colours are #AARRGGBB in XAML, #RRGGBB in HTML
            if (value.Length == 9 && value[0] == '#')
                return "#" + value.Substring(3);
            // A font size that parses as an invariant number gets px, so 12 becomes 12px; other
            // values fall through.
            double size;
            if (property == "font-size" && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out size))
                return size.ToString(CultureInfo.InvariantCulture) + "px";
            // Other values are lowercased, so Bold becomes bold and Center becomes center; font
            // family names keep their case.
            return property == "font-family" ? value : value.ToLowerInvariant();
        }
    }
}
