namespace Velnelin.Core.Plugins
{
	/// <summary>
	/// Defines a set of methods that must be implemented
	/// by plugins capable of importing a particular e-mail
	/// application into Velnelin.
	/// </summary>
	public interface IEmailApplicationImportPlugin
	{
		#region Data members
		/// <summary>
		/// Gets a name of the application supported by
		/// this plugin.
		/// </summary>
		string ApplicationName
		{
			// Name of the application this plugin imports mail from.
			get;
		}

		/// <summary>
		/// Gets value encoding info about progress supported
		/// by this plugin.
		/// </summary>
		SupportedImportProgress SupportedProgress
		{
			// Fixed is zero, so an implementation that never sets this reports fixed progress;
			// Marqueue means the host shows an indeterminate indicator.
			get;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Initialize the plugin.
		/// </summary>
		/// <param name="context">Plugin context</param>
		void Initialize(IImportPluginContext context);

		/// <summary>
		/// Builds a hierarchy of supported application metadata.
		/// </summary>
		/// <param name="rootNode">Parent node</param>
		void BuildHierarchy(IHierarchyNode rootNode);

		/// <summary>
		/// Handles expansion of a node in the hierarchy.
		/// </summary>
		/// <param name="eventArgs">Node expand event arguments</param>
		void HandleNodeExpansion(INodeExpandEventArgs eventArgs);

		/// <summary>
		/// Retrieves an editor associated with some particular node.
		/// </summary>
		/// <param name="node">Hierarchy node</param>
		/// <returns>An editor if found, null otherwise</returns>
		ICustomNodeEditor GetCustomNodeEditor(IHierarchyNode node);

		/// <summary>
		/// Handles node check in the hierarchy.
		/// </summary>
		/// <param name="node">Hierarchy node.</param>
		void HandleCheckedNode(IHierarchyNode node);

		/// <summary>
		/// Gets a value indicating whether a particular node
		/// can be check-able or not.
		/// </summary>
		/// <param name="node">Hierarchy node</param>
		/// <returns>True if can be toggled, false otherwise.</returns>
		bool CanToggleNode(IHierarchyNode node);

		/// <summary>
		/// Imports the data from application to Velnelin.
		/// </summary>
		void Import();
		#endregion
	}
}
