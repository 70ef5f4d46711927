/*
 * Lets each import plugin fill a checkable branch of a tree, then runs the plugins' imports one
 * after another. The control itself serves as the plugins' context, hierarchy builder and progress
 * sink. current_ names the plugin whose code is running during BuildUserInterface, StartImport and
 * a node expansion, and DoHierarchyOperation visits only that plugin's branch. Each TreeNode's Tag
 * holds its HierarchyNode wrapper, which records the owning plugin; a lone child with no Tag is a
 * placeholder for children not yet appended. Progress setters pump window messages, so the UI
 * repaints and Cancel clicks get through while an import runs on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Plugins;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Host of the e-mail application import plugins: one checkable tree branch per plugin, built
    /// by the plugin, then an import that runs each plugin in turn with a progress bar and a
    /// cancel flag.
    /// </summary>
    public class CommonImportControl : UserControl, IImportPluginContext, IImportProgress, IHierarchyBuilder
    {
        /// <summary>
        /// A tree node as the plugins see it.
        /// </summary>
        private sealed class HierarchyNode : IHierarchyNode
        {
            internal readonly TreeNode Node;
            internal readonly IEmailApplicationImportPlugin Plugin;

            internal HierarchyNode(TreeNode node, IEmailApplicationImportPlugin plugin)
            {
                Node = node;
                Plugin = plugin;
                // Tagging the TreeNode lets tree events and Visit find the wrapper and its plugin;
                // a TreeNode with no Tag is treated as a placeholder.
                node.Tag = this;
            }

            /// <summary>
            /// Plugin data, kept apart from Node.Tag, which holds this wrapper.
            /// </summary>
            public object Tag { get; set; }

            public string Title
            {
                get { return Node.Text; }
                set { Node.Text = value; }
            }

            /// <summary>
            /// A node said to have children before they are appended gets a placeholder child, so
            /// the tree offers to expand it; the plugin fills it on expansion.
            /// </summary>
            public bool HasChildren
            {
                get { return Node.Nodes.Count > 0; }
                set
                {
                    if (value && Node.Nodes.Count == 0)
                    {
                        // The placeholder gets no Tag, which is how BeforeExpand and AppendNode
                        // tell it apart from a real child.
                        Node.Nodes.Add(new TreeNode(string.Empty));
                    }
                    else if (!value)
                    {
                        // Setting this to false removes every child, real ones as well as the
                        // placeholder.
                        Node.Nodes.Clear();
                    }
                }
            }

            public bool Checked
            {
                get { return Node.Checked; }
                set { Node.Checked = value; }
            }

            public bool Expanded
            {
                get { return Node.IsExpanded; }
                set
                {
                    if (value)
                        Node.Expand();
                    else
                        Node.Collapse();
                }
            }
        }

        private sealed class NodeExpandEventArgs : INodeExpandEventArgs
        {
            private readonly IHierarchyNode node_;

            internal NodeExpandEventArgs(IHierarchyNode node)
            {
                node_ = node;
                // Expansion goes ahead unless the plugin sets CanExpand to false.
                CanExpand = true;
            }

            public bool CanExpand { get; set; }

            public IHierarchyNode Node
            {
                get { return node_; }
            }
        }

        private TreeView tree_;
        private Label lblProgress;
        private ProgressBar progress_;
        private readonly List<IEmailApplicationImportPlugin> plugins_ = new List<IEmailApplicationImportPlugin>();
        /// <summary>
        /// One root TreeNode per plugin whose setup got as far as the Add; a plugin whose
        /// Initialize threw has no entry here, yet plugins_ still lists it.
        /// </summary>
        private readonly Dictionary<IEmailApplicationImportPlugin, TreeNode> roots_ = new Dictionary<IEmailApplicationImportPlugin, TreeNode>();
        /// <summary>
        /// The plugin whose code is running now. It is null between calls, and then
        /// DoHierarchyOperation covers every branch.
        /// </summary>
        private IEmailApplicationImportPlugin current_;
        /// <summary>
        /// Set by CancelImport and checked between plugins; plugins read it through ImportCanceled.
        /// </summary>
        private bool canceled_ = false;
        private bool executedImport_ = false;

        public CommonImportControl()
        {
            InitializeComponent();
            tree_.BeforeExpand += new TreeViewCancelEventHandler(tree__BeforeExpand);
            tree_.BeforeCheck += new TreeViewCancelEventHandler(tree__BeforeCheck);
            tree_.AfterCheck += new TreeViewEventHandler(tree__AfterCheck);
        }

        /// <summary>
        /// Lists every import plugin and lets each build its branch of the tree.
        /// </summary>
        public void BuildUserInterface()
        {
            plugins_.Clear();
            roots_.Clear();
            tree_.Nodes.Clear();
            IPluginContext context = ConfigurationManager.Instance.PluginContext;
            foreach (IEmailApplicationImportPlugin plugin in context.AllPlugins<IEmailApplicationImportPlugin>())
            {
                plugins_.Add(plugin);
                // While this plugin's Initialize runs, its root is not yet in roots_, so hierarchy
                // operations it starts then visit nothing.
                current_ = plugin;
                try
                {
                    plugin.Initialize(this);
                    TreeNode root = new TreeNode(plugin.ApplicationName);
                    tree_.Nodes.Add(root);
                    // Dictionary.Add throws if the same plugin instance comes twice; the catch
                    // logs that and moves on, leaving the root already added to the tree.
                    roots_.Add(plugin, root);
                    HierarchyNode rootNode = new HierarchyNode(root, plugin);
                    plugin.BuildHierarchy(rootNode);
                    // Expanding raises BeforeExpand, which returns at once for roots because they
                    // have no parent.
                    root.Expand();
                }
                catch (Exception e)
                {
                    // A failing plugin is logged and the loop moves on to the next one; whatever
                    // it had already added stays in the tree.
                    BugTracker.Logger.Error(String.Format("Import plugin {0} failed to list its data", plugin.ApplicationName), e);
                }
                finally
                {
                    current_ = null;
                }
            }
        }

        /// <summary>
        /// Runs the import of every plugin over the nodes checked in its branch.
        /// </summary>
        public void StartImport()
        {
            // Reset here so a cancel from an earlier run does not stop this one.
            canceled_ = false;
            executedImport_ = true;
            // Disabled for the whole run; the finally enables it again.
            tree_.Enabled = false;
            try
            {
                foreach (IEmailApplicationImportPlugin plugin in plugins_)
                {
                    // Cancel is checked only between plugins; a plugin that is already running
                    // stops early only if it reads ImportCanceled.
                    if (canceled_)
                        break;
                    current_ = plugin;
                    // Plugins that report Marqueue progress get a marquee bar; all others get a
                    // continuous one.
                    progress_.Style = plugin.SupportedProgress == SupportedImportProgress.Marqueue ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
                    try
                    {
                        plugin.Import();
                    }
                    catch (Exception e)
                    {
                        BugTracker.Logger.Error(String.Format("Import from {0} failed", plugin.ApplicationName), e);
                    }
                }
            }
            finally
            {
                current_ = null;
                tree_.Enabled = true;
                ProgressVisible = false;
                HideProgressMessage();
            }
        }

        public void CancelImport()
        {
            canceled_ = true;
        }

        /// <summary>
        /// True once <see cref="StartImport"/> has run.
        /// </summary>
        public bool ExecutedImport
        {
            get { return executedImport_; }
        }

        void tree__BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            HierarchyNode node = e.Node.Tag as HierarchyNode;
            // Roots are never passed to a plugin, so expanding a root always goes ahead.
            if (node == null || node.Node.Parent == null)
                return;
            // The placeholder goes; the plugin appends the real children.
            bool placeholder = e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null;
            if (placeholder)
                e.Node.Nodes.Clear();
            NodeExpandEventArgs args = new NodeExpandEventArgs(node);
            // Saved and restored rather than cleared, because an expansion can happen while a
            // plugin is at work. For example, a plugin that sets Expanded = true during
            // BuildHierarchy must still be current_ afterwards.
            IEmailApplicationImportPlugin previous = current_;
            current_ = node.Plugin;
            try
            {
                node.Plugin.HandleNodeExpansion(args);
            }
            finally
            {
                current_ = previous;
            }
            if (!args.CanExpand)
            {
                // Canceling keeps the node collapsed; any children the plugin appended stay in
                // place.
                e.Cancel = true;
                // Kept expandable, so the plugin is asked again next time.
                if (placeholder && e.Node.Nodes.Count == 0)
                    e.Node.Nodes.Add(new TreeNode(string.Empty));
            }
        }

        /// <summary>
        /// Only the user's clicks are checked with the plugin; plugins set Checked themselves.
        /// </summary>
        void tree__BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // For example, a plugin setting Checked = true raises BeforeCheck with Action Unknown
            // and is let through here; AfterCheck skips it too, so HandleCheckedNode is not called
            // back for the plugin's own change.
            if (e.Action == TreeViewAction.Unknown)
                return;
            HierarchyNode node = e.Node.Tag as HierarchyNode;
            // Roots and placeholders (no wrapper) can never be toggled by the user.
            if (node == null || node.Node.Parent == null || !node.Plugin.CanToggleNode(node))
                e.Cancel = true;
        }

        void tree__AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Action == TreeViewAction.Unknown)
                return;
            HierarchyNode node = e.Node.Tag as HierarchyNode;
            if (node == null)
                return;
            // Called after the change, so the plugin sees the new Checked value.
            node.Plugin.HandleCheckedNode(node);
        }

        #region IImportPluginContext

        public IntPtr WindowHandle
        {
            // Reading Handle creates the control's window handle if it does not exist yet.
            get { return Handle; }
        }

        public IFolderManager FolderManager
        {
            get { return Velnelin.Core.FolderManager.Instance; }
        }

        public IHierarchyBuilder HierarchyBuilder
        {
            get { return this; }
        }

        public IImportProgress Progress
        {
            get { return this; }
        }

        public IContentProcessorContext CreateInboundContext()
        {
            return ContentBus.CreateContext(ContentDirection.Inbound);
        }

        public void ProcessInboundContent(IContent content, IContentProcessorContext context)
        {
            ContentBus.ProcessInboundContent(content, context);
        }

        IContentBus ContentBus
        {
            // Looked up again on every use rather than stored.
            get { return ConfigurationManager.Instance.PluginContext.GetPlugin<IContentBus>(); }
        }

        #endregion

        #region IHierarchyBuilder

        public void BeginUpdate()
        {
            tree_.BeginUpdate();
        }

        public void EndUpdate()
        {
            tree_.EndUpdate();
        }

        public IHierarchyNode AppendNode(object nodeData, IHierarchyNode parentNode)
        {
            HierarchyNode parent = parentNode as HierarchyNode;
            // Only wrappers made by this control are accepted as parents.
            if (parent == null)
                throw new ArgumentException("The parent node does not belong to this tree", "parentNode");
            // A placeholder left by HasChildren gives way to the first real child.
            if (parent.Node.Nodes.Count == 1 && parent.Node.Nodes[0].Tag == null)
                parent.Node.Nodes.Clear();
            // Null data gives an empty title. The node still counts as a real child because its
            // TreeNode Tag is the new wrapper, even though the wrapper's own Tag is then null.
            TreeNode treeNode = new TreeNode(nodeData == null ? string.Empty : nodeData.ToString());
            parent.Node.Nodes.Add(treeNode);
            HierarchyNode node = new HierarchyNode(treeNode, parent.Plugin);
            node.Tag = nodeData;
            return node;
        }

        public ICustomNodeEditor CreateCustomNodeEditor(string caption)
        {
            return new CustomNodeEditor(caption);
        }

        /// <summary>
        /// Runs the operation on every node of the branch of the plugin now at work.
        /// </summary>
        public void DoHierarchyOperation(IHierarchyOperation operation)
        {
            Utility.EnsureNotNull(operation, "operation");
            foreach (KeyValuePair<IEmailApplicationImportPlugin, TreeNode> root in roots_)
            {
                // While a plugin is at work only its root is walked; with none at work, every root
                // is walked.
                if (current_ == null || root.Key == current_)
                    Visit(root.Value, operation);
            }
        }

        void Visit(TreeNode treeNode, IHierarchyOperation operation)
        {
            HierarchyNode node = treeNode.Tag as HierarchyNode;
            if (node == null)
                return;
            // Roots have a wrapper but are skipped, so operations see only the nodes below them; a
            // placeholder has no wrapper, so the walk stops there.
            if (treeNode.Parent != null)
                operation.Execute(node);
            foreach (TreeNode child in treeNode.Nodes)
                Visit(child, operation);
        }

        #endregion

        #region IImportProgress

        public bool OperationInProgress
        {
            // Messages are pumped on every set, so the wait cursor appears at once.
            set { UseWaitCursor = value; Yield(); }
        }

        public void ShowProgressMessage(string text)
        {
            lblProgress.Text = text;
            lblProgress.Visible = true;
            Yield();
        }

        public void HideProgressMessage()
        {
            lblProgress.Text = string.Empty;
            lblProgress.Visible = false;
        }

        public int ProgressMinimum
        {
            get { return progress_.Minimum; }
            set { progress_.Minimum = value; }
        }

        public int ProgressMaximum
        {
            get { return progress_.Maximum; }
            set { progress_.Maximum = value; }
        }

        public bool ProgressVisible
        {
            get { return progress_.Visible; }
            set { progress_.Visible = value; }
        }

        public int ProgressPosition
        {
            get { return progress_.Value; }
            set
            {
                // Clamped to the bar's range, so a value of 150 with a range of 0 to 100 shows as
                // 100 instead of making ProgressBar.Value throw.
                progress_.Value = Math.Max(progress_.Minimum, Math.Min(progress_.Maximum, value));
                Yield();
            }
        }

        public bool ProgressEnabled
        {
            get { return progress_.Enabled; }
            set { progress_.Enabled = value; }
        }

        public string ProgressMessage
        {
            get { return lblProgress.Text; }
            // Null is shown as empty text, and setting any value makes the label visible.
            set { ShowProgressMessage(value == null ? string.Empty : value); }
        }

        public bool ImportCanceled
        {
            get { return canceled_; }
        }

        public void Yield()
        {
            // Handles pending window messages, including repaints and the clicks that call
            // CancelImport during a long import.
            System.Windows.Forms.Application.DoEvents();
        }

        #endregion

        private void InitializeComponent()
        {
            this.tree_ = new TreeView();
            this.lblProgress = new Label();
            this.progress_ = new ProgressBar();
            this.SuspendLayout();
            this.tree_.CheckBoxes = true;
            this.tree_.Dock = DockStyle.Fill;
            this.tree_.HideSelection = false;
            this.tree_.Name = "tree_";
            this.lblProgress.Dock = DockStyle.Bottom;
            this.lblProgress.Height = 18;
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Visible = false;
            this.progress_.Dock = DockStyle.Bottom;
            this.progress_.Height = 16;
            this.progress_.Name = "progress_";
            this.progress_.Visible = false;
            this.Controls.Add(this.tree_);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.progress_);
            this.MinimumSize = new Size(350, 34);
            this.Name = "CommonImportControl";
            this.Size = new Size(396, 272);
            this.ResumeLayout(false);
        }
    }
}
