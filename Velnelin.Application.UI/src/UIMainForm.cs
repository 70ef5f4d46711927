/*
 * Holds the state of the application's main window, a DevExpress form that implements IShell and
 * IShellShim. It keeps references to the services it coordinates: folder, search and contact
 * managers, content bus, metadata repository, data providers, transport manager and rules. It
 * tracks tab and folder navigation, the transport operation count and the time of the last
 * notification. It declares the toolbar, menu, docking, tab, timer and tray-icon controls. Dispose
 * releases the components container when called with disposing set to true.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using System.Threading;
using System.Runtime.InteropServices;

using Velnelin.Core;
using Velnelin.Core.Messages;
using Velnelin.Core.Search;

using Velnelin.Application.UI.Controls;
using Velnelin.Application.ObjectModel;
using Velnelin.UI.Controls;

using Velnelin.Plugins.Rules;

using log4net;

namespace Velnelin.Application.UI
{
	public partial class UIMainForm : DevExpress.XtraEditors.XtraForm, IShell, IShellShim
	{
		/// <summary>
		/// The text starts with two CR/LF pairs, so if it is appended after other text it shows as
		/// a separate paragraph after a blank line.
		/// </summary>
		private const string SystemCatsCantBeEditedOrDeleted = "\r\n\r\nDrag an e-mail message and drop it here to create a classification rule";
		/// <summary>
		/// As a const double, its value is copied into each place that uses it, so changing it here
		/// needs every user rebuilt.
		/// </summary>
		private const double MinNotificationInterval = 3d;
		//Instance variables
		IFolderManager		folderManager_			= null;
		ISearchManager		searchManager_			= null;	//Contains the search manager for managing saved searches
		IContactManager		contactManager_			= null;

		/// <summary>
		/// The service references below start as null or default and have no initializer that sets
		/// them, so each must be assigned before any member reads it.
		/// </summary>
		IContentDemultiplexer contentDemultiplexer_ = null;
		IContentBus bus_;
		IContentMetaDataRepository metaData_;
		IStatusView statusView_;
		IUserDefinedDataProvider optionsProvider_;
		/// <summary>
		/// Holds a tab page reference, which starts as null because the field has no initializer.
		/// </summary>
		DevExpress.XtraTab.XtraTabPage originalPageBeforeDragging_;

		/// <summary>
		/// contentProvider_ and the next field share the IContentDataProvider type but are separate
		/// fields, so setting one leaves the other as it was.
		/// </summary>
		IContentDataProvider contentProvider_;
		IContentDataProvider contentDataProvider_;

		/// <summary>
		/// A counter that starts at zero before any transport operation is recorded.
		/// </summary>
		private int transportOpsInProgress_ = 0;
		/// <summary>
		/// This field and messageProvider_ further down share the IMessageDataProvider type but are
		/// separate fields, so each must be set on its own.
		/// </summary>
		IMessageDataProvider msgDataProvider_;

		private IFolder inboxFolder_;
		private IFolder outboxFolder_;
		private AboutForm aboutForm_;

		private TransportManager transportManager_;
		private RuleCollection rules_;
		private NotifyWindow notifyWindow_;
		/// <summary>
		/// Starting at DateTime.MinValue means the current time minus this value is a gap of
		/// roughly two thousand years. Any check that compares that gap with
		/// MinNotificationInterval therefore sees it as larger the first time.
		/// </summary>
		private DateTime lastNotificationTime_ = DateTime.MinValue;
		/// <summary>
		/// Starts as null, so code that reads it before a page is stored must handle null.
		/// </summary>
		DevExpress.XtraTab.XtraTabPage nextPage_ = null;
		/// <summary>
		/// A single message view reference that starts as null.
		/// </summary>
		IMailMessageView sharedMessageView_ = null;
		/// <summary>
		/// Holds a WinForms Cursor reference and starts as null because no initializer sets it.
		/// </summary>
		System.Windows.Forms.Cursor cursor_;			

		IMailView mailView_;

		/// <summary>
		/// Imports the Win32 SetForegroundWindow function, which takes a window handle such as
		/// Form.Handle and returns nonzero when the window was brought to the foreground. The BOOL
		/// result is declared here as int.
		/// </summary>
		[DllImport("user32.dll")]
		static extern int SetForegroundWindow(IntPtr hwnd);

		/// <summary>
		/// The fields from here down to the color editor are references to the DevExpress and
		/// WinForms controls, bars, menus, timers, image lists and tray icon that make up the
		/// window. Each stays null until it is assigned.
		/// </summary>
		private DevExpress.XtraTab.XtraTabControl tabViews;
		private DevExpress.XtraTab.XtraTabPage tpMail;
		private DevExpress.XtraEditors.SplitContainerControl spltMail;
		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.BarSubItem mnuFile;
		private DevExpress.XtraBars.BarCheckItem miFolders;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarLargeButtonItem btnExit;
		private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
		private DevExpress.XtraBars.BarSubItem mnuTools;
		private DevExpress.XtraBars.BarLargeButtonItem miAccounts;
			
		/// <summary>
		/// Holds a WindowSettings reference, which starts as null because no initializer sets it
		/// here.
		/// </summary>
		WindowSettings windowSettings_;
		/// <summary>
		/// lastPage_, lastFolder_ and lastFolderChanged_ start as null, null and false, so the
		/// first navigation has no earlier page or folder to compare with.
		/// </summary>
		DevExpress.XtraTab.XtraTabPage lastPage_ = null;
		IFolder lastFolder_ = null;
		bool lastFolderChanged_ = false;

		private Velnelin.Application.UI.Controls.UIFolderTree uiFolderTree;
		private DevExpress.XtraBars.BarSubItem barSubItem5;
		private DevExpress.XtraBars.BarSubItem mnuHelp;
	
		private DevExpress.XtraBars.BarLargeButtonItem miNewFolder;
		private DevExpress.XtraBars.PopupMenu popFolders;
		private DevExpress.XtraBars.BarLargeButtonItem miDeleteFolder;
		private DevExpress.XtraBars.BarLargeButtonItem miRenameFolder;
		private DevExpress.XtraBars.BarLargeButtonItem btnSendReceiveAll;
		private DevExpress.XtraEditors.PanelControl panelControl2;
		private DevExpress.XtraBars.BarLargeButtonItem miNewMailMessage;
		private DevExpress.XtraBars.BarLargeButtonItem btnNew;
		private System.Windows.Forms.ImageList imageList1;
		private DevExpress.XtraBars.PopupMenu popNew;
		private DevExpress.XtraBars.BarLargeButtonItem btnSendReceive;
		private DevExpress.XtraBars.BarLargeButtonItem miHelpAbout;
		private DevExpress.XtraBars.BarLargeButtonItem miHelpTutorial;
		private DevExpress.XtraBars.PopupMenu popSendReceive;
		private DevExpress.XtraBars.BarEditItem barEditItem3;
		private DevExpress.XtraBars.BarLargeButtonItem miGotoToday;
		private DevExpress.XtraBars.BarLargeButtonItem BarLargeButtonItem4;
		private DevExpress.XtraBars.BarSubItem miImport;
		private DevExpress.XtraBars.BarLargeButtonItem miImportMail;
		private DevExpress.XtraBars.BarEditItem miGotoDate;
		private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
		private DevExpress.XtraBars.BarSubItem barSubItem3;
		private DevExpress.XtraBars.BarSubItem barSubItem6;
		private DevExpress.XtraBars.BarLargeButtonItem miClosestStartingEvent;
		private DevExpress.XtraBars.BarLargeButtonItem miClosestCompletedEvent;
		private DevExpress.XtraBars.BarLargeButtonItem btnToolsRules;
		private DevExpress.XtraBars.BarLargeButtonItem btnNewCategory;
		private DevExpress.XtraBars.BarLargeButtonItem menuItemNewCategory;
		private DevExpress.XtraBars.BarLargeButtonItem BarLargeButtonItem1;
		private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
		private DevExpress.XtraBars.Docking.DockManager dockManager1;
		private DevExpress.XtraBars.Docking.DockPanel pnlDocuments;
		private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
		private Velnelin.Application.UI.Controls.FavoritesControl favoritesControl1;
		private DevExpress.XtraBars.BarLargeButtonItem btnCustomizeViews;
		private DevExpress.XtraBars.BarLargeButtonItem btnOptions;
		/// <summary>
		/// A WinForms timer, whose Tick event runs on the UI thread that created it.
		/// </summary>
		private System.Windows.Forms.Timer tmrSendReceive;
		private DevExpress.XtraBars.BarEditItem itmViews;
		private DevExpress.XtraBars.BarEditItem itmSearch;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cbxViews;
		private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit popupSearch;
		private DevExpress.XtraBars.BarLargeButtonItem btnCompactDatabase;
		private DevExpress.XtraBars.BarLargeButtonItem btnHideInThisView;
		private DevExpress.XtraBars.BarLargeButtonItem btnHideInAllViews;
		private DevExpress.XtraBars.BarStaticItem barStaticItem1;
		private DevExpress.XtraBars.BarLargeButtonItem btnDeleteTab;
		private DevExpress.XtraBars.PopupMenu popTab;
		private DevExpress.XtraBars.BarLargeButtonItem btnCustomizeViewz;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.ProgressBarControl pbTransport;
		private DevExpress.XtraEditors.PopupContainerControl searchPopupControl;
		private DevExpress.XtraEditors.ButtonEdit buttonEdit1;
		private DevExpress.Utils.ToolTipController toolTipController1;
		private DevExpress.XtraBars.BarLargeButtonItem miPurgeFolder;
		private ProgressCircle progressCircle;
		/// <summary>
		/// A second WinForms timer, separate from tmrSendReceive, with its own interval and Tick
		/// handler.
		/// </summary>
		private System.Windows.Forms.Timer tmrTabSwitch;
		private System.Windows.Forms.Label lblProgress;
		private DevExpress.XtraBars.BarLargeButtonItem btnCategoryWizard;
		/// <summary>
		/// A NotifyIcon stays visible in the system tray until it is hidden or disposed.
		/// </summary>
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenuStrip mnuTray;
		private System.Windows.Forms.ToolStripMenuItem hideWhenMinimizedToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private DevExpress.XtraBars.BarLargeButtonItem btnManageAccounts;
		private System.Windows.Forms.ImageList imgLarge;
		private DevExpress.XtraBars.BarLargeButtonItem btnNewContact;
		private DevExpress.XtraBars.BarLargeButtonItem btnViewContacts;
		private DevExpress.XtraBars.Docking.AutoHideContainer hideContainerLeft;
		private DevExpress.XtraBars.Bar barTools;
		private DevExpress.XtraBars.Bar barActions;
		private DevExpress.XtraBars.Bar bar4;
		private DevExpress.XtraBars.BarLargeButtonItem btnEditCategory;
		private DevExpress.XtraBars.BarLargeButtonItem btnDeleteCategory;
		private DevExpress.XtraBars.BarSubItem mnuSearch;
		private DevExpress.XtraBars.BarLargeButtonItem btnSave;
		private DevExpress.XtraBars.BarSubItem mnuPrint;
		private DevExpress.XtraBars.BarSubItem barSubItem1;
		private DevExpress.XtraBars.BarCheckItem chkDocuments;
		private DevExpress.XtraBars.BarStaticItem barStaticItem2;
		private DevExpress.XtraBars.BarStaticItem barStaticItem4;
		private DevExpress.XtraBars.BarStaticItem barStaticItem3;
		private DevExpress.XtraBars.Bar barFile;
		private DevExpress.XtraBars.BarStaticItem barStaticItem6;
		private DevExpress.XtraBars.BarStaticItem barStaticItem5;
		private DevExpress.XtraBars.Bar barTopics;
		private DevExpress.XtraBars.BarStaticItem barStaticItem7;
		private DevExpress.XtraBars.BarLargeButtonItem btnEditStations;
		private DevExpress.XtraBars.Bar barContacts;
		private DevExpress.XtraBars.BarStaticItem barStaticItem8;
		private DevExpress.XtraBars.BarLargeButtonItem btnEditContact;
		private DevExpress.XtraBars.BarLargeButtonItem btnDeleteContact;
		private DevExpress.XtraBars.BarLargeButtonItem btnSendContactMail;
		private DevExpress.XtraBars.BarLargeButtonItem btnSwitchTabsPosition;
		private DevExpress.XtraBars.Bar barMenu;
		private DevExpress.XtraBars.BarSubItem barSubItem2;
		private DevExpress.XtraBars.BarSubItem barSubItem8;
		private DevExpress.XtraBars.BarSubItem barSubItemToolsMenu;
		private DevExpress.XtraBars.BarSubItem barSubItem7;
		private DevExpress.XtraBars.BarSubItem barSubItem9;

		private DevExpress.XtraBars.BarSubItem barSubItem10;
		private DevExpress.XtraBars.BarSubItem barSubItem11;
		private System.Windows.Forms.ImageList imgSmall;

		private DevExpress.XtraBars.BarButtonItem btnSubscribeRSS;
		private DevExpress.XtraBars.BarEditItem btnChangeColor;
		private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit messageColorEditor;
		private DevExpress.XtraBars.BarButtonItem miRepairAndCompactDB;

		/// <summary>
		/// A separate field from msgDataProvider_ despite the same interface type, so each must be
		/// assigned on its own.
		/// </summary>
		IMessageDataProvider messageProvider_;

		const string DefaultTabText = "";

		/// <summary>
		/// A status view item reference that starts as null.
		/// </summary>
		IStatusViewItem phishStatus_ = null;

		/// <summary>
		/// Standard Dispose pattern: disposing is true on an explicit Dispose call and false from
		/// the finalizer. Managed components are released only in the first case, because during
		/// finalization they may already have been collected.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Skips the call when the components container was never created, which avoids a
				// NullReferenceException.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs on both paths so the base XtraForm can release its window handle and its own
			// resources.
			base.Dispose( disposing );
		}
	}
}
