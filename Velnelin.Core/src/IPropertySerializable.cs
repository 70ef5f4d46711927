/*
 * Converts an object to and from an IPropertyCollection.
 */
namespace Velnelin.Core
{
    public interface IPropertySerializable
    {
        IPropertyCollection Serialize();

        void Deserialize(IPropertyCollection collection);
    }
}
