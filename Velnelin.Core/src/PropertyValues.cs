/*
 * Holds a property's values as a serializable collection of untyped objects.
 */
using System;

namespace Velnelin.Core
{
    [Serializable()]
    public sealed class PropertyValues : TypedCollection<object>, IPropertyValues
    {
        public PropertyValues()
        {
        }
    }
}
