using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Describes a kind of transport account a provider can create.
    /// </summary>
    public interface ITransportAccountDescription : IPropertySerializable
    {
        /// <summary>
        /// The description this one stands for; a description that wraps another hands back the inner one.
        /// </summary>
        ITransportAccountDescription Identity { get; }

        Guid AccountTypeId { get; }

        string Description { get; }
    }
}
