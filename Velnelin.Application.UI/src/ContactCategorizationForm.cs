/*
 * Lets the user assign contacts to categories, which the user sees as channels, and hands back the
 * result as a contact-to-categories map. The constructor loads the categories from the content
 * metadata repository and gives each one a list in categoryContacts_, which holds the assignments.
 * lstCategoryContacts only shows the list of the selected category, and its Tag records which
 * category that is. A caller sets Contacts, which fills the unassigned list and the
 * address-to-contact map, and sets MessageFolders, which Suggest needs before it can count
 * messages. Contacts move between lists by drag and drop or by the Add and Remove buttons, Suggest
 * fills lists from message counts and keywords, and Mappings reads the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Velnelin.Application.UI;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;
using DevExpress.XtraEditors;
using Velnelin.Application.ObjectModel;
using MAPILib;

namespace Velnelin.Application.UI
{
	/// <summary>
	/// Three lists work together: lstContacts holds contacts not yet moved, lstCategories holds the
	/// categories, and lstCategoryContacts shows the contacts of whichever category is selected.
	/// </summary>
	public class ContactCategorizationForm : DevExpress.XtraEditors.XtraForm
	{
        /// <summary>
        /// Singleton configuration manager. Its plugin context supplies the repositories and
        /// controllers, and it also supplies the VIP inference settings.
        /// </summary>
        IConfigurationManager cm_;
		
        /// <summary>
        /// Holds the assignments. The key is a category and the value is the contacts placed in it.
        /// Keys are typed object because the code looks them up with SelectedValue and Tag, which
        /// are object. Mappings is built from this map alone, not from the list controls.
        /// </summary>
        Dictionary<object, List<object>> categoryContacts_;
        /// <summary>
        /// Set through MessageFolders. GetTotalMessageCount and CollectStatistics iterate it, so it
        /// must be set before Suggest runs.
        /// </summary>
        List<CFolder> folders_;
        /// <summary>
        /// Filled by the Contacts setter, which never clears it, so a second call merges into the
        /// earlier entries. CollectContactMessages uses it to turn recipient addresses into
        /// contacts.
        /// </summary>
        Dictionary<string, IContact> emailToContactMappings_;
        /// <summary>
        /// Cache for VipCategory. It stays null until a category named "VIP" is found, and
        /// vipGuard_ is the lock that guards the lookup.
        /// </summary>
        ICategory vip_;
        object vipGuard_ = new object();

        /// <summary>
        /// Drag payload recording the control the drag began in and the items being dragged.
        /// MouseMove grows Items while the selection grows. Drop handlers read the form's
        /// draggedObject_ field, not the drag data.
        /// </summary>
        private class DraggedObject
        {
            public readonly object Source;
            public readonly List<object> Items;

            public DraggedObject(object dragSource, List<object> items)
            {
                Source = dragSource;
                Items = items;
            }
        }

        /// <summary>
        /// Set on MouseDown, grown by MouseMove, and cleared on MouseUp or when DoDragDrop returns.
        /// The lstCategories drag handlers treat null as "no drag from the contact list".
        /// </summary>
        DraggedObject draggedObject_ = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        public ContactCategorizationForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // This clears the designer's placeholder items and images, so indexes start at 0 for
            // the real categories.
            lstCategories.Items.Clear();

            categoryImages.Images.Clear();

            // The category list comes from the IContentMetaDataRepository plugin.
            // btnCreateCategory_Click and VipCategory fetch that repository the same way.
            cm_ = ConfigurationManager.Instance;
            IContentMetaDataRepository cmdr = cm_.PluginContext.GetPlugin<IContentMetaDataRepository>();

            // Copies the category references into a new list, so the sort below does not reorder
            // the repository's own collection.
            List<ICategory> categories = new List<ICategory>(cmdr.Categories);
            // Categories are listed alphabetically by name. The image index recorded per item
            // matches the order in which images are added.
            categories.Sort(delegate(ICategory left, ICategory right) { return left.Name.CompareTo(right.Name); });
            
            foreach (ICategory category in categories)
            {
                // The GoAway category is never offered, so it gets no contact list and never
                // appears in Mappings.
                if (category == cmdr.Categories.GoAway)
                {
                    continue;
                }

                // Oversized images are shrunk to the ImageList size, and smaller ones are used as
                // they are.
                Image image = NormalizeImage(category.Image);

                categoryImages.Images.Add(image);
                // Count - 1 is the index of the image just added, which keeps item and image
                // paired. Example: the third category listed gets image index 2.
                lstCategories.Items.Add(new DevExpress.XtraEditors.Controls.ImageListBoxItem(category, categoryImages.Images.Count - 1));
            }

            categoryContacts_ = new Dictionary<object, List<object>>();

            // The loop goes over the list items rather than the categories, so the keys are
            // exactly the item values the list hands back later. Skipped GoAway never gets a key.
            foreach (DevExpress.XtraEditors.Controls.ImageListBoxItem item in lstCategories.Items)
            {
                // Every listed category starts with an empty list. Later code indexes this
                // dictionary without checking.
                categoryContacts_.Add(item.Value, new List<object>());    
            }

            // Setting the index fires lstCategories_SelectedIndexChanged, which fills the
            // right-hand list and sets its Tag. With no categories nothing is selected, and Tag
            // stays unset.
            if (lstCategories.ItemCount > 0)
            {
                lstCategories.SelectedIndex = 0;
            }

            emailToContactMappings_ = new Dictionary<string, IContact>();
            // No contact is selected yet, so Add and Remove both start disabled.
            UpdateUiState();
        }

        /// <summary>
        /// Write-only. Clears only the unassigned list. categoryContacts_ and the address map keep
        /// whatever they held, so existing assignments survive a reload.
        /// </summary>
        public List<IContact> Contacts
        {
            set
            {
                lstContacts.Items.Clear();

                // This sorts the caller's list in place. Contact must be the concrete type here,
                // because c is used without a null check.
                value.Sort(delegate(IContact left, IContact right) { return left.ToString().CompareTo(right.ToString()); });

                foreach (IContact contact in value)
                {
                    // Every contact is first shown as unassigned, even one that already sits in a
                    // category list.
                    lstContacts.Items.Add(contact);

                    Contact c = contact as Contact;

                    if (c.HasEmails)
                    {
                        foreach (IEmailAddress address in c.EmailAddresses)
                        {
                            // Blank addresses are skipped, so they never become a key in the
                            // address map.
                            if (address.EmailAddress.Length > 0)
                            {
                                // If two contacts share an address, the contact loaded later takes
                                // over that address for VIP counting.
                                emailToContactMappings_[address.EmailAddress] = c;
                            }
                        }
                    }
                }

                UpdateUiState();
            }
        }

        public List<CFolder> MessageFolders
        {
            set
            {
                // Stores the caller's list itself; the form keeps no copy.
                folders_ = value;
            }
        }

        /// <summary>
        /// This inverts the category-to-contacts lists. A contact placed in several channels gets
        /// each of those categories; contacts left unassigned are absent.
        /// </summary>
        public Dictionary<IContact, List<ICategory>> Mappings
        {
            // Builds a new dictionary on every read, so changing the result does not touch the
            // form's state.
            get
            {
                Dictionary<IContact, List<ICategory>> mappings = new Dictionary<IContact, List<ICategory>>();

                foreach (KeyValuePair<object, List<object>> pair in categoryContacts_)
                {
                    // Every key is added as an ICategory, either by the constructor or by
                    // btnCreateCategory_Click, so the cast yields a category.
                    ICategory category = pair.Key as ICategory;

                    foreach (IContact contact in pair.Value)
                    {
                        List<ICategory> categories = null;

                        // One list per contact collects every category that contact appears in.
                        // Example: a contact in both VIP and Sales ends up with both categories in
                        // its list.
                        if (!mappings.TryGetValue(contact, out categories))
                        {
                            categories = new List<ICategory>();
                            mappings.Add(contact, categories);
                        }

                        categories.Add(category);
                    }
                }

                return mappings;
            }
        }

        private void lstContacts_MouseDown(object sender, MouseEventArgs e)
        {
            // This handler runs on a left press or a double click. It captures the current
            // selection as the drag payload.
            if ((e.Button & MouseButtons.Left) != MouseButtons.Left && e.Clicks != 2)
            {
                return;
            }

            if (lstContacts.SelectedIndices.Count == 0)
            {
                return;
            }

            // The selection is copied into a new list, so later selection changes reach the
            // payload only through MouseMove's explicit additions.
            List<object> selectedObjects = new List<object>();

            foreach (int index in lstContacts.SelectedIndices)
            {
                selectedObjects.Add(lstContacts.Items[index]);
            }

            // lstContacts is recorded as the source. The lstCategories drag handlers accept only
            // this source.
            draggedObject_ = new DraggedObject(lstContacts, selectedObjects);

            // Debug.WriteLine is conditional on DEBUG, so this trace disappears from release
            // builds.
            System.Diagnostics.Debug.WriteLine(String.Format("{0} objects selected", selectedObjects.Count));
        }

        private void lstContacts_MouseUp(object sender, MouseEventArgs e)
        {            
            // Releasing the button without dragging discards the prepared payload.
            draggedObject_ = null;
        }
        
        private void lstContacts_MouseMove(object sender, MouseEventArgs e)
        {
            // There is no movement threshold: the first move with the left button held after a
            // MouseDown starts the drag.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && draggedObject_ != null)
            {
                // The count differs when dragging extended the selection. Items are only added
                // here, never removed.
                if (draggedObject_.Items.Count != lstContacts.SelectedIndices.Count)
                {
                    // By moving the mouse while pressing the button the 
                    // selection may grow, so add newly selected items to
                    // the dragged items list...
                    //
                    foreach (int index in lstContacts.SelectedIndices)
                    {
                        // SelectedIndices is re-read on every move, so items added to the
                        // selection mid-drag join the payload.
                        object item = lstContacts.Items[index];

                        if (!draggedObject_.Items.Contains(item))
                        {
                            draggedObject_.Items.Add(item);
                        }

                        System.Diagnostics.Debug.WriteLine(String.Format("{0} objects selected", draggedObject_.Items.Count));
                    }
                }
                
                // DoDragDrop blocks until the drop completes or is cancelled.
                DragDropEffects supportedEffects = lstContacts.DoDragDrop(draggedObject_, DragDropEffects.Copy | DragDropEffects.Move);   
                // The field has to stay set until DoDragDrop returns, because the drop handlers
                // that run inside that call read it. Clearing it afterwards stops further moves
                // with the button still held from starting a second drag.
                draggedObject_ = null;
            }
        }

        /// <summary>
        /// A change in the contact selection can enable or disable Add.
        /// </summary>
        private void lstContacts_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUiState();
        }

        private void lstContacts_DragEnter(object sender, DragEventArgs e)
        {
        }

        private void lstContacts_DragLeave(object sender, EventArgs e)
        {
        }

        private void lstContacts_DragOver(object sender, DragEventArgs e)
        {
        }

        private void lstContacts_DragDrop(object sender, DragEventArgs e)
        {
        }

        // Handle dragged contact(s) dropped on a topic...
        //
        private void lstCategories_DragEnter(object sender, DragEventArgs e)
        {
            // Drops are accepted only from the contact list. Holding Ctrl copies; otherwise the
            // contact moves.
            if (draggedObject_ != null && draggedObject_.Source == lstContacts)
            {
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void lstCategories_DragLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on each mouse move over the list. Re-checking Ctrl here lets the user switch
        /// between Copy and Move in the middle of a drag, which DragEnter alone would not catch.
        /// </summary>
        private void lstCategories_DragOver(object sender, DragEventArgs e)
        {
            if (draggedObject_ == null || draggedObject_.Source != lstContacts)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.Move;
            }

            // DragEventArgs gives screen coordinates; the hit test below needs client coordinates.
            Point pointInClient = lstCategories.PointToClient(new Point(e.X, e.Y));

            int width = 0;
            
            int yTop = 0; // topmost position for display, not always whole itemheight!
                        
            for (int i = 0; i < lstCategories.ItemCount; i++)
            {
                // Every item's rectangle is read, and width ends up as the width of the item being
                // tested.
                Rectangle itemRect = lstCategories.GetItemRectangle(i);
                width = itemRect.Width;

                // This is a hit test done by hand. It walks the items from y = 0, adding each
                // item's height, and checks whether the cursor's client point falls inside item i.
                if (0 < pointInClient.X 
                    && pointInClient.X < width 
                    && yTop < pointInClient.Y
                    && pointInClient.Y < yTop + itemRect.Height)
                {
                    if (lstCategories.SelectedIndex != i)
                    {
                        // Changing the selection fires SelectedIndexChanged, which reloads the
                        // right-hand list for that category while the drag is in progress. The
                        // drop then targets this category.
                        lstCategories.SelectedIndex = i;
                        // The loop stops only when it changes the selection. When the cursor is
                        // over the item that is already selected, it keeps scanning without
                        // effect.
                        break;
                    }
                }

                // yTop adds up the item heights. With 36-pixel items, item 1 covers y 36 to 72, so
                // a cursor at y 50 selects index 1. At exactly y 36 neither item matches, because
                // the bounds are strict.
                yTop += itemRect.Height;
            }
        }

        /// <summary>
        /// The drop goes into the category that is selected at that moment, which DragOver has
        /// moved under the cursor.
        /// </summary>
        private void lstCategories_DragDrop(object sender, DragEventArgs e)
        {
            // The assert only fires in debug builds. Without it, a null payload would throw at the
            // read of Items below.
            System.Diagnostics.Debug.Assert(draggedObject_ != null);

            // -1 means no category is selected, for example when the list is empty, and the drop
            // is ignored.
            if (lstCategories.SelectedIndex == -1)
            {
                return;
            }

            List<object> topicContacts = draggedObject_.Items;
            // SelectedValue and lstCategoryContacts.Tag name the same category, because
            // SelectedIndexChanged sets Tag from SelectedValue. The backing list and the visible
            // list therefore match.
            List<object> contactCategories = categoryContacts_[lstCategories.SelectedValue];

            foreach (object contact in topicContacts)
            {
                // The right-hand list always mirrors the selected category's backing list, so it
                // serves as the duplicate check for that category.
                if (lstCategoryContacts.Items.IndexOf(contact) < 0)
                {
                    contactCategories.Add(contact);
                    lstCategoryContacts.Items.Add(contact);

                    // A Move removes the contact from the unassigned list. A Copy leaves it there
                    // so it can also go into other channels.
                    if (e.Effect == DragDropEffects.Move)
                    {
                        // Remove dropped item from its source: lstContacts control...
                        //
                        if (draggedObject_.Source == lstContacts)
                        {
                            lstContacts.Items.Remove(contact);
                        }
                    }
                }
            }

            // New contacts were appended at the end, so the visible list is sorted again by
            // display text.
            ReSortCategoryContacts();

            UpdateUiState();
            // Forces the right-hand list to repaint with its new items.
            lstCategoryContacts.Invalidate();
        }

        /// <summary>
        /// Rebuilds the right-hand list from the backing list of the chosen category. The visible
        /// list is a view that is reloaded each time the selection changes.
        /// </summary>
        private void lstCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            ICategory categoryToDisplayContactsFor = lstCategories.SelectedValue as ICategory;

            // The label shows the category under the name the user sees, a channel.
            tagCategoryContacts.Text = String.Format("Channel {0}'s contacts:", categoryToDisplayContactsFor.Name);

            // The old category's items are dropped from the view only. Its backing list in
            // categoryContacts_ keeps them.
            lstCategoryContacts.Items.Clear();

            List<object> categoryItems = categoryContacts_[lstCategories.SelectedValue];

            foreach (object categoryitem in categoryItems)
            {
                lstCategoryContacts.Items.Add(categoryitem);
            }

            // Tag is the record of which category lstCategoryContacts is showing. Remove and
            // Suggest read it.
            lstCategoryContacts.Tag = lstCategories.SelectedValue;
            // The tooltips name the current category, so they are refreshed on each selection
            // change.
            btnAdd.ToolTip = String.Format("Create topic(s) for the selected contact(s) in {0}", categoryToDisplayContactsFor.Name);
            btnRemove.ToolTip = String.Format("Remove the selected contact(s) from {0} topics' list", categoryToDisplayContactsFor.Name);

            UpdateUiState();
        }
       
        /// <summary>
        /// Runs for each item as it is painted. Categories with at least one contact are shown in
        /// bold, so assigned channels stand out.
        /// </summary>
        private void lstCategories_DrawItem(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
        {
            ICategory category = e.Item as ICategory;
            // This indexer requires every displayed category to have an entry in
            // categoryContacts_. The constructor and btnCreateCategory_Click both add one.
            List<object> categoryContacts = categoryContacts_[category];

            if (categoryContacts.Count > 0)
            {
                // A new Font is built only when the style has to change, not on every paint.
                Font font = e.Appearance.Font;

                if (!font.Bold)
                {
                    e.Appearance.Font = new Font(font, FontStyle.Bold);
                }
            }
            else
            {
                Font font = e.Appearance.Font;

                if (font.Bold)
                {
                    e.Appearance.Font = new Font(font, FontStyle.Regular);
                }
            }

            // Leaving Handled false lets the control do its default drawing with the adjusted
            // appearance.
            e.Handled = false;
        }

        private void lstCategoryContacts_DragEnter(object sender, DragEventArgs e)
        {
        }

        private void lstCategoryContacts_DragLeave(object sender, EventArgs e)
        {
        }

        private void lstCategoryContacts_DragOver(object sender, DragEventArgs e)
        {

        }

        private void lstCategoryContacts_DragDrop(object sender, DragEventArgs e)
        {

        }

        private void lstCategoryContacts_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void lstCategoryContacts_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUiState();
        }

        /// <summary>
        /// Does the same work as a drop on a category, but takes the current selection of the
        /// contact list as its input.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Needs both a contact selection and a selected category. The button is normally
            // disabled in any other state by UpdateUiState.
            if (lstContacts.SelectedIndices.Count == 0 || lstCategories.SelectedIndex == -1)
            {
                return;
            }

            // Ctrl while clicking adds the contact without taking it off the unassigned list,
            // matching the Copy drag.
            bool keepSource = (ModifierKeys & Keys.Control) == Keys.Control;

            List<object> categoryContacts = categoryContacts_[lstCategories.SelectedValue];
            // The selected objects are collected first, because the loop below removes items from
            // lstContacts and that would shift the selected indices.
            List<object> selectedObjects = new List<object>();

            foreach (int selectedIndex in lstContacts.SelectedIndices)
            {
                selectedObjects.Add(lstContacts.Items[selectedIndex]);
            }
            
            foreach (object contact in selectedObjects)
            {
                // As in the drop path, a contact already shown for this category is skipped, along
                // with its removal from the source.
                if (lstCategoryContacts.Items.IndexOf(contact) < 0)
                {
                    categoryContacts.Add(contact);
                    lstCategoryContacts.Items.Add(contact);

                    if (!keepSource)
                    {
                        lstContacts.Items.Remove(contact);
                    }
                }
            }

            // The lists are sorted again because the added contacts were appended at the end.
            ReSortCategoryContacts();

            UpdateUiState();
            lstCategoryContacts.Invalidate();
        }

        /// <summary>
        /// Takes the selected contacts out of the category the right-hand list shows and returns
        /// them to the unassigned list.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lstCategoryContacts.SelectedIndices.Count == 0)
            {
                return;
            }

            // Collected before removal for the same reason as in btnAdd_Click: removing items
            // shifts SelectedIndices.
            List<object> selectedObjects = new List<object>();

            foreach (int index in lstCategoryContacts.SelectedIndices)
            {
                selectedObjects.Add(lstCategoryContacts.Items[index]);
            }

            // Tag holds the category the right-hand list shows, so removal applies to that
            // category's backing list.
            List<object> categoryContacts = categoryContacts_[lstCategoryContacts.Tag];

            foreach (object selectedObject in selectedObjects)
            {
                // A contact returns to the unassigned list only if it is not already there, which
                // happens after a Copy. This avoids duplicates.
                if (lstContacts.Items.IndexOf(selectedObject) == -1)
                {
                    lstContacts.Items.Add(selectedObject);
                }

                // List.Remove drops only the first occurrence. Adding always checks for
                // duplicates, so the backing list holds each contact at most once.
                categoryContacts.Remove(selectedObject);
                lstCategoryContacts.Items.Remove(selectedObject);
            }

            // Contacts returned to the left list were appended at the end, so that list is sorted
            // again. Removal keeps the order of the right-hand list, so it needs no re-sort.
            ReSortContacts();

            UpdateUiState();
            lstCategoryContacts.Invalidate();
        }

        /// <summary>
        /// Rebuilds the unassigned list in display-text order. The foreach casts each item to
        /// IContact, so the list must hold only contacts; the Contacts setter replaces the initial
        /// items with contacts.
        /// </summary>
        private void ReSortContacts()
        {
            List<IContact> sortedContacts = new List<IContact>();

            foreach (IContact contact in lstContacts.Items)
            {
                sortedContacts.Add(contact);
            }

            // The list is rebuilt sorted by display text.
            sortedContacts.Sort(delegate(IContact left, IContact right) { return left.ToString().CompareTo(right.ToString()); });

            // Layout is suspended while the list is cleared and refilled. The finally block
            // resumes it even if refilling throws.
            lstContacts.SuspendLayout();

            try
            {
                lstContacts.Items.Clear();

                foreach (IContact sortedContact in sortedContacts)
                {
                    lstContacts.Items.Add(sortedContact);
                }
            }
            finally
            {
                lstContacts.ResumeLayout();
            }
        }

        /// <summary>
        /// Sorts only the visible list of the selected category. The backing list in
        /// categoryContacts_ keeps its insertion order, which Mappings does not rely on.
        /// </summary>
        private void ReSortCategoryContacts()
        {
            List<IContact> sortedContacts = new List<IContact>();

            foreach (IContact contact in lstCategoryContacts.Items)
            {
                sortedContacts.Add(contact);
            }

            sortedContacts.Sort(delegate(IContact left, IContact right) { return left.ToString().CompareTo(right.ToString()); });

            lstCategoryContacts.SuspendLayout();

            try
            {
                lstCategoryContacts.Items.Clear();

                foreach (IContact sortedContact in sortedContacts)
                {
                    lstCategoryContacts.Items.Add(sortedContact);
                }
            }
            finally
            {
                lstCategoryContacts.ResumeLayout();
            }
        }

        /// <summary>
        /// Called after every change to the lists or their selections, so the button states follow
        /// the current selections.
        /// </summary>
        private void UpdateUiState()
        {
            // Add needs both a selected contact and a selected category; Remove only needs a
            // selection in the category's list.
            btnAdd.Enabled = (lstContacts.SelectedIndices.Count > 0) && (lstCategories.SelectedIndex >= 0);
            btnRemove.Enabled = lstCategoryContacts.SelectedIndices.Count > 0;
        }

        /// <summary>
        /// Runs the category creation controller. On success it adds the new category to this form
        /// only: at the end of the list, not in alphabetical order, with its own empty contact
        /// list.
        /// </summary>
        private void btnCreateCategory_Click(object sender, EventArgs e)
        {
            IControllerRepository cr = cm_.PluginContext.GetPlugin<IControllerRepository>();
            ICategoryCreationController controller = cr.CreateController<ICategoryCreationController>();
            // The as cast leaves Shell null when the plugin context's shell is not an IShell.
            controller.Shell = cm_.PluginContext.Shell as IShell;
            
            // If Execute returns false, or no category was created, the form is left unchanged.
            if (controller.Execute())
            {
                if (controller.CreatedCategory != null)
                {
                    XtraMessageBox.Show(this, 
                                        
                                        String.Format("Channel '{0}' created successfully.", controller.CreatedCategory.Name),
                                        "Velnelin - Information", 
                                        
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    ICategory category = controller.CreatedCategory;
                    // The new category's image gets the same size treatment as the ones loaded in
                    // the constructor.
                    Image image = NormalizeImage(category.Image);

                    categoryImages.Images.Add(image);
                    lstCategories.Items.Add(new DevExpress.XtraEditors.Controls.ImageListBoxItem(category, categoryImages.Images.Count - 1));
                    
                    // The entry must exist before the selection change below, because
                    // SelectedIndexChanged reads it.
                    categoryContacts_.Add(category, new List<object>());

                    // Selecting the new channel shows its empty contact list straight away.
                    lstCategories.SelectedIndex = lstCategories.ItemCount - 1;
                }
            }
        }

        /// <summary>
        /// Runs two passes once the user confirms. The VIP pass counts messages per contact across
        /// all folders. The keyword pass matches the unassigned contacts against category names and
        /// keywords. Neither pass removes existing assignments.
        /// </summary>
        private void btnSuggest_Click(object sender, EventArgs e)
        {
            string caption = "Velnelin - Automatic contact categorization";

            // The settings are read once and supply both the text of the prompt and the threshold
            // and start date used below.
            VIPInferenceSettings settings = cm_.VIPSettings;

            string text
                = String.Format("Velnelin will try to automatically find the appropriate channel for each contact.\r\n\r\nIt will first try to infer your VIP contacts, where a contact is considered\r\nto be a VIP one, if your communication with any of the contact's e-mail\r\naddresses consists of at least {0} messages since {1} (you can\r\nalways change the VIP inference settings from the Tools/Options menu).\r\n\r\nVelnelin will then try to categorize the rest of the contacts based on relatively\r\nsimple heuristics involving keyword matching.\r\n\t\nThe suggestion process will not remove any of the contacts you have already\r\ncategorized, but it is a good idea to review the changes made by Velnelin before\r\nyou click the 'OK' button to continue with the import.\r\n\r\nAre you sure you want Velnelin to do that (it might take a while)?",
                    settings.MinimumMessages, settings.FromDate.ToString("D"));

            // Anything other than Yes, including closing the box, cancels the whole suggestion.
            if (DialogResult.Yes != XtraMessageBox.Show(this, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                return;
            }

            int vipCount = 0;

            // 1) VIP inference (a contact X is VIP if X.NumberOfMessages >= MIN_VIP_MESSAGES)...
            //
            {
                // Sums MessageCount over folders_. The progress maximum is set to this total,
                // because the iterator callback advances Position by one on each call.
                int totalMessageCount = GetTotalMessageCount();

                // With no messages the VIP step is skipped entirely, but keyword matching below
                // still runs.
                if (totalMessageCount > 0)
                {
                    importProgress.Properties.Minimum = 0;
                    importProgress.Properties.Maximum = totalMessageCount;
                    importProgress.Position = 0;

                    lblImport.Visible = true;
                    importProgress.Visible = true;

                    try
                    {
                        // The incoming and outgoing maps are handed to GetMessageRecipients as its
                        // from and to maps. It fills them with message counts per recipient.
                        Dictionary<MessageRecipient, int> incomingStats = new Dictionary<MessageRecipient, int>();
                        Dictionary<MessageRecipient, int> outgoingStats = new Dictionary<MessageRecipient, int>();

                        DateTime fromDate = settings.FromDate;

                        CollectStatistics(incomingStats, outgoingStats, fromDate);

                        Dictionary<IContact, int> contactsMessages = new Dictionary<IContact, int>();

                        // Incoming and outgoing counts go into the same per-contact total. A
                        // contact with 3 received and 4 sent messages counts as 7 against
                        // MinimumMessages.
                        CollectContactMessages(incomingStats, contactsMessages);
                        CollectContactMessages(outgoingStats, contactsMessages);

                        int minimumMessages = settings.MinimumMessages;

                        // Null when no category is named exactly "VIP", in which case the loop
                        // below adds nothing.
                        ICategory vipCategory = VipCategory;

                        Dictionary<IContact, int>.Enumerator enumerator = contactsMessages.GetEnumerator();

                        // VIP assignment is skipped if VipCategory is null or was never added as a key,
                        // for example when it is the excluded GoAway category.
                        List<object> vipCategoryContacts = null;

                        if (vipCategory != null)
                        {
                            categoryContacts_.TryGetValue(vipCategory, out vipCategoryContacts);
                        }

                        bool refreshList = false;

                        lstCategoryContacts.SuspendLayout();

                        try
                        {
                            // With a null VIP list the loop ends at once, so vipCount stays 0 and
                            // only keyword matching contributes.
                            while (vipCategoryContacts != null && enumerator.MoveNext())
                            {
                                KeyValuePair<IContact, int> pair = enumerator.Current;

                                IContact key = pair.Key;

                                // The threshold is inclusive: a total equal to MinimumMessages
                                // makes the contact a VIP.
                                if (pair.Value >= minimumMessages)
                                {
                                    if (!vipCategoryContacts.Contains(key))
                                    {
                                        vipCategoryContacts.Add(key);
                                    }

                                    // The visible list is only touched when it currently shows the
                                    // VIP category, which Tag records. Otherwise only the backing
                                    // list changes.
                                    if (lstCategoryContacts.Tag == vipCategory && lstCategoryContacts.Items.IndexOf(key) < 0)
                                    {
                                        lstCategoryContacts.Items.Add(key);
                                        refreshList = true;
                                    }

                                    // Every contact at or above the threshold is counted,
                                    // including ones already in the VIP list before this run.
                                    ++vipCount;
                                }
                            }
                        }
                        finally
                        {
                            lstCategoryContacts.ResumeLayout();
                        }

                        // The visible list is sorted only when VIP contacts were appended to it.
                        if (refreshList)
                        {
                            ReSortCategoryContacts();

                            UpdateUiState();
                            lstCategoryContacts.Invalidate();
                        }
                    }
                    finally
                    {
                        // The progress bar and label are hidden even when collection throws.
                        importProgress.Visible = false;
                        lblImport.Visible = false;
                    }
                }
            }

            // 2) Categorize the rest based on keywords...
            //
            int categorizedCount = 0;

            // The count is taken before matching, and the summary message compares against it.
            int contactItemCount = lstContacts.ItemCount;

            // Matches are collected per contact before any list changes. A contact can match
            // several categories.
            Dictionary<IContact, List<ICategory>> keywordMatches = new Dictionary<IContact, List<ICategory>>();

            // Contacts are only taken from the unassigned list, so those already moved into a
            // channel are not matched again.
            foreach (IContact contact in lstContacts.Items)
            {
                // Every listed category is tried, VIP included. GoAway is never listed, so it is
                // never suggested.
                foreach (DevExpress.XtraEditors.Controls.ImageListBoxItem item in lstCategories.Items)
                {
                    ICategory category = item.Value as ICategory;

                    string keywords = String.Format("{0},{1}", category.Name, category.Keywords);

                    // The category name is treated as one more keyword. For the name "Sales" with
                    // keywords "crm,,leads" the tokens are Sales, crm and leads;
                    // RemoveEmptyEntries drops the empty entry.
                    string[] tokens = keywords.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    // The contact's ToString text is the only thing matched. Email addresses and
                    // other fields are not searched.
                    string contactString = contact.ToString();

                    foreach (string token in tokens)
                    {
                        // This is a case-insensitive substring test on the contact's display text,
                        // so "sales" also matches "Wholesales Ltd".
                        int index = contactString.IndexOf(token, StringComparison.InvariantCultureIgnoreCase);

                        if (index >= 0)
                        {
                            List<ICategory> categories = null;

                            if (!keywordMatches.TryGetValue(contact, out categories))
                            {
                                categories = new List<ICategory>();
                                keywordMatches.Add(contact, categories);
                            }
                            
                            if (!categories.Contains(category))
                            {
                                categories.Add(category);
                            }

                            // The first matching token is enough for this category; the remaining
                            // tokens would add nothing.
                            break;
                        }
                    }
                }
            }

            bool sortCategory = false;

            lstCategoryContacts.SuspendLayout();

            try
            {
                // Matched contacts are added to category lists but stay in lstContacts, unlike an
                // Add or a Move drop.
                foreach (IContact contact in keywordMatches.Keys)
                {
                    List<ICategory> categories = keywordMatches[contact];

                    if (categories.Count == 0)
                    {
                        continue;
                    }

                    foreach (ICategory category in categories)
                    {
                        List<object> contacts = null;
                        // A category listed in lstCategories always has an entry, so contacts is
                        // not null here.
                        categoryContacts_.TryGetValue(category, out contacts);

                        if (!contacts.Contains(contact))
                        {
                            contacts.Add(contact);

                            // Tag is compared by reference to find out whether the visible list
                            // shows this category. If not, only the backing list changes.
                            if (category == lstCategoryContacts.Tag && lstCategoryContacts.Items.IndexOf(contact) < 0)
                            {
                                lstCategoryContacts.Items.Add(contact);
                                sortCategory = true;
                            }
                        }
                    }

                    // This counts contacts, not assignments: a contact matched to three channels
                    // adds one.
                    ++categorizedCount;
                }

                // Sorting happens once, after all additions, rather than once for each contact.
                if (sortCategory)
                {
                    ReSortCategoryContacts();
                }
            }
            finally
            {
                lstCategoryContacts.ResumeLayout();
            }

            // A contact that is both VIP and keyword-matched is counted twice, so the total can
            // exceed contactItemCount.
            categorizedCount += vipCount;

            string message = null;

            // Example: with 10 unassigned contacts, 4 keyword matches and 3 VIPs, the message
            // reads "7 of 10 contacts (3 VIP)".
            if (categorizedCount == 0)
            {
                message = "Unfortunatelly Velnelin could not categorize any contacts.";
            }
            else
            {
                // The exact-equality test selects the "all" wording. A total that exceeds the
                // count because of double counting falls through to the "of" wording.
                if (categorizedCount == contactItemCount)
                {
                    message = String.Format("Velnelin managed to categorize all {0} contacts ({1} VIP).", categorizedCount, vipCount);
                }
                else
                {
                    message = String.Format("Velnelin managed to categorize {0} of {1} contacts ({2} VIP).", categorizedCount, contactItemCount, vipCount);
                }
            }
            
            // Shown without an owner window, unlike the earlier prompts, which pass this.
            XtraMessageBox.Show(message, caption, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Turns counts per recipient into counts per contact through the address map. It adds to
        /// any existing entry, so calling it for incoming and then outgoing stats sums both.
        /// Example: a contact with 5 messages at one address and 2 at another gets 7.
        /// </summary>
        private void CollectContactMessages(Dictionary<MessageRecipient, int> recipientMessages, Dictionary<IContact, int> contactMessages)
        {
            Dictionary<MessageRecipient, int>.Enumerator enumerator = recipientMessages.GetEnumerator();

            while (enumerator.MoveNext())
            {
                KeyValuePair<MessageRecipient, int> pair = enumerator.Current;
                MessageRecipient messageRecipient = pair.Key;
                int numberOfMessages = pair.Value;

                IContact matchingContact = null;

                // The lookup is an exact string match on the address. Recipients whose address
                // belongs to no loaded contact are ignored.
                if (emailToContactMappings_.TryGetValue(messageRecipient.EmailAddress, out matchingContact))
                {
                    int messages = 0;

                    // This contact may have more than one email address, so try
                    // to aggregate the number of messages...
                    //
                    if (!contactMessages.TryGetValue(matchingContact, out messages))
                    {
                        // The first address seen for a contact starts its total; later addresses
                        // add to it in the branch below.
                        contactMessages.Add(matchingContact, numberOfMessages);
                    }
                    else
                    {
                        contactMessages[matchingContact] = messages + numberOfMessages;
                    }
                }
            }
        }

        /// <summary>
        /// Sums MessageCount for each folder in folders_, which must be set. An empty folder list
        /// gives 0, and Suggest then skips VIP inference.
        /// </summary>
        private int GetTotalMessageCount()
        {
            uint count = 0;

            foreach (CFolder folder in folders_)
            {
                count += folder.MessageCount;
            }

            // Folder counts are unsigned and summed as uint before the narrowing cast to the int
            // range used by the progress bar.
            return (int)count;
        }

        /// <summary>
        /// The same two maps are passed to every folder, so the counts from all folders end up in
        /// one pair of maps.
        /// </summary>
        private void CollectStatistics(Dictionary<MessageRecipient, int> from, Dictionary<MessageRecipient, int> to, DateTime fromDate)
        {
            // Collect statistics for all configured message stores...
            //
            foreach (CFolder folder in folders_)
            {
                CollectFolderStatistics(folder, from, to, fromDate);
            }
        }

        private void CollectFolderStatistics(CFolder folder, Dictionary<MessageRecipient, int> from, Dictionary<MessageRecipient, int> to, DateTime fromDate)
        {
            // A null cookie is passed, and GetMessageRecipientsIterator ignores its argument. The
            // iterator only reports progress.
            folder.GetMessageRecipients(new IterateMessageRecipientsDelegate(GetMessageRecipientsIterator), null, fromDate, from, to);
        }

        /// <summary>
        /// Progress callback for GetMessageRecipients. It advances the bar and now and then pumps
        /// UI events.
        /// </summary>
        private bool GetMessageRecipientsIterator(object cookie)
        {
            // Shows progress about every 1% of the messages. With 2,500 messages the unit is 25,
            // so the UI pumps events on every 25th message. Below 100 messages the division gives
            // 0, so the floor of 1 avoids a modulo by zero.
            int progressReportUnit = importProgress.Properties.Maximum / 100;

            if (progressReportUnit == 0)
            {
                progressReportUnit = 1;
            }

            // This relies on Position starting at the Minimum and Maximum being set to the total
            // message count before CollectStatistics runs.
            ++importProgress.Position;

            // Example: with Maximum 2,500 and a unit of 25, DoEvents runs at Position 25, 50, 75
            // and so on.
            if ((importProgress.Position % progressReportUnit) == 0)
            {
                // DoEvents keeps the dialog repainting during the long scan. It also lets other UI
                // events run in the middle of the suggestion pass.
                System.Windows.Forms.Application.DoEvents();
            }

            // Returning true tells GetMessageRecipients to keep iterating.
            return true;
        }

        /// <summary>
        /// Only shrinks images. An image larger than the ImageList's ImageSize in either direction
        /// is redrawn at exactly that size, so its aspect ratio is not kept; smaller images come
        /// back unchanged.
        /// </summary>
        private Image NormalizeImage(Image image)
        {
            if (image.Size.Width > categoryImages.ImageSize.Width 
                || image.Size.Height > categoryImages.ImageSize.Height)
            {
                image = image.GetThumbnailImage(
                    categoryImages.ImageSize.Width,
                    categoryImages.ImageSize.Height,
                    delegate() { return true; },
                    IntPtr.Zero);
            }

            return image;
        }

        /// <summary>
        /// Lazily finds the category named "VIP" and caches it in vip_ under vipGuard_.
        /// </summary>
        private ICategory VipCategory
        {
            get
            {
                // The check is repeated inside the lock. The result is cached only when a category
                // named exactly "VIP" exists; otherwise every call searches again and returns
                // null.
                if (vip_ == null)
                {
                    lock (vipGuard_)
                    {
                        // The repository is fetched inside the lock, before the second null check.
                        IContentMetaDataRepository cmdr = cm_.PluginContext.GetPlugin<IContentMetaDataRepository>();

                        if (vip_ == null)
                        {
                            ICategory vip = null;

                            foreach (ICategory category in cmdr.Categories)
                            {
                                // Exact, case-sensitive name match; the first category found wins.
                                if (category.Name == "VIP")
                                {
                                    vip = category;
                                    System.Threading.Thread.MemoryBarrier();
                                    break;
                                }
                            }

                            if (vip != null)
                            {
                                vip_ = vip;
                            }
                        }
                    }
                }

                return vip_;
            }
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns categoryImages, which InitializeComponent creates with this
			// container, so disposing components also releases the image list.
			if( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			// The base call disposes the form and its child controls.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactCategorizationForm));
            this.lstCategories = new DevExpress.XtraEditors.ImageListBoxControl();
            this.categoryImages = new System.Windows.Forms.ImageList(this.components);
            this.lstContacts = new DevExpress.XtraEditors.ListBoxControl();
            this.splitter = new DevExpress.XtraEditors.SplitContainerControl();
            this.label1 = new System.Windows.Forms.Label();
            this.splCategoryContacts = new DevExpress.XtraEditors.SplitContainerControl();
            this.label2 = new System.Windows.Forms.Label();
            this.tagCategoryContacts = new System.Windows.Forms.Label();
            this.btnRemove = new DevExpress.XtraEditors.SimpleButton();
            this.lstCategoryContacts = new DevExpress.XtraEditors.ListBoxControl();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCreateCategory = new DevExpress.XtraEditors.SimpleButton();
            this.btnSuggest = new DevExpress.XtraEditors.SimpleButton();
            this.lblImport = new System.Windows.Forms.Label();
            this.importProgress = new DevExpress.XtraEditors.ProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.lstCategories)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstContacts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).BeginInit();
            this.splitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splCategoryContacts)).BeginInit();
            this.splCategoryContacts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstCategoryContacts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.importProgress.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lstCategories
            // 
            this.lstCategories.AllowDrop = true;
            this.lstCategories.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstCategories.ImageList = this.categoryImages;
            this.lstCategories.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageListBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageListBoxItem("Topic 1", 0),
            new DevExpress.XtraEditors.Controls.ImageListBoxItem("Topic 2", 1)});
            this.lstCategories.Location = new System.Drawing.Point(0, 20);
            this.lstCategories.Name = "lstCategories";
            this.lstCategories.Size = new System.Drawing.Size(278, 299);
            this.lstCategories.TabIndex = 0;
            this.lstCategories.DragOver += new System.Windows.Forms.DragEventHandler(this.lstCategories_DragOver);
            this.lstCategories.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.lstCategories_DrawItem);
            this.lstCategories.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstCategories_DragDrop);
            this.lstCategories.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstCategories_DragEnter);
            this.lstCategories.SelectedIndexChanged += new System.EventHandler(this.lstCategories_SelectedIndexChanged);
            this.lstCategories.DragLeave += new System.EventHandler(this.lstCategories_DragLeave);
            // 
            // categoryImages
            // 
            this.categoryImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("categoryImages.ImageStream")));
            this.categoryImages.TransparentColor = System.Drawing.Color.Transparent;
            this.categoryImages.Images.SetKeyName(0, "ac0001-32.png");
            this.categoryImages.Images.SetKeyName(1, "ac0036-32.png");
            // 
            // lstContacts
            // 
            this.lstContacts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstContacts.HotTrackItems = true;
            this.lstContacts.Items.AddRange(new object[] {
            "One",
            "Two",
            "Three"});
            this.lstContacts.Location = new System.Drawing.Point(0, 20);
            this.lstContacts.Name = "lstContacts";
            this.lstContacts.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lstContacts.Size = new System.Drawing.Size(296, 403);
            this.lstContacts.TabIndex = 1;
            this.lstContacts.DragOver += new System.Windows.Forms.DragEventHandler(this.lstContacts_DragOver);
            this.lstContacts.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstContacts_MouseDown);
            this.lstContacts.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lstContacts_MouseMove);
            this.lstContacts.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstContacts_DragDrop);
            this.lstContacts.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstContacts_DragEnter);
            this.lstContacts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstContacts_MouseUp);
            this.lstContacts.SelectedIndexChanged += new System.EventHandler(this.lstContacts_SelectedIndexChanged);
            this.lstContacts.DragLeave += new System.EventHandler(this.lstContacts_DragLeave);
            // 
            // splitter
            // 
            this.splitter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitter.Location = new System.Drawing.Point(3, 2);
            this.splitter.Name = "splitter";
            // 
            // splitter.Panel1
            // 
            this.splitter.Panel1.Controls.Add(this.label1);
            this.splitter.Panel1.Controls.Add(this.lstContacts);
            this.splitter.Panel1.Text = "splitContacts";
            // 
            // splitter.Panel2
            // 
            this.splitter.Panel2.Controls.Add(this.splCategoryContacts);
            this.splitter.Panel2.Text = "splitCategorization";
            this.splitter.Size = new System.Drawing.Size(593, 427);
            this.splitter.SplitterPosition = 303;
            this.splitter.TabIndex = 3;
            this.splitter.Text = "splitContainerControl1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "&Contacts:";
            // 
            // splCategoryContacts
            // 
            this.splCategoryContacts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splCategoryContacts.Horizontal = false;
            this.splCategoryContacts.Location = new System.Drawing.Point(0, 0);
            this.splCategoryContacts.Name = "splCategoryContacts";
            // 
            // splCategoryContacts.Panel1
            // 
            this.splCategoryContacts.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.splCategoryContacts.Panel1.Controls.Add(this.label2);
            this.splCategoryContacts.Panel1.Controls.Add(this.lstCategories);
            this.splCategoryContacts.Panel1.Text = "splitTopics";
            // 
            // splCategoryContacts.Panel2
            // 
            this.splCategoryContacts.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.splCategoryContacts.Panel2.Controls.Add(this.tagCategoryContacts);
            this.splCategoryContacts.Panel2.Controls.Add(this.btnRemove);
            this.splCategoryContacts.Panel2.Controls.Add(this.lstCategoryContacts);
            this.splCategoryContacts.Panel2.Controls.Add(this.btnAdd);
            this.splCategoryContacts.Panel2.Text = "splitTopicContacts";
            this.splCategoryContacts.Size = new System.Drawing.Size(278, 423);
            this.splCategoryContacts.SplitterPosition = 319;
            this.splCategoryContacts.TabIndex = 1;
            this.splCategoryContacts.Text = "splitCategorization";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "C&ategories:";
            // 
            // tagCategoryContacts
            // 
            this.tagCategoryContacts.AutoSize = true;
            this.tagCategoryContacts.Location = new System.Drawing.Point(24, 3);
            this.tagCategoryContacts.Name = "tagCategoryContacts";
            this.tagCategoryContacts.Size = new System.Drawing.Size(116, 13);
            this.tagCategoryContacts.TabIndex = 9;
            this.tagCategoryContacts.Text = "<Channel> c&ontacts:";
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemove.Appearance.Font = new System.Drawing.Font("Tahoma", 7F);
            this.btnRemove.Appearance.Options.UseFont = true;
            this.btnRemove.Location = new System.Drawing.Point(3, 70);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(21, 23);
            this.btnRemove.TabIndex = 8;
            this.btnRemove.Text = "<<";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lstCategoryContacts
            // 
            this.lstCategoryContacts.AllowDrop = true;
            this.lstCategoryContacts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstCategoryContacts.HotTrackItems = true;
            this.lstCategoryContacts.Location = new System.Drawing.Point(27, 19);
            this.lstCategoryContacts.Name = "lstCategoryContacts";
            this.lstCategoryContacts.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lstCategoryContacts.Size = new System.Drawing.Size(251, 77);
            this.lstCategoryContacts.TabIndex = 2;
            this.lstCategoryContacts.DragOver += new System.Windows.Forms.DragEventHandler(this.lstCategoryContacts_DragOver);
            this.lstCategoryContacts.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstCategoryContacts_DragDrop);
            this.lstCategoryContacts.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstCategoryContacts_DragEnter);
            this.lstCategoryContacts.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstCategoryContacts_KeyUp);
            this.lstCategoryContacts.SelectedIndexChanged += new System.EventHandler(this.lstCategoryContacts_SelectedIndexChanged);
            this.lstCategoryContacts.DragLeave += new System.EventHandler(this.lstCategoryContacts_DragLeave);
            // 
            // btnAdd
            // 
            this.btnAdd.Appearance.Font = new System.Drawing.Font("Tahoma", 7F);
            this.btnAdd.Appearance.Options.UseFont = true;
            this.btnAdd.Location = new System.Drawing.Point(3, 19);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(21, 23);
            this.btnAdd.TabIndex = 7;
            this.btnAdd.Text = ">>";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(510, 438);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(429, 438);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "OK";
            // 
            // btnCreateCategory
            // 
            this.btnCreateCategory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCreateCategory.Location = new System.Drawing.Point(314, 438);
            this.btnCreateCategory.Name = "btnCreateCategory";
            this.btnCreateCategory.Size = new System.Drawing.Size(109, 23);
            this.btnCreateCategory.TabIndex = 6;
            this.btnCreateCategory.Text = "&Add channel...";
            this.btnCreateCategory.Click += new System.EventHandler(this.btnCreateCategory_Click);
            // 
            // btnSuggest
            // 
            this.btnSuggest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSuggest.Location = new System.Drawing.Point(213, 438);
            this.btnSuggest.Name = "btnSuggest";
            this.btnSuggest.Size = new System.Drawing.Size(95, 23);
            this.btnSuggest.TabIndex = 7;
            this.btnSuggest.Text = "&Suggest...";
            this.btnSuggest.Click += new System.EventHandler(this.btnSuggest_Click);
            // 
            // lblImport
            // 
            this.lblImport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblImport.AutoEllipsis = true;
            this.lblImport.Location = new System.Drawing.Point(2, 435);
            this.lblImport.Name = "lblImport";
            this.lblImport.Size = new System.Drawing.Size(205, 13);
            this.lblImport.TabIndex = 9;
            this.lblImport.Text = "Inferring VIP contacts, please wait...";
            this.lblImport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblImport.Visible = false;
            // 
            // importProgress
            // 
            this.importProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.importProgress.Location = new System.Drawing.Point(5, 451);
            this.importProgress.Name = "importProgress";
            this.importProgress.Size = new System.Drawing.Size(202, 10);
            this.importProgress.TabIndex = 8;
            this.importProgress.TabStop = false;
            this.importProgress.Visible = false;
            // 
            // ContactCategorizationForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(597, 469);
            this.Controls.Add(this.lblImport);
            this.Controls.Add(this.importProgress);
            this.Controls.Add(this.btnSuggest);
            this.Controls.Add(this.btnCreateCategory);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.splitter);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ContactCategorizationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Categorize contacts";
            ((System.ComponentModel.ISupportInitialize)(this.lstCategories)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstContacts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).EndInit();
            this.splitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splCategoryContacts)).EndInit();
            this.splCategoryContacts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lstCategoryContacts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.importProgress.Properties)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Category list. Each item's value is an ICategory, and its image index points into
        /// categoryImages.
        /// </summary>
        private DevExpress.XtraEditors.ImageListBoxControl lstCategories;
        /// <summary>
        /// One image per category item, added in the same order as the items.
        /// </summary>
        private System.Windows.Forms.ImageList categoryImages;
        /// <summary>
        /// Contacts that are not assigned, or that were assigned by Copy. Multi-selection feeds
        /// drag and Add.
        /// </summary>
        private DevExpress.XtraEditors.ListBoxControl lstContacts;
        private DevExpress.XtraEditors.SplitContainerControl splitter;
        private DevExpress.XtraEditors.SplitContainerControl splCategoryContacts;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        /// <summary>
        /// Shows the contacts of the selected category. Its Tag holds that category and tells
        /// Remove and Suggest which backing list the view mirrors.
        /// </summary>
        private DevExpress.XtraEditors.ListBoxControl lstCategoryContacts;
        private DevExpress.XtraEditors.SimpleButton btnCreateCategory;
        private DevExpress.XtraEditors.SimpleButton btnRemove;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label tagCategoryContacts;
        private DevExpress.XtraEditors.SimpleButton btnSuggest;
        /// <summary>
        /// Shown only while VIP inference runs, next to importProgress.
        /// </summary>
        private System.Windows.Forms.Label lblImport;
        /// <summary>
        /// Its Maximum is the total message count, and GetMessageRecipientsIterator advances its
        /// Position by one per call.
        /// </summary>
        private DevExpress.XtraEditors.ProgressBarControl importProgress;
	}
}
