/*
 * Holds item counts as a collection and finds one by Guid.
 */
using System;
namespace Velnelin.Core
{
    public interface IItemCountContainer
    {
        IItemCountCollection Items { get; }

        IItemCount GetById(Guid id);
    }
}
