/*
 * Filter given as property names plus named attribute values.
 */
using System.Collections.Generic;

namespace Velnelin.Core
{
    public interface IDataFilter
    {
        IStringCollection Properties { get; }
        IDictionary<string, object> Attributes { get; }
    }
}
