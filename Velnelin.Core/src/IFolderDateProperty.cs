/*
 * Property carrying a single DateTime value for a folder.
 */
using System;

namespace Velnelin.Core
{
    public interface IFolderDateProperty : IProperty
    {
        DateTime Date { get; set; }
    }
}
