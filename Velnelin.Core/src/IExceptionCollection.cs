/*
 * Typed collection of exceptions, implemented by the ExceptionCollection class.
 */
namespace Velnelin.Core
{
    public interface IExceptionCollection : ITypedCollection<System.Exception>
    {
    }
}
