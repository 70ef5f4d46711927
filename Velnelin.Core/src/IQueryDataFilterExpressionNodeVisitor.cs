/*
 * Visitor with one Visit overload per node kind: and, or, not, six comparisons, like, property and
 * value, plus BeginGroup and EndGroup for grouping.
 */
namespace Velnelin.Core
{
    public interface IQueryDataFilterExpressionNodeVisitor
    {
        void BeginGroup();

        void EndGroup();

        void Visit(IAndNode node);

        void Visit(IEqualNode node);

        void Visit(IGreaterNode node);

        void Visit(IGreaterOrEqualNode node);

        void Visit(ILessNode node);

        void Visit(ILessOrEqualNode node);

        void Visit(ILikeNode node);

        void Visit(INotEqualNode node);

        void Visit(INotNode node);

        void Visit(IOrNode node);

        void Visit(IPropertyNode node);

        void Visit(IValueNode node);
    }
}
