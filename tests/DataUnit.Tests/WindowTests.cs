/*
 * Drives frmSql on the test thread by pressing buttons with PerformClick, which runs each handler
 * to its end before returning. It then reads the log box, the progress bar and control states,
 * found by name. It covers result colours, the timer lock, including a release that arrives during
 * a timer run, and the folder button, through a fake explorer.exe.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DataUnit.Core;
using DataUnit.Windows;
using Framework.Controls;
using Xunit;

namespace DataUnit.Tests
{
  public class WindowTests
  {
    /// <summary>Shows the window as Program.Main does, with an owner.</summary>
    static frmSql Open(Config config)
    {
      frmSql form = new frmSql(config) { Owner = new Form() };
      form.Show();
      return form;
    }

    static T Find<T>(Form form, string name) where T : Control
    {
      // Searches child controls at any depth; a missing name throws at the [0].
      return (T)form.Controls.Find(name, true)[0];
    }

    static XpProgressBar RunSql(Config config, out string log)
    {
      using (frmSql form = Open(config))
      {
        Find<Button>(form, "btnSQL").PerformClick();
        log = Find<RichTextBox>(form, "rtxResult").Text;
        // The run has ended by now, so the close button must be enabled again.
        Assert.True(Find<Button>(form, "btnClose").Enabled);
        return Find<XpProgressBar>(form, "pgbExec");
      }
    }

    [Fact]
    public void SqlButtonLogsTheRunAndEndsYellowWhenAQueryHasRows()
    {
      string log;
      XpProgressBar bar = RunSql(TestSupport.NewConfig("items.sql", TestSupport.ItemsSql, "empty.sql", TestSupport.EmptySql), out log);

      Assert.Matches("チェックを開始します。\r\n.* 全2件のSQLを実行します。\r\n(.|\r\n)*「items」に該当するデータが存在します。(.|\r\n)*チェックを完了しました。", log);
      // Text and Position count the scripts run, and the border is yellow because one query had
      // rows.
      Assert.Equal("2/2", bar.Text);
      Assert.Equal(2, bar.Position);
      Assert.Equal(Color.Yellow, bar.ColorBarBorder);
    }

    [Fact]
    public void SqlButtonEndsLimeWithNoRowsAndRedWithTheErrorWhenTheDatabaseIsDown()
    {
      string log;
      Assert.Equal(Color.Lime, RunSql(TestSupport.NewConfig("empty.sql", TestSupport.EmptySql), out log).ColorBarBorder);
      Assert.Contains("チェックを完了しました。", log);

      Config down = TestSupport.NewConfig("empty.sql", TestSupport.EmptySql);
      // No server listens on port 1, so connecting fails and the run takes the error path.
      down.ConnectionString = new[] { "Driver={PostgreSQL Unicode}", "Server=127.0.0.1", "Port=1", "Database=dataunit" };
      Assert.Equal(Color.Red, RunSql(down, out log).ColorBarBorder);
      Assert.Contains("エラーが発生しました。", log);
      Assert.DoesNotContain("チェックを完了しました。", log);
    }

    [Fact]
    public void TimerLocksTheControlsUntilReleasedAndTheWindowWillNotCloseMeanwhile()
    {
      using (frmSql form = Open(TestSupport.NewConfig()))
      {
        Button wait = Find<Button>(form, "btnWait");
        Label next = Find<Label>(form, "lblNext");
        Control[] locked = { Find<Button>(form, "btnSQL"), Find<Button>(form, "btnClose"), Find<NumericUpDown>(form, "nudSpan"), Find<ComboBox>(form, "cmbUnit") };
        DateTime before = DateTime.Now;
        wait.PerformClick();

        Assert.True(next.Visible);
        // The expected text is built from both the time before and the time after the click, so a
        // minute that changes during the click still matches; the 10 minutes are the span the form
        // opens with.
        Assert.Contains(next.Text, new[] { before, DateTime.Now }.Select(t => string.Format("次回実行時刻：{0:yyyy/MM/dd HH:mm}", t.AddMinutes(10))));
        Assert.All(locked, c => Assert.False(c.Enabled));
        form.Close();
        Assert.True(form.Visible);
        Assert.Contains("タイマーを解除してから画面を閉じてください。", Find<RichTextBox>(form, "rtxResult").Text);

        // Released while a timer run handles events between scripts: the timer stays off.
        const BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
        // A next-run time in the past makes the tick below count a run as due.
        typeof(frmSql).GetField("_nextExecTime", field).SetValue(form, DateTime.MinValue);
        System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)typeof(frmSql).GetField("timExec", field).GetValue(form);
        // The release click is queued, so it runs only when the timer run pumps messages between
        // scripts.
        form.BeginInvoke((Action)wait.PerformClick);
        // OnTick is invoked directly to raise Tick now rather than wait for the interval.
        typeof(System.Windows.Forms.Timer).GetMethod("OnTick", field).Invoke(timer, new object[] { EventArgs.Empty });
        Assert.Contains("チェックを完了しました。", Find<RichTextBox>(form, "rtxResult").Text);
        Assert.False(timer.Enabled);
        Assert.False(next.Visible);
        Assert.All(locked, c => Assert.True(c.Enabled));
        form.Close();
        Assert.False(form.Visible);
      }
    }

    [Fact]
    public void FolderButtonOpensTheSqlFolderInExplorer()
    {
      Config config = TestSupport.NewConfig();
      string explorer = Path.Combine(config.SqlPath, "explorer.exe");
      // The fake explorer writes its first argument to a file named after itself with .arg added.
      File.WriteAllText(explorer, "#!/bin/sh\necho \"$1\" > \"$0.arg\"\n");
      System.Diagnostics.Process.Start("chmod", "+x " + explorer).WaitForExit();
      string path = Environment.GetEnvironmentVariable("PATH");
      // Prepending the folder makes this script the explorer.exe that the form starts; ":" is the
      // Unix PATH separator.
      Environment.SetEnvironmentVariable("PATH", config.SqlPath + ":" + path);
      try
      {
        using (frmSql form = Open(config))
        {
          Find<Button>(form, "btnExpSql").PerformClick();
        }
        // The process runs on its own, so the file is polled for up to 50 × 100 ms = 5 s.
        for (int i = 0; i < 50 && !File.Exists(explorer + ".arg"); i++)
        {
          Thread.Sleep(100);
        }
        // The argument is /e, followed by the folder, then the newline that echo adds.
        Assert.Equal("/e," + config.SqlPath + "\n", File.ReadAllText(explorer + ".arg"));
      }
      finally
      {
        Environment.SetEnvironmentVariable("PATH", path);
      }
    }
  }
}
