namespace Velnelin.Core
{
    /// <summary>
    /// Represents a <see cref="IDataItem"/> that contains properties.
    /// </summary>
    public interface IPropertyContainer : IDataItem
    {
        /// <summary>
        /// Gets a property by name; check PropertyExists first when it may be absent.
        /// </summary>
        IProperty this[string propertyName] { get; }

        bool PropertyExists(string propertyName);

        IPropertyCollection Properties { get; }
    }
}
