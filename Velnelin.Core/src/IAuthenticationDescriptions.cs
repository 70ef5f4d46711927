/*
 * Enumerable set of authentication descriptions that adds no members beyond enumeration.
 */
using System.Collections.Generic;

namespace Velnelin.Core
{
    public interface IAuthenticationDescriptions : IEnumerable<IAuthenticationDescription>
    {
    }
}
