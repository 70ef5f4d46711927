/*
 * Opens the editor windows for forwarding, replying to and editing a mail message, and turns the
 * original message into the HTML body each window starts with. Forward and reply follow the same
 * path. CreateHeader writes the quoted subject, From, To and Cc block. The message's HTML part,
 * with font sizes raised by AdjustHtmlSize, or else its plain-text part, escaped by EncodeText and
 * line-broken by ConvertTextToHtml, is appended. BuildHtml then wraps the result in a full
 * document carrying the editor CSS. Reply-all recipients pass through SmartAddReplyAllRecipient,
 * which drops the user's own account addresses and repeats.
 */
using System;
using System.IO;
using System.Text;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using Velnelin.Application.ObjectModel;
using Velnelin.Core;
using HtmlAgilityPack;
using Velnelin.Core.Configuration;
using System.Globalization;
using log4net;

namespace Velnelin.Application.UI.Controls
{
    public class MessageViewHelper
    {
        /// <summary>
        /// Supplies the main window that owns every editor opened here, and the account list used
        /// to pick the sending account and to recognise the user's own addresses.
        /// </summary>
        IShell shell_;

        public MessageViewHelper(IShell shell)
        {
            this.shell_ = shell;
        }

        /// <summary>
        /// A null message opens no window. The subject gets a "Fw: " prefix and no recipients are
        /// set. If the message has neither an HTML nor a plain-text part, the editor keeps its own
        /// body.
        /// </summary>
        public void ForwardMessage(IMessage message)
        {
            if (message == null)
            {
                return;
            }

            UIMailMessageEditor wnd =
                new UIMailMessageEditor(shell_, message, UIMailMessageEditor.Context.Forward);

            wnd.Subject = "Fw: " + message.Subject;

            StringBuilder header = new StringBuilder();
            header.Append("<br />--- Original Message ---<br />");
            header.Append(CreateHeader(message));
            header.Append("<br />");

            wnd.ShowInTaskbar = true;
            wnd.Show(shell_.MainWindow);

            string css = "BODY { font-family: arial; font-size: 10pt } P { margin-top: 0em; margin-bottom: 0em; } UL, OL { margin-top: 2px; margin-bottom: 5px; }";

            IMessageContent content = null;
            // The HTML part wins when both parts exist.
            if ((content = message.Contents.GetContentByType("text/html")) != null)
            {
                // AdjustHtmlSize returns null both when parsing fails and when no element has a
                // size attribute. In that case the raw HTML is used, with only its characters past
                // 'z' turned into numeric references.
                string html = AdjustHtmlSize(content.Data);
                if (html == null)
                {
                    html = HtmlEncode(content.Data);
                }
                wnd.Body = BuildHtml(css, header.ToString() + html);
            }
            else if ((content = message.Contents.GetContentByType("text/plain")) != null)
            {
                wnd.Body = BuildHtml(css,
                    ConvertTextToHtml(header.ToString() + EncodeText(content.Data)));
            }
        }

