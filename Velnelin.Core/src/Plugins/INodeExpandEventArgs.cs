namespace Velnelin.Core.Plugins
{
	/// <summary>
	/// Provides an interface of the node expand event arguments.
	/// </summary>
	public interface INodeExpandEventArgs
	{
		/// <summary>
		/// Gets or sets a value indicating whether the node
		/// can expand or not.
		/// </summary>
		bool CanExpand { get; set; }

		/// <summary>
		/// Gets a node object associated with this event.
		/// </summary>
		IHierarchyNode Node { get; }
	}
}
