using System;
using System.Xml.Serialization;

namespace DataUnit.Core
{
  /// <summary>
  /// DBの種類
  /// </summary>
  public enum DbKind
  {
    /// <summary>SQLServer</summary>
    SqlServer = 1,
    /// <summary>Oracle</summary>
    Oracle = 2,
    /// <summary>Mdb</summary>
    Mdb = 3,
    /// <summary>Odbc</summary>
    Odbc = 4,
  }

  /// <summary>
  /// DataUnitの設定クラス
  /// </summary>
  public class Config
  {
    /// <summary> 出力ディレクトリのパス </summary>
    private string _outputPath;
    /// <summary> 出力ディレクトリのパス </summary>
    public string OutputPath
    {
      get { return _outputPath; }
      // The trimming setter throws on null, so a settings file with no value for this element
      // fails to load.
      set { _outputPath = value.Trim(); }
    }

    /// <summary> SQLがあるディレクトリのパス </summary>
    private string _sqlPath;
    /// <summary> SQLがあるディレクトリのパス </summary>
    public string SqlPath
    {
      get { return _sqlPath; }
      set { _sqlPath = value.Trim(); }
    }
    
    /// <summary> メールに関する設定 </summary>
    private Mail _mailConfig = new Mail();
    /// <summary> メールに関する設定 </summary>
    public Mail MailConfig
    {
      get { return _mailConfig; }
      set { _mailConfig = value; }
    }
    
    /// <summary> DBへの接続文字列 </summary>
    private string[] _connectionString;
    /// <summary> DBへの接続文字列 </summary>
    public string[] ConnectionString
    {
      // Each entry holds one key=value pair. The host splits it at the first '=', so values may
      // contain '=' signs.
      get { return _connectionString; }
      set { _connectionString = value; }
    }

    /// <summary> DBの種類 </summary>
    private DbKind _dbKind;
    /// <summary> DBの種類 </summary>
    public DbKind DbKind
    {
      // The numbers start at 1, so a setting that is missing or zero matches no provider.
      get { return _dbKind; }
      set { _dbKind = value; }
    }

    /// <summary> 設定ファイルを変更した際に、出力ディレクトリをあわせるか（true はあわせる） </summary>
    private bool _syncOutputPath;
    /// <summary> 設定ファイルを変更した際に、出力ディレクトリをあわせるか（true はあわせる） </summary>
    public bool SyncOutputPath
    {
      // Nothing in these classes reads this flag. It is only saved and loaded with the rest of the
      // settings.
      get { return _syncOutputPath; }
      set { _syncOutputPath = value; }
    }
  }
}
