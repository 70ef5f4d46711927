namespace Velnelin.Core.Plugins
{
	/// <summary>
	/// Denotes interface of the class that provides
	/// ways for constructing an import hierarchy of data
	/// by interfacing with it directly.
	/// </summary>
	public interface IHierarchyBuilder
	{
		/// <summary>
		/// Prepares the hierarchy builder to do atomic updates.
		/// </summary>
		void BeginUpdate();

		/// <summary>
		/// Completes operations performed by <see cref="BeginUpdate"/>.
		/// </summary>
		void EndUpdate();

		/// <summary>
		/// Appends specified node to the list of parent's nodes.
		/// </summary>
		/// <param name="nodeData">Data associated with node</param>
		/// <param name="parentNode">Parent node</param>
		/// <returns>A node object created for the hierarchy tree.</returns>
		IHierarchyNode AppendNode(object nodeData, IHierarchyNode parentNode);

		/// <summary>
		/// Provides a way to creates a custom edit tool associated with a particular node.
		/// </summary>
		/// <param name="caption">Tool caption</param>
		/// <returns>A newly created tool instance.</returns>
		ICustomNodeEditor CreateCustomNodeEditor(string caption);

		/// <summary>
		/// Perform an atomic operation on nodes.
		/// </summary>
		void DoHierarchyOperation(IHierarchyOperation operation);
	}
}
