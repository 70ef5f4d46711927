/*
 * Modal editor for one note of a topic. The caller creates it with the note and a flag saying
 * whether the note is new, calls PopulateNote to fill the fields, then shows it. The OK click
 * writes the fields into the note through the owning RichTopic, adds a new note to the topic's
 * events, and passes the note to the content bus as inbound content. NoteSaved then tells the
 * caller whether that happened.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Application.UI
{
    /// <summary>
    /// Edits a note of a topic (subject, text and date). OK writes the note back, adds a new note
    /// to its topic and hands it to the content bus, which saves it and shows it in the channel.
    /// </summary>
    public class NoteEditor : XtraForm
    {
        private readonly IShell shell_;
        private readonly TopicEvent note_;
        private readonly bool isNew_;
        private bool noteSaved_;

        private TextBox txtSubject;
        private TextBox txtBody;
        private DateTimePicker dtDate;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;

        public NoteEditor(IShell shell, TopicEvent note, bool isNew)
        {
            Utility.EnsureNotNull(note, "note");
            shell_ = shell;
            note_ = note;
            isNew_ = isNew;
            InitializeComponent();
        }

        /// <summary>
        /// True once the note was saved by OK.
        /// </summary>
        public bool NoteSaved
        {
            get { return noteSaved_; }
        }

        private RichTopic Topic
        {
            // Null when the note has no descriptor or its topic is not a RichTopic; the editor
            // then neither fills nor saves anything.
            get { return note_.Descriptor != null ? note_.Descriptor.Topic as RichTopic : null; }
        }

        /// <summary>
        /// Fills the editor from the note.
        /// </summary>
        public void PopulateNote()
        {
            RichTopic topic = Topic;
            if (topic != null)
            {
                txtSubject.Text = topic.GetNoteSubject(note_);
                txtBody.Text = topic.GetNoteBody(note_);
            }
            if (note_.Period != null)
            {
                // Without a period the picker keeps its default value.
                dtDate.Value = note_.Period.Start;
            }
        }

        private void OnOk(object sender, EventArgs e)
        {
            RichTopic topic = Topic;
            if (topic == null)
            {
                // The OK button still closes the dialog through its DialogResult, so the caller
                // sees NoteSaved as false.
                return;
            }
            topic.UpdateNote(note_, txtSubject.Text, txtBody.Text, dtDate.Value);
            if (isNew_)
            {
                // Only a new note is added; an edited note is not added again.
                topic.Events.Add(note_);
            }
            IContentBus bus = shell_.ConfigurationManager.PluginContext.GetPlugin<IContentBus>();
            bus.ProcessInboundContent(note_, bus.CreateContext(ContentDirection.Inbound));
            // Set only after the bus call returns.
            noteSaved_ = true;
        }

        private void InitializeComponent()
        {
            Label lblSubject = new Label();
            Label lblDate = new Label();
            txtSubject = new TextBox();
            txtBody = new TextBox();
            dtDate = new DateTimePicker();
            btnOk = new SimpleButton();
            btnCancel = new SimpleButton();

            lblSubject.Text = "&Subject:";
            lblSubject.Location = new Point(8, 12);
            lblSubject.AutoSize = true;
            txtSubject.Location = new Point(64, 8);
            txtSubject.Size = new Size(312, 20);
            txtSubject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblDate.Text = "&Date:";
            lblDate.Location = new Point(8, 40);
            lblDate.AutoSize = true;
            dtDate.Location = new Point(64, 36);
            dtDate.Size = new Size(200, 20);
            dtDate.Format = DateTimePickerFormat.Custom;
            dtDate.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            txtBody.Location = new Point(8, 64);
            txtBody.Size = new Size(368, 168);
            txtBody.Multiline = true;
            txtBody.ScrollBars = ScrollBars.Vertical;
            txtBody.AcceptsReturn = true;
            txtBody.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(220, 240);
            btnOk.Size = new Size(75, 23);
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.Click += OnOk;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(301, 240);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            ClientSize = new Size(384, 271);
            Controls.AddRange(new Control[] { lblSubject, txtSubject, lblDate, dtDate, txtBody, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Note";
        }
    }
}
