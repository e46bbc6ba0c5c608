/*
 * Drives Host against the test database with no window. It traces a two-script check through its
 * status events and the CSV it writes. It writes a settings file and reads it back. It also starts
 * the console program as a separate process in a folder holding DataUnit.xml.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DataUnit.Core;
using Xunit;

namespace DataUnit.Tests
{
  public class CoreTests
  {
    [Fact]
    public void CheckDataWritesAShiftJisCsvForTheQueryWithRowsOnly()
    {
      Config config = TestSupport.NewConfig("items.sql", TestSupport.ItemsSql, "empty.sql", TestSupport.EmptySql);
      Host host = new Host(config);
      List<string> events = new List<string>();
      host.Status += (sender, e) => events.Add(string.Format("{0} {1}/{2} {3}", e.Kind, e.CurrentCount, e.AllCount, e.Message));

      host.CheckData();

      // The five events are Start, one Checking per script, one ExistData for items only, and End;
      // the empty query raises nothing of its own.
      Assert.Equal(5, events.Count);
      Assert.StartsWith("Start 0/2", events[0]);
      Assert.Equal(new[] { "Checking 1/2", "Checking 2/2" }, events.Where(s => s.StartsWith("Checking")).Select(s => s.Substring(0, 12)));
      // Script order is not fixed, so the items Checking event is found first; the empty script
      // adds no event, so that index equals its CurrentCount: items first gives index 1 with
      // ExistData 1/2 at index 2, items second gives index 2 with ExistData 2/2 at index 3.
      int items = events.FindIndex(s => s.Contains("「items」を実行"));
      Assert.StartsWith("ExistData " + items + "/2 「items」に該当するデータが存在します。", events[items + 1]);
      Assert.StartsWith("End 2/2", events[4]);
      // Only the query that returned rows leaves a CSV in the output folder.
      string csv = Assert.Single(Directory.GetFiles(config.OutputPath));
      Assert.Matches(@"items_\d{8}_\d{4}_\d{2}\.csv$", csv);
      string nl = Environment.NewLine;
      // The header comes from the column names, every field is double-quoted with embedded quotes
      // doubled, and the last row also ends with a line break.
      string expected = "\"id\",\"name\",\"note\"" + nl + "\"1\",\"りんご\",\"日本語\"" + nl + "\"2\",\"say \"\"hi\"\"\",\"日本語\"" + nl;
      // The file is compared as bytes, so it must be Shift-JIS with nothing before the header.
      Assert.Equal(TestSupport.ShiftJis.GetBytes(expected), File.ReadAllBytes(csv));
    }

    [Fact]
    public void WrittenConfigReadsBackWithEveryValue()
    {
      Config config = TestSupport.NewConfig();
      config.SyncOutputPath = true;
      Mail mail = config.MailConfig;
      mail.AuthType = MailAuth.PopBefore;
      mail.Body = "本文";
      mail.From = "from@localhost";
      mail.SmtpPassword = "secret";
      mail.SmtpServer = "localhost";
      mail.SmtpUser = "dataunit";
      mail.SmtpPort = 2525;
      mail.PopServer = "localhost";
      mail.Title = "件名";
      mail.IsFileNameAddToTitle = true;
      mail.CanAddSqlToBody = true;
      mail.To = "to@localhost";
      mail.Cc = "cc@localhost";
      mail.Bcc = "bcc@localhost";
      mail.IsSend = true;
      string path = Path.Combine(config.SqlPath, "DataUnit.xml");
      // The Config is swapped in through the initializer, so WriteConfig saves these values rather
      // than anything read from a file.
      new Host(path) { Config = config }.WriteConfig();

      Host read = new Host(path);
      read.ReadConfig();

      foreach (var p in typeof(Config).GetProperties().Where(p => p.Name != "MailConfig"))
      {
        Assert.Equal(p.GetValue(config), p.GetValue(read.Config));
      }
      foreach (var p in typeof(Mail).GetProperties())
      {
        Assert.Equal(p.GetValue(mail), p.GetValue(read.Config.MailConfig));
      }
    }

    [Fact]
    public void ConsoleRunsTheCheckOfDataUnitXmlInTheCurrentFolder()
    {
      Config config = TestSupport.NewConfig("items.sql", TestSupport.ItemsSql);
      string dir = Path.GetDirectoryName(config.SqlPath);
      new Host(Path.Combine(dir, "DataUnit.xml")) { Config = config }.WriteConfig();
      // No argument is passed, so the console program falls back to DataUnit.xml in the working
      // directory set below.
      ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataUnit.Console.exe") + "\"");
      start.WorkingDirectory = dir;
      start.UseShellExecute = false;
      start.RedirectStandardOutput = true;
      start.StandardOutputEncoding = System.Text.Encoding.UTF8;

      using (Process console = Process.Start(start))
      {
        // Standard output is read to the end before WaitForExit, so the child cannot block on a
        // full pipe.
        string output = console.StandardOutput.ReadToEnd();
        console.WaitForExit();
        Assert.Equal(0, console.ExitCode);
        Assert.StartsWith("チェックを開始します。", output);
        Assert.Contains("「items」に該当するデータが存在します。", output);
        Assert.Contains("チェックを完了しました。", output);
      }
      Assert.Single(Directory.GetFiles(config.OutputPath, "items_*.csv"));
    }
  }
}
