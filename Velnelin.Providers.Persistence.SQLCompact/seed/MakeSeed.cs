/*
 * Builds a SQL Server Compact database from a schema script named on the command line. It creates
 * a fresh database at the output path plus .tmp and runs the script batch by batch over one
 * connection. Only then does it replace the output file with the new database, so a failing
 * statement leaves an earlier output untouched and the scratch file behind. It returns 2 on wrong
 * arguments and 0 on success.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Text;

namespace Velnelin.Providers.Persistence.SQLCompact.Seed
{
    /// <summary>
    /// Makes the template database: MakeSeed schema.sql output.sdb. The schema file holds SQL
    /// Server Compact statements separated by lines that read GO.
    /// </summary>
    internal static class MakeSeed
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: MakeSeed <schema.sql> <database.sdb>");
                return 2;
            }
            string output = Path.GetFullPath(args[1]);
            string scratch = output + ".tmp";
            // A scratch file left by an earlier failed run is removed, because the engine creates
            // the database as a new file.
            if (File.Exists(scratch))
            {
                File.Delete(scratch);
            }
            string connectionString = "Data Source=" + scratch;
            using (SqlCeEngine engine = new SqlCeEngine(connectionString))
            {
                engine.CreateDatabase();
            }
            using (SqlCeConnection connection = new SqlCeConnection(connectionString))
            {
                connection.Open();
                StringBuilder batch = new StringBuilder();
                foreach (string line in File.ReadAllLines(args[0]))
                {
                    // A GO line ends the batch. Lines whose first non-blank text is -- are
                    // dropped, but comments that follow code on the same line stay.
                    if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
                    {
                        Run(connection, batch.ToString());
                        batch.Length = 0;
                    }
                    else if (!line.TrimStart().StartsWith("--"))
                    {
                        batch.AppendLine(line);
                    }
                }
                // Any text after the last GO still runs; Run skips a batch that is only
                // whitespace.
                Run(connection, batch.ToString());
            }
            if (File.Exists(output))
            {
                File.Delete(output);
            }
            File.Move(scratch, output);
            return 0;
        }

        private static void Run(SqlCeConnection connection, string sql)
        {
            if (sql.Trim().Length == 0)
            {
                return;
            }
            using (SqlCeCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }
    }
}
