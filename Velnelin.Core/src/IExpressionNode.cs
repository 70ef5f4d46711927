/*
 * Node of a filter expression tree that hands itself to a visitor.
 */
namespace Velnelin.Core
{
    public interface IExpressionNode
    {
        void Accept(IQueryDataFilterExpressionNodeVisitor visitor);
    }
}
