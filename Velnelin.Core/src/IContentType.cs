/*
 * Named, described content type that adds a Type string.
 */
using System;

namespace Velnelin.Core
{
    public interface IContentType : INamedItem
    {
        string Type { get; }
    }
}
