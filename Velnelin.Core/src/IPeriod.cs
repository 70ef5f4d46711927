/*
 * Time span given by read-only Start, End and Span values.
 */
using System;

namespace Velnelin.Core
{
    public interface IPeriod
    {
        DateTime Start { get;}
        DateTime End { get; }
        TimeSpan Span { get; }
    }
}
