using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraTab;
using Velnelin.Application.UI.Controls;
using Xunit;

namespace Velnelin.Tests
{
    public class WindowMailTests
    {
        static string BuildHtml(string style, string html)
        {
            MethodInfo build = typeof(MessageViewHelper).GetMethod("BuildHtml", BindingFlags.NonPublic | BindingFlags.Static);
            return (string)build.Invoke(null, new object[] { style, html });
        }

        [Fact]
        public void ReplyBodyOfPlainTextHoldsTheQuoteOnce()
        {
            string html = BuildHtml("BODY { font-size: 10pt }", "<br>--- Original Message ---<br>First line.<br>Second line.");

            Assert.Equal(1, Regex.Matches(html, "Original Message").Count);
            Assert.Equal(1, Regex.Matches(html, "Second line").Count);
            Assert.Matches("<body>.*Second line.*</body>", html.Replace("\r", "").Replace("\n", ""));
            Assert.Contains("font-size: 10pt", html);
        }

        [Fact]
        public void ReplyBodyOfHtmlKeepsItsBody()
        {
            string html = BuildHtml("P { margin: 0 }", "<html><body><p>Hello</p></body></html>");

            Assert.Equal(1, Regex.Matches(html, "Hello").Count);
            Assert.Contains("margin: 0", html);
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
