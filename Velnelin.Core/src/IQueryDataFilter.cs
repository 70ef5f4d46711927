/*
 * Data filter that also holds an expression tree and accepts a visitor.
 */
namespace Velnelin.Core
{
    public interface IQueryDataFilter : IDataFilter
    {
        IExpressionNode Expression { get; set;}

        void Accept(IQueryDataFilterExpressionNodeVisitor visitor);
    }
}
