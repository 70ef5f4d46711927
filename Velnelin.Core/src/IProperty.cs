/*
 * Named, indexed data item whose values live in an IPropertyValues.
 */
using System;

namespace Velnelin.Core
{
    public interface IProperty : IDataItem
    {
        string Name { get; }

        int Index { get; }

        IPropertyValues Values { get; }
    }
}
