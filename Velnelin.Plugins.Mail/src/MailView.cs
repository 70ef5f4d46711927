/*
 * Keeps messages_ as the list bound to the grid, in display order, and maps each grid row index
 * back to it for text, formatting, selection and dragging. Messages arrive through ShowFolder,
 * which subscribes to the folder's item collection and reloads on every change, or through Show,
 * which takes a fixed search list. Both rebuild the grid's columns in LoadColumns before
 * SetMessages sorts the list and binds it. BatchBegin and BatchEnd count nesting and defer folder
 * reloads until the outermost end. Selecting a single row previews it in a pane that may be shared
 * with the shell and marks it read, while filling_ keeps the binding step itself from doing so.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Velnelin.Core;
using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;

namespace Velnelin.Plugins.Mail {

    /// <summary>
    /// Lists the messages of a folder (or a search result) with the columns the user setting
    /// "MailView/VisibleColumns" names, and previews the selected one in the shell's shared message
    /// view. A column header click sorts; Enter or a double click opens; Delete moves to Deleted
    /// Items (and deletes for good there); dragging hands a DraggedObject holding a DraggedMessage.
    /// </summary>
    public class MailView : UserControlViewBase, IMailView {
        /// <summary>
        /// The grid sits in the upper panel, and the preview is placed in the lower one.
        /// </summary>
        private SplitContainer split_;
        private GridControl grid_;
        private GridView gridView_;
        private ContextMenuStrip menu_;

        /// <summary>
        /// Usually the shell's SharedMessageView, so it may be parented elsewhere while this view
        /// is hidden.
        /// </summary>
        private IMailMessageView preview_;
        /// <summary>
        /// FolderStyle follows folder_'s items; FreeStyle shows the list handed to Show once.
        /// </summary>
        private MailViewMode mode_ = MailViewMode.FolderStyle;
        /// <summary>
        /// In FolderStyle this is the folder whose CollectionChanged is subscribed; in FreeStyle it
        /// is Show's search folder, or null, and it is not subscribed.
        /// </summary>
        private IFolder folder_;
        private string title_;
        /// <summary>
        /// Row i of the grid is messages_[i]; the grid handlers check row indexes against its
        /// count.
        /// </summary>
        private readonly List<IMessage> messages_ = new List<IMessage>();
        private MailViewColumns columns_ = new MailViewColumns();
        /// <summary>
        /// Column fill weights by column name, taken from the layout setting; weights of 0 or less
        /// are not applied.
        /// </summary>
        private readonly Dictionary<string, double> widths_ = new Dictionary<string, double>();
        /// <summary>
        /// By default the list is sorted by Received, newest first.
        /// </summary>
        private string sortColumn_ = "Received";
        private bool sortDescending_ = true;
        /// <summary>
        /// Nesting depth of BatchBegin calls; folder reloads wait while it is above zero.
        /// </summary>
        private int batch_;
        /// <summary>
        /// Set when the folder changes during a batch, or by DeleteSelected; BatchEnd reloads once
        /// the depth is back to zero.
        /// </summary>
        private bool dirty_;
        /// <summary>
        /// True only while the grid is given its data source, so SelectionChanged ignores the
        /// grid's own selection of the first row.
        /// </summary>
        private bool filling_;
        /// <summary>
        /// Empty when no drag is armed; otherwise a box the size of the system drag size around the
        /// mouse-down point, which the pointer must leave to start a drag.
        /// </summary>
        private Rectangle dragBox_ = Rectangle.Empty;

        public MailView() {
            InitializeComponent();
        }

        /// <summary>
        /// The context menu items act on the current selection; Open, Reply and Forward use only
        /// the first selected message in display order.
        /// </summary>
        private void InitializeComponent() {
            this.split_ = new SplitContainer();
            this.grid_ = new GridControl();
            this.gridView_ = new GridView();
            this.menu_ = new ContextMenuStrip();
            this.split_.SuspendLayout();
            this.SuspendLayout();

            this.grid_.BeginInit();
            this.grid_.MainView = this.gridView_;
            this.grid_.Dock = DockStyle.Fill;
            this.grid_.MultiSelect = true;
            this.grid_.ReadOnly = true;
            this.grid_.ContextMenuStrip = this.menu_;
            // The grid lists its rows anew, and selects the first, whenever its binding context
            // changes; one of its own keeps it as the view is placed in a window.
            this.grid_.BindingContext = new BindingContext();
            this.gridView_.CustomUnboundColumnData += new CustomColumnDataEventHandler(gridView__CustomUnboundColumnData);
            this.grid_.CellFormatting += new DataGridViewCellFormattingEventHandler(grid__CellFormatting);
            this.grid_.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(grid__ColumnHeaderMouseClick);
            this.grid_.SelectionChanged += new EventHandler(grid__SelectionChanged);
            this.grid_.CellDoubleClick += new DataGridViewCellEventHandler(grid__CellDoubleClick);
            this.grid_.KeyDown += new KeyEventHandler(grid__KeyDown);
            this.grid_.MouseDown += new MouseEventHandler(grid__MouseDown);
            this.grid_.MouseMove += new MouseEventHandler(grid__MouseMove);
            this.grid_.EndInit();

            this.menu_.Items.Add("&Open", null, delegate(object sender, EventArgs e) { OpenSelected(); });
            this.menu_.Items.Add("&Reply", null, delegate(object sender, EventArgs e) { Reply(false); });
            this.menu_.Items.Add("Reply &All", null, delegate(object sender, EventArgs e) { Reply(true); });
            this.menu_.Items.Add("&Forward", null, delegate(object sender, EventArgs e) { Forward(); });
            this.menu_.Items.Add(new ToolStripSeparator());
            this.menu_.Items.Add("&Delete", null, delegate(object sender, EventArgs e) { DeleteSelected(); });

            this.split_.Dock = DockStyle.Fill;
            this.split_.Orientation = Orientation.Horizontal;
            this.split_.Size = new Size(600, 450);
            this.split_.SplitterDistance = 180;
            this.split_.Panel1.Controls.Add(this.grid_);

            this.Controls.Add(this.split_);
            this.Size = new Size(600, 450);
            this.split_.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region IView

        protected override void OnPrepareView() {
            // The preview is the shell's shared message view; without a shell the view keeps its own.
            preview_ = shell_ != null ? shell_.SharedMessageView : null;
            if(preview_ == null) {
                preview_ = new MailMessageView();
                // A private preview gets the same null shell before it is prepared like any other
                // view.
                preview_.Initialize(shell_);
                preview_.PrepareView();
            }
            AttachPreview();
        }

        public override void ShowView() {
            base.ShowView();
            // Runs on every show, because another view may have taken the shared preview while
            // this one was hidden.
            AttachPreview();
        }

        /// <summary>
        /// The shared message view may have been shown elsewhere (another mail view, a search
        /// result) since; it comes back into the preview pane.
        /// </summary>
        private void AttachPreview() {
            if(preview_ == null) {
                return;
            }
            Control ui = preview_.UserInterface;
            // Adding a control to a new parent's Controls takes it away from its old parent, so no
            // separate removal is needed; if it is already here, nothing changes.
            if(ui.Parent != split_.Panel2) {
                ui.Dock = DockStyle.Fill;
                split_.Panel2.Controls.Add(ui);
            }
        }

        protected override void OnFocusView() {
            grid_.Focus();
        }

        #endregion

        #region IMailView

        public MailViewMode Mode {
            get { return mode_; }
            set { mode_ = value; }
        }

        public IFolder CurrentFolder {
            get { return folder_; }
        }

        /// <summary>
        /// Loads the folder's messages into its items and lists them.
        /// </summary>
        public void ShowFolder(IFolder folder) {
            // A null folder throws before any state changes.
            Utility.EnsureNotNull(folder, "folder");
            // SetFolder runs while mode_ still holds the previous mode, so it unsubscribes only
            // from a folder that was subscribed in FolderStyle.
            SetFolder(folder);
            mode_ = MailViewMode.FolderStyle;
            title_ = folder.Name;
            // The columns come first: loading raises CollectionChanged, which fills the grid.
            LoadColumns(folder.Name);

            IMessageDataProvider provider = MessageProvider;
            if(provider != null) {
                provider.LoadFolderMessages(folder, false);
            }
            // Runs even without a provider, listing whatever items the folder already holds.
            ReloadFromFolder();
        }

        public void Show(IMessageCollection messages, string freeStyleTitle, IFolder searchFolder) {
            // The grid lists its rows anew as it is made, and selects the first: a new view (a
            // search result's, not shown yet) is made before it is given its list.
            CreateControl();
            // As in ShowFolder, the old folder is released while mode_ still holds the previous
            // mode; the search folder is then stored directly, without a subscription.
            SetFolder(null);
            folder_ = searchFolder;
            mode_ = MailViewMode.FreeStyle;
            title_ = freeStyleTitle;
            // A search without a folder takes its column layout under the name "Search Filters".
            LoadColumns(searchFolder != null ? searchFolder.Name : "Search Filters");
            // The collection is copied, so later changes to it do not reach the grid; a null
            // collection gives an empty list.
            List<IMessage> list = new List<IMessage>();
            if(messages != null) {
                foreach(IMessage message in messages) {
                    list.Add(message);
                }
            }
            SetMessages(list);
        }

        public void BeginUpdate() {
            // BeginUpdate and EndUpdate wrap the grid view's own data update pair; they are
            // separate from BatchBegin and BatchEnd, which defer folder reloads.
            gridView_.BeginDataUpdate();
        }

        public void EndUpdate() {
            gridView_.EndDataUpdate();
        }

        #endregion

        #region ISupportDataItemSelection / ISupportBatchUpdates

        public IDataItem[] SelectedDataItems {
            // The selected messages in display order, as an array of data items.
            get { return SelectedMessages.ToArray(); }
        }

        public void BatchBegin() {
            batch_++;
        }

        public void BatchEnd() {
            // Extra BatchEnd calls stop at zero. For example: Begin, Begin, a change arrives, End
            // leaves depth 1 and no reload, and the next End reaches 0 and reloads once because
            // dirty_ is set.
            if(batch_ > 0) {
                batch_--;
            }
            if(batch_ == 0 && dirty_) {
                ReloadFromFolder();
            }
        }

        public void BatchYield() {
            // Lets pending window messages such as painting and input run during a long batch, and
            // this view's own handlers may run meanwhile.
            System.Windows.Forms.Application.DoEvents();
        }

        #endregion

        #region Messages and columns

        private IMessageDataProvider MessageProvider {
            get {
                // Without a shell or configuration manager this gives null, and the callers that
                // check it skip loading, saving and layout settings.
                if(shell_ == null || shell_.ConfigurationManager == null) {
                    return null;
                }
                return shell_.ConfigurationManager.PluginContext.GetDataProviderFor<IMessageDataProvider>(typeof(IMessage));
            }
        }

        private List<IMessage> SelectedMessages {
            get {
                List<IMessage> selected = new List<IMessage>();
                foreach(DataGridViewRow row in grid_.SelectedRows) {
                    // Rows outside messages_ are skipped.
                    if(row.Index >= 0 && row.Index < messages_.Count) {
                        selected.Add(messages_[row.Index]);
                    }
                }
                // Rows come in reverse order of selection; the list keeps the order shown.
                selected.Sort(delegate(IMessage a, IMessage b) { return messages_.IndexOf(a).CompareTo(messages_.IndexOf(b)); });
                return selected;
            }
        }

        private void SetFolder(IFolder folder) {
            if(folder_ != null && mode_ == MailViewMode.FolderStyle) {
                folder_.Items.CollectionChanged -= new CollectionChangedEventHandler(FolderItems_CollectionChanged);
            }
            folder_ = folder;
            if(folder_ != null) {
                folder_.Items.CollectionChanged += new CollectionChangedEventHandler(FolderItems_CollectionChanged);
            }
        }

        private void FolderItems_CollectionChanged(object sender, CollectionChangedEventArgs e) {
            // Changes that arrive after disposal are ignored.
            if(IsDisposed) {
                return;
            }
            // The collection may change on another thread; the reload is then posted to the UI
            // thread with BeginInvoke, which does not wait for it.
            if(InvokeRequired) {
                BeginInvoke(new MethodInvoker(OnFolderItemsChanged));
            } else {
                OnFolderItemsChanged();
            }
        }

        private void OnFolderItemsChanged() {
            if(batch_ > 0) {
                dirty_ = true;
            } else {
                ReloadFromFolder();
            }
        }

        private void ReloadFromFolder() {
            // dirty_ is cleared even when the method then returns because the view is not
            // following a folder.
            dirty_ = false;
            if(folder_ == null || mode_ != MailViewMode.FolderStyle) {
                return;
            }
            List<IMessage> list = new List<IMessage>();
            foreach(IDataItem item in Utility.Enumerate(folder_.Items)) {
                // Only items that are IMessage are listed; any other data items in the folder are
                // skipped.
                IMessage message = item as IMessage;
                if(message != null) {
                    list.Add(message);
                }
            }
            SetMessages(list);
        }

        private void LoadColumns(string folderName) {
            IPropertyCollection settings = null;
            IEnumerable<IPropertyDescriptor> descriptors = null;
            IMessageDataProvider provider = MessageProvider;
            // Layout settings and property descriptors are read only when a message provider
            // exists; otherwise GetColumns receives null for both.
            if(provider != null) {
                IUserDefinedDataProvider userData = shell_.ConfigurationManager.PluginContext.GetDataProviderFor<IUserDefinedDataProvider>(typeof(IProperty));
                settings = userData != null ? userData.Load(MailViewLayout.SettingKey) : null;
                descriptors = provider.PropertyDescriptors;
            }
            // GetColumns refills widths_ for the new layout, so the old folder's weights are
            // dropped first.
            widths_.Clear();
            columns_ = MailViewLayout.GetColumns(settings, folderName, descriptors, widths_);
            if(columns_.Count == 0) {
                // No setting for the folder: the columns the setting gives to local folders.
                foreach(string name in new string[] { "Sent", "Received", "From", "Subject" }) {
                    // Each new column's index is the count before it is added, giving Sent 0,
                    // Received 1, From 2 and Subject 3.
                    columns_.Add(new MailViewColumn(new PropertyDescriptor(name, typeof(string), name), columns_.Count));
                }
            }

            // The grid gets a new view for the new set of columns.
            gridView_.CustomUnboundColumnData -= new CustomColumnDataEventHandler(gridView__CustomUnboundColumnData);
            // The data handler moves from the old view to the new one, so only the view in use
            // supplies cell text.
            gridView_ = new GridView();
            gridView_.CustomUnboundColumnData += new CustomColumnDataEventHandler(gridView__CustomUnboundColumnData);
            gridView_.BeginDataUpdate();
            foreach(MailViewColumn column in columns_) {
                GridColumn gc = new GridColumn();
                gc.Caption = column.PropertyDescriptor.Name;
                gc.FieldName = column.PropertyDescriptor.Name;
                gc.Name = column.PropertyDescriptor.Name;
                // Unbound string columns: their text comes from gridView__CustomUnboundColumnData
                // rather than from properties of the bound objects.
                gc.UnboundType = DevExpress.Data.UnboundColumnType.String;
                gc.OptionsColumn.AllowEdit = false;
                gc.OptionsColumn.ReadOnly = true;
                gc.Visible = true;
                gc.VisibleIndex = column.VisibleIndex;
                gridView_.Columns.Add(gc);
            }
            gridView_.EndDataUpdate();
            // The old list goes first: the new view would list it again and select (and so mark
            // read) its first message. So does the current row: dropping the rows would move it
            // (and the selection) through the rows above it.
            grid_.CurrentCell = null;
            grid_.DataSource = null;
            // The new view becomes the grid's main view with no data source; the next SetMessages
            // binds the list again.
            grid_.MainView = gridView_;
        }

        /// <summary>
        /// Sorts and shows the list, keeping the selection where the messages are still listed.
        /// </summary>
        private void SetMessages(List<IMessage> list) {
            // The selection is captured before messages_ changes, because SelectedMessages maps
            // rows through messages_.
            List<IMessage> selected = SelectedMessages;
            messages_.Clear();
            messages_.AddRange(list);
            // The list is sorted before binding, so row order equals messages_ order.
            Sort();
            // The grid selects the first row it is given; that is no choice of the user's, and
            // must not preview (and mark read) that message.
            filling_ = true;
            try {
                grid_.DataSource = messages_;
            } finally {
                filling_ = false;
            }
            // Widths and header arrows are applied to the grid's columns as they stand after
            // binding.
            ApplyWidths();

            // Reselection goes by message identity through IndexOf, so a message that moved in the
            // sort stays selected and one that is no longer listed drops out.
            grid_.ClearSelection();
            foreach(IMessage message in selected) {
                int index = messages_.IndexOf(message);
                if(index >= 0) {
                    grid_.Rows[index].Selected = true;
                }
            }
            // With nothing selected, the preview is hidden.
            if(grid_.SelectedRows.Count == 0) {
                ShowPreview(null);
            }
        }

        private void ApplyWidths() {
            foreach(DataGridViewColumn column in grid_.Columns) {
                double width;
                // Every column fills the width; a missing weight, or one of 0 or less, leaves the
                // column's default fill weight.
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                if(widths_.TryGetValue(column.Name, out width) && width > 0) {
                    column.FillWeight = (float)width;
                }
                // The sort column's header gets a down triangle when descending and an up one when
                // ascending, for example "Received ▼" by default.
                column.HeaderText = column.Name == sortColumn_ ? column.Name + (sortDescending_ ? " \u25BC" : " \u25B2") : column.Name;
            }
        }

        private void Sort() {
            string name = sortColumn_;
            // A sign of -1 reverses every comparison for descending order. List.Sort is not
            // stable, so messages with equal keys may change places.
            int sign = sortDescending_ ? -1 : 1;
            messages_.Sort(delegate(IMessage a, IMessage b) {
                return sign * MailViewLayout.GetSortKey(a, name).CompareTo(MailViewLayout.GetSortKey(b, name));
            });
        }

        #endregion

        #region Grid events

        private void gridView__CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e) {
            // Rows map back to messages_ through ListSourceRowIndex, the index in the bound list;
            // only get requests with an index in range receive text.
            if(e.IsGetData && e.ListSourceRowIndex >= 0 && e.ListSourceRowIndex < messages_.Count) {
                e.Value = MailViewLayout.GetText(messages_[e.ListSourceRowIndex], e.Column.FieldName);
            }
        }

        private void grid__CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            if(e.RowIndex < 0 || e.RowIndex >= messages_.Count) {
                return;
            }
            IMessage message = messages_[e.RowIndex];
            // Unread messages are shown in bold.
            if((message.MessageFlags & MessageFlags.Read) == 0) {
                e.CellStyle.Font = new Font(grid_.Font, FontStyle.Bold);
            }
            // A color of 0, black or white counts as none; any other color becomes the text color.
            if(message.Color != 0 && message.Color != Color.Black.ToArgb() && message.Color != Color.White.ToArgb()) {
                e.CellStyle.ForeColor = Color.FromArgb(message.Color);
            }
        }

        private void grid__ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            if(e.ColumnIndex < 0 || e.Button != MouseButtons.Left) {
                return;
            }
            string name = grid_.Columns[e.ColumnIndex].Name;
            // Clicking the current sort column flips the direction; clicking another column sorts
            // it ascending.
            sortDescending_ = name == sortColumn_ ? !sortDescending_ : false;
            sortColumn_ = name;
            // A copy is passed because SetMessages clears messages_ before adding the list, and
            // passing messages_ itself would empty it.
            SetMessages(new List<IMessage>(messages_));
        }

        private void grid__SelectionChanged(object sender, EventArgs e) {
            if(filling_) {
                return;
            }
            List<IMessage> selected = SelectedMessages;
            // Exactly one selected message is previewed; none or several hide the preview.
            ShowPreview(selected.Count == 1 ? selected[0] : null);
        }

        private void grid__CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            // Double clicks on the header row, whose index is -1, are ignored.
            if(e.RowIndex >= 0) {
                OpenSelected();
            }
        }

        private void grid__KeyDown(object sender, KeyEventArgs e) {
            if(e.KeyCode == Keys.Delete) {
                DeleteSelected();
                // Marking the key handled stops the grid's own handling, such as Enter moving to
                // the next row.
                e.Handled = true;
            } else if(e.KeyCode == Keys.Enter) {
                OpenSelected();
                e.Handled = true;
            }
        }

        private void grid__MouseDown(object sender, MouseEventArgs e) {
            DataGridView.HitTestInfo hit = grid_.HitTest(e.X, e.Y);
            // Only a left press on a cell arms a drag, and any other press disarms it. For
            // example, with a 4 by 4 drag size and a press at (100, 50), the box is 4 by 4
            // starting at (98, 48).
            if(e.Button == MouseButtons.Left && hit.Type == DataGridViewHitTestType.Cell) {
                Size size = SystemInformation.DragSize;
                dragBox_ = new Rectangle(new Point(e.X - size.Width / 2, e.Y - size.Height / 2), size);
            } else {
                dragBox_ = Rectangle.Empty;
            }
        }

        private void grid__MouseMove(object sender, MouseEventArgs e) {
            if((e.Button & MouseButtons.Left) == 0 || dragBox_ == Rectangle.Empty || dragBox_.Contains(e.X, e.Y)) {
                return;
            }
            // The box is cleared before the drag, so one press starts at most one drag.
            dragBox_ = Rectangle.Empty;
            List<IMessage> selected = SelectedMessages;
            if(selected.Count > 0) {
                grid_.DoDragDrop(new DraggedObject(CreateDraggedMessage(selected.ToArray())),
                    DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Link);
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// The drag payload: the messages with the folder they are dragged out of. Search results
        /// from several folders have no single parent and go as a DraggedMessageEx.
        /// </summary>
        private IDraggedMessage CreateDraggedMessage(IMessage[] messages) {
            // In FolderStyle the listed folder is the parent. Without one, every message's first
            // owner folder must match; messages from two folders, or one without an owner folder,
            // give a DraggedMessageEx.
            IFolder parent = mode_ == MailViewMode.FolderStyle ? folder_ : null;
            if(parent == null) {
                foreach(IMessage message in messages) {
                    IFolder owner = OwnerFolder(message);
                    if(owner == null || (parent != null && owner != parent)) {
                        return new DraggedMessageEx(messages, this);
                    }
                    parent = owner;
                }
            }
            return new DraggedMessage(parent, messages, this);
        }

        private static IFolder OwnerFolder(IMessage message) {
            // Null when the message has no owner folders.
            if(message.OwnerFolders == null || message.OwnerFolders.Empty) {
                return null;
            }
            return message.OwnerFolders[0];
        }

        private void ShowPreview(IMessage message) {
            if(preview_ == null) {
                return;
            }
            if(message == null) {
                preview_.UserInterface.Visible = false;
                return;
            }
            // The contents are loaded before showing, and the message is marked read only once it
            // is shown.
            message = Loaded(message);
            preview_.UserInterface.Visible = true;
            preview_.ShowMessage(message, false);
            MarkRead(message);
        }

        /// <summary>
        /// Lists carry messages without their contents; the shown message is loaded whole.
        /// </summary>
        private IMessage Loaded(IMessage message) {
            IMessageDataProvider provider = MessageProvider;
            // A message that already has contents, or any message when there is no provider, is
            // returned unchanged, and so is one whose full load gives null.
            if(provider == null || message.Contents.Count > 0) {
                return message;
            }
            IMessage full = provider.LoadMessage(message.DataId);
            if(full == null) {
                return message;
            }
            // The full copy's contents replace those of the listed object itself, so it keeps them
            // afterwards.
            message.Contents.Clear();
            foreach(IMessageContent content in full.Contents) {
                message.Contents.Add(content);
            }
            // Attachments are copied only when the listed message has none, so existing ones are
            // not duplicated.
            if(message.Attachments.Count == 0) {
                foreach(IMessageAttachment attachment in full.Attachments) {
                    message.Attachments.Add(attachment);
                }
            }
            return message;
        }

        private void MarkRead(IMessage message) {
            if((message.MessageFlags & MessageFlags.Read) != 0) {
                return;
            }
            // The read bit is set together with its dirty flag before the provider saves the
            // message.
            message.MessageFlags |= MessageFlags.Read;
            message.DirtyFlags |= MessageDirtyFlags.ReadFlag;
            IMessageDataProvider provider = MessageProvider;
            if(provider != null) {
                provider.Save(message);
            }
            IFolder owner = mode_ == MailViewMode.FolderStyle ? folder_ : OwnerFolder(message);
            if(owner != null) {
                // One count moves from unread to read without going below zero; for example, 10
                // read and 3 unread become 11 and 2.
                owner.SetReadUnreadItems(owner.ReadItems + 1, Math.Max(0, owner.UnreadItems - 1));
            }
            // The repaint drops the bold font from the row.
            grid_.Invalidate();
        }

        /// <summary>
        /// Drafts open in the composer; other messages in a window of their own.
        /// </summary>
        private void OpenSelected() {
            List<IMessage> selected = SelectedMessages;
            if(selected.Count == 0) {
                return;
            }
            IMessage message = Loaded(selected[0]);
            IFolder owner = mode_ == MailViewMode.FolderStyle ? folder_ : OwnerFolder(message);
            // Drafts and Outbox messages go to the composer and are not marked read here.
            if(owner != null && (owner.Kind == FolderKind.Drafts || owner.Kind == FolderKind.Outbox)) {
                new MessageViewHelper(shell_).EditMessage(message);
                return;
            }

            MailMessageView view = new MailMessageView();
            view.Initialize(shell_);
            view.PrepareView();
            // Other messages open in a new non-modal window titled with the subject, owned by the
            // shell's main window when there is a shell.
            Form window = new Form();
            window.Text = string.IsNullOrEmpty(message.Subject) ? "(no subject)" : message.Subject;
            window.Size = new Size(700, 550);
            window.ShowInTaskbar = true;
            view.Dock = DockStyle.Fill;
            window.Controls.Add(view);
            view.ShowMessage(message, false);
            if(shell_ != null) {
                window.Show(shell_.MainWindow);
            } else {
                window.Show();
            }
            MarkRead(message);
        }

        private void Reply(bool replyToAll) {
            List<IMessage> selected = SelectedMessages;
            if(selected.Count > 0) {
                // Reply and Forward load the full message first and use only the first selected
                // one.
                new MessageViewHelper(shell_).ReplyToMessage(Loaded(selected[0]), replyToAll);
            }
        }

        private void Forward() {
            List<IMessage> selected = SelectedMessages;
            if(selected.Count > 0) {
                new MessageViewHelper(shell_).ForwardMessage(Loaded(selected[0]));
            }
        }

        private void DeleteSelected() {
            List<IMessage> selected = SelectedMessages;
            // A shell is needed for the folder manager. Confirmation is asked only when the listed
            // folder itself is Deleted Items.
            if(selected.Count == 0 || shell_ == null) {
                return;
            }
            IFolder deleted = shell_.FolderManager.GetFolder(FolderKind.DeletedItems);
            if(folder_ != null && folder_ == deleted) {
                string text = string.Format("Delete the {0} selected message(s) permanently?", selected.Count);
                if(XtraMessageBox.Show(this, text, "Velnelin - Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                    return;
                }
            }
            // dirty_ is set in finally, so BatchEnd reloads the folder once the depth is back to
            // zero even if a deletion throws.
            BatchBegin();
            try {
                DeleteMessages(shell_.FolderManager, MessageProvider, mode_ == MailViewMode.FolderStyle ? folder_ : null, selected);
            } finally {
                dirty_ = true;
                BatchEnd();
            }
            // A search list follows no folder, so the deleted messages are taken out of it here.
            if(mode_ == MailViewMode.FreeStyle) {
                List<IMessage> rest = new List<IMessage>(messages_);
                rest.RemoveAll(delegate(IMessage m) { return selected.Contains(m); });
                SetMessages(rest);
            }
        }

        /// <summary>
        /// Moves the messages into Deleted Items; those already there are deleted for good. The
        /// folder is the one they are listed from, or null for their own folders.
        /// </summary>
        public static void DeleteMessages(IFolderManager folderManager, IMessageDataProvider messageProvider,
            IFolder folder, IList<IMessage> messages) {
            // Each message is moved to Deleted Items through the folder manager's provider unless
            // it is already there or no such folder exists. In that case it is deleted through the
            // message provider and removed from its source's items, lowering the read or unread
            // count by one, not below zero.
            IFolder deleted = folderManager.GetFolder(FolderKind.DeletedItems);
            foreach(IMessage message in messages) {
                IFolder source = folder != null ? folder : OwnerFolder(message);
                if(deleted != null && source != deleted) {
                    folderManager.Provider.Move(source, deleted, message);
                    continue;
                }
                messageProvider.Delete(message);
                if(source != null && source.Items.Contains(message)) {
                    source.Items.Remove(message);
                    if((message.MessageFlags & MessageFlags.Read) != 0) {
                        source.ReadItems = Math.Max(0, source.ReadItems - 1);
                    } else {
                        source.UnreadItems = Math.Max(0, source.UnreadItems - 1);
                    }
                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing) {
            if(disposing) {
                // Unsubscribes from the folder when one is followed in FolderStyle.
                SetFolder(null);
                // The shared message view outlives this view.
                if(preview_ != null && preview_.UserInterface.Parent == split_.Panel2) {
                    split_.Panel2.Controls.Remove(preview_.UserInterface);
                }
            }
            base.Dispose(disposing);
        }
    }
}
