/*
 * Expression operator node with a left and a right operand node.
 */
namespace Velnelin.Core {
	public interface IBinaryNode : IOperatorNode {
		IExpressionNode Left { get; }
		IExpressionNode Right { get; }
	}
}
