/*
 * Property carrying the Uri of a data link.
 */
using System;

namespace Velnelin.Core
{
    public interface IDataLinkUriProperty : IProperty
    {
        Uri Uri { get; set; }
    }
}
