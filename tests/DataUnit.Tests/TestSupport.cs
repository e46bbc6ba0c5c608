/*
 * Provides shared fixtures. The first use of the class recreates and fills du_items and du_empty
 * over ODBC. NewConfig makes a fresh temporary folder of Shift-JIS scripts with a Config pointing
 * at it, and Root finds the project folder by its stubs subfolder. Tests share these tables, the
 * mail folders, PATH and the process-wide certificate callback, so parallel runs are disabled.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Text;
using DataUnit.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataUnit.Tests
{
  /// <summary>The PostgreSQL database that .ci/run makes, reached through ODBC, and folders of .sql files.</summary>
  static class TestSupport
  {
    public static readonly string[] Connection = { "Driver={PostgreSQL Unicode}", "Server=127.0.0.1", "Port=5432", "Database=dataunit", "Uid=dataunit", "Pwd=dataunit" };
    public const string ItemsSql = "select id, name, '日本語' as note from du_items order by id";
    public const string EmptySql = "select * from du_empty";
    public static readonly Encoding ShiftJis = Encoding.GetEncoding("Shift_JIS");

    static TestSupport()
    {
      Execute("drop table if exists du_items; create table du_items (id int, name text)");
      Execute("drop table if exists du_empty; create table du_empty (id int)");
      Execute("insert into du_items values (?, ?)", 1, "りんご");
      Execute("insert into du_items values (?, ?)", 2, "say \"hi\"");
    }

    static void Execute(string sql, params object[] values)
    {
      using (OdbcConnection con = new OdbcConnection(string.Join(";", Connection)))
      using (OdbcCommand command = new OdbcCommand(sql, con))
      {
        foreach (object value in values)
        {
          // ODBC binds ? placeholders by position, so giving every parameter the same name does no
          // harm, but the values must come in order.
          command.Parameters.AddWithValue("p", value);
        }
        con.Open();
        command.ExecuteNonQuery();
      }
    }

    /// <summary>A config whose SqlPath is a new folder holding the given name/SQL pairs as Shift-JIS files.</summary>
    public static Config NewConfig(params string[] nameAndSql)
    {
      // A new GUID-named folder per call keeps each test's scripts and output apart.
      string dir = Path.Combine(Path.GetTempPath(), "dataunit-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Path.Combine(dir, "sql"));
      // The arguments are name and SQL pairs; with none, the folder stays empty.
      for (int i = 0; i < nameAndSql.Length; i += 2)
      {
        File.WriteAllText(Path.Combine(dir, "sql", nameAndSql[i]), nameAndSql[i + 1], ShiftJis);
      }
      Config config = new Config();
      config.SqlPath = Path.Combine(dir, "sql");
      config.OutputPath = Path.Combine(dir, "output");
      config.DbKind = DbKind.Odbc;
      config.ConnectionString = Connection;
      return config;
    }

    /// <summary>The project's folder, where .ci/run keeps the servers' files in .run.</summary>
    public static string Root()
    {
      string dir = AppDomain.CurrentDomain.BaseDirectory;
      while (!Directory.Exists(Path.Combine(dir, "stubs")))
      {
        // BaseDirectory ends with a separator; without the trim, GetDirectoryName would return the
        // same folder and never climb.
        dir = Path.GetDirectoryName(dir.TrimEnd('/'));
      }
      return dir;
    }
  }
}
