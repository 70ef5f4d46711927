/*
 * Typed collection of exceptions, the concrete class behind IExceptionCollection.
 */
namespace Velnelin.Core
{
    public sealed class ExceptionCollection : TypedCollection<System.Exception>, IExceptionCollection
    {
    }
}
