namespace Velnelin.Core
{
    /// <summary>
    /// Descriptors of the properties a data provider fills.
    /// </summary>
    public interface IPropertyDescriptorCollection : ITypedCollection<IPropertyDescriptor>
    {
    }
}
