/*
 * An immutable pair of an application id and a database version number, both fixed by the
 * constructor and exposed read-only.
 */
using System;

namespace Velnelin.Core
{
  public sealed class ApplicationIdentity : IApplicationIdentity
  {
    public ApplicationIdentity(Guid id, int databaseVersion ) {
      id_ = id;
      dbVer_ = databaseVersion;
    }

    public Guid Id {
      get {
        return id_; 
      }
    }

    public int DatabaseVersion {
      get {
        return dbVer_; 
      }
    }

    Guid id_;
    int dbVer_;
  }
}
