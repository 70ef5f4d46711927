/*
 * An options dialog with General, Stations and Compass pages. The stations page edits a copy of
 * the caller's stations, made by InitializeViewOptions, which must run before that page is used.
 * The caller reads Views and the other properties after the dialog closes. The station list items
 * line up by index with views_, and the channel check items line up with pages_. This lets
 * selection and check events map straight to the station and page they touch. OK saves the compass
 * settings and records whether its time domain changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Velnelin.Core;
using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;

namespace Velnelin.Application.UI
{
    /// <summary>
    /// Options dialog: mail options, stations (which channel tabs each station shows) and the
    /// Compass period. The caller reads the results after OK.
    /// </summary>
    public class UIOptions : XtraForm
    {
        private XtraTabControl tabs;
        private XtraTabPage tpGeneral;
        private XtraTabPage tpStations;
        private XtraTabPage tpCompass;

        private CheckBox chkSendImmediately;
        private CheckBox chkSendReceive;
        private NumericUpDown numPeriod;
        private CheckBox chkAutoShowProgress;
        private SimpleButton btnJunk;

        private ListBox lstStations;
        private CheckedListBox lstChannels;
        private TextBox txtStation;
        private SimpleButton btnAddStation;
        private SimpleButton btnRenameStation;
        private SimpleButton btnDeleteStation;

        private CompassOptions compassOptions;

        private SimpleButton btnOk;
        private SimpleButton btnCancel;

        private IShell shell_;
        /// <summary>
        /// Kept in the same order as lstStations items, so SelectedView can index it with the
        /// list's SelectedIndex.
        /// </summary>
        private TabViews views_ = new TabViews();
        /// <summary>
        /// In the order of lstChannels items. OnChannelChecked turns e.Index into a page through
        /// this list.
        /// </summary>
        private readonly List<XtraTabPage> pages_ = new List<XtraTabPage>();
        /// <summary>
        /// Set while FillChannels writes check marks, so OnChannelChecked ignores the ItemCheck
        /// events those writes raise.
        /// </summary>
        private bool fillingChannels_;
        private bool compassTimeDomainChanged_;

        public UIOptions()
        {
            InitializeComponent();
        }

        public IShell Shell
        {
            get { return shell_; }
            set { shell_ = value; }
        }

        public bool SendImmediately
        {
            get { return chkSendImmediately.Checked; }
            set { chkSendImmediately.Checked = value; }
        }

        /// <summary>
        /// Minutes between automatic send/receive; -1 when it is off.
        /// </summary>
        public int SendReceivePeriod
        {
            // Getter example: checkbox off gives -1; checkbox on with 15 shown gives 15.
            get { return chkSendReceive.Checked ? (int)numPeriod.Value : -1; }
            set
            {
                // Setter example: 2000 checks the box and caps the spinner at 1440. A value of 0
                // or -1 unchecks the box and leaves the spinner's value unchanged.
                chkSendReceive.Checked = value > 0;
                if (value > 0)
                {
                    numPeriod.Value = Math.Min(numPeriod.Maximum, value);
                }
            }
        }

        public bool AutoShowProgress
        {
            get { return chkAutoShowProgress.Checked; }
            set { chkAutoShowProgress.Checked = value; }
        }

        /// <summary>
        /// The stations as edited in the dialog.
        /// </summary>
        public TabViews Views
        {
            get { return views_; }
        }

        public bool CompassTimeDomainChanged
        {
            get { return compassTimeDomainChanged_; }
        }

        /// <summary>
        /// Takes a working copy of the stations and the channel pages they may show.
        /// </summary>
        public void InitializeViewOptions(Dictionary<Guid, XtraTabPage> pages, TabViews views)
        {
            // The enumeration order of pages.Values fixes the channel index order used everywhere
            // else.
            pages_.Clear();
            pages_.AddRange(pages.Values);

            views_ = new TabViews();
            // Each station gets a new TabView with its own Tabs list, holding the same page
            // objects. Edits made here don't reach the caller's stations unless the caller takes
            // Views.
            foreach (TabView view in views)
            {
                TabView copy = new TabView(view.Name);
                copy.Tabs.AddRange(view.Tabs);
                views_.Add(copy);
            }
            views_.Current = views.Current;

            lstChannels.Items.Clear();
            foreach (XtraTabPage page in pages_)
            {
                lstChannels.Items.Add(GetPageName(page));
            }

            lstStations.Items.Clear();
            foreach (TabView view in views_)
            {
                lstStations.Items.Add(view.Name);
            }
            // The current station is found by its name. If no item matches, the first station is
            // selected instead.
            lstStations.SelectedItem = views_.Current;
            if (lstStations.SelectedIndex < 0 && lstStations.Items.Count > 0)
            {
                lstStations.SelectedIndex = 0;
            }
            // Called directly because the selection may not have changed, for example with no
            // stations, and then no SelectedIndexChanged event fires.
            FillChannels();
        }

        public void ShowViewOptions()
        {
            tabs.SelectedTabPage = tpStations;
        }

        public void ShowCompassOptions()
        {
            tabs.SelectedTabPage = tpCompass;
        }

        private static string GetPageName(XtraTabPage page)
        {
            // Uses the category name when the Tag holds a Tupple with a non-null First. Otherwise
            // it falls back to the tab's text.
            Velnelin.Core.Tupple<ICategory, IProviderContentView> cv = page.Tag as Velnelin.Core.Tupple<ICategory, IProviderContentView>;
            return cv != null && cv.First != null ? cv.First.Name : page.Text;
        }

        private TabView SelectedView
        {
            get
            {
                int index = lstStations.SelectedIndex;
                // Returns null when nothing is selected.
                return index >= 0 && index < views_.Count ? views_[index] : null;
            }
        }

        private void FillChannels()
        {
            TabView view = SelectedView;
            fillingChannels_ = true;
            try
            {
                for (int i = 0; i < pages_.Count; i++)
                {
                    // With no selected station, every channel is unchecked, the list is disabled
                    // and the name box is cleared.
                    lstChannels.SetItemChecked(i, view != null && view.Tabs.Contains(pages_[i]));
                }
                lstChannels.Enabled = view != null;
                txtStation.Text = view != null ? view.Name : string.Empty;
            }
            finally
            {
                // The finally block clears the flag even if setting a check mark throws.
                fillingChannels_ = false;
            }
        }

        private void OnStationSelected(object sender, EventArgs e)
        {
            TabView view = SelectedView;
            if (view != null)
            {
                // Current follows the selection, so the station selected when OK is pressed
                // becomes the current one.
                views_.Current = view.Name;
            }
            FillChannels();
        }

        private void OnChannelChecked(object sender, ItemCheckEventArgs e)
        {
            TabView view = SelectedView;
            // ItemCheck fires before the check state changes, which is why the code reads
            // e.NewValue.
            if (fillingChannels_ || view == null)
            {
                return;
            }
            XtraTabPage page = pages_[e.Index];
            if (e.NewValue == CheckState.Checked)
            {
                // The Contains check keeps each page in a station at most once.
                if (!view.Tabs.Contains(page))
                {
                    view.Tabs.Add(page);
                }
            }
            else
            {
                view.Tabs.Remove(page);
            }
        }

        private bool StationNameIsFree(string name)
        {
            foreach (TabView view in views_)
            {
                // The comparison ignores case under the current culture, so "Home" and "home"
                // collide. The selected station's own name also counts as taken.
                if (string.Equals(view.Name, name, StringComparison.CurrentCultureIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        private string GetNewStationName()
        {
            string name = txtStation.Text.Trim();
            // Names that are empty after trimming are refused in the same way as taken names.
            if (name.Length == 0 || !StationNameIsFree(name))
            {
                XtraMessageBox.Show(this, "Please type a station name that is not in use.", "Velnelin - Options",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            return name;
        }

        private void OnAddStation(object sender, EventArgs e)
        {
            string name = GetNewStationName();
            if (name == null)
            {
                return;
            }
            // The new station is appended to both lists to keep their indexes matched. Selecting
            // it then raises OnStationSelected, which makes it current and fills its channel
            // checks.
            views_.Add(new TabView(name));
            lstStations.Items.Add(name);
            lstStations.SelectedIndex = lstStations.Items.Count - 1;
        }

        private void OnRenameStation(object sender, EventArgs e)
        {
            TabView view = SelectedView;
            if (view == null)
            {
                return;
            }
            string name = GetNewStationName();
            if (name == null)
            {
                return;
            }
            view.Name = name;
            views_.Current = name;
            lstStations.Items[lstStations.SelectedIndex] = name;
        }

        private void OnDeleteStation(object sender, EventArgs e)
        {
            int index = lstStations.SelectedIndex;
            if (index < 0)
            {
                return;
            }
            // The station is removed at the same index from both lists. The next selection is
            // clamped: deleting index 2 of 3 selects index 1.
            views_.RemoveAt(index);
            lstStations.Items.RemoveAt(index);
            if (lstStations.Items.Count > 0)
            {
                lstStations.SelectedIndex = Math.Min(index, lstStations.Items.Count - 1);
            }
            else
            {
                // No selection event fires on an empty list, so Current is cleared and the channel
                // list is reset here.
                views_.Current = string.Empty;
                FillChannels();
            }
        }

        private void OnJunkOptions(object sender, EventArgs e)
        {
            // A modal junk options dialog, disposed when it closes.
            using (UIJunkOptions frm = new UIJunkOptions())
            {
                frm.Shell = shell_;
                frm.ShowDialog(this);
            }
        }

        private void OnOk(object sender, EventArgs e)
        {
            // The change flag is read before SaveSettings runs. Cancel never saves compass
            // settings.
            compassTimeDomainChanged_ = compassOptions.TimeDomainChanged;
            compassOptions.SaveSettings();
        }

        /// <summary>
        /// Builds the controls in code. The spinner ranges from 1 to 1440 minutes and is enabled
        /// only while chkSendReceive is checked. OK and Cancel carry DialogResult values, so either
        /// button closes the modal dialog.
        /// </summary>
        private void InitializeComponent()
        {
            tabs = new XtraTabControl();
            tpGeneral = new XtraTabPage();
            tpStations = new XtraTabPage();
            tpCompass = new XtraTabPage();
            chkSendImmediately = new CheckBox();
            chkSendReceive = new CheckBox();
            numPeriod = new NumericUpDown();
            chkAutoShowProgress = new CheckBox();
            btnJunk = new SimpleButton();
            lstStations = new ListBox();
            lstChannels = new CheckedListBox();
            txtStation = new TextBox();
            btnAddStation = new SimpleButton();
            btnRenameStation = new SimpleButton();
            btnDeleteStation = new SimpleButton();
            compassOptions = new CompassOptions();
            btnOk = new SimpleButton();
            btnCancel = new SimpleButton();

            // General
            chkSendImmediately.Text = "&Send messages immediately";
            chkSendImmediately.Location = new Point(12, 14);
            chkSendImmediately.Size = new Size(300, 20);
            chkSendReceive.Text = "Send and &receive every";
            chkSendReceive.Location = new Point(12, 40);
            chkSendReceive.Size = new Size(160, 20);
            chkSendReceive.CheckedChanged += delegate { numPeriod.Enabled = chkSendReceive.Checked; };
            numPeriod.Minimum = 1;
            numPeriod.Maximum = 1440;
            numPeriod.Value = 10;
            numPeriod.Enabled = false;
            numPeriod.Location = new Point(176, 40);
            numPeriod.Size = new Size(56, 20);
            Label lblMinutes = new Label();
            lblMinutes.Text = "minutes";
            lblMinutes.Location = new Point(238, 42);
            lblMinutes.AutoSize = true;
            chkAutoShowProgress.Text = "Show the status window when mail is &transferred";
            chkAutoShowProgress.Location = new Point(12, 66);
            chkAutoShowProgress.Size = new Size(360, 20);
            btnJunk.Text = "&Junk e-mail...";
            btnJunk.Location = new Point(12, 100);
            btnJunk.Size = new Size(110, 23);
            btnJunk.Click += OnJunkOptions;
            tpGeneral.Text = "General";
            tpGeneral.Controls.AddRange(new Control[] { chkSendImmediately, chkSendReceive, numPeriod, lblMinutes, chkAutoShowProgress, btnJunk });

            // Stations
            Label lblStations = new Label();
            lblStations.Text = "Stations:";
            lblStations.Location = new Point(12, 10);
            lblStations.AutoSize = true;
            lstStations.Location = new Point(12, 28);
            lstStations.Size = new Size(160, 160);
            lstStations.IntegralHeight = false;
            lstStations.SelectedIndexChanged += OnStationSelected;
            txtStation.Location = new Point(12, 194);
            txtStation.Size = new Size(160, 20);
            btnAddStation.Text = "&New";
            btnAddStation.Location = new Point(12, 220);
            btnAddStation.Size = new Size(50, 23);
            btnAddStation.Click += OnAddStation;
            btnRenameStation.Text = "Re&name";
            btnRenameStation.Location = new Point(67, 220);
            btnRenameStation.Size = new Size(55, 23);
            btnRenameStation.Click += OnRenameStation;
            btnDeleteStation.Text = "&Delete";
            btnDeleteStation.Location = new Point(127, 220);
            btnDeleteStation.Size = new Size(45, 23);
            btnDeleteStation.Click += OnDeleteStation;
            Label lblChannels = new Label();
            lblChannels.Text = "Channels shown in the station:";
            lblChannels.Location = new Point(184, 10);
            lblChannels.AutoSize = true;
            lstChannels.Location = new Point(184, 28);
            lstChannels.Size = new Size(200, 215);
            lstChannels.IntegralHeight = false;
            lstChannels.CheckOnClick = true;
            lstChannels.ItemCheck += OnChannelChecked;
            tpStations.Text = "Stations";
            tpStations.Controls.AddRange(new Control[] { lblStations, lstStations, txtStation, btnAddStation, btnRenameStation, btnDeleteStation, lblChannels, lstChannels });

            // Compass
            compassOptions.Dock = DockStyle.Fill;
            tpCompass.Text = "Compass";
            tpCompass.Controls.Add(compassOptions);

            tabs.Location = new Point(8, 8);
            tabs.Size = new Size(400, 280);
            tabs.TabPages.AddRange(new XtraTabPage[] { tpGeneral, tpStations, tpCompass });

            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(252, 296);
            btnOk.Size = new Size(75, 23);
            btnOk.Click += OnOk;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(333, 296);
            btnCancel.Size = new Size(75, 23);

            Controls.Add(tabs);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(416, 328);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Velnelin - Options";
        }
    }
}
