/*
 * Declares an enumerable of transport account descriptions that adds no members.
 */
using System.Collections.Generic;

namespace Velnelin.Core
{
    public interface ITransportAccountDescriptions : IEnumerable<ITransportAccountDescription>
    {
    }
}
