/*
 * Writes a DataTable to a Shift-JIS CSV file. Output opens the file and passes one writer to
 * OutputHeader and then OutputValues, so the column-name line always comes before the data rows.
 * Every field is wrapped in double quotes, with any quote inside it doubled, and any failure is
 * logged and then rethrown.
 */
using System;
using System.Text;
using System.Data;
using System.IO;

namespace DataUnit.Core
{
  /// <summary>
  /// CSV出力するクラス
  /// </summary>
  class Csv
  {
    /// <summary>Log4Net使用時のロガー</summary>
    private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    #region "メソッド"

    /// <summary>
    /// CSVに出力
    /// </summary>
    /// <param name="table">出力するDataTable</param>
    /// <param name="fileName">出力するファイル名</param>
    public void Output(DataTable table, string fileName)
    {
      _logger.Debug(string.Format("CSV出力開始 [{0}]", fileName));            
      // Logs, at warn level, the part of the path before its first comma.
      _logger.Warn(string.Format("「{0}」に該当するデータがありました", fileName.Split(',')[0]));
      try
      {        
        // The file is opened in append mode, so if it already exists a second header line and more
        // rows are added after its old content.
        using (StreamWriter sw = new StreamWriter(fileName,true, Encoding.GetEncoding("Shift-JIS")))
        {
          OutputHeader(table, sw);
          OutputValues(table, sw);
        }
      }
      catch (Exception ex)
      {
        _logger.Error("CSV出力エラー", ex);
        // A bare throw keeps the original stack trace; the using block has already closed the
        // writer.
        throw;
      }
    }

    /// <summary>
    /// ヘッダーを出力する
    /// </summary>
    /// <param name="table">出力するDataTable</param>
    /// <param name="sw">出力するストリームライター</param>
    private void OutputHeader(DataTable table, StreamWriter sw)
    {
      //ヘッダ出力
      for (int i = 0; i < table.Columns.Count; i++)
      {
        // A column named a"b is written as "a""b".
        sw.Write("\"" + table.Columns[i].ColumnName.Replace("\"", "\"\"") + "\"");
        // Commas go only between fields: three columns give two commas and no trailing one.
        if (i < table.Columns.Count - 1)
        {
          sw.Write(",");
        }
      }
      sw.WriteLine("");
    }

    /// <summary>
    /// ボディを出力する
    /// </summary>
    /// <param name="table">出力するDataTable</param>
    /// <param name="sw">出力するストリームライター</param>
    private void OutputValues(DataTable table, StreamWriter sw)
    {
      //ボディ出力
      for (int i = 0; i < table.Rows.Count; i++)
      {
        for (int j = 0; j < table.Columns.Count; j++)
        {
          // Each cell is turned into text with ToString, so a DBNull value becomes an empty quoted
          // field "".
          sw.Write("\"" + table.Rows[i][j].ToString().Replace("\"", "\"\"") + "\"");
          if (j < table.Columns.Count - 1)
          {
            sw.Write(",");
          }
        }
        // Ends each row the same way the header line is ended.
        sw.WriteLine("");
      }
    }
    #endregion
        
  }
}
