/*
 * Property-serializable account description tied to a provider type Guid.
 */
using System;
namespace Velnelin.Core
{
    public interface IPredefinedTransportAccountDescription : ITransportAccountDescription , IPropertySerializable
    {
        Guid ProviderTypeId { get; }
    }
}
