/*
 * xUnit tests that drive the mail UI controls directly and check what they produce: message
 * rendering, plain-text-to-HTML conversion, reply and forward bodies, quoted headers, when
 * messages get the Read flag, and the order in which DevExpress tab pages change visibility. The
 * two helpers use reflection to reach non-public members, so the tests can assert on internal
 * results and child controls. Each control is disposed by a using block. MailView and tab tests
 * host their control in a shown Form, so the control runs as it would on screen.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraTab;
using Velnelin.Application.UI.Controls;
using Velnelin.Core;
using Velnelin.Plugins.Mail;
using Xunit;
using Message = Velnelin.Core.Message;

namespace Velnelin.Tests
{
    public class WindowMailTests
    {
        /// <summary>
        /// Looks up the non-public static MessageViewHelper.BuildHtml by name and passes the style
        /// first, then the HTML. If the method is renamed, GetMethod returns null and the test
        /// fails when it runs with a NullReferenceException, not at compile time.
        /// </summary>
        static string BuildHtml(string style, string html)
        {
            MethodInfo build = typeof(MessageViewHelper).GetMethod("BuildHtml", BindingFlags.NonPublic | BindingFlags.Static);
            return (string)build.Invoke(null, new object[] { style, html });
        }

        /// <summary>
        /// Reads a non-public instance field from the owner's runtime type. GetField with these
        /// flags does not return private fields declared on base classes, so the name must belong
        /// to the concrete type.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void MessageViewShowsTheHeaderLinesAndTheTextLines()
        {
            Message message = new Message();
            message.Subject = "Plain hello";
            message.From = new MessageRecipient("alice@example.org", "Alice");
            message.Sender = message.From;
            message.To.Add(new MessageRecipient("tester@localhost"));
            message.Contents.Add(MessageContent.CreatePlainText("Hello tester,\r\n\r\nthis is plain text.\r\n\r\nBye, Alice"));
            using (UIMessageView view = new UIMessageView())
            {
                view.ShowMessage(message);
                // The RichTextBox field text_ inside the view's ExWebControl holds the plain text
                // of what is shown, so the test can check the words without parsing HTML.
                string text = Field<RichTextBox>(Field<ExWebControl>(view, "htmlControl1"), "text_").Text;
                // Removes CRs, turns non-breaking spaces into ordinary spaces and trims each line,
                // so the checks do not depend on line endings or on how &nbsp; is rendered.
                string[] lines = Array.ConvertAll(text.Replace("\r", "").Replace('\u00a0', ' ').Split('\n'), l => l.Trim());

                Assert.Equal("Plain hello", lines[0]);
                Assert.StartsWith("From:", lines[1]);
                Assert.StartsWith("To:", lines[2]);
                // Trailing empty lines are dropped so the body has to be the last thing shown,
                // after the subject and the From and To lines.
                Assert.EndsWith("Hello tester,\n\nthis is plain text.\n\nBye, Alice", string.Join("\n", lines).TrimEnd('\n'));
            }
        }

        [Fact]
        public void LinkInPlainTextEndsWithItsWord()
        {
            using (UIMessageView view = new UIMessageView())
            {
                // Spaces become &nbsp;, the URL becomes a link that stops at the following space,
                // and the line ends with a <br>.
                Assert.Equal("see&nbsp;<a href=\"http://example.org/a\">http://example.org/a</a>&nbsp;now<br>",
                    view.TextToHtml("see http://example.org/a now"));
            }
        }

        [Fact]
        public void ReplyBodyOfPlainTextHoldsTheQuoteOnceOnItsOwnLines()
        {
            MethodInfo convert = typeof(MessageViewHelper).GetMethod("ConvertTextToHtml", BindingFlags.NonPublic | BindingFlags.Static);
            // The input already mixes <br> tags with CRLF text, as a reply quote does, so the test
            // shows that both kinds of break pass through the conversion together.
            string quote = (string)convert.Invoke(null, new object[] { "<br>--- Original Message ---<br>First line.\r\n\r\nSecond line." });
            string html = BuildHtml("BODY { font-size: 10pt }", quote);

            Assert.Equal(1, Regex.Matches(html, "Original Message").Count);
            Assert.Equal(1, Regex.Matches(html, "Second line").Count);
            // CR and LF are removed first because the regex "." does not match a newline by
            // default. Without that, text spread over lines could not match "<body>.*</body>".
            Assert.Matches("<body>.*Second line.*</body>", html.Replace("\r", "").Replace("\n", ""));
            Assert.Contains("font-size: 10pt", html);

            using (UIMailMessageEditor editor = new UIMailMessageEditor(null, null, UIMailMessageEditor.Context.Reply))
            {
                // Setting Body on a Reply editor turns the HTML back into text. The check shows
                // that each <br> becomes a line break and that the blank line between the two
                // paragraphs is kept.
                editor.Body = html;
                Assert.Contains("--- Original Message ---\nFirst line.\n\nSecond line.", Field<RichTextBox>(editor, "txtBody").Text.Replace("\r\n", "\n"));
            }
        }

        [Fact]
        public void ReplyBodyOfHtmlKeepsItsBody()
        {
            // A body that is already a full document gets the style added without its content
            // being copied twice.
            string html = BuildHtml("P { margin: 0 }", "<html><body><p>Hello</p></body></html>");

            Assert.Equal(1, Regex.Matches(html, "Hello").Count);
            Assert.Contains("margin: 0", html);
        }

        [Theory]
        [InlineData("<html><body><p>Hello</p></body></html>")]
        [InlineData("<body><p>Hello</p></body>")]
        public void ReplyBodyOfHtmlHoldsTheQuotedHeaderOnceInItsBody(string document)
        {
            // A quoted header fragment is placed before either a full document or a bare body. For
            // example, "<br>--- Original Message
            // ---<br><strong>Hi</strong><br><html><body><p>Hello</p></body></html>" should become
            // a single <html> with the style in its head, and the header before Hello inside one
            // body.
            string html = BuildHtml("P { margin: 0 }", "<br>--- Original Message ---<br><strong>Hi</strong><br>" + document);

            Assert.Equal(1, Regex.Matches(html, "Original Message").Count);
            Assert.Equal(1, Regex.Matches(html, "<html").Count);
            Assert.Matches("<html><head><style>P { margin: 0 }</style></head><body>.*Original Message.*Hello.*</body>", html.Replace("\r", "").Replace("\n", ""));
        }

        [Fact]
        public void ShownMessageDocumentBodyIsTheBodyOfItsHtml()
        {
            Message message = new Message();
            message.Contents.Add(new MessageContent("text/html", "<html><head><title>T</title></head><body><p>Hello HTML</p></body></html>"));
            using (UIMessageView view = new UIMessageView())
            {
                view.ShowMessage(message);
                // The browser's Document is cast to the MSHTML IHTMLDocument2 interface. Its
                // body.innerHTML holds only the paragraph, so the head and the title stay out of
                // the shown body.
                IHTMLDocument2 doc = Field<ExWebControl>(view, "htmlControl1").WebbrowserObject.Document as IHTMLDocument2;
                Assert.Equal("<p>Hello HTML</p>", doc.body.innerHTML);
            }
        }

        [Fact]
        public void ForwardCarriesCopiesOfTheOriginalsAttachments()
        {
            Message original = new Message();
            original.Attachments.Add(new MessageAttachment("text/plain", "report.txt", Encoding.ASCII.GetBytes("report body")));
            using (UIMailMessageEditor editor = new UIMailMessageEditor(null, original, UIMailMessageEditor.Context.Forward))
            {
                MethodInfo build = typeof(UIMailMessageEditor).GetMethod("BuildMessage", BindingFlags.NonPublic | BindingFlags.Instance);
                // BuildMessage takes a null first argument and the ReadyToSend flag here, and it
                // returns the outgoing message built from the forwarded original.
                IMessage forward = (IMessage)build.Invoke(editor, new object[] { null, MessageFlags.ReadyToSend });

                IMessageAttachment copy = Assert.Single(forward.Attachments);
                Assert.Equal("report.txt", copy.FileName);
                Assert.Equal("report body", Encoding.ASCII.GetString(copy.Data));
                // Different DataIds show that the forward has its own copy of the data rather than
                // a reference to the original's stored attachment.
                Assert.NotEqual(original.Attachments[0].DataId, copy.DataId);
            }
        }

        [Fact]
        public void QuotedHeaderOfAStoredMailWithNoSenderNamesItsFrom()
        {
            Message sent = new Message();
            sent.Subject = "Sent one";
            sent.From = new MessageRecipient("me@example.org", "Me");
            sent.Sender = null;

            // With Sender null, the header falls back to From, written as "Name [address]" inside
            // a mailto link.
            Assert.Contains("<strong>From:</strong> <a href=\"mailto:me@example.org\">Me [me@example.org]</a>", MessageViewHelper.CreateHeader(sent));
        }

        [Fact]
        public void NewMailStaysUnreadUntilTheUserSelectsIt()
        {
            Folder inbox = new Folder("Inbox", FolderKind.Inbox);
            Message first = new Message();
            first.DateReceived = new DateTime(2026, 1, 1);
            inbox.Items.Add(first);
            using (Form form = new Form())
            {
                MailView view = new MailView();
                view.Dock = DockStyle.Fill;
                form.Controls.Add(view);
                view.PrepareView();
                // The form is shown before the folder is loaded, so the grid has its handles and
                // its selection events run as they would on screen.
                form.Show();
                view.ShowFolder(inbox);
                Message arrived = new Message();
                arrived.DateReceived = new DateTime(2026, 1, 2);
                inbox.Items.Add(arrived);
                // Switching to another folder and back checks that neither loading a folder nor
                // leaving it marks anything as read.
                view.ShowFolder(new Folder("Drafts", FolderKind.Drafts));

                Assert.Equal((MessageFlags)0, first.MessageFlags & MessageFlags.Read);
                Assert.Equal((MessageFlags)0, arrived.MessageFlags & MessageFlags.Read);
                view.ShowFolder(inbox);
                // the newest is listed first
                Field<DataGridView>(view, "grid_").Rows[0].Selected = true;
                // Row 0 holds the message received on Jan 2, so it alone gets Read when the user
                // selects it.
                Assert.Equal(MessageFlags.Read, arrived.MessageFlags & MessageFlags.Read);
            }
        }

        [Fact]
        public void LeavingAFolderLeavesItsOtherMessagesUnread()
        {
            Folder inbox = new Folder("Inbox", FolderKind.Inbox);
            List<Message> mail = new List<Message>();
            for (int day = 1; day <= 3; day++)
            {
                Message message = new Message();
                message.DateReceived = new DateTime(2026, 1, day);
                mail.Add(message);
                inbox.Items.Add(message);
            }
            using (Form form = new Form())
            {
                MailView view = new MailView();
                form.Controls.Add(view);
                view.PrepareView();
                form.Show();
                view.ShowFolder(inbox);
                DataGridView grid = Field<DataGridView>(view, "grid_");
                // as a click on the oldest, listed last
                grid.CurrentCell = grid.Rows[2].Cells[0];
                view.ShowFolder(new Folder("Drafts", FolderKind.Drafts));

                Assert.Equal(new[] { true, false, false }, mail.ConvertAll(m => (m.MessageFlags & MessageFlags.Read) != 0));
            }
        }

        [Fact]
        public void SearchResultStaysUnreadUntilTheUserSelectsOne()
        {
            Message found = new Message();
            MessageCollection messages = new MessageCollection();
            messages.Add(found);
            using (Form form = new Form())
            {
                // as the main window shows a search result in place of the mail view
                form.Show();
                MailView view = new MailView();
                view.PrepareView();
                view.Show(messages, "Unread", null);
                form.Controls.Add(view);

                Assert.Equal((MessageFlags)0, found.MessageFlags & MessageFlags.Read);
            }
        }

        [Fact]
        public void TabSwitchShowsTheNewPageAfterHidingTheOld()
        {
            using (Form form = new Form())
            {
                XtraTabControl tabs = new XtraTabControl();
                XtraTabPage first = new XtraTabPage();
                XtraTabPage second = new XtraTabPage();
                tabs.TabPages.Add(first);
                tabs.TabPages.Add(second);
                form.Controls.Add(tabs);
                form.Show();
                tabs.SelectedTabPage = first;

                // The handlers are attached after the first selection, so only the events of the
                // switch to the second page are recorded.
                List<string> order = new List<string>();
                first.VisibleChanged += delegate { order.Add("first " + first.Visible); };
                second.VisibleChanged += delegate { order.Add("second " + second.Visible); };
                tabs.SelectedTabPage = second;

                // A wizard page sets up its Next handler when it shows, so the shown page comes last.
                Assert.Equal(new[] { "first False", "second True" }, order.ToArray());
            }
        }
    }
}
