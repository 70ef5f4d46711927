using System;

namespace Velnelin.Core.Plugins {
  /// <summary>
  /// Base for importers of mail from other email programs; every helper goes through Context, so
  /// Initialize must run first.
  /// </summary>
  public abstract class EmailApplicationImportPluginBase :
    PluginBase, IEmailApplicationImportPlugin {
    private string applicationName_;
    private SupportedImportProgress supportedProgress_;
    private IImportPluginContext context_;

    protected EmailApplicationImportPluginBase(Guid pluginId, string pluginName, string pluginDescription, string applicationName, SupportedImportProgress supportedProgress)
      : base(pluginId, pluginName, pluginDescription) {
      // Only the application name is checked for null; supportedProgress is stored as given.
      Utility.EnsureNotNull(applicationName, "applicationName");
      applicationName_ = applicationName;
      supportedProgress_ = supportedProgress;
    }

    /// <summary>
    /// Overload that passes an empty plugin description.
    /// </summary>
    protected EmailApplicationImportPluginBase(Guid pluginId, string pluginName, string applicationName, SupportedImportProgress supportedProgress)
      : this(pluginId, pluginName, string.Empty, applicationName, supportedProgress) {
    }

    /// <summary>
    /// Must be called before any protected helper; until then Context throws
    /// InvalidOperationException.
    /// </summary>
    public void Initialize(IImportPluginContext context) {
      Utility.EnsureNotNull(context, "context");
      context_ = context;
    }
    public string ApplicationName {
      get { return applicationName_; }
    }

    public SupportedImportProgress SupportedProgress {
      get { return supportedProgress_; }
    }

    public abstract void BuildHierarchy(IHierarchyNode rootNode);
    public abstract ICustomNodeEditor GetCustomNodeEditor(IHierarchyNode node);
    public abstract void HandleCheckedNode(IHierarchyNode node);
    public abstract bool CanToggleNode(IHierarchyNode node);
    public abstract void Import();
    public virtual void HandleNodeExpansion(INodeExpandEventArgs eventArgs) {
    }

    /// <summary>
    /// Throws when Initialize has not been called, so a helper used too early fails here instead of
    /// with a null reference.
    /// </summary>
    protected IImportPluginContext Context {
      get {
        if (context_ == null) {
          throw new InvalidOperationException();
        }
        return context_;
      }
    }

    /// <summary>
    /// Handle of the host window, for dialogs a plugin shows during import.
    /// </summary>
    protected IntPtr WindowHandle {
      get { return Context.WindowHandle; }
    }

    /// <summary>
    /// Folder manager.
    /// </summary>
    protected IFolderManager FolderManager {
      get { return Context.FolderManager; }
    }

    /// <summary>
    /// Adds the specified node (and all its subnodes) to the tree in the Import Wizard.
    /// </summary>
    /// <param name="nodeData">The node to be shown in the tree.</param>
    /// <param name="parentNode">The parent node.</param>
    protected IHierarchyNode AppendNode(object nodeData, IHierarchyNode parentNode) {
      return Context.HierarchyBuilder.AppendNode(nodeData, parentNode);
    }

    /// <summary>
    /// Creates the custom node editor.
    /// </summary>
    /// <param name="caption">The caption of the custom node editor.</param>
    protected ICustomNodeEditor CreateCustomNodeEditor(string caption) {
      return Context.HierarchyBuilder.CreateCustomNodeEditor(caption);
    }

    /// <summary>
    /// Prevents redrawing the tree in the Import Wizard until the call to
    /// ImportHierarchyBuilder.EndUpdate is made.
    /// </summary>
    protected void BeginUpdate() {
      // Pair each BeginUpdate with EndUpdate, ideally in a finally block, or the tree stays
      // frozen.
      Context.HierarchyBuilder.BeginUpdate();
    }

    /// <summary>
    /// Allows redrawing the tree in the Import Wizard.
    /// </summary>
    protected void EndUpdate() {
      Context.HierarchyBuilder.EndUpdate();
    }

    /// <summary>
    /// Applies the specified hierarchy operation to the tree in the Import Wizard.
    /// </summary>
    /// <param name="operation">A method which defines the operation.</param>
    protected void DoHierarchyOperation(IHierarchyOperation operation) {
      // Rejects a null operation before it reaches the hierarchy builder.
      Utility.EnsureNotNull(operation, "operation");
      Context.HierarchyBuilder.DoHierarchyOperation(operation);
    }

    /// <summary>
    /// Indicates whether an operation is currently in progress.
    /// If true the Cancel button is disabled;
    /// if false - enabled.
    /// </summary>
    protected bool OperationInProgress {
      // Write-only: true disables the Cancel button, false enables it.
      set { Context.Progress.OperationInProgress = value; }
    }

    /// <summary>
    /// Shows the specified message above the progress bar in the Select source folder wizard window.
    /// </summary>
    /// <param name="text">The message to be shown.</param>
    protected void ShowProgressMessage(string text) {
      // A null message is rejected here; use HideProgressMessage to clear the text.
      Utility.EnsureNotNull(text, "text");
      Context.Progress.ShowProgressMessage(text);
    }

    /// <summary>
    /// Hides the message above the progress bar in the Select source folder wizard window.
    /// </summary>
    protected void HideProgressMessage() {
      Context.Progress.HideProgressMessage();
    }

    /// <summary>
    /// Specifies a minimum value of the progress bar in the Select source folder wizard window.
    /// </summary>
    protected int ProgressMinimum {
      // Bounds and position pass straight to the progress host with no range check here, so keep
      // Minimum <= Position <= Maximum.
      get { return Context.Progress.ProgressMinimum; }
      set { Context.Progress.ProgressMinimum = value; }
    }

    /// <summary>
    /// Specifies a max value of the progress bar in the Select source folder wizard window.
    /// </summary>
    protected int ProgressMaximum {
      get { return Context.Progress.ProgressMaximum; }
      set { Context.Progress.ProgressMaximum = value; }
    }

    /// <summary>
    /// Sets current position of the progress bar in the Select source folder wizard window.
    /// </summary>
    protected int ProgressPosition {
      get { return Context.Progress.ProgressPosition; }
      set { Context.Progress.ProgressPosition = value; }
    }

    /// <summary>
    /// Indicates whether the progress bar in the Select source folder wizard window is visible.
    /// </summary>
    protected bool ProgressVisible {
      get { return Context.Progress.ProgressVisible; }
      set { Context.Progress.ProgressVisible = value; }
    }

    /// <summary>
    /// Indicates whether the progress bar in the Select source folder wizard window is enabled.
    /// </summary>
    protected bool ProgressEnabled {
      get { return Context.Progress.ProgressEnabled; }
      set { Context.Progress.ProgressEnabled = value; }
    }

    /// <summary>
    /// Specifies the message above the progress bar in the Select source folder wizard window.
    /// </summary>
    protected string ProgressMessage {
      get { return Context.Progress.ProgressMessage; }
      set {
        // The parameter name reported for a null value is "progressMessage".
        Utility.EnsureNotNull(value, "progressMessage");
        Context.Progress.ProgressMessage = value;
      }
    }
    /// <summary>
    /// The flag which signals that an ongoing import process should be canceled.
    /// </summary>
    protected bool ImportCanceled {
      // Import loops should check this between items and stop once it turns true.
      get { return Context.Progress.ImportCanceled; }
    }

    /// <summary>
    /// Suspends execution of the conversion routine.
    /// </summary>
    protected void Yield() {
      // Hands control back to the progress host; call it inside long loops so the wizard stays
      // responsive and cancellation can be seen.
      Context.Progress.Yield();
    }

    /// <summary>
    /// Creates an instance of the IContentProcessorContext interface which should include
    /// any specific information about incoming mail/news items.
    /// </summary>
    protected IContentProcessorContext CreateInboundContext() {
      return Context.CreateInboundContext();
    }

    /// <summary>
    /// Passes an incoming message or news item through the filter/rule engine
    /// and saves it to the appropriate folder.
    /// </summary>
    /// <param name="content">An Mail/News object which represents an incoming mail/news item.</param>
    /// <param name="context">The context.</param>
    protected void ProcessInboundContent(IContent content, IContentProcessorContext context) {
      // Both arguments are required; pass a context built by CreateInboundContext.
      Utility.EnsureNotNull(content, "content");
      Utility.EnsureNotNull(context, "context");
      Context.ProcessInboundContent(content, context);
    }
  }
}
