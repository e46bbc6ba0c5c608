/*
 * Runs one data check from the command line: it loads the settings file, then prints each status
 * message raised by the check to standard output.
 */
using DataUnit.Core;

namespace DataUnit.Console
{
  /// <summary>
  /// OSのスケジューラから呼び出すコンソール用アプリケーション
  /// </summary>
  class Program
  {
    /// <param name="args">設定ファイルのパス（省略時はカレントの DataUnit.xml）</param>
    static void Main(string[] args)
    {
      Host host = new Host(args.Length > 0 ? args[0] : "DataUnit.xml");
      host.ReadConfig();
      host.Status += delegate(object sender, StatusEventArgs e) { System.Console.WriteLine(e.Message); };
      host.CheckData();
    }
  }
}
