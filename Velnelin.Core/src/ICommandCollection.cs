/*
 * Typed collection of commands that adds nothing to the generic contract.
 */
namespace Velnelin.Core
{
    public interface ICommandCollection : ITypedCollection<ICommand>
    {
    }
}
