/*
 * Builds a header from a picture box docked at the top and a label filling the rest, and makes the
 * whole surface one drop target. A drag over the picture or label is raised on that child, so the
 * child handlers forward it to this control's own OnDragEnter and OnDragDrop. Selected and
 * InCompass change only the back colour and the caption font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Row header of a <see cref="TimeGrid"/> topic: the topic's image and name. Whatever is
    /// dropped on it raises <see cref="ExecuteDragDrop"/>.
    /// </summary>
    public class TopicControl : UserControl
    {
        private PictureBox picture_;
        private Label label_;
        private bool selected_ = false;
        private bool inCompass_ = false;

        public event EventHandler ExecuteDragDrop;

        public TopicControl()
        {
            picture_ = new PictureBox();
            picture_.Dock = DockStyle.Top;
            picture_.Height = 36;
            picture_.SizeMode = PictureBoxSizeMode.CenterImage;
            label_ = new Label();
            label_.Dock = DockStyle.Fill;
            label_.TextAlign = ContentAlignment.TopCenter;
            label_.AutoEllipsis = true;
            // The label is added first so the picture, later in the collection, is docked first
            // and takes the top 36 pixels, and the filling label gets what is left.
            Controls.Add(label_);
            Controls.Add(picture_);
            AllowDrop = true;
            BackColor = Color.White;
            // Only the two children added above are hooked; a control added to Controls later gets
            // no forwarding.
            foreach (Control c in Controls)
            {
                c.AllowDrop = true;
                c.DragEnter += new DragEventHandler(OnChildDragEnter);
                c.DragDrop += new DragEventHandler(OnChildDragDrop);
            }
        }

        public bool Selected
        {
            get { return selected_; }
            set
            {
                selected_ = value;
                BackColor = selected_ ? Color.LightSteelBlue : Color.White;
            }
        }

        /// <summary>
        /// A topic shown in the compass gets a bold caption.
        /// </summary>
        public bool InCompass
        {
            get { return inCompass_; }
            set
            {
                inCompass_ = value;
                // The style is applied to this control's Font, not to the label's current font, so
                // setting false restores the regular face.
                label_.Font = new Font(Font, inCompass_ ? FontStyle.Bold : FontStyle.Regular);
            }
        }

        public Image Image
        {
            get { return picture_.Image; }
            set { picture_.Image = value; }
        }

        public string Label
        {
            get { return label_.Text; }
            set { label_.Text = value; }
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            // Only copy, move and link are offered, masked by what the source allows. For example,
            // a source allowing Copy and Scroll gets Copy, and one allowing only Scroll gets None,
            // which refuses the drop.
            drgevent.Effect = drgevent.AllowedEffect & (DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            // Handlers get EventArgs.Empty, not the DragEventArgs, so the dropped data is not
            // passed on.
            if (ExecuteDragDrop != null)
            {
                ExecuteDragDrop(this, EventArgs.Empty);
            }
        }

        void OnChildDragEnter(object sender, DragEventArgs e)
        {
            // The effect is set on the child's own event args, so the child accepts the same
            // effects as this control.
            OnDragEnter(e);
        }

        void OnChildDragDrop(object sender, DragEventArgs e)
        {
            OnDragDrop(e);
        }
    }
}
