/*
 * Turns HTML into plain text by walking the parsed node tree depth-first and writing the decoded
 * text of each text node. Comments, text inside script and style, and whitespace-only text are
 * dropped, and each paragraph element adds a line break before its content, as does each <br>.
 * Input without any '<' is returned as it is. Any exception during parsing or conversion also
 * returns the original input.
 */
using System;
using System.IO;
using HtmlAgilityPack;

namespace Velnelin.Core.Html
{
    public class Html2Text
    {
        /// <summary>
        /// Null gives an empty string.
        /// </summary>
        public static string ConvertHtml(string html)
        {
            if (html == null)
            {
                return string.Empty;
            }

            if (html.IndexOf('<') < 0)
            {
                return html;
            }
            HtmlDocument doc = new HtmlDocument();
            try
            {
                doc.LoadHtml(html);
                StringWriter sw = new StringWriter();
                ConvertTo(doc.DocumentNode, sw);
                sw.Flush();
                return sw.ToString();
            }
            catch
            {
                return html;
            }
        }

        private static void ConvertContentTo(HtmlNode node, TextWriter outText)
        {
            foreach (HtmlNode subnode in node.ChildNodes)
            {
                ConvertTo(subnode, outText);
            }
        }

        /// <summary>
        /// Handles one node and recurses into its children through ConvertContentTo; node types
        /// other than the four listed write nothing.
        /// </summary>
        private static void ConvertTo(HtmlNode node, TextWriter outText)
        {
            switch (node.NodeType)
            {
                case HtmlNodeType.Comment:
                    // don't output comments
                    break;
                case HtmlNodeType.Document:
                    ConvertContentTo(node, outText);
                    break;
                case HtmlNodeType.Text:
                    // script and style must not be output
                    string parentname = node.ParentNode.Name;
                    if (parentname == "script" || parentname == "style")
                    {
                        break;
                    }

                    string text = ((HtmlTextNode)node).Text;

                    // Text recognised as an overlapped closing element is skipped.
                    if (HtmlNode.IsOverlappedClosingElement(text))
                    {
                        break;
                    }

                    // Whitespace-only text is dropped, so the spaces and line breaks between tags
                    // do not appear. Other text is written untrimmed after entities are decoded,
                    // and adjacent elements get no separator, so "<b>a</b><i>b</i>" gives "ab".
                    if (text.Trim().Length > 0)
                    {
                        outText.Write(HtmlEntity.DeEntitize(text));
                    }
                    break;
                case HtmlNodeType.Element:
                    switch (node.Name)
                    {
                        // The break comes before the paragraph's content, so "<p>a</p><p>b</p>"
                        // gives "\r\na\r\nb".
                        case "p":
                        case "br":
                            // treat paragraphs and line breaks as crlf
                            outText.Write("\r\n");
                            break;
                    }

                    if (node.HasChildNodes)
                    {
                        ConvertContentTo(node, outText);
                    }
                    break;
            }
        }
    }
}
