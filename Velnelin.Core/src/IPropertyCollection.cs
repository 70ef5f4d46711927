/*
 * Dictionary of properties by name, with an Add taking only the property.
 */
using System.Collections.Generic;

namespace Velnelin.Core
{
    public interface IPropertyCollection : IDictionary<string,IProperty>
    {
        void Add(IProperty property);
    }
}
