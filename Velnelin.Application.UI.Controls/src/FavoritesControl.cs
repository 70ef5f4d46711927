/*
 * Shows the files of one folder in an icon list box, keeps that list current, and lets the user
 * drag a file out as a document. Setting Folder rebuilds the list and points the FileSystemWatcher
 * at the folder. Any change, creation, deletion or rename there rebuilds the whole list again on
 * the UI thread. A mouse down on a selected item arms a drag and records a small box around the
 * pointer. Moving out of that box with the left button down starts DoDragDrop with a DraggedObject
 * wrapping a DraggedDocument for the file's full path.
 */
namespace Velnelin.Application.UI.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.IO;

    using Velnelin.Application.ObjectModel;
    using Velnelin.Core;
    using DevExpress.XtraEditors;

    public class FavoritesControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraEditors.ImageListBoxControl imageListBoxControl1;
        private IContainer components = null;

        /// <summary>
        /// Watches only the top level of the current folder. Its handlers are attached in OnLoad,
        /// so changes made before the control loads don't refresh the list.
        /// </summary>
        private FileSystemWatcher watcher_ = new FileSystemWatcher();
        private string currentFolder_;
        /// <summary>
        /// Set by a mouse down on a selected item and cleared by a mouse down with nothing
        /// selected; a drag can start only while it is set.
        /// </summary>
        private DraggedObject draggedObject_ = null;

        // The rectangle the mouse must leave, after a mouse down,
        // to start a drag
        private Rectangle dragBox;

        public FavoritesControl()
        {
            InitializeComponent();

            watcher_.IncludeSubdirectories = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Changed, Created and Deleted share one handler because each of them leads to a full
            // rebuild of the list.
            watcher_.Changed += new FileSystemEventHandler(watcher__Changed);
            watcher_.Created += new FileSystemEventHandler(watcher__Changed);
            watcher_.Deleted += new FileSystemEventHandler(watcher__Changed);
            watcher_.Renamed += new RenamedEventHandler(watcher__Renamed);
            base.OnLoad(e);
        }

        private void watcher__Renamed(object sender, RenamedEventArgs e)
        {
            // Watcher events arrive on a worker thread, so Invoke runs the rebuild on the UI
            // thread and blocks here until it finishes.
            this.Invoke(new DisplayFolderDelegate(this.DisplayFolder));
        }

        private delegate void DisplayFolderDelegate();

        private void watcher__Changed(object sender, System.IO.FileSystemEventArgs e)
        {
            this.Invoke(new DisplayFolderDelegate(this.DisplayFolder));
        }

        private void DisplayFolder()
        {
            // Images and items are cleared together so that each item's image index, taken as the
            // image count minus one when the item is added, matches its icon.
            imageList1.Images.Clear();
            imageListBoxControl1.Items.Clear();

            if (currentFolder_ == null)
                return;

            // Lists files only, not subfolders, and throws if the folder can't be read.
            string[] files = Directory.GetFiles(currentFolder_);
            foreach (string file in files)
            {
                // Add image of the icon
                int index = -1;
                try
                {
                    Icon icon = IconHelper.IconFromExtensionShell(Path.GetExtension(file),
                        IconSize.Small);
                    if (icon != null)
                    {
                        imageList1.Images.Add(icon);
                        index = imageList1.Images.Count - 1;
                    }

                }
                catch (Exception ex)
                {
                    BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                }

                imageListBoxControl1.Items.Add(new FileItem(file), index);
            }
        }

        public string Folder
        {
            get
            {
                return currentFolder_;
            }
            set
            {
                // Stored before anything else, so after a null or failed folder the list is still
                // cleared and the getter returns the new value.
                currentFolder_ = value;
                try
                {
                    // Rebuilds before the watcher is retargeted; an exception from either step is
                    // logged and swallowed, so the setter never throws.
                    DisplayFolder();
                    if (currentFolder_ != null)
                    {
                        watcher_.Path = currentFolder_;
                        watcher_.Filter = "*.*";
                        watcher_.EnableRaisingEvents = true;
                    }
                    else
                    {
                        // A null folder stops watching but leaves the previous Path on the
                        // watcher.
                        watcher_.EnableRaisingEvents = false;
                    }
                }
                catch (Exception ex)
                {
                    watcher_.EnableRaisingEvents = false;
                    BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                }
            }
        }

        /// <summary>
        /// List entry that holds a file's full path. ToString gives only the file name, which is
        /// what the list shows, while Path is what a drag hands on.
        /// </summary>
        private class FileItem
        {
            public FileItem(string path)
            {
                path_ = path;
            }

            public override string ToString()
            {
                return System.IO.Path.GetFileName(path_);
            }

            public string Path
            {
                get
                {
                    return path_;
                }
                set
                {
                    path_ = value;
                }
            }

            private string path_;
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                watcher_.EnableRaisingEvents = false;
                watcher_.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageListBoxControl1 = new DevExpress.XtraEditors.ImageListBoxControl();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.imageListBoxControl1)).BeginInit();
            this.SuspendLayout();
            this.imageListBoxControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imageListBoxControl1.ImageList = this.imageList1;
            this.imageListBoxControl1.Location = new System.Drawing.Point(0, 0);
            this.imageListBoxControl1.Name = "imageListBoxControl1";
            this.imageListBoxControl1.Size = new System.Drawing.Size(150, 150);
            this.imageListBoxControl1.TabIndex = 0;
            this.imageListBoxControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.imageListBoxControl1_MouseDown);
            this.imageListBoxControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.imageListBoxControl1_MouseMove);
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.imageListBoxControl1);
            this.Name = "FavoritesControl";
            ((System.ComponentModel.ISupportInitialize)(this.imageListBoxControl1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private void imageListBoxControl1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (imageListBoxControl1.SelectedItem != null)
            {
                // Created empty here; its Value gets the document only once the pointer leaves the
                // drag box.
                draggedObject_ = new DraggedObject(null);

                // Remember the point where the mouse down occurred. The DragSize
                // indicates the size that the mouse can move before a drag event
                // should be started.                
                Size dragSize = SystemInformation.DragSize;

                // Create a rectangle using the DragSize, with the mouse position being
                // at the center of the rectangle.
                dragBox = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                                                               e.Y - (dragSize.Height / 2)), dragSize);
            }
            else
            {
                // Reset the rectangle if the mouse is not over an item in the ListBox.
                draggedObject_ = null;
                dragBox = Rectangle.Empty;
            }
        }

        private void imageListBoxControl1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((draggedObject_ != null) && 
                ((e.Button & MouseButtons.Left) == MouseButtons.Left))
            {
                // If the mouse moves outside the rectangle, start the drag.
                if (dragBox != Rectangle.Empty && !dragBox.Contains(e.X, e.Y))
                {
                    // If the selected value isn't a FileItem, nothing is dragged and the armed
                    // state is kept.
                    FileItem item = imageListBoxControl1.SelectedValue as FileItem;
                    if (item == null)
                        return;

                    DraggedDocument draggedSyncedFolder = new DraggedDocument(item.Path);
                    draggedObject_.Value = draggedSyncedFolder;

                    // Proceed with the drag and drop, passing in the list item.                    
                    object data = this.draggedObject_;
                    // DoDragDrop blocks until the drop finishes, and Move and Link are the only
                    // effects offered to drop targets.
                    DragDropEffects dropEffect = this.imageListBoxControl1.DoDragDrop(data, 
                        DragDropEffects.Move|DragDropEffects.Link);
                }
            }
        }
    }
}
