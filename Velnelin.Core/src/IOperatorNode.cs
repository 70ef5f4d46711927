/*
 * Expression node identified by an OperatorCode value.
 */
namespace Velnelin.Core
{
    public interface IOperatorNode : IExpressionNode
    {
        OperatorCode OpCode { get; }
    }
}