        /// <summary>
        /// A plain reply addresses only the sender. Reply-all addresses the sender plus the
        /// original To list, and keeps the original Cc list in Cc. In both cases the user's own
        /// addresses are removed.
        /// </summary>
        public void ReplyToMessage(IMessage message, bool replyToAll)
        {
            UIMailMessageEditor wnd =
                new UIMailMessageEditor(shell_, message, UIMailMessageEditor.Context.Reply);

            MessageRecipientCollection recipients = new MessageRecipientCollection();
            // Sender takes precedence over From, the same rule CreateHeader uses for its From
            // line. If neither is set, a plain reply opens with an empty To list.
            if (message.Sender != null)
            {
                recipients.Add(message.Sender);
            }

            else if (message.From != null)
            {
                recipients.Add(message.From);
            }
            if (replyToAll == false)
            {
                wnd.To = recipients;
            }
            else
            {
                MessageRecipientCollection all = new MessageRecipientCollection();
                if (message.Sender != null)
                {
                    SmartAddReplyAllRecipient(all, message.Sender);
                }
                else if (message.From != null)
                {
                    SmartAddReplyAllRecipient(all, message.From);
                }
                // Duplicates are checked per collection. An address that appears in both the
                // original To and the original Cc therefore ends up in both fields, because cc is
                // only deduplicated against itself.
                if ((message.To != null) && (message.To.Count != 0))
                {
                    foreach (IMessageRecipient mr in message.To)
                    {
                        SmartAddReplyAllRecipient(all, mr);
                    }
                }
                if ((message.Cc != null) && (message.Cc.Count != 0))
                {
                    MessageRecipientCollection cc = new MessageRecipientCollection();
                    foreach (IMessageRecipient mr in message.Cc)
                    {
                        SmartAddReplyAllRecipient(cc, mr);
                    }
                    if (cc.Count > 0)
                    {
                        wnd.Cc = cc;
                    }
                }
                // If filtering leaves nobody, for example when every recipient was one of the
                // user's own accounts, To is left unset rather than given an empty list.
                if (all.Count > 0)
                {
                    wnd.To = all;
                }
            }


            wnd.Subject = "Re: " + message.Subject;

            StringBuilder header = new StringBuilder();
            header.Append("<br>--- Original Message ---<br>");
            header.Append(CreateHeader(message));
            header.Append("<br>");

            // Sends from the account the original message belongs to. If no account Id matches,
            // SendAccount keeps the editor's own choice.
            foreach (ITransportAccount ta in shell_.AccountManager.Accounts)
            {
                if (ta.Id == message.AccountId)
                {
                    wnd.SendAccount = ta;
                    break;
                }
            }

            wnd.ShowInTaskbar = true;
            wnd.Show(shell_.MainWindow);

            string css = "BODY { font-family: arial; font-size: 10pt } P { margin-top: 0em; margin-bottom: 0em; } UL, OL { margin-top: 2px; margin-bottom: 5px; }";

            IMessageContent content = null;
            if ((content = message.Contents.GetContentByType("text/html")) != null)
            {
                string html = AdjustHtmlSize(content.Data);
                if (html == null)
                {
                    html = HtmlEncode(content.Data);
                }
                // header is a StringBuilder, so the concatenation uses its ToString.
                wnd.Body = BuildHtml(css, header + html);
            }
            else if ((content = message.Contents.GetContentByType("text/plain")) != null)
            {
                wnd.Body = BuildHtml(css,
                    ConvertTextToHtml(header.ToString() + EncodeText(content.Data)));
            }
        }
        /// <summary>
        /// Parses the text, creates any missing html, head or body element, appends a style element
        /// holding the CSS to the head, and saves the tree back to a string. For a plain-text reply
        /// such as "header&lt;br /&gt;text", none of the three elements exist. All three are
        /// created, the loose parsed nodes are discarded, and the body receives the whole input
        /// passed through HtmlEncode. If parsing or any tree edit throws, a fixed document is built
        /// around the encoded input instead.
        /// </summary>
        private static string BuildHtml(string style, string html)
        {
            try
            {
                bool createHtml = false;
                bool createHead = false;
                bool createBody = false;
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(html);
                HtmlNode html_root = (HtmlNode)doc.DocumentNode.SelectSingleNode("//html");
                if (html_root == null)
                {
                    createHtml = true;
                    html_root = doc.CreateElement("html");
                }
                HtmlNode head = (HtmlNode)doc.DocumentNode.SelectSingleNode("//head");
                if (head == null)
                {
                    createHead = true;
                    head = doc.CreateElement("head");
                }
                HtmlNode body = (HtmlNode)doc.DocumentNode.SelectSingleNode("//body");
                if (body == null)
                {
                    createBody = true;
                    body = doc.CreateElement("body");
                }
                HtmlNode styleNode = doc.CreateElement("style");
                styleNode.InnerHtml = style;

                if (createHtml)
                {
                    if (createBody)
                    {
                        // The loose nodes the text parsed into go into the body below, not beside it.
                        doc.DocumentNode.RemoveAllChildren();
                        doc.DocumentNode.AppendChild(html_root);
                    }
                    else
                    {
                        // A body with no <html> around it: the new <html> takes its place and
                        // holds it, with its head.
                        body.ParentNode.ReplaceChild(html_root, body);
                        if (!createHead)
                        {
                            head.Remove();
                            html_root.AppendChild(head);
                        }
                        html_root.AppendChild(body);
                    }
                }
                // The new head is prepended so it comes before a body that may already sit inside
                // the html element.
                if (createHead)
                {
                    html_root.PrependChild(head);
                }
                if (createBody)
                {
                    html_root.AppendChild(body);
                }

                head.AppendChild(styleNode);
                // When the input had no body, the entire input string, tags included, becomes the
                // body's markup.
                if (createBody)
                {
                    body.InnerHtml = HtmlEncode(html);
                }
                else
                {
                    // What stands before the document's <html> (the quoted header) opens its body,
                    // as a browser shows it; a doctype or comment stays where it is.
                    HtmlNode loose = html_root.PreviousSibling;
                    // Walking backwards and prepending each node keeps the moved nodes in their
                    // original order at the top of the body.
                    while (loose != null)
                    {
                        HtmlNode previous = loose.PreviousSibling;
                        if (loose.NodeType != HtmlNodeType.Comment)
                        {
                            loose.Remove();
                            body.PrependChild(loose);
                        }
                        loose = previous;
                    }
                    // Tags survive this re-encoding. HtmlEncode passes through every character up
                    // to 'z', and '<', '>' and quotes all fall below that.
                    body.InnerHtml = HtmlEncode(body.InnerHtml);
                }

                StringWriter sw = new StringWriter();
                doc.Save(sw);
                return sw.GetStringBuilder().ToString();
            }
            catch
            {
                return String.Format(
                    "<html><head><style type='text/css'>{0}</style></head><body>{1}</body></html>",
                    style, HtmlEncode(html));
            }
        }
        /// <summary>
        /// Adds mr unless its address belongs to one of the user's mail accounts, or the same
        /// EmailAddress is already in coll. Both checks use exact, case-sensitive string equality.
        /// </summary>
        private void SmartAddReplyAllRecipient(IMessageRecipientCollection coll, IMessageRecipient mr)
        {
            if (IsNotOwnEmail(mr))
            {
                foreach (IMessageRecipient compare in coll)
                {
                    if (mr.EmailAddress == compare.EmailAddress)
                    {
                        return;
                    }
                }
                coll.Add(mr);
            }
        }
        /// <summary>
        /// Only accounts that are IMailTransportAccount are compared. Other account kinds never
        /// mark an address as the user's own.
        /// </summary>
        private bool IsNotOwnEmail(IMessageRecipient mr)
        {
            foreach (ITransportAccount account in shell_.AccountManager.Accounts)
            {
                IMailTransportAccount ma = account as IMailTransportAccount;
                if (ma != null)
                {
                    if (ma.EmailAddress == mr.EmailAddress)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Raises each font element's size by one, so size="2" becomes "3". Other elements with a
        /// size attribute are left alone, and a value that Convert.ToInt32 rejects is kept
        /// unchanged. Returns the re-saved document, or null when no element has a size attribute
        /// or loading throws.
        /// </summary>
        private string AdjustHtmlSize(string html)
        {
            IFormatProvider f = CultureInfo.InvariantCulture;
            HtmlDocument doc = new HtmlDocument();
            try
            {
                doc.LoadHtml(html);
                HtmlNodeCollection fonts = doc.DocumentNode.SelectNodes("//*[@size]");
                if (fonts != null)
                {
                    foreach (HtmlNode f_node in fonts)
                    {
                        if (String.Compare(f_node.Name, "font", true) == 0)
                        {
                            HtmlAttribute attr = f_node.Attributes["size"];
                            if (attr != null)
                            {
                                try
                                {
                                    int size = Convert.ToInt32(attr.Value) + 1;
                                    // The invariant culture writes the number as plain digits
                                    // whatever the user's locale.
                                    attr.Value =
                                    size.ToString(f);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }

                    StringWriter sw = new StringWriter();
                    doc.Save(sw);
                    return sw.GetStringBuilder().ToString();
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Keeps every character with a code up to 122 ('z'), plus '{' and '}'. Every other
        /// character is written as a decimal reference: 'é' (233) becomes "&amp;#233;" and '|'
        /// (124) becomes "&amp;#124;". It does not escape '&lt;', '&amp;' or quotes, so text that
        /// needs those escaped goes through EncodeText. content must not be null.
        /// </summary>
        public static string HtmlEncode(string content)
        {
            StringBuilder holder = new StringBuilder();
            foreach (char c in content)
            {
                int i = c;

                if (i <= 122 || c == '{' || c == '}')
                {
                    holder.Append(c);
                }
                else
                {
                    holder.Append("&#").
                        Append(i.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)).
                        Append(";");
                }
            }
            return holder.ToString();
        }

        /// <summary>
        /// Reopens the message as a draft, copying its recipients and subject unchanged. An HTML
        /// body is passed through without a quoted header or CSS, while plain text is escaped and
        /// wrapped in a minimal html/body.
        /// </summary>
        public void EditMessage(IMessage message)
        {
            UIMailMessageEditor wnd =
                new UIMailMessageEditor(shell_, message, UIMailMessageEditor.Context.Draft);
            wnd.Cc = message.Cc;
            wnd.To = message.To;
            wnd.Bcc = message.Bcc;
            wnd.Subject = message.Subject;

            wnd.ShowInTaskbar = true;
            wnd.Show(shell_.MainWindow);

            IMessageContent content = null;
            if ((content = message.Contents.GetContentByType("text/html")) != null)
            {
                wnd.Body = content.Data;
            }
            else if ((content = message.Contents.GetContentByType("text/plain")) != null)
            {
                wnd.Body = "<html><body>" + ConvertTextToHtml(EncodeText(content.Data)) + "</body></html>";
            }

        }

        private static string ConvertTextToHtml(string txt)
        {
            // CRLF is folded to LF first, so "a\r\nb" becomes "a<br />b" rather than getting two
            // breaks. A lone CR is left as it is.
            return txt.Replace("\r\n", "\n").Replace("\n", "<br />");
        }

        /// <summary>
        /// Null becomes an empty string. '&amp;' is replaced first so the entities added by the
        /// later replacements are not escaped again: "a&lt;b &amp; c" becomes "a&amp;lt;b &amp;amp;
        /// c". HtmlEncode then converts characters past 'z'.
        /// </summary>
        private static string EncodeText(string text)
        {
            if (text == null)
            {
                return String.Empty;
            }
            return HtmlEncode(text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                .Replace("\"", "&quot;").Replace("'", "&#39;"));
        }


        /// <summary>
        /// Writes an optional bold label followed by a link. Addresses starting with "http", which
        /// includes "https", are linked without mailto. If such an address has no name, it takes
        /// the name of the RSS account found for that address through the configured shell. A name
        /// that differs from the address is shown as "Name [address]"; otherwise the address alone
        /// is shown. r.Name must not be null.
        /// </summary>
        private static void AppendFormattedRecipient(StringBuilder text,
            IMessageRecipient r,
            string label)
        {
            string sLabel =
                String.IsNullOrEmpty(label) ? String.Empty : String.Format("<strong>{0}:</strong> ", label);

            bool is_http = r.EmailAddress.StartsWith(Uri.UriSchemeHttp);
            if (is_http)
            {
                string name = r.Name;
                if (String.IsNullOrEmpty(name))
                {
                    IShell sh = Velnelin.Core.Configuration.ConfigurationManager.Instance.PluginContext.Shell as IShell;
                    IRSSTransportAccount acc = sh.AccountManager.FindRssAccount(r.EmailAddress);
                    if (acc != null)
                    {
                        name = acc.Name;
                    }
                }
                if (!String.IsNullOrEmpty(name))
                {
                    // Assigning a new recipient to the local r leaves the caller's recipient
                    // object untouched.
                    r = new MessageRecipient(r.EmailAddress, name);
                }
            }
            
            string protocol = is_http ? String.Empty : "mailto:";
            if (r.Name.Length != 0 && r.Name != r.EmailAddress)
            {
                text.Append(String.Format("{0}<a href=\"{3}{2}\">{1} [{2}]</a>", 
                    sLabel, EncodeText(r.Name), EncodeText(r.EmailAddress), protocol));
            }
            else
            {
                text.Append(String.Format("{0}<a href=\"{2}{1}\">{1}</a>", sLabel, EncodeText(r.EmailAddress), protocol));
            }
        }

        /// <summary>
        /// Writes the subject in bold, then a From line using Sender or else From. When both are
        /// set with different addresses, it adds "on behalf of" and the From address. The To line
        /// is always written, even when empty, while the Cc line appears only if there is at least
        /// one Cc recipient. Recipients are separated by ';'. To and Cc must be non-null
        /// collections, because they are enumerated directly.
        /// </summary>
        public static string CreateHeader(IMessage message)
        {
            StringBuilder html = new StringBuilder();

            html.Append(String.Format("<strong>{0}</strong><br />", EncodeText(message.Subject)));

            IMessageRecipient sender = message.Sender ?? message.From;
            if (sender != null)
            {
                AppendFormattedRecipient(html, sender, "From");
            }

            if (message.Sender != null && message.From != null && message.Sender.EmailAddress != message.From.EmailAddress)
            {
                IMessageRecipient from = message.From;
                if (from != null)
                {
                    html.Append(String.Format(" <strong>on behalf of</strong> "));
                    AppendFormattedRecipient(html, from, String.Empty);
                }
            }
            html.Append("<br>");

            // Generate TO value
            StringBuilder toSb = new StringBuilder();

            foreach (IMessageRecipient toR in message.To)
            {
                if (toSb.Length != 0)
                {
                    toSb.Append(";");
                }
                AppendFormattedRecipient(toSb, toR, String.Empty);
            }
            html.Append(String.Format("<strong>To:</strong> {0}<br>", toSb.ToString()));

            // Generate CC value
            toSb = new StringBuilder();
            foreach (IMessageRecipient ccR in message.Cc)
            {
                if (toSb.Length != 0)
                {
                    toSb.Append(";");
                }
                AppendFormattedRecipient(toSb, ccR, String.Empty);
            }
            if (toSb.Length != 0)
            {
                html.Append(String.Format("<b>Cc:</b> {0}<br>", toSb.ToString()));
            }
            return html.ToString();
        }
    }
}
