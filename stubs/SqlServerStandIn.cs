// Stand-in for SQL Server, which is not to be had here: EF's own SQL Server provider writes the SQL,
// and a SQLite file named after the context, in the working directory, stores and runs it.
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.SqlServer;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

public class SqlServerStandIn : DbConfiguration
{
    private const string Name = "Microsoft.Data.Sqlite";

    public SqlServerStandIn()
    {
        SetProviderFactory(Name, SqliteFactory.Instance);
        SetProviderServices(Name, new Services());
        SetDefaultConnectionFactory(new ConnectionFactory());
    }

    /// <summary>
    /// Turns the SQL that EF writes for SQL Server into SQL that SQLite runs.
    /// </summary>
    private static string Fit(string sql)
    {
        sql = sql.Replace("[dbo].", "").Replace("(max)", "").Replace("DATEDIFF(dd,", "DATEDIFF(")
            .Replace("@@ROWCOUNT", "changes()").Replace("scope_identity()", "last_insert_rowid()");
        sql = Regex.Replace(sql, @"^INSERT \[", "INSERT INTO [");
        sql = Regex.Replace(sql, @"^DELETE \[", "DELETE FROM [");
        sql = Regex.Replace(sql, @"\)\s+SELECT", ");\nSELECT");
        sql = Regex.Replace(sql, @"(?s)\[(\w+)\] \[bigint\] not null identity(.*),\s*primary key \(\[\1\]\)", "[$1] integer not null primary key$2");
        var top = Regex.Match(sql, @"^SELECT TOP \((\d+)\) ");
        return top.Success ? "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value : sql;
    }

    private class ConnectionFactory : IDbConnectionFactory
    {
        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            var connection = new SqliteConnection("Data Source=" + nameOrConnectionString + ".db");
            // Counts day boundaries crossed, as SQL Server's DATEDIFF does for dd; registered on each open.
            connection.CreateFunction("DATEDIFF", (DateTime start, DateTime end) => (end.Date - start.Date).Days);
            return connection;
        }
    }

    private class Services : DbProviderServices
    {
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // This gives a fixed token without opening the connection, while SQL Server's own
            // provider services read the server version from it. Manifest and SQL are therefore
            // always those for SQL Server 2008.
            return "2008";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SqlProviderServices.Instance.GetProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return new Definition(SqlProviderServices.Instance.CreateCommandDefinition(providerManifest, commandTree));
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return File.Exists(((SqliteConnection)connection).DataSource);
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = DbCreateDatabaseScript(GetDbProviderManifestToken(connection), storeItemCollection);
                command.ExecuteNonQuery();
            }
            connection.Close();
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            return Fit(SqlProviderServices.Instance.CreateDatabaseScript(providerManifestToken, storeItemCollection));
        }
    }

    private class Definition : DbCommandDefinition
    {
        private readonly DbCommandDefinition _sqlServer;

        public Definition(DbCommandDefinition sqlServer)
        {
            _sqlServer = sqlServer;
        }

        public override DbCommand CreateCommand()
        {
            var source = _sqlServer.CreateCommand();
            var command = new SqliteCommand(Fit(source.CommandText));
            foreach (DbParameter parameter in source.Parameters)
            {
                // Only the name and value of each parameter are copied. The type, size and
                // direction that SQL Server's provider set are dropped, so SQLite infers the type
                // from the value.
                command.Parameters.AddWithValue(parameter.ParameterName, parameter.Value);
            }
            return command;
        }
    }
}
