/*
 * Expression node holding a property name string.
 */
namespace Velnelin.Core
{
    public interface IPropertyNode : IExpressionNode
    {
        string Property { get; }
    }
}
