using System.Data;

namespace Velnelin.Core
{
    /// <summary>
    /// A persistence transaction over a database connection.
    /// </summary>
    public interface IDbPersistenceTransaction : IPersistenceTransaction
    {
        IDbConnection Connection { get; }

        IsolationLevel IsolationLevel { get; }
    }
}
