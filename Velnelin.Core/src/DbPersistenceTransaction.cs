using System.Data;
using System.Threading;

namespace Velnelin.Core {
  /// <summary>
  /// Represents a database persitence transaction.
  /// </summary>
  public sealed class DbPersistenceTransaction : IDbPersistenceTransaction {
    /// <summary>
    /// Connection, transaction and nesting depth are static, so every instance in the process
    /// shares one connection and one outer transaction.
    /// </summary>
    private static readonly object guard_ = new object();
    private static readonly object connectionGuard_ = new object();
    private static int nestingLevel_;
    private ReaderWriterLock compactLock_;
    private static IDbTransaction transaction_;
    private static IDbConnection connection_;

    /// <summary>
    /// Initializes a new instance of the DbPersistenceTransaction class.
    /// </summary>
    /// <param name="provider">The underlying database persistence storage provider.</param>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="compactLock">The persistence storage compaction lock.</param>
    public DbPersistenceTransaction(
      IDatabasePersistenceStorageProvider provider,
      string connectionString,
      ReaderWriterLock compactLock) {
      compactLock_ = compactLock;
      // The reader lock is held for the whole life of the instance and released in Dispose; it
      // keeps compaction out while transactions run.
      compactLock_.AcquireReaderLock(-1);      
      if (connection_ == null) {
        lock (guard_) {
          if (connection_ == null) {
            provider = Utility.NotNull(provider, "provider");
            connectionString = Utility.NotNull(connectionString,
              "connectionString");
            // The connection is opened once under guard_ and then reused; an open failure releases
            // the reader lock before rethrowing.
            IDbConnection connection = provider.CreateConnection();
            connection.ConnectionString = connectionString;
            try {
              connection.Open();
            }
            catch {
              connection.Dispose();
              compactLock_.ReleaseReaderLock();
              throw;
            }
            // Barrier so the opened connection is fully written before other threads read
            // connection_ without the lock.
            Thread.MemoryBarrier();
            connection_ = connection;
          }
        }
      }
      // Each instance holds connectionGuard_ from construction until Dispose, so one thread uses
      // the connection at a time. Dispose must run on the constructing thread.
      Monitor.Enter(connectionGuard_);
    }

    /// <summary>
    /// Initiates the transaction.
    /// </summary>
    public IPersistenceTransaction Begin() {
      // Only the outermost Begin opens a database transaction; nested calls just raise the depth.
      // Example: two Begins give depth 2.
      if (Interlocked.Increment(ref nestingLevel_) == 1) {
        try {
          transaction_ = connection_.BeginTransaction();
        }
        catch {
          // A failed Begin frees both locks itself, so the caller must not call Dispose
          // afterwards.
          Interlocked.Decrement(ref nestingLevel_);
          Monitor.Exit(connectionGuard_);
          compactLock_.ReleaseReaderLock();
          throw;
        }
      }
      return this;
    }

    /// <summary>
    /// Commits the transaction and releases all associated resources.
    /// </summary>
    public void Commit() {
      // Only the call that brings the depth back to 0 commits; inner Commits only lower the count.
      int value = Interlocked.Decrement(ref nestingLevel_);
      if (value == 0) {
        transaction_.Commit();
        transaction_.Dispose();
        transaction_ = null;
      }
    }

    /// <summary>
    /// Rolls back a transaction from a pending state and releases all associated resources.
    /// </summary>
    public void Rollback() {
      // An inner Rollback only lowers the count, so the outer call decides the result for all
      // nested work.
      int value = Interlocked.Decrement(ref nestingLevel_);
      if (value == 0) {
        transaction_.Rollback();
        transaction_.Dispose();
        transaction_ = null;
      }
    }

    /// <summary>
    /// Gets the database connection associated with the persistence transaction.
    /// </summary>
    /// <value>
    /// The database connection.
    /// </value>
    public IDbConnection Connection {
      get { return connection_; }
    }

    /// <summary>
    /// Gets the isolation level for the transaction.
    /// </summary>
    /// <value>
    /// The isolation level.
    /// </value>
    public IsolationLevel IsolationLevel {
      // Throws NullReferenceException when no outer transaction is open.
      get { return transaction_.IsolationLevel; }
    }

    /// <summary>
    /// The general dispose method for the IDbTransaction interface.
    /// Releases the lock.
    /// </summary>
    public void Dispose() {
      Monitor.Exit(connectionGuard_);
      compactLock_.ReleaseReaderLock();
    }

    /// <summary>
    /// Disposes the connection and the transaction.
    /// </summary>
    public static void StaticDispose() {
      // Closes and drops the shared connection and resets the nesting state; the next constructor
      // opens a new connection.
      if (connection_ != null) {
        if (connection_.State != ConnectionState.Closed) {
          connection_.Close();
        }
        connection_.Dispose();
        connection_ = null;
      }
      nestingLevel_ = 0;
      transaction_ = null;
      nestingLevel_ = 0;
    }

    /// <summary>
    /// Gets the underlying database transaction object.
    /// </summary>
    /// <value>
    /// The underlying database transaction.
    /// </value>
    public object UnderlyingTransaction {
      get { return transaction_;}
    }
  }
}
