// Stand-in glue for System.Data.SQLite.EF6 1.0.115.5 on System.Data.SQLite 2.0.4 and Debian's libsqlite3,
// which lack what the matching 1.0.115.5 native interop had: the provider manifest, the SQL functions
// TruncateTime, CHARINDEX and last_rows_affected, and foreign keys. Everything else is handed to the real provider.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace EventManagementSystem.Stubs
{
    public class SQLiteProviderServices : DbProviderServices
    {
        public static readonly SQLiteProviderServices Instance = new SQLiteProviderServices();
        static readonly DbProviderServices Real = (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static SQLiteProviderServices()
        {
            SQLiteFunction.RegisterFunction(typeof(TruncateTime));
            SQLiteFunction.RegisterFunction(typeof(CharIndex));
            SQLiteConnection.Changed += (sender, e) =>
            {
                var conn = sender as SQLiteConnection;
                if (e.EventType != SQLiteConnectionEventType.Opened || conn == null) return;
                conn.BindFunction(new SQLiteFunctionAttribute("last_rows_affected", 0, FunctionType.Scalar), new LastRowsAffected { Connection = conn });
                // 2.0.4 only ever turns foreign keys off, and Debian's libsqlite3 starts with them off
                using (var cmd = new SQLiteCommand("PRAGMA foreign_keys=ON", conn)) cmd.ExecuteNonQuery();
            };
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest manifest, DbCommandTree tree)
        {
            return Real.CreateCommandDefinition(manifest, tree);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return Real.GetProviderManifestToken(connection);
        }

        protected override DbProviderManifest GetDbProviderManifest(string token)
        {
            var asm = typeof(SQLiteProviderFactory).Assembly;
            var type = asm.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest");
            var manifest = FormatterServices.GetUninitializedObject(type);
            using (var xml = XmlReader.Create(asm.GetManifestResourceStream("System.Data.SQLite.SQLiteProviderServices.ProviderManifest.xml")))
                typeof(DbXmlEnabledProviderManifest).GetConstructor(Any, null, new[] { typeof(XmlReader) }, null).Invoke(manifest, new object[] { xml });
            var options = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in (token ?? "").Split(';'))
            {
                var kv = pair.Split(new[] { '=' }, 2);
                if (kv.Length == 2) options[kv[0].Trim()] = kv[1].Trim();
            }
            type.GetMethod("SetFromOptions", Any).Invoke(manifest, new object[] { options });
            return (DbProviderManifest)manifest;
        }
    }

    [SQLiteFunction(Name = "TruncateTime", Arguments = 1, FuncType = FunctionType.Scalar)]
    class TruncateTime : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            return args[0] is DBNull ? args[0] : Convert.ToDateTime(args[0]).Date;
        }
    }

    // SQL Server's CHARINDEX under its default case-insensitive collation: 1-based, 0 when absent.
    [SQLiteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
    class CharIndex : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] is DBNull || args[1] is DBNull) return DBNull.Value;
            int start = args.Length > 2 ? Math.Max(Convert.ToInt32(args[2]) - 1, 0) : 0;
            string text = args[1].ToString();
            // An empty search string gives the start position plus one here (1 with no start
            // argument), whereas SQL Server's CHARINDEX gives 0.
            return start > text.Length ? 0 : text.IndexOf(args[0].ToString(), start, StringComparison.OrdinalIgnoreCase) + 1;
        }
    }

    class LastRowsAffected : SQLiteFunction
    {
        public SQLiteConnection Connection;

        public override object Invoke(object[] args)
        {
            return Connection.Changes;
        }
    }
}
