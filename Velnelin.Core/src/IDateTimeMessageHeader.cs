/*
 * Message header whose value is held as a DateTime Date.
 */
using System;

namespace Velnelin.Core
{
    public interface IDateTimeMessageHeader : IMessageHeader
    {
        DateTime Date { get;set; }
    }
}
