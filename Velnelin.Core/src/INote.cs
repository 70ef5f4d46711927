/*
 * Data item for a note: text, font and colors are settable, creation and modification times
 * read-only.
 */
using System;
using System.Drawing;

namespace Velnelin.Core
{
    public interface INote : IDataItem
    {
        string Text { get; set;}
        Font Font { get; set; }

        Color BackColor { get; set; }
        Color ForeColor { get; set; }

        DateTime Created { get; }
        DateTime LastModified { get; }
    }
}
