/*
 * Runs every *.sql file in the configured directory against one database connection. Each query
 * that returns rows is written to a timestamped CSV file and can then be mailed. CheckData drives
 * this loop. GetFactory chooses the ADO.NET provider from Config.DbKind and is called again for
 * the connection, the connection-string builder, the command and the adapter, so all of them share
 * one provider. Progress goes out through the Status event, using a single StatusEventArgs object
 * that is changed and raised again at each step. ReadConfig fills the configuration from XML at
 * ConfigPath, and WriteConfig saves it back there.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.OracleClient;
using System.IO;
using System.Xml.Serialization;

namespace DataUnit.Core
{
  /// <summary>
  /// CheckData raises Start once, Checking for each file, ExistData and MailSend for files that
  /// return rows, and End once after the loop.
  /// </summary>
  public enum StatusKind
  {
    Start,
    Checking,
    ExistData,
    MailSend,
    End,
  }

  /// <summary>
  /// DataUnitのコアとなるクラス
  /// </summary>
  public class Host
  {
    /// <summary>Log4Net使用時のロガー</summary>
    private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Status表示イベントハンドラーのデリゲート
    /// </summary>
    public delegate void StatusEventHandler(object sender, StatusEventArgs e);

    /// <summary>
    /// Status表示イベントハンドラー
    /// </summary>
    public event StatusEventHandler Status;

    /// <summary>
    /// Status表示イベント発生要求メソッド
    /// </summary>
    /// <param name="e">Status表示イベントに渡される表示内容</param>
    protected virtual void OnExecute(StatusEventArgs e)
    {
      // With no subscribers the event is null, so nothing is raised.
      if (Status != null)
      {
        Status(this, e);
      }
    }

    /// <summary> 設定ファイルパス </summary>
    private string _configPath = "";
    /// <summary> 設定ファイルパス </summary>
    public string ConfigPath
    {
      get { return _configPath; }
      set { _configPath = value; }
    }

    /// <summary> 設定 </summary>
    private Config _config = new Config();
    /// <summary> 設定 </summary>
    public Config Config
    {
      get { return _config; }
      set { _config = value; }
    }

    #region "コンストラクタ"
    /// <summary>
    /// デフォルトのコンストラクタ
    /// </summary>
    public Host()
    {
    }

    /// <summary>
    /// 設定ファイル名を指定して初期化する
    /// </summary>
    /// <param name="configPath">設定ファイルパス</param>
    public Host(string configPath)
    {
      _configPath = configPath;
    }

    /// <summary>
    /// 設定を指定して初期化する
    /// </summary>
    /// <param name="config">設定</param>
    public Host(Config config)
    {
      // ConfigPath stays empty here, so it must be set before calling ReadConfig or WriteConfig.
      _config = config;
    }
    #endregion
    #region "メソッド"
    /// <summary>
    /// データをチェックする
    /// </summary>
    public void CheckData()
    {
      //Event発行
      StatusEventArgs e = new StatusEventArgs();
      DirectoryInfo folder = new DirectoryInfo(_config.SqlPath);
      // AllCount is the number of .sql files at the start; CurrentCount goes up by one per file,
      // so it equals AllCount at the last Checking event.
      e.AllCount = folder.GetFiles("*.sql").Length;
      e.CurrentCount = 0;
      e.Message = "チェックを開始します。";
      e.Kind = StatusKind.Start;
      OnExecute(e);

      // One connection is opened for all the files and disposed even if a query throws, but End is
      // then not raised.
      using (DbConnection con = GetFactory().CreateConnection())
      {
        con.ConnectionString = GetConnectionString();
        con.Open();
        //指定したディレクトリの *.sql をすべて調べる
        string sql;
        DataTable table;
        string outputFileName;
        Csv csv;
        foreach (FileInfo file in folder.GetFiles("*.sql"))
        {
          //Event発行
          e.CurrentCount++;
          // Split('.')[0] keeps the text before the first dot, so "sales.daily.sql" is shown as
          // "sales".
          e.Message = string.Format("「{0}」を実行します。", file.Name.Split('.')[0]);
          e.Kind = StatusKind.Checking;
          OnExecute(e);

          sql = ReadSqlFromFile(file);
          _logger.Debug(string.Format("SQL実行開始 [{0}]", file.Name));
          table = GetDataTable(con, sql);
          _logger.Debug(string.Format("SQL実行完了 [{0}]", file.Name));
          // A result with no rows produces no CSV and no mail.
          if (0 < table.Rows.Count)
          {
            // 結果があったらCSVで出力する
            CreateOutputDirectory();
            // For stock.sql this gives OutputPath\stock_yyyyMMdd_HHmm_ss.csv. Two hits within the
            // same second share one name, so the second is appended to the same file.
            outputFileName = string.Format("{0}\\{1}_{2:yyyyMMdd_HHmm_ss}.csv",
              _config.OutputPath, file.Name.Split('.')[0], System.DateTime.Now);

            //Event発行
            e.Message = string.Format("「{0}」に該当するデータが存在します。\r\n          {1}", file.Name.Split('.')[0], outputFileName);
            e.Kind = StatusKind.ExistData;
            OnExecute(e);

            csv = new Csv();
            csv.Output(table, outputFileName);

            // The mail is sent only after the CSV is complete, so the attachment exists; the full
            // file name and the SQL text are passed along.
            if (_config.MailConfig.IsSend)
            {
              e.Message = string.Format("{0}宛てにメールを送信します。", _config.MailConfig.To);
              e.Kind = StatusKind.MailSend;
              OnExecute(e);
              _config.MailConfig.Send(outputFileName, file.Name, sql);
            }
          }
        }
        //Eventを発行する
        e.Message = string.Format("チェックを完了しました。\r\n ");
        e.Kind = StatusKind.End;
        OnExecute(e);
      }
    }

    /// <summary>
    /// CSVの出力するディレクトリを作成する
    /// </summary>
    private void CreateOutputDirectory()
    {
      if (!Directory.Exists(_config.OutputPath))
      {
        Directory.CreateDirectory(_config.OutputPath);
      }
    }

    /// <summary>
    /// 接続文字列を取得する
    /// </summary>
    /// <returns></returns>
    private string GetConnectionString()
    {
      //接続文字列用のビルダーを作成
      DbConnectionStringBuilder builder = GetFactory().CreateConnectionStringBuilder();
      //設定ファイルから接続文字列と、値のペアを取得し作成
      foreach (string connectionString in _config.ConnectionString)
      {
        // The key is the text before the first '=', and the value is everything after it:
        // "Password=a=b" gives "Password" and "a=b". An entry with no '=' throws at [1].
        string key = connectionString.Split('=')[0];
        string value = connectionString.Split(new char[] { '=' }, 2)[1];
        builder.Add(key, value);
      }
      return builder.ConnectionString;
    }

    /// <summary>
    /// DataTableにデータを入れる
    /// </summary>
    /// <param name="con">データベース接続</param>
    /// <param name="sql">データベースで実行するSQL文</param>
    /// <returns></returns>
    private DataTable GetDataTable(DbConnection con, string sql)
    {
      //SQLを実行する処理
      using (DbCommand sqlCom = GetFactory().CreateCommand())
      {
        sqlCom.Connection = con;
        sqlCom.CommandText = sql;
        //データを取得する処理
        using (DbDataAdapter adap = GetFactory().CreateDataAdapter())
        {
          adap.SelectCommand = sqlCom;

          DataTable table = new DataTable();
          // The connection is already open, so Fill uses it as it is; the column names come from
          // the result set.
          adap.Fill(table);
          return table;
        }
      }
    }

    /// <summary>
    /// ファイルからSQLを読み込んで返す
    /// </summary>
    /// <param name="f">SQLのあるファイル</param>
    /// <returns>sql文</returns>
    private string ReadSqlFromFile(FileInfo f)
    {
      string sql = "";
      // SQL files are read as Shift_JIS, the same encoding used for the CSV output.
      using (StreamReader sl = new StreamReader(f.FullName, Encoding.GetEncoding("Shift_JIS")))
      {
        sql = sl.ReadToEnd();
      }
      return sql;
    }

    /// <summary>
    /// DBProviderのFactoryを取得する
    /// </summary>
    /// <returns></returns>
    private DbProviderFactory GetFactory()
    {
      // A DbKind that matches no case, such as the default 0, leaves the factory null, and the
      // Create calls made on it then fail.
      DbProviderFactory factory = null;
      switch (_config.DbKind)
      {
        case DbKind.SqlServer:
          factory = SqlClientFactory.Instance;
          break;
        case DbKind.Oracle:
          factory = OracleClientFactory.Instance;
          break;

        case DbKind.Mdb:
          factory = OleDbFactory.Instance;
          break;

        case DbKind.Odbc:
          factory = OdbcFactory.Instance;
          break;
      }
      return factory;
    }

    /// <summary>
    /// 設定ファイルから読み込む
    /// </summary>
    public void ReadConfig()
    {
      // The file must already exist; the deserialized object replaces the whole current Config.
      using (FileStream fs = new FileStream(_configPath, FileMode.Open))
      {
        XmlSerializer serializer = new XmlSerializer(typeof(Config));
        _config = (Config)serializer.Deserialize(fs);
      }
    }

    /// <summary>
    /// 設定ファイルへ書き出す
    /// </summary>
    public void WriteConfig()
    {
      // FileMode.Create makes a new file or empties an existing one before writing to it.
      using (FileStream fs = new FileStream(_configPath, FileMode.Create))
      {
        XmlSerializer serializer = new XmlSerializer(typeof(Config));
        serializer.Serialize(fs, _config);
      }

    }
    #endregion
  }
}
