/*
 * Property carrying the creation date of a data link.
 */
using System;

namespace Velnelin.Core
{
    public interface IDataLinkDateCreatedProperty : IProperty
    {
        DateTime DateCreated { get; set; }
    }
}
