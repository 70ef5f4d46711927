#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/IValueNode.cs#3 $

namespace Velnelin.Core {
	/// <summary>
	/// Defines value extraction node.
	/// </summary>
	public interface IValueNode : IExpressionNode {
		/// <summary>
		/// Untyped, so callers cast the value to what they expect.
		/// </summary>
		object Value { get; }
	} // IValueNode
}
#endregion
