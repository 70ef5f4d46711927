/*
 * Read and unread counts for the item with the given Guid.
 */
using System;
namespace Velnelin.Core
{
    public interface IItemCount
    {
        Guid Id { get; set; }
        int Read { get; set; }
        int Unread { get; set; }
    }
}
