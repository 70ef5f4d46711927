namespace Velnelin.Core
{
    /// <summary>
    /// A typed collection of strings (ids, word lists, property names).
    /// </summary>
    public interface IStringCollection : ITypedCollection<string>
    {
    }
}
