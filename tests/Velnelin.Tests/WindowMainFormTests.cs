/*
 * Builds the real main window and drives its toolbar, colour editor and editors the way a user
 * would. Private designer fields are read by reflection through Field, and child controls are
 * found with Find. Commands reach the bars through a CommandProcessor built on the window's
 * BarManager. Clicks go through BarItem's non-public PerformClick, so the same handlers a click
 * would trigger are the ones that run. Where a click opens a modal dialog, a WinForms timer on the
 * same UI thread closes it from inside the dialog's message loop so the call can return.
 * BugTracker.Hook is called before each UIMainForm is built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI;
using Velnelin.Application.UI.Controls;
using Velnelin.Core;
using Velnelin.Plugins.Mail;
using Xunit;

namespace Velnelin.Tests
{
    /// <summary>
    /// The main window's bars (File Save, Change color, the buttons' images) and the note editor, as the designer code
    /// builds them; they run alone, as the main window reads the Personal folder and many fonts.
    /// </summary>
    [Collection("MainWindow")]
    public class WindowMainFormTests
    {
        /// <summary>
        /// Reads a private instance field by its exact name. GetField returns null for a wrong
        /// name, so a renamed designer field shows up here as a NullReferenceException, and a wrong
        /// T shows up as an InvalidCastException.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Depth-first, pre-order search: it checks the control itself before its children and
        /// returns the first match, or null when the tree holds no T.
        /// </summary>
        static T Find<T>(Control control) where T : Control
        {
            if (control is T) return (T)control;
            foreach (Control child in control.Controls)
            {
                T found = Find<T>(child);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void FileSaveReachesTheSaveOfTheMessageView()
        {
            BugTracker.Hook();
            using (UIMainForm form = new UIMainForm())
            using (MailMessageView view = new MailMessageView())
            using (Timer timer = new Timer())
            {
                // the shell points its command processor at the shared message view while it prepares
                CommandProcessor processor = new CommandProcessor(Field<BarManager>(form, "barManager"));
                processor.View = view;
                view.PrepareView();
                // View is cleared before the click, so Save can only reach this view through what
                // PrepareView set up while View pointed at it.
                processor.View = null;

                string dialog = null;
                // The timer ticks on this thread, so it can fire while PerformClick is blocked
                // inside a modal dialog's message loop; closing that dialog lets the click return.
                // If no modal form ever opens, dialog stays null and the assertion fails.
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    foreach (Form open in System.Windows.Forms.Application.OpenForms)
                    {
                        // Only the first modal form found is taken, and its title is what the test
                        // checks.
                        if (open.Modal) { dialog = open.Text; open.Close(); break; }
                    }
                };
                timer.Start();
                // PerformClick is non-public on BarItem; it is given a null link argument because
                // no particular link was clicked.
                typeof(BarItem).GetMethod("PerformClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field<BarItem>(form, "btnSave"), new object[] { null });

                Assert.Equal("Save Message", dialog);
            }
        }

        /// <summary>The command, placed on the toolbar "Extras bar".</summary>
        static T OnExtrasBar<T>(T command) where T : Command
        {
            command.Location = CommandLocation.ToolBar;
            command.ToolbarName = "Extras bar";
            return command;
        }

        /// <summary>
        /// Linear search by bar name; it returns null when the bar does not exist, which makes the
        /// callers fail on ItemLinks.
        /// </summary>
        static Bar ExtrasBar(BarManager manager)
        {
            foreach (Bar each in manager.Bars) { if (each.BarName == "Extras bar") return each; }
            return null;
        }

        [Fact]
        public void CommandWithChildrenTakesAMenuOfItsOwnOnTheBarAndItsChildGoesOnTheBar()
        {
            BugTracker.Hook();
            using (UIMainForm form = new UIMainForm())
            {
                BarManager manager = Field<BarManager>(form, "barManager");
                CommandProcessor processor = new CommandProcessor(manager);
                // The plain command and the composite are both captioned Extras, so the expected
                // list shows that equal captions give two separate bar items rather than one
                // merged entry.
                Command button = OnExtrasBar(new Command("Extras"));
                CompositeCommand menu = OnExtrasBar(new CompositeCommand("Extras"));
                // The child is also placed on the Extras bar, which is why it appears there as a
                // button of its own after the menu.
                menu.Commands.Add(OnExtrasBar(new Command("Run")));

                processor.ProcessRequest(new CommandRequest(button, RequestKind.Add, RequestAction.None));
                processor.ProcessRequest(new CommandRequest(menu, RequestKind.Add, RequestAction.None));

                List<string> links = new List<string>();
                // Each link is recorded as item type plus caption, so the assertion checks both
                // the kind of bar item and the order in which the requests were processed.
                foreach (BarItemLink link in ExtrasBar(manager).ItemLinks) { links.Add(link.Item.GetType().Name + " " + link.Caption); }
                Assert.Equal(new[] { "BarLargeButtonItem Extras", "BarSubItem Extras", "BarLargeButtonItem Run" }, links);
            }
        }

        [Fact]
        public void CommandShownAgainRunsOnceAClick()
        {
            BugTracker.Hook();
            using (UIMainForm form = new UIMainForm())
            {
                BarManager manager = Field<BarManager>(form, "barManager");
                CommandProcessor processor = new CommandProcessor(manager);
                int runs = 0;
                // runs counts each execution of the delegate, which returns null as its result.
                ExecutableCommand<object> refresh = new ExecutableCommand<object>(OnExtrasBar(new Command("Refresh")), delegate { runs++; return null; }, null);

                processor.ProcessRequest(new CommandRequest(refresh, RequestKind.Add, RequestAction.None));
                // The Change requests show the command twice, with a hide and an enable between
                // them; a single click afterwards must still run the delegate exactly once.
                foreach (RequestAction action in new[] { RequestAction.Show, RequestAction.Hide, RequestAction.Enable, RequestAction.Show })
                    processor.ProcessRequest(new CommandRequest(refresh, RequestKind.Change, action));

                // ItemLinks[0] is taken to be the refresh button, since it is the only command
                // this test adds to the bar.
                typeof(BarItem).GetMethod("PerformClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ExtrasBar(manager).ItemLinks[0].Item, new object[] { null });
                Assert.Equal(1, runs);
            }
        }

        [Fact]
        public void PlainTextDraftOpensWithItsOwnSignsAndLines()
        {
            BugTracker.Hook();
            using (UIMainForm form = new UIMainForm())
            {
                Velnelin.Core.Message draft = new Velnelin.Core.Message();
                // The body holds markup-like characters and a CR LF break, and both must come
                // through as literal text.
                draft.Contents.Add(MessageContent.CreatePlainText("Write <b> for bold & more\r\nNext line"));
                new MessageViewHelper(form).EditMessage(draft);

                UIMailMessageEditor editor = null;
                // EditMessage returns with the editor left open, so the editor is found among the
                // open forms. The last matching form wins, and if none matches, editor stays null.
                foreach (Form open in System.Windows.Forms.Application.OpenForms) { if (open is UIMailMessageEditor) editor = (UIMailMessageEditor)open; }
                using (editor)
                {
                    // Line breaks are normalised to LF and the ends trimmed, so only the text
                    // itself is compared, whatever line endings and trailing newline the
                    // RichTextBox produces.
                    Assert.Equal("Write <b> for bold & more\nNext line", Field<RichTextBox>(editor, "txtBody").Text.Replace("\r\n", "\n").Trim());
                }
            }
        }

        [Fact]
        public void PickedColourStaysAColourWhenTheEditorIsLeft()
        {
            BugTracker.Hook();
            using (UIMainForm form = new UIMainForm())
            {
                // The assertion takes the first ColorEdit found depth-first to be the editor
                // behind btnChangeColor.
                ColorEdit editor = Find<ColorEdit>(form);
                editor.Color = Color.Red;
                // OnLeave is invoked directly to raise Leave without moving focus; the bar item's
                // EditValue must then hold the Color value itself.
                typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { EventArgs.Empty });

                Assert.Equal(Color.Red, Field<BarEditItem>(form, "btnChangeColor").EditValue);
            }
        }

        [Fact]
        public void ToolbarButtonsShowWhereTheyAre()
        {
            BugTracker.Hook();
            using (UIMainForm form = new UIMainForm())
            {
                BarManager bars = Field<BarManager>(form, "barManager");
                BarItem save = Field<BarItem>(form, "btnSave");
                // the placeholder art is a plain disc of one flat colour, opaque at its middle
                using (Bitmap small = new Bitmap(bars.Images.Images[save.ImageIndex]))
                using (Bitmap large = new Bitmap(bars.LargeImages.Images[save.LargeImageIndex]))
                {
                    Assert.Equal(255, small.GetPixel(8, 8).A);
                    Assert.Equal(255, large.GetPixel(12, 12).A);
                }
            }
        }

        [Fact]
        public void NoteEditorShowsBothButtonsAndTheDateOfTheNote()
        {
            DateTime date = new DateTime(2024, 3, 20, 14, 30, 0);
            RichTopic topic = new RichTopic("Trip");
            topic.AccessNoteEventDescriptor();
            TopicEvent note = topic.CreateNote("", "", date);
            using (NoteEditor editor = new NoteEditor(null, note, true))
            {
                // PopulateNote fills the controls before Show, so the layout checked below is the
                // one with the note's data in it.
                editor.PopulateNote();
                editor.Show();

                foreach (Control control in editor.Controls)
                    Assert.True(editor.ClientRectangle.Contains(control.Bounds), control.Text);
                // ToString("g") gives the current culture's short date plus short time, and the
                // date picker's text must match it.
                Assert.Equal(date.ToString("g"), Find<DateTimePicker>(editor).Text);
            }
        }
    }

    /// <summary>
    /// DisableParallelization keeps this collection from running alongside any other, and the
    /// attribute on the test class puts all of its tests in it, so they run one after another.
    /// </summary>
    [CollectionDefinition("MainWindow", DisableParallelization = true)]
    public class MainWindowCollection
    {
    }
}
