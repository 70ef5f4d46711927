namespace Velnelin.Core
{
    /// <summary>
    /// The values held by one property; a property may hold several.
    /// </summary>
    public interface IPropertyValues : ITypedCollection<object>
    {
    }
}
