/*
 * Describes one property: name, description, CLR type, flags and a settable Tag.
 */
using System;

namespace Velnelin.Core
{
    public interface IPropertyDescriptor
    {
        string Name { get; }
        string Description { get; }
        Type Type { get; }
        PropertyDescriptorFlags Flags { get; }
        object Tag { get; set; }
    }
}
