using System;
using System.Windows.Forms;
using Velnelin.Application.UI;
using Velnelin.Core;
using Xunit;

namespace Velnelin.Tests
{
    /// <summary>
    /// The main window's bars and the note editor, as the designer code builds them; they run
    /// alone, as the main window reads the Personal folder and many fonts.
    /// </summary>
    [Collection("MainWindow")]
    public class WindowMainFormTests
    {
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
        public void NoteEditorShowsBothButtonsAndTheDateOfTheNote()
        {
            DateTime date = new DateTime(2024, 3, 20, 14, 30, 0);
            RichTopic topic = new RichTopic("Trip");
            topic.AccessNoteEventDescriptor();
            TopicEvent note = topic.CreateNote("", "", date);
            using (NoteEditor editor = new NoteEditor(null, note, true))
            {
                editor.PopulateNote();
                editor.Show();

                foreach (Control control in editor.Controls)
                    Assert.True(editor.ClientRectangle.Contains(control.Bounds), control.Text);
                Assert.Equal(date.ToString("g"), Find<DateTimePicker>(editor).Text);
            }
        }
    }

    [CollectionDefinition("MainWindow", DisableParallelization = true)]
    public class MainWindowCollection
    {
    }
}
