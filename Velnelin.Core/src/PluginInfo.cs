/*
 * An immutable pair of a plugin's name and its type; neither value is checked for null.
 */
using System;

namespace Velnelin.Core
{
    public sealed class PluginInfo
    {
        public readonly string Name;
        public readonly Type Type;

        public PluginInfo(string name, Type type)
        {
            Name = name;
            Type = type;
        }
    }
}
