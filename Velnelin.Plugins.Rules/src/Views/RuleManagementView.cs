/*
 * Lists rules in a grid and lets the user create, edit, copy, reorder, delete and run them. The
 * grid's three unbound columns read from rules_, which the Rules setter fills from the host's
 * collection; new, copied and deleted rules are also carried into that collection and stored
 * through SaveRule or the content data provider. New Rule swaps the grid for a wizard whose
 * context is this view: as IRuleVerbalizer it receives toggled conditions, actions and exceptions,
 * inserts them as captioned links in the description panel, and on Finish builds the rule from
 * those links. Edit lists a stored rule's parts in the same panel, where clicking a part with
 * settings runs its controller and saves the rule.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Rules;
using Velnelin.Application.UI.Controls;
using Velnelin.Application.ObjectModel;
using Velnelin.Plugins.Rules.Views.WizardPages;

using DevExpress.XtraEditors;
using DevExpress.XtraBars;


namespace Velnelin.Plugins.Rules.Views
{
    public partial class RuleManagementView : UserControlViewBase, IRuleManagementView, IRuleVerbalizer
    {
        /// <summary>
        /// Pairs a rule part (First) with the link that shows it in the description panel (Second),
        /// so a part can be found from its link and the other way round.
        /// </summary>
        class Item : Tupple<IRulePart, DevExpress.XtraNavBar.NavBarItemLink>
        {
            public Item(IRulePart part, DevExpress.XtraNavBar.NavBarItemLink item) : base(part, item)
            {}
        }

        /// <summary>
        /// Set only while the New Rule wizard is shown; the new, edit and copy handlers return
        /// early while it is set, and OnWizardAction sets it back to null on Cancel or Finish.
        /// </summary>
        private Velnelin.Application.UI.Controls.IWizard wizard_;
        /// <summary>
        /// Split container size when the wizard opened; on close the splitter is shifted by the
        /// height change since then.
        /// </summary>
        private System.Drawing.Size oldSplitContSize_;

        /// <summary>
        /// Direction the panel caption reflects; changing it through IRuleVerbalizer.RuleDirection
        /// rebuilds the panel.
        /// </summary>
        private ContentDirection ruleDirection_;
        /// <summary>
        /// The three lists hold parts in panel order: all conditions first, then actions, then
        /// exceptions, which is what the insert positions in the Toggle methods rely on.
        /// </summary>
        private List<Item> conditions_;
        private List<Item> actions_;
        private List<Item> exceptions_;
        /// <summary>
        /// Index of the direction page in the wizard; ReBuildVerbalizer resets this page and every
        /// page after it.
        /// </summary>
        private int ruleDirectionPageIndex_;

        /// <summary>
        /// Grid data source; a row's list source index is its index here.
        /// </summary>
        private List<IRule> rules_;
        /// <summary>
        /// Stays null until the Rules setter runs, so adds and removes on it are skipped until
        /// then.
        /// </summary>
        private RuleCollection hostRules_;
        private IStatefulRulePartControllerRepository rulePartControllerRepository_;

        private RuleWizardBuilder wizardBuilder_;
        /// <summary>
        /// Rule whose parts the panel shows after Edit; while no wizard is open, a changed part
        /// saves this rule.
        /// </summary>
        private IRule editedRule_;

        public RuleManagementView()
            : base()
        {
            // Must run first so that grid, gridView and the panel exist before they are bound and
            // wired below.
            InitializeComponent();
            ruleDirection_ = default(ContentDirection);
            conditions_ = new List<Item>();
            actions_ = new List<Item>();
            exceptions_ = new List<Item>();
            this.rules_ = new List<IRule>();
            this.gridView.BeginDataUpdate();
            // All columns are unbound, so the list only supplies the row count; values come from
            // gridView_CustomUnboundColumnData.
            this.grid.DataSource = this.rules_;
            this.gridView.EndDataUpdate();
            this.rulePartControllerRepository_ = ConfigurationManager.Instance.PluginContext.GetPlugin<IStatefulRulePartControllerRepository>();
            this.navBarControl1.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(navBarControl1_LinkClicked);
        }

        /// <summary>
        /// Runs the settings editor for a clicked part and rewrites its caption. Links without a
        /// part in their Tag, and parts without settings, are ignored.
        /// </summary>
        private void navBarControl1_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            DevExpress.XtraNavBar.NavBarItemLink item = e.Link;
            IRulePart part = item.Item.Tag as IRulePart;
            if (part == null)
            {
                return;
            }
            IStatefulRulePart statfulPart = part as IStatefulRulePart;
            if (statfulPart == null)
                return;
            IStatefulRulePartController controller = rulePartControllerRepository_.GetController(statfulPart.GetType());
            if (controller != null)
            {
                // The caption is rebuilt only when Execute returns true; otherwise the link is
                // left as it was.
                if (controller.Execute(statfulPart, this))
                {
                    string itemCaption = item.Item.Caption;
                    string prefix = null;
                    // The only prefixes written by the Toggle methods are "\tand " and "\tor ";
                    // the one found is kept so the part still reads as joined to the one before
                    // it.
                    foreach (string tmpPrefix in new string[] {"and", "or"})
                        if (itemCaption.StartsWith(String.Format("\t{0} ", tmpPrefix)))
                        {
                            prefix = String.Format("\t{0} ", tmpPrefix);
                            break;
                        }
                    // Rebuilding from the part's base Description drops the old prefix and
                    // "except", which are added back below. For a second exception the result
                    // reads "\tor except " followed by the filled-in text.
                    itemCaption = statfulPart.GetStatefulDescription(statfulPart.Description);
                    if (this.Find(this.exceptions_, part) != -1)
                        itemCaption = String.Format("except {0}", itemCaption);
                    if (prefix != null)
                        itemCaption = String.Format("{0}{1}", prefix, itemCaption);
                    item.Item.Caption = itemCaption;
                    // During the wizard the rule is only built on Finish, so saving here applies
                    // to an edited rule alone.
                    if (editedRule_ != null && wizard_ == null)
                        SaveRule(editedRule_);
                }
            } else
            {
                string message = String.Format("Need to add a UI controller for {0}", part.Description);
                XtraMessageBox.Show(this, message, "Velnelin - Information");
            }
        }

        /// <summary>
        /// Supplies and stores values for the three unbound columns by row. Indexes that are
        /// negative or past the end of rules_ are ignored.
        /// </summary>
        private void gridView_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            if (rules_ == null)
            {
                return;
            }
            int rowHandle_ = e.ListSourceRowIndex;
            if (rowHandle_ < 0 || rowHandle_ >= rules_.Count)
            {
                return;
            }
            IRule rule = rules_[rowHandle_];
            if (e.IsGetData)
            {
                if (e.Column == this.gcEnabled)
                {
                    e.Value = rule.Enabled;
                }
                else if (e.Column == this.gcName)
                {
                    e.Value = rule.Name;
                }
                else if (e.Column == this.gcDesc)
                {
                    // A null description shows as an empty cell.
                    e.Value = rule.Description != null ? rule.Description : string.Empty;
                }
            }
            else if (e.IsSetData)
            {
                // Only the Enabled column can be edited in the grid; each tick is saved at once.
                if (e.Column == this.gcEnabled)
                {
                    rule.Enabled = (bool)e.Value;
                    SaveRule(rule);
                }
            }
        }

        public RuleCollection Rules
        {
            // rules_ receives a copy of the given items, so the grid has its own list;
            // BeginDataUpdate/EndDataUpdate make the grid refresh once for the whole change.
            set 
            {
                Utility.EnsureNotNull(value, "rules");
                this.gridView.BeginDataUpdate();
                this.rules_.Clear();
                this.rules_.AddRange(value);
                this.gridView.EndDataUpdate();
                // New and deleted rules are carried into the collection the host gave.
                this.hostRules_ = value;
                // Enables or disables the rule commands for the new count.
                OnRuleCountChanged();
            }
        }

        private void btnNewRule_ItemClock(object sender, ItemClickEventArgs e)
        {
            // Ignored while a wizard is already open.
            if (wizard_ != null)
                return;
            // Each run gets a fresh wizard, which starts on its first page with empty pages.
            wizardBuilder_ = new RuleWizardBuilder();
            // Recorded so ReBuildVerbalizer knows from which page to reset.
            ruleDirectionPageIndex_ = wizardBuilder_.Wizard.Pages.IndexOf(wizardBuilder_.RuleDirection);
            wizardBuilder_.Wizard.TransitionCanceled += this.OnWizardTransitionCanceled;
            wizard_ = wizardBuilder_.Wizard;
            this.ClearVerbalizer();
            // With the direction back at its default, a later RuleDirection set rebuilds the panel
            // only if it differs from that default.
            this.ruleDirection_ = default(ContentDirection);
            wizard_.State = new RuleWizardState(ConfigurationManager.Instance.PluginContext.GetPlugin<IRulePartProviderRepository>());
            // The view is the wizard's context; it implements IRuleVerbalizer, whose members fill
            // the description panel.
            wizard_.Context = this;
            // Removed again in OnWizardAction once the wizard is cancelled or finished.
            wizard_.Action += this.OnWizardAction;

            // The wizard takes the grid's place until it is finished or cancelled.
            this.oldSplitContSize_ = this.splitCont.Size;
            // Hiding the menu keeps the rule commands out of reach while the wizard occupies the
            // view.
            menuBar.Visible = false;
            // The wizard must be a Control for the cast to succeed. The grid is taken out of
            // Panel1 here and put back by OnWizardAction.
            Control ui = (Control)wizard_;
            ui.Dock = DockStyle.Fill;
            splitCont.SuspendLayout();
            splitCont.Panel1.SuspendLayout();
            splitCont.Panel1.Controls.Clear();
            splitCont.Panel1.Controls.Add(ui);
            splitCont.Panel1.ResumeLayout();
            splitCont.ResumeLayout();
        }

        /// <summary>
        /// Warns about the part that stopped a page change, showing that part's caption from the
        /// panel.
        /// </summary>
        private void OnWizardTransitionCanceled(object sender, WizardTransitionCanceledEventArgs eventArgs)
        {
            IWizardPage page = eventArgs.Page;
            IStatefulRulePart culprit = eventArgs.Culprit as IStatefulRulePart;
            // Can't be otherwise
            Debug.Assert(culprit != null);
            List<Item> collection = null;
            if (culprit is IRuleAction)
            {
                collection = this.actions_;
            }
            else if (culprit is IRuleCondition)
            {
                // Exceptions are conditions too, so exceptions_ is searched first to tell which
                // list holds the part.
                collection = this.Find(this.exceptions_, culprit) != -1 ? this.exceptions_ : this.conditions_;
            }
            // These Debug.Assert checks run only in debug builds.
            Debug.Assert(collection != null);
            int index = this.Find(collection, culprit);
            Debug.Assert(index != -1);
            Item item = collection[index];
            DevExpress.XtraNavBar.NavBarItemLink link = item.Second;            
            XtraMessageBox.Show(this, link.Caption, "TODO: Incomplete rule warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Closes the wizard on Cancel or Finish; any other action is left to the wizard.
        /// </summary>
        private void OnWizardAction(object sender, WizardActionEventArgs eventArgs)
        {
            WizardAction action = eventArgs.Action;
            if (action == WizardAction.Cancel || action == WizardAction.Finish)
            {
                wizard_.Action -= this.OnWizardAction;
                if (action == WizardAction.Finish)
                {
                    this.gridView.BeginDataUpdate();
                    try
                    {
                        // Parts are passed in panel order together with the panel's text, which
                        // becomes the rule's description.
                        Rule rule = wizard_.TypedState<RuleWizardState>().CreateRule(
                            Parts<IRuleCondition>(this.conditions_), Parts<IRuleAction>(this.actions_),
                            Parts<IRuleCondition>(this.exceptions_), this.VerbalizedText());
                        this.rules_.Add(rule);
                        if (hostRules_ != null)
                            hostRules_.Add(rule);
                        SaveRule(rule);
                        OnRuleCountChanged();
                    }
                    finally
                    {
                        // Runs even when building or saving throws, so the grid is never left
                        // inside a data update.
                        this.gridView.EndDataUpdate();                        
                    }
                }
                else
                {
                    // Only Cancel clears the panel; after Finish the new rule's parts stay listed.
                    this.ClearVerbalizer();
                }
                this.grid.Dock = DockStyle.Fill;
                splitCont.SuspendLayout();
                this.splitCont.Panel1.SuspendLayout();
                try
                {
                    splitCont.Panel1.Controls.Clear();
                    splitCont.Panel1.Controls.Add(this.grid);
                }
                finally
                {
                    // Keeps the lower pane's height across a resize during the wizard. Example:
                    // opened at height 472, now 572, so SplitterPosition drops by 100, say from
                    // 298 to 198.
                    this.splitCont.SplitterPosition -= this.splitCont.Size.Height - this.oldSplitContSize_.Height;
                    splitCont.Panel1.ResumeLayout();
                    splitCont.ResumeLayout();
                }
                menuBar.Visible = true;
                // Clearing the field re-enables New Rule, Edit and Copy.
                wizard_ = null;
            }
        }

        /// <summary>
        /// Casts lazily, as the caller enumerates; an item whose part is not a T throws at that
        /// point.
        /// </summary>
        private static IEnumerable<T> Parts<T>(List<Item> items)
        {
            foreach (Item item in items)
                yield return (T)item.First;
        }

        /// <summary>
        /// The rule description as the verbalizer shows it, with each part's settings filled in.
        /// </summary>
        private string VerbalizedText()
        {
            // Lists are read in panel order, conditions, actions, then exceptions, so the text
            // reads as the panel does.
            List<string> lines = new List<string>();
            foreach (List<Item> items in new List<Item>[] { this.conditions_, this.actions_, this.exceptions_ })
            {
                foreach (Item item in items)
                {
                    // Trim drops the leading tab of the "\tand " and "\tor " prefixes.
                    string caption = item.Second.Item.Caption.Trim();
                    IStatefulRulePart stateful = item.First as IStatefulRulePart;
                    if (stateful != null)
                        caption = caption.Replace(item.First.Description, stateful.GetStatefulDescription(item.First.Description));
                    lines.Add(caption);
                }
            }
            // Lines are joined with single spaces into one sentence-like string.
            return String.Join(" ", lines.ToArray());
        }

        private IRule FocusedRule
        {
            get
            {
                // Maps the focused row to its rules_ index; any index outside the list gives null,
                // which every caller treats as nothing to act on.
                int index = this.gridView.GetDataSourceRowIndex(this.gridView.FocusedRowHandle);
                return index >= 0 && index < rules_.Count ? rules_[index] : null;
            }
        }

        /// <summary>
        /// Stores a new or changed rule through the content data provider, where there is one.
        /// </summary>
        private void SaveRule(IRule rule)
        {
            IContentDataProvider provider = ConfigurationManager.Instance.PluginContext.GetPlugin<IContentDataProvider>();
            if (provider == null)
                return;
            // A rule still flagged New keeps that flag; any other rule is marked Dirty so the
            // provider stores its changes.
            bool isNew = (rule.Flags & DataItemFlags.New) != DataItemFlags.None;
            if (!isNew)
                rule.Flags |= DataItemFlags.Dirty;
            // Save takes a collection, so the rule is wrapped in a one-item collection.
            RuleCollection rules = new RuleCollection();
            rules.Add(rule);
            provider.Save(rules);
            // The saved rule joins (or takes its place in) the metadata, so incoming mail runs it
            // as stored from now on.
            IContentMetadataUpdateProcessor updater = ConfigurationManager.Instance.PluginContext.GetPlugin<IContentMetadataUpdateProcessor>();
            if (updater != null)
                updater.Process(rule, new ContentProcessorContext(ConfigurationManager.Instance.PluginContext));
        }

        /// <summary>
        /// All six rule commands are enabled exactly when at least one rule is listed.
        /// </summary>
        private void OnRuleCountChanged()
        {
            bool enabled = rules_.Count > 0;
            btnChangeRule.Enabled = enabled;
            btnCopyRule.Enabled = enabled;
            btnDeleteRule.Enabled = enabled;
            btnMoveRuleUp.Enabled = enabled;
            btnMoveRuleDown.Enabled = enabled;
            btnRunRules.Enabled = enabled;
        }

        private void nbiRuleDetails_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
        }        

        #region IRuleVerbalizer members
        /// <summary>
        /// Empties the panel and all three lists together so links and lists stay in step;
        /// editedRule_ is left as it is.
        /// </summary>
        private void ClearVerbalizer()
        {
            nbgVerbalizer.ItemLinks.Clear();
            this.conditions_.Clear();
            this.actions_.Clear();
            this.exceptions_.Clear();
            nbgVerbalizer.Caption = "Rule Description";
        }

        /// <summary>
        /// Needs an open wizard, since it resets wizard pages: parts picked on those pages are
        /// cleared from the panel, so the pages are reset to match.
        /// </summary>
        private void ReBuildVerbalizer()
        {
            this.ClearVerbalizer();
            for (int i = this.ruleDirectionPageIndex_; i < this.wizard_.Pages.Count; ++i)
            {
                this.wizard_.Pages[i].Reset();
            }
            if (this.ruleDirection_ == ContentDirection.Inbound)
            {
                nbgVerbalizer.Caption = "Apply this rule after the message arrives";
            }
            else
            {
                nbgVerbalizer.Caption = "Apply this rule after the message is sent";
            }
        }

        /// <summary>
        /// Rebuilds only on a real change; setting the same direction keeps every listed part.
        /// </summary>
        ContentDirection IRuleVerbalizer.RuleDirection
        {
            set
            {
                bool rebuild = this.ruleDirection_ != value;
                this.ruleDirection_ = value;
                if (rebuild)
                {
                    this.ReBuildVerbalizer();
                }
            }
        }

        /// <summary>
        /// New conditions go at the end of the conditions block, before any actions.
        /// </summary>
        void IRuleVerbalizer.ToggleCondition(IRuleCondition condition)
        {
            int position = this.conditions_.Count;
            ToggleRulePartImpl(this.conditions_, condition, position, "\tand ", false);
        }

        void IRuleVerbalizer.ToggleAction(IRuleAction action)
        {
            // Example: with 2 conditions and 1 action listed, a new action goes to position 3 and
            // a new exception to 3 plus the exception count.
            int position = this.conditions_.Count + this.actions_.Count;
            ToggleRulePartImpl(this.actions_, action, position, "\tand ", false);
        }

        void IRuleVerbalizer.ToggleException(IRuleCondition exception)
        {
            int position = this.conditions_.Count + this.actions_.Count + this.exceptions_.Count;
            ToggleRulePartImpl(this.exceptions_, exception, position, "\tor ", true);
        }

        /// <summary>
        /// Adds the part if it is not listed and removes it if it is. A part added to a non-empty
        /// list gets the prefix, so only the first of each list reads without one.
        /// </summary>
        private void ToggleRulePartImpl(List<Item> rulePartCollection, IRulePart rulePart, int insertPos, string prefix, bool isException)
        {
            int index = this.Find(rulePartCollection, rulePart);
            if (index == -1)
            {
                EnableRulePartImpl(rulePartCollection, rulePart, insertPos, rulePartCollection.Count > 0, prefix, isException);                
            }
            else
            {
                DisableRulePartImpl(rulePartCollection, index, prefix);                
            }
        }

        private void EnableRulePartImpl(List<Item> rulePartCollection, IRulePart rulePart, int insertPos, bool addPrefix, string prefix, bool isException)
        {
            // Inserting at the given position keeps the panel grouped as conditions, actions,
            // exceptions.
            DevExpress.XtraNavBar.NavBarItemLink link = this.nbgVerbalizer.InsertItem(insertPos);
            string caption = rulePart.Description;
            // A part that already holds its settings (one of an existing rule) shows them.
            IStatefulRulePart stateful = rulePart as IStatefulRulePart;
            // ValidateState decides whether the part's settings are shown instead of its base
            // description.
            if (stateful != null && stateful.ValidateState())
                caption = stateful.GetStatefulDescription(caption);
            if (isException)
            {
                caption = String.Format("except {0}", caption);
            }
            if (addPrefix)
            {
                caption = String.Format("{0}{1}", prefix, caption);
            }
            link.Item.Caption = caption;
            // The Tag is how navBarControl1_LinkClicked finds the part behind a clicked link.
            link.Item.Tag = rulePart;

            // Only parts with settings can be clicked; the others show as disabled text.
            if (rulePart is IStatefulRulePart)
            {
                link.Item.Enabled = true;
            }
            else
            {
                link.Item.Enabled = false;
            }
            rulePartCollection.Add(new Item(rulePart, link));
        }

        /// <summary>
        /// Removes a part and its link. The link's position is read before removal so that
        /// afterwards the same position holds the next link.
        /// </summary>
        private void DisableRulePartImpl(List<Item> rulePartCollection, int index, string prefix)
        {
            Item item = rulePartCollection[index];
            DevExpress.XtraNavBar.NavBarItemLink link = item.Second;
            DevExpress.XtraNavBar.NavBarGroup group = link.Group;
            int groupIndex = group.ItemLinks.IndexOf(link);
            rulePartCollection.RemoveAt(index);
            group.ItemLinks.Remove(link);
            // When the first of a list goes, the new first loses its prefix. Example: conditions
            // "A" and "\tand B"; removing A leaves "B".
            if (index == 0 && rulePartCollection.Count > 0)
            {
                DevExpress.XtraNavBar.NavBarItem nextItem = group.ItemLinks[groupIndex].Item;
                nextItem.Caption = nextItem.Caption.Substring(prefix.Length);
            }
        }

        /// <summary>
        /// Compares parts by reference and returns the first matching index, or -1 when the part is
        /// not listed.
        /// </summary>
        private int Find(List<Item> collection, IRulePart part)
        {
            for (int i = 0; i < collection.Count; ++i)
            {
                Item item = collection[i];
                if (item.First == part)
                    return i;
            }
            return -1;
        }
        #endregion IRuleVerbalizer members

        private void RuleWizardDialog_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the focused rule's parts in the description panel, where a click on a part with
        /// settings opens its editor.
        /// </summary>
        private void btnChangeEditRule_ItemClick(object sender, ItemClickEventArgs e)
        {
            IRule rule = FocusedRule;
            // Nothing happens without a focused rule or while the wizard is open.
            if (rule == null || wizard_ != null)
                return;
            this.ClearVerbalizer();
            // Set directly rather than through IRuleVerbalizer.RuleDirection, whose rebuild resets
            // wizard pages and needs an open wizard.
            this.ruleDirection_ = rule.Direction;
            nbgVerbalizer.Caption = rule.Direction == ContentDirection.Inbound
                ? "Apply this rule after the message arrives"
                : "Apply this rule after the message is sent";
            // The Toggle members are explicit interface implementations, so they are called
            // through the interface; with the lists just cleared, each toggle adds its part.
            IRuleVerbalizer verbalizer = this;
            foreach (IRuleCondition condition in rule.Conditions)
                verbalizer.ToggleCondition(condition);
            foreach (IRuleAction action in rule.Actions)
                verbalizer.ToggleAction(action);
            foreach (IRuleCondition exception in rule.Exceptions)
                verbalizer.ToggleException(exception);
            // Set last, once the panel lists this rule's parts.
            editedRule_ = rule;
        }

        private void btnChangeRename_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void btnChangeMoveToFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void btnChangeCopyToFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void btnChangePromote_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void btnChangeDemote_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void btnChangeDeleteMessage_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void btnChangePurgeMessage_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Stores a copy of the focused rule as a rule of its own, listed after the others.
        /// </summary>
        private void btnCopyRule_ItemClick(object sender, ItemClickEventArgs e)
        {
            IRule rule = FocusedRule;
            if (rule == null || wizard_ != null)
                return;
            // A new DataId makes the copy a separate stored item; the New flag keeps SaveRule from
            // marking it Dirty.
            IRule copy = rule.Copy();
            copy.DataId = Utility.NewId();
            copy.Flags = DataItemFlags.New;
            this.gridView.BeginDataUpdate();
            rules_.Add(copy);
            this.gridView.EndDataUpdate();
            if (hostRules_ != null)
                hostRules_.Add(copy);
            SaveRule(copy);
        }

        /// <summary>
        /// Raised with the focused rule by the Run Rules command; without subscribers the command
        /// does nothing.
        /// </summary>
        public event RuleReceivedEventHandler RunRuleRequested;

        /// <summary>
        /// Hands the focused rule to the shell, which runs it over the mail already in a folder.
        /// </summary>
        private void btnRunRules_ItemClick(object sender, ItemClickEventArgs e)
        {
            IRule rule = FocusedRule;
            if (rule != null && RunRuleRequested != null)
                RunRuleRequested(this, rule);
        }

        private void btnMoveRuleUp_ItemClick(object sender, ItemClickEventArgs e)
        {
            MoveFocusedRule(-1);
        }

        private void btnMoveRuleDown_ItemClick(object sender, ItemClickEventArgs e)
        {
            MoveFocusedRule(1);
        }

        /// <summary>
        /// Moves the focused rule one row by offset (-1 up, +1 down) and keeps it focused. Example:
        /// with 3 rules, moving index 1 down removes it and inserts it at 2; moving index 0 up
        /// gives target -1 and nothing changes.
        /// </summary>
        private void MoveFocusedRule(int offset)
        {
            IRule rule = FocusedRule;
            if (rule == null)
                return;
            int index = rules_.IndexOf(rule);
            int target = index + offset;
            if (target < 0 || target >= rules_.Count)
                return;
            this.gridView.BeginDataUpdate();
            rules_.RemoveAt(index);
            rules_.Insert(target, rule);
            this.gridView.EndDataUpdate();
            this.gridView.FocusedRowHandle = this.gridView.GetRowHandle(target);
        }

        private void btnDeleteRule_ItemClick(object sender, ItemClickEventArgs e)
        {
            IRule rule = FocusedRule;
            if (rule == null)
                return;
            string question = String.Format("Delete the rule '{0}'?", rule.Name);
            // Nothing is removed unless the user answers Yes.
            if (XtraMessageBox.Show(this, question, "Velnelin - Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            this.gridView.BeginDataUpdate();
            rules_.Remove(rule);
            this.gridView.EndDataUpdate();
            if (hostRules_ != null)
                hostRules_.Remove(rule);
            IContentMetaDataRepository metadata = ConfigurationManager.Instance.PluginContext.GetPlugin<IContentMetaDataRepository>();
            // The rule leaves the metadata by its string id, so it is no longer run from the
            // metadata's rule list.
            if (metadata != null)
                metadata.Rules.RemoveById(Utility.IdToString(rule.DataId));
            IContentDataProvider provider = ConfigurationManager.Instance.PluginContext.GetPlugin<IContentDataProvider>();
            // Delete is sent to the provider only for rules without the New flag.
            if (provider != null && (rule.Flags & DataItemFlags.New) == DataItemFlags.None)
                provider.Delete(rule);
            // If the panel shows the deleted rule, it is cleared so no click can save that rule
            // again.
            if (editedRule_ == rule)
            {
                this.ClearVerbalizer();
                editedRule_ = null;
            }
            // Removing the last rule disables the rule commands.
            OnRuleCountChanged();
        }

        private void navBar_Click(object sender, EventArgs e)
        {

        }

    }
}
