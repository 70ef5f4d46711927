/*
 * Expression node wrapping one child expression node in Expression.
 */
namespace Velnelin.Core
{
    public interface INotNode : IExpressionNode
    {
        IExpressionNode Expression { get; }
    }
}
