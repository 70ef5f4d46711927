/*
 * Typed data provider whose items are contacts held in contact collections.
 */
using Velnelin.Core.Contacts;

namespace Velnelin.Core
{
    public interface IContactDataProvider : ITypedDataProvider<IContact, IContactCollection>
    {
    }
}
