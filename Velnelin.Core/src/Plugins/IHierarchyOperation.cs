namespace Velnelin.Core.Plugins
{
	/// <summary>
	/// Provides an interface for the operation that can be
	/// executed on the particular node.
	/// </summary>
	public interface IHierarchyOperation
	{
		/// <summary>
		/// Executes this operation.
		/// </summary>
		/// <param name="node">Hierarch node.</param>
		/// <remarks>This method can throw exceptions</remarks>
		void Execute(IHierarchyNode node);
	}
}
