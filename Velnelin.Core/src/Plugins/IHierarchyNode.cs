namespace Velnelin.Core.Plugins
{
	/// <summary>
	/// Custom hierarchy node. This interface is provided
	/// by the application (Velnelin). Plugins should not implement this interface!
	/// </summary>
	public interface IHierarchyNode
	{
		/// <summary>
		/// Custom data associated with node
		/// </summary>
		object Tag { get; set; }

		/// <summary>
		/// Node's text.
		/// </summary>
		string Title { get; set; }

		/// <summary>
		/// Has children.
		/// </summary>
		bool HasChildren { get; set; }

		/// <summary>
		/// Checked.
		/// </summary>
		bool Checked { get; set; }

		/// <summary>
		/// Expanded.
		/// </summary>
		bool Expanded { get; set; }
	}
}
