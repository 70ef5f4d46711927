/*
 * Looks up strings by global key and hands out resource groups by key, by type, or the common UI
 * group.
 */
using System;
namespace Velnelin.Core
{
    public interface ILocalizationManager
    {
        string this[string globalResourceKey] { get; }

        IResourceGroup Group(string groupResourceKey);
        IResourceGroup Group(Type groupType);

        IResourceGroup CommonUiGroup { get; }
    }
}
