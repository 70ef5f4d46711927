using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Base for all stored items; DataId is the key providers use to save, refresh and delete.
    /// </summary>
    public interface IDataItem
    {
        /// <summary>
        /// Gets the type of data stored.
        /// </summary>
        DataItemKind DataKind { get; }

        /// <summary>
        /// Gets or sets a unique data id for the item.
        /// </summary>
        Guid DataId {  get; set; }

        /// <summary>
        /// Gets or sets a flags representing the state of the item.
        /// </summary>
        DataItemFlags Flags { get; set; }
    }
}
