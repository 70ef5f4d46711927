/*
 * Property carrying the Guid of a message's account.
 */
using System;

namespace Velnelin.Core
{
    public interface IMessageAccountIdProperty : IProperty
    {
        Guid AccountId { get; set; }
    }
}
