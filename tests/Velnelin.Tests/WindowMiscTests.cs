/*
 * Two window checks. The import test points HOME at a profile built by a fixture and checks that
 * each folder's ToString gives its name, restoring HOME afterwards. The registration test drives
 * RegForm's modal loop from a WinForms timer on the same thread. It presses the accept button
 * first with no address and then with one, closing any other form that opens in between.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Velnelin.Application.UI;
using Xunit;

namespace Velnelin.Tests
{
    /// <summary>Tools > Import: the import tree names a node by its data, so a Thunderbird folder reads as its name.
    /// The registration reminder asks again for a missing address.</summary>
    [Collection("HOME")]
    public class WindowMiscTests
    {
        [Fact]
        public void ThunderbirdFoldersReadAsTheirNamesInTheImportTree()
        {
            using (ThunderbirdProfileFixture tb = new ThunderbirdProfileFixture())
            {
                // HOME is process-wide. The old value is kept and put back in finally even when an
                // assertion throws, and the HOME collection keeps its tests from running at the
                // same time.
                string old = Environment.GetEnvironmentVariable("HOME");
                Environment.SetEnvironmentVariable("HOME", tb.Home);
                try
                {
                    // Assert.Single fails unless the fixture home yields exactly one profile; the
                    // same holds for one folder under the store and one under the inbox.
                    Import.Thunderbird.Profile profile = Assert.Single(new Import.Thunderbird.Thunderbird().Profiles.Values);
                    Import.Thunderbird.Store store = profile.Stores.Values.Single(s => s.Name == "jane@example.com");
                    Import.Thunderbird.Folder inbox = Assert.Single(store.Folders.Values);
                    Assert.Equal("Inbox", inbox.ToString());
                    Assert.Equal("Sub", Assert.Single(inbox.Folders.Values).ToString());
                }
                finally
                {
                    Environment.SetEnvironmentVariable("HOME", old);
                }
            }
        }

        [Fact]
        public void RegisterWithoutAnAddressKeepsTheReminderOpen()
        {
            using (RegForm form = new RegForm())
            using (Timer timer = new Timer())
            {
                bool stayedOpen = false;
                int ticks = 0;
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    // the "Please type your e-mail address." box is closed as the user would
                    foreach (Form open in System.Windows.Forms.Application.OpenForms)
                        if (open != form) { open.Close(); return; }
                    // A tick that closed another form returns before counting, so ticks counts
                    // only the ticks that find the reminder alone.
                    if (++ticks == 1)
                    {
                        // The click is posted with BeginInvoke so it runs after this handler
                        // returns; the box it opens is then closed by a later tick.
                        form.BeginInvoke((MethodInvoker)delegate { ((Button)form.AcceptButton).PerformClick(); });
                    }
                    else if (ticks == 2)
                    {
                        // Visible is read after the box has been closed, so it records whether the
                        // reminder stayed open after the empty attempt.
                        stayedOpen = form.Visible;
                        form.Controls.OfType<TextBox>().First().Text = "jane@example.org";
                        form.BeginInvoke((MethodInvoker)delegate { ((Button)form.AcceptButton).PerformClick(); });
                    }
                    else
                    {
                        // A third tick only comes if the second click did not close the form;
                        // closing it here ends ShowDialog, so the test fails instead of hanging.
                        form.Close();
                    }
                };
                timer.Start();
                DialogResult result = form.ShowDialog();
                timer.Stop();

                Assert.True(stayedOpen);
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("jane@example.org", form.Email);
            }
        }
    }
}
