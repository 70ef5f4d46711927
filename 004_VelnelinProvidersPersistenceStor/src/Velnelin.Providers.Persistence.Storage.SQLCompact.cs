using Velnelin.Core;
using System;

namespace Velnelin.Providers.Persistence.Storage.SQLCompact
{
    public sealed class SqlCompactPersistenceStorageProvider : PluginBase
    {
        public SqlCompactPersistenceStorageProvider()
            : base(new Guid("f1253871-c699-4bca-9926-7fb312521f7e"),
            "SqlCompactPersistenceStorageProvider",
            "SQL Compact persistence storage provider")
        {
        }
    }
}
