namespace Velnelin.Plugins.Rules.Views
{
    partial class RuleManagementView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcEnabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gcName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.menuBar = new DevExpress.XtraBars.Bar();
            this.btnNewRule = new DevExpress.XtraBars.BarButtonItem();
            this.btnChangeRule = new DevExpress.XtraBars.BarSubItem();
            this.btnChangeEditRule = new DevExpress.XtraBars.BarButtonItem();
            this.btnChangeRename = new DevExpress.XtraBars.BarButtonItem();
            this.btnChangeMoveToFolder = new DevExpress.XtraBars.BarButtonItem();
            this.btnChangeCopyToFolder = new DevExpress.XtraBars.BarButtonItem();
            this.btnChangePromote = new DevExpress.XtraBars.BarButtonItem();
            this.btnChangeDemote = new DevExpress.XtraBars.BarButtonItem();
            this.btnChangeDeleteMessage = new DevExpress.XtraBars.BarButtonItem();
            this.btnChangePurgeMessage = new DevExpress.XtraBars.BarButtonItem();
            this.btnCopyRule = new DevExpress.XtraBars.BarButtonItem();
            this.btnDeleteRule = new DevExpress.XtraBars.BarButtonItem();
            this.btnMoveRuleUp = new DevExpress.XtraBars.BarButtonItem();
            this.btnMoveRuleDown = new DevExpress.XtraBars.BarButtonItem();
            this.btnRunRules = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.navBarControl1 = new DevExpress.XtraNavBar.NavBarControl();
            this.nbgVerbalizer = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarItem1 = new DevExpress.XtraNavBar.NavBarItem();
            this.navBarItem2 = new DevExpress.XtraNavBar.NavBarItem();
            this.navBarItem3 = new DevExpress.XtraNavBar.NavBarItem();
            this.navBarItem4 = new DevExpress.XtraNavBar.NavBarItem();
            this.navBarItem5 = new DevExpress.XtraNavBar.NavBarItem();
            this.splitCont = new DevExpress.XtraEditors.SplitContainerControl();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitCont)).BeginInit();
            this.splitCont.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // grid.EmbeddedNavigator
            // 
            this.grid.EmbeddedNavigator.Name = "";
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.grid.Size = new System.Drawing.Size(718, 290);
            this.grid.TabIndex = 1;
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcEnabled,
            this.gcName,
            this.gcDesc});
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView.GridControl = this.grid;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AllowIncrementalSearch = true;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView_CustomUnboundColumnData);
            // 
            // gcEnabled
            // 
            this.gcEnabled.AppearanceHeader.Options.UseTextOptions = true;
            this.gcEnabled.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gcEnabled.Caption = "Enabled";
            this.gcEnabled.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gcEnabled.FieldName = "gcEnabled";
            this.gcEnabled.Name = "gcEnabled";
            this.gcEnabled.OptionsColumn.AllowIncrementalSearch = false;
            this.gcEnabled.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcEnabled.OptionsColumn.FixedWidth = true;
            this.gcEnabled.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gcEnabled.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
            this.gcEnabled.Visible = true;
            this.gcEnabled.VisibleIndex = 0;
            this.gcEnabled.Width = 63;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // gcName
            // 
            this.gcName.Caption = "Rule Name (applied in the order shown)";
            this.gcName.FieldName = "gcName";
            this.gcName.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.gcName.Name = "gcName";
            this.gcName.OptionsColumn.AllowEdit = false;
            this.gcName.OptionsColumn.AllowFocus = false;
            this.gcName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcName.OptionsColumn.ReadOnly = true;
            this.gcName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.gcName.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.gcName.Visible = true;
            this.gcName.VisibleIndex = 1;
            this.gcName.Width = 197;
            // 
            // gcDesc
            // 
            this.gcDesc.Caption = "Description";
            this.gcDesc.FieldName = "gcDesc";
            this.gcDesc.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.gcDesc.Name = "gcDesc";
            this.gcDesc.OptionsColumn.AllowEdit = false;
            this.gcDesc.OptionsColumn.AllowFocus = false;
            this.gcDesc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcDesc.OptionsColumn.ReadOnly = true;
            this.gcDesc.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.gcDesc.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.gcDesc.Visible = true;
            this.gcDesc.VisibleIndex = 2;
            this.gcDesc.Width = 280;
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.menuBar});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnNewRule,
            this.btnChangeRule,
            this.btnCopyRule,
            this.btnDeleteRule,
            this.btnMoveRuleUp,
            this.btnMoveRuleDown,
            this.barButtonItem6,
            this.btnRunRules,
            this.btnChangeEditRule,
            this.btnChangeRename,
            this.barStaticItem1,
            this.barButtonItem1,
            this.btnChangeMoveToFolder,
            this.btnChangeCopyToFolder,
            this.barButtonItem4,
            this.btnChangePromote,
            this.btnChangeDemote,
            this.btnChangeDeleteMessage,
            this.btnChangePurgeMessage});
            this.barManager1.MainMenu = this.menuBar;
            this.barManager1.MaxItemId = 22;
            // 
            // menuBar
            // 
            this.menuBar.BarName = "Rules";
            this.menuBar.DockCol = 0;
            this.menuBar.DockRow = 0;
            this.menuBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.menuBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnNewRule, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnChangeRule, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnCopyRule, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnDeleteRule, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnMoveRuleUp, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnMoveRuleDown, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnRunRules, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.menuBar.OptionsBar.AllowQuickCustomization = false;
            this.menuBar.OptionsBar.DisableClose = true;
            this.menuBar.OptionsBar.DisableCustomization = true;
            this.menuBar.OptionsBar.DrawDragBorder = false;
            this.menuBar.OptionsBar.UseWholeRow = true;
            this.menuBar.Text = "Rules";
            // 
            // btnNewRule
            // 
            this.btnNewRule.Caption = "&New Rule...";
            this.btnNewRule.Glyph = global::Velnelin.Plugins.Rules.Properties.Resources.funnel_new2;
            this.btnNewRule.Id = 0;
            this.btnNewRule.Name = "btnNewRule";
            this.btnNewRule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNewRule_ItemClock);
            // 
            // btnChangeRule
            // 
            this.btnChangeRule.Caption = "C&hange Rule";
            this.btnChangeRule.Enabled = false;
            this.btnChangeRule.Glyph = global::Velnelin.Plugins.Rules.Properties.Resources.funnel_preferences2;
            this.btnChangeRule.Id = 1;
            this.btnChangeRule.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnChangeEditRule, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnChangeRename),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnChangeMoveToFolder, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnChangeCopyToFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnChangePromote, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnChangeDemote),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnChangeDeleteMessage, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnChangePurgeMessage)});
            this.btnChangeRule.Name = "btnChangeRule";
            // 
            // btnChangeEditRule
            // 
            this.btnChangeEditRule.Caption = "&Edit Rule Settings...";
            this.btnChangeEditRule.Id = 11;
            this.btnChangeEditRule.Name = "btnChangeEditRule";
            this.btnChangeEditRule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnChangeEditRule_ItemClick);
            // 
            // btnChangeRename
            // 
            this.btnChangeRename.Caption = "&Rename Rule";
            this.btnChangeRename.Id = 12;
            this.btnChangeRename.Name = "btnChangeRename";
            this.btnChangeRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnChangeRename_ItemClick);
            // 
            // btnChangeMoveToFolder
            // 
            this.btnChangeMoveToFolder.Caption = "&Move to Folder...";
            this.btnChangeMoveToFolder.Id = 15;
            this.btnChangeMoveToFolder.Name = "btnChangeMoveToFolder";
            this.btnChangeMoveToFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnChangeMoveToFolder_ItemClick);
            // 
            // btnChangeCopyToFolder
            // 
            this.btnChangeCopyToFolder.Caption = "&Copy to Folder...";
            this.btnChangeCopyToFolder.Id = 16;
            this.btnChangeCopyToFolder.Name = "btnChangeCopyToFolder";
            this.btnChangeCopyToFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnChangeCopyToFolder_ItemClick);
            // 
            // btnChangePromote
            // 
            this.btnChangePromote.Caption = "Mark as &High Priority";
            this.btnChangePromote.Id = 18;
            this.btnChangePromote.Name = "btnChangePromote";
            this.btnChangePromote.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnChangePromote_ItemClick);
            // 
            // btnChangeDemote
            // 
            this.btnChangeDemote.Caption = "Mark as &Low Priority";
            this.btnChangeDemote.Id = 19;
            this.btnChangeDemote.Name = "btnChangeDemote";
            this.btnChangeDemote.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnChangeDemote_ItemClick);
            // 
            // btnChangeDeleteMessage
            // 
            this.btnChangeDeleteMessage.Caption = "&Delete Message";
            this.btnChangeDeleteMessage.Id = 20;
            this.btnChangeDeleteMessage.Name = "btnChangeDeleteMessage";
            this.btnChangeDeleteMessage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnChangeDeleteMessage_ItemClick);
            // 
            // btnChangePurgeMessage
            // 
            this.btnChangePurgeMessage.Caption = "&Permanently Delete Message";
            this.btnChangePurgeMessage.Id = 21;
            this.btnChangePurgeMessage.Name = "btnChangePurgeMessage";
            this.btnChangePurgeMessage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnChangePurgeMessage_ItemClick);
            // 
            // btnCopyRule
            // 
            this.btnCopyRule.Caption = "&Copy...";
            this.btnCopyRule.Enabled = false;
            this.btnCopyRule.Glyph = global::Velnelin.Plugins.Rules.Properties.Resources.copy1;
            this.btnCopyRule.Id = 2;
            this.btnCopyRule.Name = "btnCopyRule";
            this.btnCopyRule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCopyRule_ItemClick);
            // 
            // btnDeleteRule
            // 
            this.btnDeleteRule.Caption = "&Delete";
            this.btnDeleteRule.Enabled = false;
            this.btnDeleteRule.Glyph = global::Velnelin.Plugins.Rules.Properties.Resources.funnel_delete1;
            this.btnDeleteRule.Id = 3;
            this.btnDeleteRule.Name = "btnDeleteRule";
            this.btnDeleteRule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDeleteRule_ItemClick);
            // 
            // btnMoveRuleUp
            // 
            this.btnMoveRuleUp.Caption = "&Up";
            this.btnMoveRuleUp.Enabled = false;
            this.btnMoveRuleUp.Glyph = global::Velnelin.Plugins.Rules.Properties.Resources.funnel_up1;
            this.btnMoveRuleUp.Id = 5;
            this.btnMoveRuleUp.Name = "btnMoveRuleUp";
            this.btnMoveRuleUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnMoveRuleUp_ItemClick);
            // 
            // btnMoveRuleDown
            // 
            this.btnMoveRuleDown.Caption = "D&own";
            this.btnMoveRuleDown.Enabled = false;
            this.btnMoveRuleDown.Glyph = global::Velnelin.Plugins.Rules.Properties.Resources.funnel_down1;
            this.btnMoveRuleDown.Id = 6;
            this.btnMoveRuleDown.Name = "btnMoveRuleDown";
            this.btnMoveRuleDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnMoveRuleDown_ItemClick);
            // 
            // btnRunRules
            // 
            this.btnRunRules.Caption = "&Run Rules Now...";
            this.btnRunRules.Enabled = false;
            this.btnRunRules.Glyph = global::Velnelin.Plugins.Rules.Properties.Resources.gears_run1;
            this.btnRunRules.Id = 9;
            this.btnRunRules.Name = "btnRunRules";
            this.btnRunRules.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRunRules_ItemClick);
            // 
            // barButtonItem6
            // 
            this.barButtonItem6.Caption = "&Run Rules Now...";
            this.barButtonItem6.Id = 7;
            this.barButtonItem6.Name = "barButtonItem6";
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Caption = "-";
            this.barStaticItem1.Id = 13;
            this.barStaticItem1.Name = "barStaticItem1";
            this.barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 14;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem4
            // 
            this.barButtonItem4.Caption = "-";
            this.barButtonItem4.Id = 17;
            this.barButtonItem4.Name = "barButtonItem4";
            // 
            // navBarControl1
            // 
            this.navBarControl1.ActiveGroup = this.nbgVerbalizer;
            this.navBarControl1.AllowDrop = true;
            this.navBarControl1.Appearance.ItemPressed.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.navBarControl1.Appearance.ItemPressed.Options.UseFont = true;
            this.navBarControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navBarControl1.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.nbgVerbalizer});
            this.navBarControl1.Location = new System.Drawing.Point(0, 0);
            this.navBarControl1.Name = "navBarControl1";
            this.navBarControl1.Size = new System.Drawing.Size(718, 162);
            this.navBarControl1.TabIndex = 4;
            this.navBarControl1.Text = "navBarControl1";
            this.navBarControl1.View = new DevExpress.XtraNavBar.ViewInfo.ExplorerBarViewInfoRegistrator();
            // 
            // nbgVerbalizer
            // 
            this.nbgVerbalizer.Caption = "Rule Description";
            this.nbgVerbalizer.Expanded = true;
            this.nbgVerbalizer.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.SmallIconsText;
            this.nbgVerbalizer.Name = "nbgVerbalizer";
            // 
            // navBarItem1
            // 
            this.navBarItem1.Caption = "navBarItem1";
            this.navBarItem1.Name = "navBarItem1";
            // 
            // navBarItem2
            // 
            this.navBarItem2.Caption = "navBarItem2";
            this.navBarItem2.Name = "navBarItem2";
            // 
            // navBarItem3
            // 
            this.navBarItem3.Caption = "Exception 1";
            this.navBarItem3.Name = "navBarItem3";
            // 
            // navBarItem4
            // 
            this.navBarItem4.Caption = "Action 1";
            this.navBarItem4.Name = "navBarItem4";
            // 
            // navBarItem5
            // 
            this.navBarItem5.Caption = "Action 2";
            this.navBarItem5.Name = "navBarItem5";
            // 
            // splitCont
            // 
            this.splitCont.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitCont.Horizontal = false;
            this.splitCont.Location = new System.Drawing.Point(0, 41);
            this.splitCont.Name = "splitCont";
            this.splitCont.Panel1.Controls.Add(this.grid);
            this.splitCont.Panel1.Text = "splitTop";
            this.splitCont.Panel2.Controls.Add(this.navBarControl1);
            this.splitCont.Panel2.Text = "splitBottom";
            this.splitCont.Size = new System.Drawing.Size(726, 472);
            this.splitCont.SplitterPosition = 298;
            this.splitCont.TabIndex = 5;
            this.splitCont.Text = "splitContainerControl1";
            // 
            // RuleManagementView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitCont);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "RuleManagementView";
            this.Size = new System.Drawing.Size(726, 513);
            this.Load += new System.EventHandler(this.RuleWizardDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitCont)).EndInit();
            this.splitCont.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar menuBar;
        private DevExpress.XtraBars.BarButtonItem btnNewRule;
        private DevExpress.XtraBars.BarSubItem btnChangeRule;
        private DevExpress.XtraBars.BarButtonItem btnCopyRule;
        private DevExpress.XtraBars.BarButtonItem btnDeleteRule;
        private DevExpress.XtraBars.BarButtonItem btnMoveRuleUp;
        private DevExpress.XtraBars.BarButtonItem btnMoveRuleDown;
        private DevExpress.XtraBars.BarButtonItem btnRunRules;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraGrid.Columns.GridColumn gcEnabled;
        private DevExpress.XtraGrid.Columns.GridColumn gcName;
        private DevExpress.XtraGrid.Columns.GridColumn gcDesc;
        private DevExpress.XtraNavBar.NavBarControl navBarControl1;
        private DevExpress.XtraBars.BarButtonItem btnChangeEditRule;
        private DevExpress.XtraBars.BarButtonItem btnChangeRename;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem btnChangeMoveToFolder;
        private DevExpress.XtraBars.BarButtonItem btnChangeCopyToFolder;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarButtonItem btnChangePromote;
        private DevExpress.XtraBars.BarButtonItem btnChangeDemote;
        private DevExpress.XtraBars.BarButtonItem btnChangeDeleteMessage;
        private DevExpress.XtraBars.BarButtonItem btnChangePurgeMessage;
        private DevExpress.XtraEditors.SplitContainerControl splitCont;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraNavBar.NavBarGroup nbgVerbalizer;
        private DevExpress.XtraNavBar.NavBarItem navBarItem1;
        private DevExpress.XtraNavBar.NavBarItem navBarItem2;
        private DevExpress.XtraNavBar.NavBarItem navBarItem4;
        private DevExpress.XtraNavBar.NavBarItem navBarItem5;
        private DevExpress.XtraNavBar.NavBarItem navBarItem3;

    }
}
