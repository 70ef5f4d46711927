/*
 * A contact collection: a typed data item collection holding IContact items.
 */
using DataItemCore = Velnelin.Core;

namespace Velnelin.Core.Contacts {
    public sealed class ContactCollection : TypedDataItemCollection<IContact>, IContactCollection {
    }
}
