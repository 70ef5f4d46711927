using System;
using System.Drawing;
using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Application.UI
{
	public partial class UIMainForm : DevExpress.XtraEditors.XtraForm, IShell, IShellShim
    {
        /// <summary>
        /// Builds all controls; runs inside Begin/EndInit and Suspend/ResumeLayout so properties
        /// apply before any layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIMainForm));
            this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.tabViews = new DevExpress.XtraTab.XtraTabControl();
            this.tpMail = new DevExpress.XtraTab.XtraTabPage();
            this.spltMail = new DevExpress.XtraEditors.SplitContainerControl();
            this.uiFolderTree = new Velnelin.Application.UI.Controls.UIFolderTree();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barTools = new DevExpress.XtraBars.Bar();
            this.barStaticItem4 = new DevExpress.XtraBars.BarStaticItem();
            this.mnuSearch = new DevExpress.XtraBars.BarSubItem();
            this.btnSubscribeRSS = new DevExpress.XtraBars.BarButtonItem();
            this.barActions = new DevExpress.XtraBars.Bar();
            this.barStaticItem3 = new DevExpress.XtraBars.BarStaticItem();
            this.miNewMailMessage = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnSendReceive = new DevExpress.XtraBars.BarLargeButtonItem();
            this.popSendReceive = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnChangeColor = new DevExpress.XtraBars.BarEditItem();
            this.messageColorEditor = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.bar4 = new DevExpress.XtraBars.Bar();
            this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
            this.btnCategoryWizard = new DevExpress.XtraBars.BarLargeButtonItem();
            this.menuItemNewCategory = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnEditCategory = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnDeleteCategory = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barFile = new DevExpress.XtraBars.Bar();
            this.barStaticItem5 = new DevExpress.XtraBars.BarStaticItem();
            this.btnSave = new DevExpress.XtraBars.BarLargeButtonItem();
            this.mnuPrint = new DevExpress.XtraBars.BarSubItem();
            this.btnExit = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barTopics = new DevExpress.XtraBars.Bar();
            this.barStaticItem7 = new DevExpress.XtraBars.BarStaticItem();
            this.barContacts = new DevExpress.XtraBars.Bar();
            this.barStaticItem8 = new DevExpress.XtraBars.BarStaticItem();
            this.btnViewContacts = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnNewContact = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnEditContact = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnDeleteContact = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnSendContactMail = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barMenu = new DevExpress.XtraBars.Bar();
            this.barSubItem2 = new DevExpress.XtraBars.BarSubItem();
            this.barSubItem8 = new DevExpress.XtraBars.BarSubItem();
            this.miNewFolder = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barSubItemToolsMenu = new DevExpress.XtraBars.BarSubItem();
            this.miImportMail = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnManageAccounts = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnEditStations = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnOptions = new DevExpress.XtraBars.BarLargeButtonItem();
            this.miRepairAndCompactDB = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem7 = new DevExpress.XtraBars.BarSubItem();
            this.barSubItem9 = new DevExpress.XtraBars.BarSubItem();
            this.btnSwitchTabsPosition = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barSubItem10 = new DevExpress.XtraBars.BarSubItem();
            this.mnuHelp = new DevExpress.XtraBars.BarSubItem();
            this.miHelpAbout = new DevExpress.XtraBars.BarLargeButtonItem();
            this.miHelpTutorial = new DevExpress.XtraBars.BarLargeButtonItem();
            this.itmViews = new DevExpress.XtraBars.BarEditItem();
            this.cbxViews = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.itmSearch = new DevExpress.XtraBars.BarEditItem();
            this.popupSearch = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.hideContainerLeft = new DevExpress.XtraBars.Docking.AutoHideContainer();
            this.pnlDocuments = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.favoritesControl1 = new Velnelin.Application.UI.Controls.FavoritesControl();
            this.imgSmall = new System.Windows.Forms.ImageList(this.components);
            this.mnuFile = new DevExpress.XtraBars.BarSubItem();
            this.barSubItem5 = new DevExpress.XtraBars.BarSubItem();
            this.miImport = new DevExpress.XtraBars.BarSubItem();
            this.miFolders = new DevExpress.XtraBars.BarCheckItem();
            this.mnuTools = new DevExpress.XtraBars.BarSubItem();
            this.miAccounts = new DevExpress.XtraBars.BarLargeButtonItem();
            this.miDeleteFolder = new DevExpress.XtraBars.BarLargeButtonItem();
            this.miRenameFolder = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnSendReceiveAll = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnNew = new DevExpress.XtraBars.BarLargeButtonItem();
            this.popNew = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnNewCategory = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barEditItem3 = new DevExpress.XtraBars.BarEditItem();
            this.miGotoToday = new DevExpress.XtraBars.BarLargeButtonItem();
            this.BarLargeButtonItem4 = new DevExpress.XtraBars.BarLargeButtonItem();
            this.miGotoDate = new DevExpress.XtraBars.BarEditItem();
            this.barSubItem3 = new DevExpress.XtraBars.BarSubItem();
            this.barSubItem6 = new DevExpress.XtraBars.BarSubItem();
            this.miClosestStartingEvent = new DevExpress.XtraBars.BarLargeButtonItem();
            this.miClosestCompletedEvent = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnToolsRules = new DevExpress.XtraBars.BarLargeButtonItem();
            this.BarLargeButtonItem1 = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnCustomizeViews = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnCompactDatabase = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnHideInThisView = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnHideInAllViews = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.btnDeleteTab = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnCustomizeViewz = new DevExpress.XtraBars.BarLargeButtonItem();
            this.miPurgeFolder = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.chkDocuments = new DevExpress.XtraBars.BarCheckItem();
            this.barStaticItem6 = new DevExpress.XtraBars.BarStaticItem();
            this.barSubItem11 = new DevExpress.XtraBars.BarSubItem();
            this.imgLarge = new System.Windows.Forms.ImageList(this.components);
            this.repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.searchPopupControl = new DevExpress.XtraEditors.PopupContainerControl();
            this.buttonEdit1 = new DevExpress.XtraEditors.ButtonEdit();
            this.popTab = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popFolders = new DevExpress.XtraBars.PopupMenu(this.components);
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.lblProgress = new System.Windows.Forms.Label();
            this.pbTransport = new DevExpress.XtraEditors.ProgressBarControl();
            this.progressCircle = new Velnelin.Application.UI.Controls.ProgressCircle();
            this.tmrSendReceive = new System.Windows.Forms.Timer(this.components);
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.mnuTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.hideWhenMinimizedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tmrTabSwitch = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabViews)).BeginInit();
            this.tabViews.SuspendLayout();
            this.tpMail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spltMail)).BeginInit();
            this.spltMail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popSendReceive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.messageColorEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxViews)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.hideContainerLeft.SuspendLayout();
            this.pnlDocuments.SuspendLayout();
            this.dockPanel1_Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popNew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchPopupControl)).BeginInit();
            this.searchPopupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popTab)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popFolders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTransport.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.mnuTray.SuspendLayout();
            this.SuspendLayout();
            // 
            // repositoryItemPopupContainerEdit1
            // 
            this.repositoryItemPopupContainerEdit1.AutoHeight = false;
            this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            // 
            // tabViews
            // 
            this.tabViews.AllowDrop = true;
            this.tabViews.AppearancePage.Header.BackColor = System.Drawing.Color.Transparent;
            this.tabViews.AppearancePage.Header.Options.UseBackColor = true;
            this.tabViews.AppearancePage.HeaderActive.BackColor = System.Drawing.Color.Transparent;
            this.tabViews.AppearancePage.HeaderActive.Options.UseBackColor = true;
            this.tabViews.AppearancePage.HeaderHotTracked.BorderColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.tabViews.AppearancePage.HeaderHotTracked.Options.UseBorderColor = true;
            this.tabViews.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabViews.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabViews.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.False;
            this.tabViews.HeaderButtons = DevExpress.XtraTab.TabButtons.Prev | DevExpress.XtraTab.TabButtons.Next | DevExpress.XtraTab.TabButtons.Default;
            this.tabViews.HeaderButtonsShowMode = DevExpress.XtraTab.TabButtonShowMode.WhenNeeded;
            this.tabViews.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabViews.Location = new System.Drawing.Point(2, 2);
            this.tabViews.Name = "tabViews";
            this.tabViews.SelectedTabPage = this.tpMail;
            this.tabViews.ShowToolTips = DevExpress.Utils.DefaultBoolean.True;
            this.tabViews.Size = new System.Drawing.Size(941, 578);
            this.tabViews.TabIndex = 1;
            this.tabViews.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpMail});
            this.tabViews.DoubleClick += new System.EventHandler(this.tabViews_DoubleClick);
            this.tabViews.DragOver += new System.Windows.Forms.DragEventHandler(this.tabViews_DragOver);
            this.tabViews.Click += new System.EventHandler(this.tabViews_Click);
            this.tabViews.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabViews_SelectedPageChanged);
            this.tabViews.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tabViews_MouseClick);
            this.tabViews.DragDrop += new System.Windows.Forms.DragEventHandler(this.tabViews_DragDrop);
            this.tabViews.DragLeave += new System.EventHandler(this.tabViews_DragLeave);
            // 
            // tpMail
            // 
            this.tpMail.Appearance.Header.Options.UseTextOptions = true;
            this.tpMail.Appearance.Header.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.tpMail.Appearance.Header.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
            this.tpMail.Controls.Add(this.spltMail);
            this.tpMail.Name = "tpMail";
            this.tpMail.Size = new System.Drawing.Size(932, 548);
            this.tpMail.Text = "Mail";
            // 
            // spltMail
            // 
            this.spltMail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spltMail.Location = new System.Drawing.Point(0, 0);
            this.spltMail.Name = "spltMail";
            this.spltMail.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.spltMail.Panel1.Controls.Add(this.uiFolderTree);
            this.spltMail.Panel1.Text = "splitContainerControl1_Panel1";
            this.spltMail.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.spltMail.Panel2.Text = "splitContainerControl1_Panel2";
            this.spltMail.Size = new System.Drawing.Size(932, 548);
            this.spltMail.SplitterPosition = 186;
            this.toolTipController1.SetSuperTip(this.spltMail, null);
            this.spltMail.TabIndex = 0;
            this.spltMail.Text = "splitContainerControl1";
            // 
            // uiFolderTree
            // 
            this.uiFolderTree.AllowDrop = true;
            this.uiFolderTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiFolderTree.Location = new System.Drawing.Point(0, 0);
            this.uiFolderTree.Name = "uiFolderTree";
            this.uiFolderTree.SelectedFolder = null;
            this.uiFolderTree.SelectionMode = false;
            this.uiFolderTree.Size = new System.Drawing.Size(186, 548);
            this.toolTipController1.SetSuperTip(this.uiFolderTree, null);
            this.uiFolderTree.TabIndex = 0;
            this.uiFolderTree.MessageDroppedToSearchFilters += new Velnelin.Application.UI.Controls.MessageDroppedToSearchFiltersEventHandler(this.uiFolderTree_MessageDroppedToSearchFilters);
            this.uiFolderTree.SelectionChanged += new Velnelin.Application.UI.Controls.UIFolderTree.SelectionChangedDelegate(this.uiFolderTree_SelectionChanged);
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.AutoSaveInRegistry = true;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barTools,
            this.barActions,
            this.bar4,
            this.barFile,
            this.barTopics,
            this.barContacts,
            this.barMenu});
            this.barManager.Controller = this.barAndDockingController1;
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockManager = this.dockManager1;
            this.barManager.Form = this;
            this.barManager.Images = this.imgSmall;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.mnuFile,
            this.miFolders,
            this.btnExit,
            this.mnuTools,
            this.miAccounts,
            this.barSubItem5,
            this.miNewFolder,
            this.miDeleteFolder,
            this.miRenameFolder,
            this.btnSendReceiveAll,
            this.miNewMailMessage,
            this.btnNew,
            this.btnSendReceive,
            this.mnuHelp,
            this.miHelpAbout,
            this.miHelpTutorial,
            this.barEditItem3,
            this.miGotoToday,
            this.BarLargeButtonItem4,
            this.miImport,
            this.miImportMail,
            this.miGotoDate,
            this.barSubItem3,
            this.barSubItem6,
            this.miClosestStartingEvent,
            this.miClosestCompletedEvent,
            this.btnToolsRules,
            this.btnNewCategory,
            this.menuItemNewCategory,
            this.BarLargeButtonItem1,
            this.btnCustomizeViews,
            this.btnOptions,
            this.itmViews,
            this.itmSearch,
            this.btnCompactDatabase,
            this.btnHideInThisView,
            this.btnHideInAllViews,
            this.barStaticItem1,
            this.btnDeleteTab,
            this.btnCustomizeViewz,
            this.miPurgeFolder,
            this.btnCategoryWizard,
            this.btnManageAccounts,
            this.btnViewContacts,
            this.btnNewContact,
            this.btnEditCategory,
            this.btnDeleteCategory,
            this.mnuSearch,
            this.btnSave,
            this.mnuPrint,
            this.barSubItem1,
            this.chkDocuments,
            this.barStaticItem2,
            this.barStaticItem3,
            this.barStaticItem4,
            this.barStaticItem5,
            this.barStaticItem6,
            this.barStaticItem7,
            this.btnEditStations,
            this.barStaticItem8,
            this.btnEditContact,
            this.btnDeleteContact,
            this.btnSendContactMail,
            this.btnSwitchTabsPosition,
            this.barSubItem2,
            this.barSubItemToolsMenu,
            this.barSubItem7,
            this.barSubItem8,
            this.barSubItem9,
            this.barSubItem10,
            this.barSubItem11,
            this.btnSubscribeRSS,
            this.btnChangeColor,
            this.miRepairAndCompactDB});
            this.barManager.LargeImages = this.imgLarge;
            this.barManager.LayoutVersion = "2.1";
            this.barManager.MainMenu = this.barMenu;
            this.barManager.MaxItemId = 119;
            this.barManager.RegistryPath = "Software\\Jalrilix\\Velnelin\\UI";
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemDateEdit1,
            this.cbxViews,
            this.popupSearch,
            this.messageColorEditor});
            this.barManager.ShowFullMenus = true;
            this.barManager.ShowFullMenusAfterDelay = false;
            this.barManager.LayoutUpgrade += new DevExpress.Utils.LayoutUpgadeEventHandler(this.barManager_LayoutUpgrade);
            // 
            // barTools
            // 
            this.barTools.BarName = "Tools";
            this.barTools.DockCol = 2;
            this.barTools.DockRow = 1;
            this.barTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem4),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuSearch, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSubscribeRSS)});
            this.barTools.Offset = 208;
            this.barTools.OptionsBar.AllowQuickCustomization = false;
            this.barTools.Text = "Tools";
            // 
            // barStaticItem4
            // 
            this.barStaticItem4.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItem4.Caption = "Tools";
            this.barStaticItem4.Id = 94;
            this.barStaticItem4.Name = "barStaticItem4";
            this.barStaticItem4.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // mnuSearch
            // 
            this.mnuSearch.Description = "Search";
            this.mnuSearch.Hint = "Click here to search contacts and messages";
            this.mnuSearch.Id = 83;
            this.mnuSearch.ImageIndex = 13;
            this.mnuSearch.LargeImageIndex = 13;
            this.mnuSearch.Name = "mnuSearch";
            this.mnuSearch.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // btnSubscribeRSS
            // 
            this.btnSubscribeRSS.Caption = "RSS";
            this.btnSubscribeRSS.Hint = "Drag an RSS feed link here to subscribe to it";
            this.btnSubscribeRSS.Id = 115;
            this.btnSubscribeRSS.ImageIndex = 29;
            this.btnSubscribeRSS.LargeImageIndex = 33;
            this.btnSubscribeRSS.Name = "btnSubscribeRSS";
            this.btnSubscribeRSS.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnSubscribeRSS.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSubscribeRSS_ItemClick);
            // 
            // barActions
            // 
            this.barActions.BarName = "Actions";
            this.barActions.DockCol = 1;
            this.barActions.DockRow = 1;
            this.barActions.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barActions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this.miNewMailMessage, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSendReceive),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnChangeColor)});
            this.barActions.Offset = 154;
            this.barActions.OptionsBar.AllowQuickCustomization = false;
            this.barActions.Text = "Actions";
            // 
            // barStaticItem3
            // 
            this.barStaticItem3.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItem3.Caption = "Actions";
            this.barStaticItem3.Id = 93;
            this.barStaticItem3.Name = "barStaticItem3";
            this.barStaticItem3.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // miNewMailMessage
            // 
            this.miNewMailMessage.Caption = "New &Message...";
            this.miNewMailMessage.Description = "Create a new message";
            this.miNewMailMessage.Hint = "Create a new message";
            this.miNewMailMessage.Id = 24;
            this.miNewMailMessage.ImageIndex = 21;
            this.miNewMailMessage.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N);
            this.miNewMailMessage.LargeImageIndex = 21;
            this.miNewMailMessage.Name = "miNewMailMessage";
            this.miNewMailMessage.ShowCaptionOnBar = false;
            this.miNewMailMessage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miNewMailMessage_ItemClick);
            // 
            // btnSendReceive
            // 
            this.btnSendReceive.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.btnSendReceive.Caption = "Send/Receive";
            this.btnSendReceive.Description = "Send/Receive";
            this.btnSendReceive.DropDownControl = this.popSendReceive;
            this.btnSendReceive.Hint = "Click here to send and receive messages from all accounts";
            this.btnSendReceive.Id = 33;
            this.btnSendReceive.ImageIndex = 2;
            this.btnSendReceive.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F9);
            this.btnSendReceive.LargeImageIndex = 2;
            this.btnSendReceive.Name = "btnSendReceive";
            this.btnSendReceive.ShowCaptionOnBar = false;
            this.btnSendReceive.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miSendReceive_ItemClick);
            // 
            // popSendReceive
            // 
            this.popSendReceive.Manager = this.barManager;
            this.popSendReceive.Name = "popSendReceive";
            // 
            // btnChangeColor
            // 
            this.btnChangeColor.Caption = "Change color";
            this.btnChangeColor.Edit = this.messageColorEditor;
            this.btnChangeColor.Hint = "Change e-mail message's color";
            this.btnChangeColor.Id = 116;
            this.btnChangeColor.Name = "btnChangeColor";
            this.btnChangeColor.HiddenEditor += new DevExpress.XtraBars.ItemClickEventHandler(this.btnChangeColor_HiddenEditor);
            this.btnChangeColor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnChangeColor_ItemClick);
            this.btnChangeColor.ShowingEditor += new DevExpress.XtraBars.ItemCancelEventHandler(this.btnChangeColor_ShowingEditor);
            this.btnChangeColor.EditValueChanged += new System.EventHandler(this.btnChangeColor_EditValueChanged);
            // 
            // messageColorEditor
            // 
            this.messageColorEditor.AutoHeight = false;
            this.messageColorEditor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.messageColorEditor.Name = "messageColorEditor";
            this.messageColorEditor.ColorChanged += new System.EventHandler(this.messageColorEditor_ColorChanged);
            // 
            // bar4
            // 
            this.bar4.BarName = "Channels";
            this.bar4.DockCol = 0;
            this.bar4.DockRow = 2;
            this.bar4.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar4.FloatLocation = new System.Drawing.Point(260, 224);
            this.bar4.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem2, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCategoryWizard, true),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.menuItemNewCategory, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnEditCategory),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDeleteCategory)});
            this.bar4.OptionsBar.AllowQuickCustomization = false;
            this.bar4.Text = "Channels";
            // 
            // barStaticItem2
            // 
            this.barStaticItem2.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItem2.Caption = "Channels";
            this.barStaticItem2.Id = 92;
            this.barStaticItem2.Name = "barStaticItem2";
            this.barStaticItem2.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // btnCategoryWizard
            // 
            this.btnCategoryWizard.Caption = "Channel &Wizard";
            this.btnCategoryWizard.Description = "Channel Wizard";
            this.btnCategoryWizard.Hint = "Click here to launch the channel wizard";
            this.btnCategoryWizard.Id = 73;
            this.btnCategoryWizard.ImageIndex = 17;
            this.btnCategoryWizard.LargeImageIndex = 17;
            this.btnCategoryWizard.Name = "btnCategoryWizard";
            this.btnCategoryWizard.ShowCaptionOnBar = false;
            this.btnCategoryWizard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCategoryWizard_ItemClick);
            // 
            // menuItemNewCategory
            // 
            this.menuItemNewCategory.Caption = "&New Channel";
            this.menuItemNewCategory.Description = "Create a new channel";
            this.menuItemNewCategory.Hint = "Click here to create a new channel";
            this.menuItemNewCategory.Id = 56;
            this.menuItemNewCategory.ImageIndex = 20;
            this.menuItemNewCategory.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.C);
            this.menuItemNewCategory.LargeImageIndex = 20;
            this.menuItemNewCategory.LargeImageIndexDisabled = 29;
            this.menuItemNewCategory.Name = "menuItemNewCategory";
            this.menuItemNewCategory.ShowCaptionOnBar = false;
            this.menuItemNewCategory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNewCategory_ItemClick);
            // 
            // btnEditCategory
            // 
            this.btnEditCategory.Caption = "&Edit Channel";
            this.btnEditCategory.Description = "Edit";
            this.btnEditCategory.Enabled = false;
            this.btnEditCategory.Hint = "Click here to edit a channel";
            this.btnEditCategory.Id = 80;
            this.btnEditCategory.ImageIndex = 19;
            this.btnEditCategory.LargeImageIndex = 19;
            this.btnEditCategory.LargeImageIndexDisabled = 30;
            this.btnEditCategory.Name = "btnEditCategory";
            this.btnEditCategory.ShowCaptionOnBar = false;
            this.btnEditCategory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditCategory_ItemClick);
            // 
            // btnDeleteCategory
            // 
            this.btnDeleteCategory.Caption = "&Delete Channel";
            this.btnDeleteCategory.Description = "Delete Channel";
            this.btnDeleteCategory.Enabled = false;
            this.btnDeleteCategory.Hint = "Click here to delete a channel";
            this.btnDeleteCategory.Id = 81;
            this.btnDeleteCategory.ImageIndex = 12;
            this.btnDeleteCategory.LargeImageIndex = 12;
            this.btnDeleteCategory.LargeImageIndexDisabled = 31;
            this.btnDeleteCategory.Name = "btnDeleteCategory";
            this.btnDeleteCategory.ShowCaptionOnBar = false;
            this.btnDeleteCategory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDeleteCategory_ItemClick);
            // 
            // barFile
            // 
            this.barFile.BarName = "File";
            this.barFile.DockCol = 0;
            this.barFile.DockRow = 1;
            this.barFile.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barFile.FloatLocation = new System.Drawing.Point(182, 184);
            this.barFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem5),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSave, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPrint),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExit)});
            this.barFile.OptionsBar.AllowQuickCustomization = false;
            this.barFile.OptionsBar.AllowRename = true;
            this.barFile.Text = "File";
            // 
            // barStaticItem5
            // 
            this.barStaticItem5.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItem5.Caption = "File";
            this.barStaticItem5.Id = 95;
            this.barStaticItem5.Name = "barStaticItem5";
            this.barStaticItem5.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // btnSave
            // 
            this.btnSave.Caption = "&Save";
            this.btnSave.Hint = "Click here to save the current document";
            this.btnSave.Id = 84;
            this.btnSave.ImageIndex = 22;
            this.btnSave.LargeImageIndex = 22;
            this.btnSave.Name = "btnSave";
            this.btnSave.ShowCaptionOnBar = false;
            // 
            // mnuPrint
            // 
            this.mnuPrint.AccessibleName = "Print";
            this.mnuPrint.Caption = "&Print";
            this.mnuPrint.Hint = "Click here to print the current document";
            this.mnuPrint.Id = 86;
            this.mnuPrint.ImageIndex = 23;
            this.mnuPrint.LargeImageIndex = 23;
            this.mnuPrint.Name = "mnuPrint";
            this.mnuPrint.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // btnExit
            // 
            this.btnExit.Caption = "E&xit";
            this.btnExit.Hint = "Click here to exit Velnelin";
            this.btnExit.Id = 7;
            this.btnExit.ImageIndex = 8;
            this.btnExit.LargeImageIndex = 8;
            this.btnExit.Name = "btnExit";
            this.btnExit.ShowCaptionOnBar = false;
            this.btnExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miExit_ItemClick);
            // 
            // barTopics
            // 
            this.barTopics.BarName = "Topics";
            this.barTopics.DockCol = 1;
            this.barTopics.DockRow = 2;
            this.barTopics.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barTopics.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem7)});
            this.barTopics.Offset = 216;
            this.barTopics.OptionsBar.AllowQuickCustomization = false;
            this.barTopics.Text = "Topics";
            // 
            // barStaticItem7
            // 
            this.barStaticItem7.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItem7.Caption = "Topics";
            this.barStaticItem7.Id = 98;
            this.barStaticItem7.Name = "barStaticItem7";
            this.barStaticItem7.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barContacts
            // 
            this.barContacts.BarName = "Contacts";
            this.barContacts.DockCol = 3;
            this.barContacts.DockRow = 1;
            this.barContacts.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barContacts.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem8),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnViewContacts, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNewContact),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnEditContact),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDeleteContact),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSendContactMail)});
            this.barContacts.Offset = 413;
            this.barContacts.OptionsBar.AllowQuickCustomization = false;
            this.barContacts.Text = "Contacts";
            // 
            // barStaticItem8
            // 
            this.barStaticItem8.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItem8.Caption = "Contacts";
            this.barStaticItem8.Id = 100;
            this.barStaticItem8.Name = "barStaticItem8";
            this.barStaticItem8.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // btnViewContacts
            // 
            this.btnViewContacts.Caption = "&View Contacts";
            this.btnViewContacts.Hint = "Click here to view all contacts";
            this.btnViewContacts.Id = 76;
            this.btnViewContacts.ImageIndex = 26;
            this.btnViewContacts.LargeImageIndex = 26;
            this.btnViewContacts.Name = "btnViewContacts";
            this.btnViewContacts.ShowCaptionOnBar = false;
            this.btnViewContacts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnContacts_ItemClick);
            // 
            // btnNewContact
            // 
            this.btnNewContact.Caption = "New Contact";
            this.btnNewContact.Hint = "Click here to create a new contact";
            this.btnNewContact.Id = 112;
            this.btnNewContact.ImageIndex = 20;
            this.btnNewContact.LargeImageIndex = 20;
            this.btnNewContact.LargeImageIndexDisabled = 29;
            this.btnNewContact.Name = "btnNewContact";
            this.btnNewContact.ShowCaptionOnBar = false;
            this.btnNewContact.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNewContact_ItemClick);
            // 
            // btnEditContact
            // 
            this.btnEditContact.Caption = "&Edit Contact";
            this.btnEditContact.Hint = "Click here to edit the currently selected contact";
            this.btnEditContact.Id = 102;
            this.btnEditContact.ImageIndex = 19;
            this.btnEditContact.LargeImageIndex = 19;
            this.btnEditContact.LargeImageIndexDisabled = 30;
            this.btnEditContact.Name = "btnEditContact";
            this.btnEditContact.ShowCaptionOnBar = false;
            this.btnEditContact.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditContact_ItemClick);
            // 
            // btnDeleteContact
            // 
            this.btnDeleteContact.Caption = "&Delete";
            this.btnDeleteContact.Hint = "Click here to delete the selected contact(s)";
            this.btnDeleteContact.Id = 177;
            this.btnDeleteContact.ImageIndex = 12;
            this.btnDeleteContact.LargeImageIndex = 12;
            this.btnDeleteContact.LargeImageIndexDisabled = 31;
            this.btnDeleteContact.Name = "btnDeleteContact";
            this.btnDeleteContact.ShowCaptionOnBar = false;
            this.btnDeleteContact.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDeleteContact_ItemClick);
            // 
            // btnSendContactMail
            // 
            this.btnSendContactMail.AccessibleName = "E-Mail";
            this.btnSendContactMail.Caption = "Compose Mail To...";
            this.btnSendContactMail.Hint = "Compose an e-mail and send it to the selected contact(s)";
            this.btnSendContactMail.Id = 103;
            this.btnSendContactMail.ImageIndex = 24;
            this.btnSendContactMail.LargeImageIndex = 24;
            this.btnSendContactMail.LargeImageIndexDisabled = 32;
            this.btnSendContactMail.Name = "btnSendContactMail";
            this.btnSendContactMail.ShowCaptionOnBar = false;
            this.btnSendContactMail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSendContactMail_ItemClick);
            // 
            // barMenu
            // 
            this.barMenu.BarName = "Menu";
            this.barMenu.DockCol = 0;
            this.barMenu.DockRow = 0;
            this.barMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMenu.FloatLocation = new System.Drawing.Point(219, 145);
            this.barMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem8),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemToolsMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem7),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem9),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem10),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHelp),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle | DevExpress.XtraBars.BarLinkUserDefines.Width, this.itmViews, "", false, true, true, 119, ((System.Drawing.Image)(null)), DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.itmSearch)});
            this.barMenu.OptionsBar.MultiLine = true;
            this.barMenu.OptionsBar.UseWholeRow = true;
            this.barMenu.Text = "Menu";
            // 
            // barSubItem2
            // 
            this.barSubItem2.Caption = "&File";
            this.barSubItem2.Hint = "Save an e-mail, print a copy and more...";
            this.barSubItem2.Id = 105;
            this.barSubItem2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSave),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPrint),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExit, true)});
            this.barSubItem2.Name = "barSubItem2";
            // 
            // barSubItem8
            // 
            this.barSubItem8.Caption = "&Actions";
            this.barSubItem8.Hint = "Manage all kind of data from this central menu";
            this.barSubItem8.Id = 108;
            this.barSubItem8.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miNewMailMessage),
            new DevExpress.XtraBars.LinkPersistInfo(this.miNewFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnChangeColor, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSendReceive, true)});
            this.barSubItem8.Name = "barSubItem8";
            // 
            // miNewFolder
            // 
            this.miNewFolder.Caption = "New &Folder...";
            this.miNewFolder.Id = 14;
            this.miNewFolder.ImageIndex = 1;
            this.miNewFolder.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.N);
            this.miNewFolder.Name = "miNewFolder";
            this.miNewFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miNewFolder_ItemClick);
            // 
            // barSubItemToolsMenu
            // 
            this.barSubItemToolsMenu.Caption = "&Tools";
            this.barSubItemToolsMenu.Hint = "Import and manage e-mails, accounts, contacts and more...";
            this.barSubItemToolsMenu.Id = 106;
            this.barSubItemToolsMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miImportMail),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnManageAccounts),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnEditStations),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnToolsRules),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnOptions, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.miRepairAndCompactDB)});
            this.barSubItemToolsMenu.Name = "barSubItemToolsMenu";
            // 
            // miImportMail
            // 
            this.miImportMail.Caption = "&Import...";
            this.miImportMail.Description = "Import messages and contacts";
            this.miImportMail.Hint = "Import messages and contacts";
            this.miImportMail.Id = 41;
            this.miImportMail.ImageIndex = 18;
            this.miImportMail.Name = "miImportMail";
            this.miImportMail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miImportMail_ItemClick);
            // 
            // btnManageAccounts
            // 
            this.btnManageAccounts.Caption = "Manage &Accounts...";
            this.btnManageAccounts.Description = "Manage Accounts";
            this.btnManageAccounts.Hint = "Manage Accounts";
            this.btnManageAccounts.Id = 74;
            this.btnManageAccounts.ImageIndex = 5;
            this.btnManageAccounts.Name = "btnManageAccounts";
            this.btnManageAccounts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miAccounts_ItemClick);
            // 
            // btnEditStations
            // 
            this.btnEditStations.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.btnEditStations.Caption = "Manage &Stations...";
            this.btnEditStations.Description = "Manage the stations";
            this.btnEditStations.Glyph = Velnelin.Application.UI.Properties.Resources.pencil_16;
            this.btnEditStations.Hint = "Click here to add and delete stations";
            this.btnEditStations.Id = 99;
            this.btnEditStations.ImageIndex = 19;
            this.btnEditStations.Name = "btnEditStations";
            this.btnEditStations.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditStations_ItemClick);
            // 
            // btnOptions
            // 
            this.btnOptions.Caption = "&Options...";
            this.btnOptions.Description = "Options";
            this.btnOptions.Hint = "Options";
            this.btnOptions.Id = 63;
            this.btnOptions.ImageIndex = 7;
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnOptions_ItemClick);
            // 
            // miRepairAndCompactDB
            // 
            this.miRepairAndCompactDB.Caption = "&Compact database...";
            this.miRepairAndCompactDB.Id = 117;
            this.miRepairAndCompactDB.ImageIndex = 30;
            this.miRepairAndCompactDB.Name = "miRepairAndCompactDB";
            this.miRepairAndCompactDB.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miRepairAndCompactDB_ItemClick);
            // 
            // barSubItem7
            // 
            this.barSubItem7.Caption = "&Contacts";
            this.barSubItem7.Hint = "Manage contacts";
            this.barSubItem7.Id = 107;
            this.barSubItem7.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnViewContacts),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnEditContact),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDeleteContact),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSendContactMail)});
            this.barSubItem7.Name = "barSubItem7";
            // 
            // barSubItem9
            // 
            this.barSubItem9.Caption = "Cha&nnels";
            this.barSubItem9.Hint = "Manage channels";
            this.barSubItem9.Id = 109;
            this.barSubItem9.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCategoryWizard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.menuItemNewCategory, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnEditCategory),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDeleteCategory),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSwitchTabsPosition)});
            this.barSubItem9.Name = "barSubItem9";
            // 
            // btnSwitchTabsPosition
            // 
            this.btnSwitchTabsPosition.Caption = "&Toggle channels' position";
            this.btnSwitchTabsPosition.Id = 104;
            this.btnSwitchTabsPosition.ImageIndex = 27;
            this.btnSwitchTabsPosition.LargeImageIndex = 27;
            this.btnSwitchTabsPosition.Name = "btnSwitchTabsPosition";
            this.btnSwitchTabsPosition.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSwitchTabsPosition_ItemClick);
            // 
            // barSubItem10
            // 
            this.barSubItem10.Caption = "T&opics";
            this.barSubItem10.Hint = "Manage topics";
            this.barSubItem10.Id = 110;
            this.barSubItem10.Name = "barSubItem10";
            // 
            // mnuHelp
            // 
            this.mnuHelp.Caption = "&Help";
            this.mnuHelp.Hint = "Click here for help";
            this.mnuHelp.Id = 777;
            this.mnuHelp.ImageIndex = 9;
            this.mnuHelp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miHelpAbout),
            new DevExpress.XtraBars.LinkPersistInfo(this.miHelpTutorial)});
            this.mnuHelp.Name = "mnuHelp";
            // 
            // miHelpAbout
            // 
            this.miHelpAbout.Caption = "&About";
            this.miHelpAbout.Id = 888;
            this.miHelpAbout.Name = "miHelpAbout";
            this.miHelpAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miHelpAbout_ItemClick);
            // 
            // miHelpTutorial
            // 
            this.miHelpTutorial.Caption = "Online &Tutorial";
            this.miHelpTutorial.Hint = "Click here to read Velnelin tutorial online";
            this.miHelpTutorial.Id = 999;
            this.miHelpTutorial.Name = "miHelpTutorial";
            this.miHelpTutorial.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miHelpTutorial_ItemClick);
            // 
            // itmViews
            // 
            this.itmViews.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.itmViews.Caption = "Stations";
            this.itmViews.Edit = this.cbxViews;
            this.itmViews.Hint = "Choose a station or customize them to your taste";
            this.itmViews.Id = 64;
            this.itmViews.Name = "itmViews";
            this.itmViews.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            this.itmViews.Width = 100;
            this.itmViews.EditValueChanged += new System.EventHandler(this.itmViews_EditValueChanged);
            // 
            // cbxViews
            // 
            this.cbxViews.AutoHeight = false;
            this.cbxViews.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxViews.Name = "cbxViews";
            this.cbxViews.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // itmSearch
            // 
            this.itmSearch.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.itmSearch.Edit = this.popupSearch;
            this.itmSearch.Hint = "Type some text in the box and press [Enter] to find your e-mail";
            this.itmSearch.Id = 65;
            this.itmSearch.ImageIndex = 13;
            this.itmSearch.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F);
            this.itmSearch.Name = "itmSearch";
            this.itmSearch.Width = 100;
            this.itmSearch.EditValueChanged += new System.EventHandler(this.itmSearch_EditValueChanged);
            // 
            // popupSearch
            // 
            this.popupSearch.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.popupSearch.Appearance.Options.UseForeColor = true;
            this.popupSearch.AutoHeight = false;
            this.popupSearch.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.popupSearch.Name = "popupSearch";
            this.popupSearch.NullText = "Quick search...";
            this.popupSearch.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            this.popupSearch.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.popupSearch.ValidateOnEnterKey = true;
            this.popupSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.popupSearch_KeyUp);
            this.popupSearch.ParseEditValue += new DevExpress.XtraEditors.Controls.ConvertEditValueEventHandler(this.popupSearch_ParseEditValue);
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
            this.barAndDockingController1.PropertiesBar.ScaleIcons = false;
            this.toolTipController1.SetSuperTip(this.barDockControlTop, null);
            this.toolTipController1.SetSuperTip(this.barDockControlBottom, null);
            this.toolTipController1.SetSuperTip(this.barDockControlLeft, null);
            this.toolTipController1.SetSuperTip(this.barDockControlRight, null);
            // 
            // dockManager1
            // 
            this.dockManager1.AutoHideContainers.AddRange(new DevExpress.XtraBars.Docking.AutoHideContainer[] {
            this.hideContainerLeft});
            this.dockManager1.Controller = this.barAndDockingController1;
            this.dockManager1.Form = this;
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar"});
            // 
            // hideContainerLeft
            // 
            this.hideContainerLeft.Controls.Add(this.pnlDocuments);
            this.hideContainerLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.hideContainerLeft.Location = new System.Drawing.Point(0, 94);
            this.hideContainerLeft.Name = "hideContainerLeft";
            this.hideContainerLeft.Size = new System.Drawing.Size(19, 601);
            this.toolTipController1.SetSuperTip(this.hideContainerLeft, null);
            this.hideContainerLeft.Text = "Drag a document from this panel to a document topic in a channel to create a link to it";
            // 
            // pnlDocuments
            // 
            this.pnlDocuments.Controls.Add(this.dockPanel1_Container);
            this.pnlDocuments.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.pnlDocuments.Hint = "Drag a document from this panel to a document topic in a channel to create a link to it";
            this.pnlDocuments.ID = new System.Guid("65ef615a-5b63-47a9-b492-e8e029c5f328");
            this.pnlDocuments.Location = new System.Drawing.Point(0, 0);
            this.pnlDocuments.Name = "pnlDocuments";
            this.pnlDocuments.Options.ShowCloseButton = false;
            this.pnlDocuments.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.pnlDocuments.SavedIndex = 0;
            this.pnlDocuments.Size = new System.Drawing.Size(165, 601);
            this.pnlDocuments.Text = "Documents";
            this.pnlDocuments.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            this.pnlDocuments.VisibilityChanged += new DevExpress.XtraBars.Docking.VisibilityChangedEventHandler(this.pnlFavorites_VisibilityChanged);
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Controls.Add(this.favoritesControl1);
            this.dockPanel1_Container.Location = new System.Drawing.Point(3, 29);
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            this.dockPanel1_Container.Size = new System.Drawing.Size(159, 569);
            this.toolTipController1.SetSuperTip(this.dockPanel1_Container, null);
            this.dockPanel1_Container.TabIndex = 0;
            // 
            // favoritesControl1
            // 
            this.favoritesControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.favoritesControl1.Folder = null;
            this.favoritesControl1.Location = new System.Drawing.Point(0, 0);
            this.favoritesControl1.Name = "favoritesControl1";
            this.favoritesControl1.Size = new System.Drawing.Size(159, 569);
            this.toolTipController1.SetSuperTip(this.favoritesControl1, null);
            this.favoritesControl1.TabIndex = 0;
            this.favoritesControl1.Load += new System.EventHandler(this.favoritesControl1_Load);
            // 
            // imgSmall
            // 
            this.imgSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgSmall.ImageStream")));
            this.imgSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imgSmall.Images.SetKeyName(0, "");
            this.imgSmall.Images.SetKeyName(1, "");
            this.imgSmall.Images.SetKeyName(2, "send_receive_24.png");
            this.imgSmall.Images.SetKeyName(3, "");
            this.imgSmall.Images.SetKeyName(4, "");
            this.imgSmall.Images.SetKeyName(5, "accounting_mail_24.png");
            this.imgSmall.Images.SetKeyName(6, "");
            this.imgSmall.Images.SetKeyName(7, "gear_24.png");
            this.imgSmall.Images.SetKeyName(8, "");
            this.imgSmall.Images.SetKeyName(9, "help_24.png");
            this.imgSmall.Images.SetKeyName(10, "nd0063-32.png");
            this.imgSmall.Images.SetKeyName(11, "");
            this.imgSmall.Images.SetKeyName(12, "close_24.png");
            this.imgSmall.Images.SetKeyName(13, "");
            this.imgSmall.Images.SetKeyName(14, "");
            this.imgSmall.Images.SetKeyName(15, "");
            this.imgSmall.Images.SetKeyName(16, "");
            this.imgSmall.Images.SetKeyName(17, "wizard_next_32_hot.png");
            this.imgSmall.Images.SetKeyName(18, "briefcase_24.png");
            this.imgSmall.Images.SetKeyName(19, "pencil_24.png");
            this.imgSmall.Images.SetKeyName(20, "system_24.png");
            this.imgSmall.Images.SetKeyName(21, "envelope_write_24.png");
            this.imgSmall.Images.SetKeyName(22, "diskette_24.png");
            this.imgSmall.Images.SetKeyName(23, "printer_24.png");
            this.imgSmall.Images.SetKeyName(24, "mail_write_24.png");
            this.imgSmall.Images.SetKeyName(25, "contact_24_hot.png");
            this.imgSmall.Images.SetKeyName(26, "Search_Contact.png");
            this.imgSmall.Images.SetKeyName(27, "documents_down_24_hot.png");
            this.imgSmall.Images.SetKeyName(28, "documents_up_24_hot.png");
            this.imgSmall.Images.SetKeyName(29, "rss.png");
            this.imgSmall.Images.SetKeyName(30, "nd0063-24.png");
            // 
            // mnuFile
            // 
            this.mnuFile.Caption = "&File";
            this.mnuFile.Id = 0;
            this.mnuFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem5),
            new DevExpress.XtraBars.LinkPersistInfo(this.miImport)});
            this.mnuFile.Name = "mnuFile";
            // 
            // barSubItem5
            // 
            this.barSubItem5.Caption = "&New";
            this.barSubItem5.Id = 13;
            this.barSubItem5.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miNewFolder)});
            this.barSubItem5.Name = "barSubItem5";
            // 
            // miImport
            // 
            this.miImport.Caption = "Import";
            this.miImport.Id = 40;
            this.miImport.Name = "miImport";
            // 
            // miFolders
            // 
            this.miFolders.Caption = "&Folders";
            this.miFolders.Checked = true;
            this.miFolders.Id = 2;
            this.miFolders.Name = "miFolders";
            this.miFolders.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.miFolders_CheckedChanged);
            // 
            // mnuTools
            // 
            this.mnuTools.Caption = "&Tools";
            this.mnuTools.Id = 10;
            this.mnuTools.Name = "mnuTools";
            // 
            // miAccounts
            // 
            this.miAccounts.Caption = "Manage &Accounts...";
            this.miAccounts.Id = 11;
            this.miAccounts.ImageIndex = 5;
            this.miAccounts.Name = "miAccounts";
            this.miAccounts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miAccounts_ItemClick);
            // 
            // miDeleteFolder
            // 
            this.miDeleteFolder.Caption = "Delete folder";
            this.miDeleteFolder.Id = 15;
            this.miDeleteFolder.Name = "miDeleteFolder";
            this.miDeleteFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miDeleteFolder_ItemClick);
            // 
            // miRenameFolder
            // 
            this.miRenameFolder.Caption = "Rename folder...";
            this.miRenameFolder.Id = 16;
            this.miRenameFolder.Name = "miRenameFolder";
            this.miRenameFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miRenameFolder_ItemClick);
            // 
            // btnSendReceiveAll
            // 
            this.btnSendReceiveAll.Caption = "Send/Receive All ";
            this.btnSendReceiveAll.Id = 20;
            this.btnSendReceiveAll.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F9);
            this.btnSendReceiveAll.Name = "btnSendReceiveAll";
            this.btnSendReceiveAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miSendReceive_ItemClick);
            // 
            // btnNew
            // 
            this.btnNew.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.btnNew.Caption = "New";
            this.btnNew.DropDownControl = this.popNew;
            this.btnNew.Id = 32;
            this.btnNew.ImageIndex = 0;
            this.btnNew.LargeImageIndex = 0;
            this.btnNew.Name = "btnNew";
            this.btnNew.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miNewMailMessage_ItemClick);
            // 
            // popNew
            // 
            this.popNew.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Caption, this.miNewMailMessage, "Message..."),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Caption, this.miNewFolder, "Folder..."),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnNewCategory, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.popNew.Manager = this.barManager;
            this.popNew.Name = "popNew";
            // 
            // btnNewCategory
            // 
            this.btnNewCategory.Caption = "Channel...";
            this.btnNewCategory.Id = 55;
            this.btnNewCategory.ImageIndex = 3;
            this.btnNewCategory.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.C);
            this.btnNewCategory.Name = "btnNewCategory";
            this.btnNewCategory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNewCategory_ItemClick);
            // 
            // barEditItem3
            // 
            this.barEditItem3.Caption = "barEditItem3";
            this.barEditItem3.Edit = this.repositoryItemPopupContainerEdit1;
            this.barEditItem3.Id = 35;
            this.barEditItem3.Name = "barEditItem3";
            // 
            // miGotoToday
            // 
            this.miGotoToday.Id = 47;
            this.miGotoToday.Name = "miGotoToday";
            // 
            // BarLargeButtonItem4
            // 
            this.BarLargeButtonItem4.Id = 48;
            this.BarLargeButtonItem4.Name = "BarLargeButtonItem4";
            // 
            // miGotoDate
            // 
            this.miGotoDate.Edit = null;
            this.miGotoDate.Id = 49;
            this.miGotoDate.Name = "miGotoDate";
            // 
            // barSubItem3
            // 
            this.barSubItem3.Id = 50;
            this.barSubItem3.Name = "barSubItem3";
            // 
            // barSubItem6
            // 
            this.barSubItem6.Id = 51;
            this.barSubItem6.Name = "barSubItem6";
            // 
            // miClosestStartingEvent
            // 
            this.miClosestStartingEvent.Id = 52;
            this.miClosestStartingEvent.Name = "miClosestStartingEvent";
            // 
            // miClosestCompletedEvent
            // 
            this.miClosestCompletedEvent.Id = 53;
            this.miClosestCompletedEvent.Name = "miClosestCompletedEvent";
            // 
            // btnToolsRules
            // 
            this.btnToolsRules.Caption = "&Rules...";
            this.btnToolsRules.Id = 54;
            this.btnToolsRules.Name = "btnToolsRules";
            this.btnToolsRules.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnToolsRules_ItemClick);
            // 
            // BarLargeButtonItem1
            // 
            this.BarLargeButtonItem1.Caption = "BarLargeButtonItem1";
            this.BarLargeButtonItem1.Id = 58;
            this.BarLargeButtonItem1.Name = "BarLargeButtonItem1";
            // 
            // btnCustomizeViews
            // 
            this.btnCustomizeViews.Caption = "Customize...";
            this.btnCustomizeViews.Id = 62;
            this.btnCustomizeViews.Name = "btnCustomizeViews";
            this.btnCustomizeViews.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCustomizeViews_ItemClick);
            // 
            // btnCompactDatabase
            // 
            this.btnCompactDatabase.Caption = "&Compact database";
            this.btnCompactDatabase.Id = 118;
            this.btnCompactDatabase.ImageIndex = 10;
            this.btnCompactDatabase.Name = "btnCompactDatabase";
            this.btnCompactDatabase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCompactDatabase_ItemClick);
            // 
            // btnHideInThisView
            // 
            this.btnHideInThisView.Caption = "Hide in current station";
            this.btnHideInThisView.Id = 66;
            this.btnHideInThisView.Name = "btnHideInThisView";
            // 
            // btnHideInAllViews
            // 
            this.btnHideInAllViews.Caption = "Hide in all stations";
            this.btnHideInAllViews.Id = 67;
            this.btnHideInAllViews.Name = "btnHideInAllViews";
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Caption = "-";
            this.barStaticItem1.Id = 68;
            this.barStaticItem1.Name = "barStaticItem1";
            this.barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // btnDeleteTab
            // 
            this.btnDeleteTab.Caption = "Delete...";
            this.btnDeleteTab.Hint = "Move the channel to Recycle Bin";
            this.btnDeleteTab.Id = 69;
            this.btnDeleteTab.ImageIndex = 4;
            this.btnDeleteTab.Name = "btnDeleteTab";
            // 
            // btnCustomizeViewz
            // 
            this.btnCustomizeViewz.Caption = "Customize station(s)...";
            this.btnCustomizeViewz.Id = 70;
            this.btnCustomizeViewz.Name = "btnCustomizeViewz";
            // 
            // miPurgeFolder
            // 
            this.miPurgeFolder.Caption = "Purge messages...";
            this.miPurgeFolder.Id = 72;
            this.miPurgeFolder.Name = "miPurgeFolder";
            this.miPurgeFolder.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.miPurgeFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miPurgeFolder_ItemClick);
            // 
            // barSubItem1
            // 
            this.barSubItem1.Caption = "View";
            this.barSubItem1.Id = 89;
            this.barSubItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miFolders),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkDocuments)});
            this.barSubItem1.Name = "barSubItem1";
            // 
            // chkDocuments
            // 
            this.chkDocuments.Caption = "Documents";
            this.chkDocuments.Checked = true;
            this.chkDocuments.Id = 91;
            this.chkDocuments.Name = "chkDocuments";
            this.chkDocuments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miFavorites_ItemClick);
            // 
            // barStaticItem6
            // 
            this.barStaticItem6.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barStaticItem6.Caption = "Stations";
            this.barStaticItem6.Id = 96;
            this.barStaticItem6.Name = "barStaticItem6";
            this.barStaticItem6.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barSubItem11
            // 
            this.barSubItem11.Caption = "Help";
            this.barSubItem11.Id = 111;
            this.barSubItem11.Name = "barSubItem11";
            // 
            // imgLarge
            // 
            this.imgLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLarge.ImageStream")));
            this.imgLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLarge.Images.SetKeyName(0, "");
            this.imgLarge.Images.SetKeyName(1, "");
            this.imgLarge.Images.SetKeyName(2, "send_receive_24.png");
            this.imgLarge.Images.SetKeyName(3, "");
            this.imgLarge.Images.SetKeyName(4, "");
            this.imgLarge.Images.SetKeyName(5, "accounting_mail_24.png");
            this.imgLarge.Images.SetKeyName(6, "");
            this.imgLarge.Images.SetKeyName(7, "gear_24.png");
            this.imgLarge.Images.SetKeyName(8, "");
            this.imgLarge.Images.SetKeyName(9, "help_24.png");
            this.imgLarge.Images.SetKeyName(10, "nd0063-32.png");
            this.imgLarge.Images.SetKeyName(11, "");
            this.imgLarge.Images.SetKeyName(12, "close_24.png");
            this.imgLarge.Images.SetKeyName(13, "");
            this.imgLarge.Images.SetKeyName(14, "");
            this.imgLarge.Images.SetKeyName(15, "");
            this.imgLarge.Images.SetKeyName(16, "");
            this.imgLarge.Images.SetKeyName(17, "wizard_next_32_hot.png");
            this.imgLarge.Images.SetKeyName(18, "briefcase_24.png");
            this.imgLarge.Images.SetKeyName(19, "pencil_24.png");
            this.imgLarge.Images.SetKeyName(20, "system_24.png");
            this.imgLarge.Images.SetKeyName(21, "envelope_write_24.png");
            this.imgLarge.Images.SetKeyName(22, "diskette_24.png");
            this.imgLarge.Images.SetKeyName(23, "printer_24.png");
            this.imgLarge.Images.SetKeyName(24, "mail_write_24.png");
            this.imgLarge.Images.SetKeyName(25, "contact_24_hot.png");
            this.imgLarge.Images.SetKeyName(26, "Search_Contact.png");
            this.imgLarge.Images.SetKeyName(27, "documents_down_24_hot.png");
            this.imgLarge.Images.SetKeyName(28, "documents_up_24_hot.png");
            this.imgLarge.Images.SetKeyName(29, "system_24_dis.png");
            this.imgLarge.Images.SetKeyName(30, "pencil_24_dis.png");
            this.imgLarge.Images.SetKeyName(31, "close_24_dis.png");
            this.imgLarge.Images.SetKeyName(32, "mail_write_24_dis.png");
            this.imgLarge.Images.SetKeyName(33, "rss.png");
            // 
            // repositoryItemDateEdit1
            // 
            this.repositoryItemDateEdit1.AutoHeight = false;
            this.repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            this.repositoryItemDateEdit1.ShowWeekNumbers = true;
            this.repositoryItemDateEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemDateEdit1.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "document_write_24.png");
            this.imageList1.Images.SetKeyName(1, "folder_add_24.png");
            this.imageList1.Images.SetKeyName(2, "send_receive_24.png");
            this.imageList1.Images.SetKeyName(3, "ac0047-24.png");
            this.imageList1.Images.SetKeyName(4, "ni0018-24.png");
            // 
            // searchPopupControl
            // 
            this.searchPopupControl.Controls.Add(this.buttonEdit1);
            this.searchPopupControl.Location = new System.Drawing.Point(199, 140);
            this.searchPopupControl.Name = "searchPopupControl";
            this.searchPopupControl.Size = new System.Drawing.Size(200, 100);
            this.toolTipController1.SetSuperTip(this.searchPopupControl, null);
            this.searchPopupControl.TabIndex = 10;
            // 
            // buttonEdit1
            // 
            this.buttonEdit1.Location = new System.Drawing.Point(54, 30);
            this.buttonEdit1.Name = "buttonEdit1";
            this.buttonEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEdit1.Size = new System.Drawing.Size(100, 20);
            this.buttonEdit1.TabIndex = 0;
            // 
            // popTab
            // 
            this.popTab.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnHideInThisView, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnHideInAllViews, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCustomizeViewz),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnDeleteTab, "", true, true, true, 0, ((System.Drawing.Image)(null)), DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.popTab.Manager = this.barManager;
            this.popTab.Name = "popTab";
            // 
            // popFolders
            // 
            this.popFolders.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Caption, this.miNewFolder, "New Folder..."),
            new DevExpress.XtraBars.LinkPersistInfo(this.miDeleteFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.miRenameFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.miPurgeFolder)});
            this.popFolders.Manager = this.barManager;
            this.popFolders.Name = "popFolders";
            this.popFolders.BeforePopup += new System.EventHandler(this.popFolders_BeforePopup);
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Black";
            // 
            // panelControl2
            // 
            this.panelControl2.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.panelControl2.Appearance.Options.UseBackColor = true;
            this.panelControl2.Controls.Add(this.lblProgress);
            this.panelControl2.Controls.Add(this.pbTransport);
            this.panelControl2.Controls.Add(this.progressCircle);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl2.Location = new System.Drawing.Point(19, 676);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(945, 19);
            this.toolTipController1.SetSuperTip(this.panelControl2, null);
            this.panelControl2.TabIndex = 4;
            // 
            // lblProgress
            // 
            this.lblProgress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblProgress.Location = new System.Drawing.Point(28, 4);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(714, 13);
            this.toolTipController1.SetSuperTip(this.lblProgress, null);
            this.lblProgress.TabIndex = 1;
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblProgress.Visible = false;
            // 
            // pbTransport
            // 
            this.pbTransport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pbTransport.Location = new System.Drawing.Point(652, 4);
            this.pbTransport.Name = "pbTransport";
            this.pbTransport.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pbTransport.Properties.Appearance.Options.UseFont = true;
            this.pbTransport.Properties.ShowTitle = true;
            this.pbTransport.Size = new System.Drawing.Size(291, 12);
            this.pbTransport.TabIndex = 0;
            this.pbTransport.Visible = false;
            // 
            // progressCircle
            // 
            this.progressCircle.Active = false;
            this.progressCircle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.progressCircle.BackColor = System.Drawing.Color.Transparent;
            this.progressCircle.Color = System.Drawing.Color.DarkGray;
            this.progressCircle.InnerCircleRadius = 4;
            this.progressCircle.Location = new System.Drawing.Point(0, 0);
            this.progressCircle.Name = "progressCircle";
            this.progressCircle.NumberSpoke = 10;
            this.progressCircle.OuterCircleRadius = 8;
            this.progressCircle.RotationSpeed = 80;
            this.progressCircle.Size = new System.Drawing.Size(22, 19);
            this.progressCircle.SpokeThickness = 2;
            this.toolTipController1.SetSuperTip(this.progressCircle, null);
            this.progressCircle.TabIndex = 10;
            this.progressCircle.Text = "progressCircle1";
            this.toolTipController1.SetToolTip(this.progressCircle, "Click to open the status window");
            this.progressCircle.MouseLeave += new System.EventHandler(this.progressCircle_MouseLeave);
            this.progressCircle.Click += new System.EventHandler(this.progressCircle_Click);
            this.progressCircle.MouseEnter += new System.EventHandler(this.progressCircle_MouseEnter);
            this.progressCircle.ParentChanged += new System.EventHandler(this.progressCircle_ParentChanged);
            // 
            // tmrSendReceive
            // 
            this.tmrSendReceive.Interval = 1000;
            this.tmrSendReceive.Tick += new System.EventHandler(this.tmrSendReceive_Tick);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.tabViews);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl1.Location = new System.Drawing.Point(19, 94);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(945, 582);
            this.toolTipController1.SetSuperTip(this.panelControl1, null);
            this.panelControl1.TabIndex = 8;
            // 
            // mnuTray
            // 
            this.mnuTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hideWhenMinimizedToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.mnuTray.Name = "mnuTray";
            this.mnuTray.Size = new System.Drawing.Size(184, 54);
            this.toolTipController1.SetSuperTip(this.mnuTray, null);
            // 
            // hideWhenMinimizedToolStripMenuItem
            // 
            this.hideWhenMinimizedToolStripMenuItem.CheckOnClick = true;
            this.hideWhenMinimizedToolStripMenuItem.Name = "hideWhenMinimizedToolStripMenuItem";
            this.hideWhenMinimizedToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.hideWhenMinimizedToolStripMenuItem.Text = "Hide when minimized";
            this.hideWhenMinimizedToolStripMenuItem.CheckedChanged += new System.EventHandler(this.hideWhenMinimizedToolStripMenuItem_CheckedChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(180, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click_1);
            // 
            // tmrTabSwitch
            // 
            this.tmrTabSwitch.Interval = 1000;
            this.tmrTabSwitch.Tick += new System.EventHandler(this.tmrTabSwitch_Tick);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.mnuTray;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Velnelin";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // UIMainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(964, 695);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.panelControl2);
            this.Controls.Add(this.hideContainerLeft);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "UIMainForm";
            this.toolTipController1.SetSuperTip(this, null);
            this.Text = "Jalrilix Velnelin";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.UIMainForm_DragDrop);
            this.Resize += new System.EventHandler(this.UIMainForm_Resize);
            this.Shown += new System.EventHandler(this.UIMainForm_Shown);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.UIMainForm_DragOver);
            this.DragLeave += new System.EventHandler(this.UIMainForm_DragLeave);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.UIMainForm_DragEnter);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.UIMainForm_KeyUp);
            this.Load += new System.EventHandler(this.UIMainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabViews)).EndInit();
            this.tabViews.ResumeLayout(false);
            this.tpMail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spltMail)).EndInit();
            this.spltMail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popSendReceive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.messageColorEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxViews)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.hideContainerLeft.ResumeLayout(false);
            this.pnlDocuments.ResumeLayout(false);
            this.dockPanel1_Container.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popNew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchPopupControl)).EndInit();
            this.searchPopupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.buttonEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popTab)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popFolders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbTransport.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.mnuTray.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
