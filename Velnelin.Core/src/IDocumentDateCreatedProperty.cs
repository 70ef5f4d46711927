/*
 * Property carrying the creation date of a document.
 */
using System;

namespace Velnelin.Core
{
    public interface IDocumentDateCreatedProperty : IProperty
    {
        DateTime DateCreated { get; set; }
    }
}
