// Stand-in for DevExpress.XtraTreeList built on System.Windows.Forms.TreeView: nodes carry cell values; a bool value shows as the node's check box.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) { Node = node; Column = column; Value = value; }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class GetCustomNodeCellEditEventArgs : EventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column) { Node = node; Column = column; }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

    /// <summary>
    /// These flags, like those of the other option classes and TreeListColumn's properties, are
    /// only stored and nothing here reads them, whereas DevExpress changes the tree's look and
    /// behavior from them.
    /// </summary>
    public class TreeListOptionsBehavior
    {
        public bool CloseEditorOnLostFocus { get; set; }
        public bool PopulateServiceColumns { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
    }

    public class TreeListOptionsView
    {
        public bool ShowColumns { get; set; }
        public bool ShowFocusedFrame { get; set; }
        public bool ShowIndicator { get; set; }
        public bool ShowVertLines { get; set; }
    }

    public class TreeListColumnCollection : IEnumerable
    {
        readonly List<TreeListColumn> list_ = new List<TreeListColumn>();

        public int Count { get { return list_.Count; } }
        public TreeListColumn this[int index] { get { return list_[index]; } }
        public void AddRange(TreeListColumn[] columns) { list_.AddRange(columns); }
        public IEnumerator GetEnumerator() { return list_.GetEnumerator(); }
    }

    public class TreeListNodesIterator
    {
        readonly TreeList tree_;

        internal TreeListNodesIterator(TreeList tree) { tree_ = tree; }

        /// <summary>Runs the operation on every node, parents before children.</summary>
        public void DoOperation(TreeListOperation operation)
        {
            Visit(tree_.Nodes, operation);
        }

        static void Visit(TreeNodeCollection nodes, TreeListOperation operation)
        {
            foreach (TreeNode n in nodes)
            {
                TreeListNode node = n as TreeListNode;
                if (node != null)
                    operation.Execute(node);
                Visit(n.Nodes, operation);
            }
        }
    }

    /// <summary>
    /// A check-box tree of TreeListNodes. Clicking a check box raises CellValueChanging with the
    /// toggled value; the handler stores it with SetValue, which is what changes the box.
    /// </summary>
    public class TreeList : TreeView, ISupportInitialize
    {
        readonly TreeListColumnCollection columns_ = new TreeListColumnCollection();
        readonly RepositoryItemCollection repositoryItems_ = new RepositoryItemCollection();
        readonly TreeListOptionsBehavior optionsBehavior_ = new TreeListOptionsBehavior();
        readonly TreeListOptionsMenu optionsMenu_ = new TreeListOptionsMenu();
        readonly TreeListOptionsView optionsView_ = new TreeListOptionsView();
        readonly TreeListNodesIterator nodesIterator_;
        internal int SettingValue;

        public TreeList()
        {
            CheckBoxes = true;
            nodesIterator_ = new TreeListNodesIterator(this);
        }

        public TreeListColumnCollection Columns { get { return columns_; } }
        public RepositoryItemCollection RepositoryItems { get { return repositoryItems_; } }
        public TreeListOptionsBehavior OptionsBehavior { get { return optionsBehavior_; } }
        public TreeListOptionsMenu OptionsMenu { get { return optionsMenu_; } }
        public TreeListOptionsView OptionsView { get { return optionsView_; } }
        public TreeListNodesIterator NodesIterator { get { return nodesIterator_; } }

        public event CellValueChangedEventHandler CellValueChanging;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// nodeData only goes into Tag and fills no cells, unlike DevExpress, where it supplies the
        /// new node's cell values.
        /// </summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            TreeListNode node = new TreeListNode();
            node.Tag = nodeData;
            if (parentNode != null)
                parentNode.Nodes.Add(node);
            else
                Nodes.Add(node);
            return node;
        }

        internal TreeListColumn FirstColumn { get { return columns_.Count > 0 ? columns_[0] : null; } }

        /// <summary>Asks CustomNodeCellEdit for the node's editor; a check editor's caption names the node.</summary>
        internal string CaptionFor(TreeListNode node)
        {
            GetCustomNodeCellEditEventArgs e = new GetCustomNodeCellEditEventArgs(node, FirstColumn);
            if (CustomNodeCellEdit != null)
                CustomNodeCellEdit(this, e);
            RepositoryItemCheckEdit check = e.RepositoryItem as RepositoryItemCheckEdit;
            return check != null ? check.Caption : null;
        }

        /// <summary>
        /// Outside SetValue the native check change is cancelled, and CellValueChanging is raised
        /// afterwards through BeginInvoke once the handle exists. The box flips only when a handler
        /// stores the new bool with SetValue, unlike DevExpress, where the edited value is kept
        /// without the handler storing it.
        /// </summary>
        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCheck(e);
            if (SettingValue > 0)
                return;
            e.Cancel = true;
            TreeListNode node = e.Node as TreeListNode;
            if (node == null)
                return;
            object current = node.GetValue(0);
            bool newValue = !(current is bool && (bool)current);
            MethodInvoker raise = delegate
            {
                if (CellValueChanging != null)
                    CellValueChanging(this, new CellValueChangedEventArgs(node, FirstColumn, newValue));
            };
            if (IsHandleCreated)
                BeginInvoke(raise);
            else
                raise();
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowMove { get; set; }
        public bool AllowMoveToCustomizationForm { get; set; }
        public bool AllowSort { get; set; }
        public bool ShowInCustomizationForm { get; set; }
    }

    public class TreeListColumn : Component
    {
        readonly TreeListOptionsColumn optionsColumn_ = new TreeListOptionsColumn();

        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int MinWidth { get; set; }
        public string Name { get; set; }
        public TreeListOptionsColumn OptionsColumn { get { return optionsColumn_; } }
        public int VisibleIndex { get; set; }
        public int Width { get; set; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A tree node with cell values; column 0 is its text or, for a bool, its check box.</summary>
    public class TreeListNode : TreeNode
    {
        readonly Dictionary<int, object> values_ = new Dictionary<int, object>();

        public object GetValue(int column)
        {
            object v;
            return values_.TryGetValue(column, out v) ? v : null;
        }

        public void SetValue(int column, object value)
        {
            values_[column] = value;
            if (column != 0)
                return;
            TreeList tree = TreeView as TreeList;
            // A bool in column 0 drives the node's Checked state, and a check editor's caption
            // replaces its text; in DevExpress, cell values and the node's check box are separate.
            if (value is bool)
            {
                if (tree != null)
                {
                    string caption = tree.CaptionFor(this);
                    if (caption != null)
                        Text = caption;
                    tree.SettingValue++;
                }
                try
                {
                    Checked = (bool)value;
                }
                finally
                {
                    if (tree != null)
                        tree.SettingValue--;
                }
            }
            else
            {
                Text = value == null ? string.Empty : value.ToString();
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
    }
}
