/*
 * Disposable transaction with Begin, Commit, Rollback and its underlying object; IPhishingEntry
 * exposes a read-only subject, excerpt, URL and date.
 */
using System;

namespace Velnelin.Core
{
    public interface IPersistenceTransaction : IDisposable
    {
        IPersistenceTransaction Begin();

        object UnderlyingTransaction { get; }

        void Commit();

        void Rollback();
    }
    
    public interface IPhishingEntry
    {
        string Subject { get; }
        string BodyExcerpt { get; }
        string Url { get; }
        DateTime Date { get; }
    }
}
