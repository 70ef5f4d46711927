/*
 * Property-backed link item with a name, creation date and Uri.
 */
using System;

namespace Velnelin.Core
{
    public interface IDataLink : IPropertyContainer
    {
        string Name { get; set; }
        DateTime DateCreated { get; set; }

        Uri Uri { get; set; }
    }
}
