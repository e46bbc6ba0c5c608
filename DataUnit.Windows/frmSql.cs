/*
 * Runs the SQL files of a configured folder through a Host, either once on demand or repeatedly on
 * a minute-aligned timer, and reports progress in the window. A run goes from ExecSQL to
 * Host.CheckData, whose Status events host_Status turns into progress bar, title and log updates.
 * DoEvents keeps the window responsive while that run blocks the UI thread. _isWaiting holds the
 * timer mode that ChangeControlStatus toggles, and it decides which buttons are enabled, whether
 * the window may close and whether minimizing sends it to the tray.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using System.IO;
using DataUnit.Core;

namespace DataUnit.Windows
{
    public partial class frmSql : Form
    {
        private static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// True while timer mode is on; timExec_Tick reads it after a run to decide whether to
        /// restart the timer, and minimizing hides to the tray only when it is set.
        /// </summary>
        private bool _isWaiting;
        /// <summary>
        /// Reset at the start of each run and set by host_Status when a status reports existing
        /// data; ExecSQL reads it afterwards to color the bar.
        /// </summary>
        private bool _isDataExists;
        private Config _config;
        /// <summary>
        /// Always whole minutes, since it and the value it is compared with both come from
        /// GetNowDateTime.
        /// </summary>
        private DateTime _nextExecTime;  //次に起動する際の時刻
        private DateTime _StartTime;   //処理開始時刻

        /// <summary>
        /// The parameterless constructor only builds the controls; the public one supplies the
        /// Config that frmSql_Load reads.
        /// </summary>
        private frmSql() { InitializeComponent(); }
        public frmSql(Config config) : this()
        {
            _config = config;
        }

        private void frmSql_Load(object sender, EventArgs e)
        {
            // Index 0 is minutes; the items are minutes, hours and days in that order, matching
            // the cases in SetNextExecTime.
            cmbUnit.SelectedIndex = 0;

            txtDirSql.Text = _config.SqlPath;
            txtDirResult.Text = _config.OutputPath;
            btnExpResult.Enabled = Directory.Exists(txtDirResult.Text);
        }

        private void btnWait_Click(object sender, EventArgs e)
        {
            ChangeControlStatus();
        }

        /// <summary>
        /// 次のタイムスタンプをセットする。
        /// </summary>
        private void SetNextExecTime()
        {
            long ticks = 0;

            // Example: span 10 with index 1 gives 10 × TicksPerHour; at 14:37:45 the base is
            // 14:37:00, so the next run is 00:37 the next day. Any other index leaves ticks at
            // zero, giving the current minute.
            switch (cmbUnit.SelectedIndex)
            {
                case 0:
                    ticks = Convert.ToInt64(nudSpan.Value) * TimeSpan.TicksPerMinute;
                    break;
                case 1:
                    ticks = Convert.ToInt64(nudSpan.Value) * TimeSpan.TicksPerHour;
                    break;
                case 2:
                    ticks = Convert.ToInt64(nudSpan.Value) * TimeSpan.TicksPerDay;
                    break;
            }

            _nextExecTime = GetNowDateTime().Add(new TimeSpan(ticks));

            this.lblNext.Text = string.Format("次回実行時刻：{0:yyyy/MM/dd HH:mm}", _nextExecTime);
            this.lblNext.Visible = true;
        }

        /// <summary>
        /// コントロールの活性、非活性を切り替える。
        /// </summary>
        private void ChangeControlStatus()
        {
            //非活性だったら活性に。
            _isWaiting = !_isWaiting;

            this.picLock.Visible = _isWaiting;

            // Starting the timer computes the run time from now, so the first execution comes one
            // full span after the button is pressed.
            if (_isWaiting)
            {
                SetNextExecTime();

                btnWait.Text = "　タイマー解除";
                this.btnWait.ImageIndex = 1;
                rtxResult.Text = string.Format("{0:yyyy/MM/dd HH:mm:ss} 監視を開始します。\r\n", DateTime.Now);
                Text = "DataUnit";
                pgbExec.ColorBarBorder = Color.Lime;
                btnExpSql.Enabled = System.IO.Directory.Exists(txtDirSql.Text);
                btnExpResult.Enabled = System.IO.Directory.Exists(txtDirResult.Text);
                this.BackColor = SystemColors.ControlLight ;
            }
            else
            {
                this.lblNext.Visible = false;

                btnWait.Text = "　タイマー実行";
                this.btnWait.ImageIndex = 0;
                btnExpSql.Enabled = System.IO.Directory.Exists(txtDirSql.Text);
                btnExpResult.Enabled = System.IO.Directory.Exists(txtDirResult.Text);
                this.BackColor = SystemColors.Control ;
            }

            //その他のコントロールの値がたまってしまっているので、初期化
            pgbExec.Position = 0;
            pgbExec.Text = "";

            // While the timer is on, manual run, closing and the span inputs are disabled, so the
            // span cannot change under a pending schedule; frmSql_FormClosing checks
            // btnClose.Enabled.
            btnSQL.Enabled = !_isWaiting;
            btnClose.Enabled = !_isWaiting;
            timExec.Enabled = _isWaiting;
            cmbUnit.Enabled = !_isWaiting;
            nudSpan.Enabled = !_isWaiting;
        }

        /// <summary>
        /// タイマーのタイムスタンプが来たら、ジョブを開始する。
        /// </summary>
        private void timExec_Tick(object sender, EventArgs e)
        {
            //最初は現在時だし、２回目以降はユーザーが設定した現在からの時刻。
            if (_nextExecTime <= GetNowDateTime())
            {
                //重複実行を防ぐため、スタートからEndまでの間だけ、止まるようにする。
                timExec.Enabled = false;

                // The next time is set before the run, so the interval counts from the start of
                // this run; a run longer than the span leads to another run on the next check,
                // which comes every 30 seconds.
                SetNextExecTime();

                // ExecSQL catches its own exceptions, so a failed run still lets the next line
                // re-arm the timer.
                ExecSQL();

                //止めた解除（実行中にタイマー解除されていたら止めたまま）
                timExec.Enabled = _isWaiting;
            }
        }

        private void ExecSQL()
        {
            try
            {
                _StartTime = DateTime.Now;
                _isDataExists = false;
                // A new Host per run, so the handler added below is attached only once to each
                // instance.
                Host host = new Host(_config);

                _logger.Info(string.Format("「{0}」フォルダのSQLを実行します。", host.Config.SqlPath));

                host.Status += new Host.StatusEventHandler(host_Status);
                // Runs synchronously on the UI thread; progress shows only because host_Status
                // pumps messages.
                host.CheckData();

                // Yellow marks a run that reported existing data, lime one that did not.
                pgbExec.ColorBarBorder = _isDataExists ? Color.Yellow : Color.Lime;
            }
            catch (Exception ex)
            {
                _logger.Error("エラーが発生しました。", ex);
                // Both the message and the full exception text are appended to the log, and a red
                // bar marks the failed run.
                string result = string.Format("\r\nエラーが発生しました。\r\n{0}\r\n{1}\r\n", ex.Message, ex.ToString());
                this.pgbExec.ColorBarBorder = Color.Red;
                this.rtxResult.Text += result;
                ScrollRichText();
            }
            finally
            {
                // Runs after success and failure alike, appending the finish time and elapsed time
                // to the title host_Status last set.
                Text += GetFinishedTitle();
            }
        }

        private void host_Status(object sender, StatusEventArgs e)
        {
            //ステータス通知
            pgbExec.PositionMax = e.AllCount;
            // Example: CurrentCount 3 of AllCount 10 sets the bar to 3 of 10 and shows "3/10".
            pgbExec.Position = e.CurrentCount;

            if (e.Kind == StatusKind.ExistData)
            {
                _isDataExists = true;
            }

            this.Text = GetExecTitle(e.CurrentCount, e.AllCount);
            pgbExec.Text = string.Format("{0}/{1}", e.CurrentCount.ToString(), e.AllCount.ToString());

            string result = string.Format("{0:yyyy/MM/dd HH:mm:ss} {1}\r\n", DateTime.Now, e.Message);
            // A Start event also logs the total number of SQL files to run.
            if (e.Kind == StatusKind.Start)
            {
                result += string.Format("{0:yyyy/MM/dd HH:mm:ss} 全{1}件のSQLを実行します。\r\n",
                                 DateTime.Now, e.AllCount.ToString());
            }
            rtxResult.Text += result;
            ScrollRichText();

            // Lets the window repaint and take input while CheckData is still running; the timer
            // stays disabled during any run, so no tick starts a second one meanwhile.
            Application.DoEvents();
        }

        /// <summary>
        /// 現在時刻から分だけ取得。秒以下は切り捨てる。
        /// </summary>
        /// <returns></returns>
        private DateTime GetNowDateTime()
        {
            DateTime now = DateTime.Now;

            // Example: 14:37:45.500 becomes 14:37:00.
            return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
        }

        private void frmSql_FormClosing(object sender, FormClosingEventArgs e)
        {
            // btnClose is disabled both in timer mode and during a manual run, so either one
            // cancels closing.
            if (!this.btnClose.Enabled)
            {
                this.rtxResult.Text += "タイマー実行中です。\r\nタイマーを解除してから画面を閉じてください。\r\n";
                ScrollRichText();
                e.Cancel = true;
                return;
            }

            // Requires the form to have been shown with an owner, which is made visible again.
            this.Owner.Visible = true;
        }

        /// <summary>
        /// リッチテキストボックスを一番下までスクロールさせる。
        /// </summary>
        private void ScrollRichText()
        {
            // Putting the caret at the end lets ScrollToCaret bring the last appended line into
            // view.
            rtxResult.SelectionStart = rtxResult.Text.Length;
            rtxResult.Focus();
            rtxResult.ScrollToCaret();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// SQL即時実行
        /// </summary>
        private void btnSQL_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            // A manual run clears the log; timer runs keep appending to the log begun by
            // ChangeControlStatus.
            rtxResult.Text = "";
            btnClose.Enabled = false;
            btnWait.Enabled = false;
            btnSQL.Enabled = false;
            btnExpSql.Enabled = false;
            btnExpResult.Enabled = false;
            pgbExec.ColorBarBorder = Color.Lime;

            // ExecSQL handles its own errors, so the controls below are re-enabled after a failed
            // run as well.
            ExecSQL();

            btnClose.Enabled = true;
            btnWait.Enabled = true;
            btnSQL.Enabled = true;
            Cursor = Cursors.Default;
            // The folder buttons are enabled only when their folder exists.
            btnExpSql.Enabled = System.IO.Directory.Exists(txtDirSql.Text);
            btnExpResult.Enabled = System.IO.Directory.Exists(txtDirResult.Text);
        }

        private string GetExecTitle(int count, int allCount)
        {
            // Example: item 3 of 10 in a run started at 09:15:00 gives "DataUnit (3/10) 09:15:00".
            return string.Format("DataUnit ({0}/{1}) {2}",
                                 count, allCount, _StartTime.ToString("HH:mm:ss"));
        }

        private string GetFinishedTitle()
        {
            DateTime now = DateTime.Now;
            TimeSpan span = now - _StartTime;
            string result = "";

            // Hours and minutes appear only when nonzero, seconds always: 1 h 0 min 7 s gives
            // "1時間7秒", 65 s gives "1分5秒". Whole days in the span are not shown.
            if (span.Hours > 0)
            {
                result = span.Hours.ToString("d") + "時間";
            }
            if (span.Minutes > 0)
            {
                result += span.Minutes.ToString("d") + "分";
            }
            result += span.Seconds.ToString("d") + "秒";

            return "→" + now.ToString("HH:mm:ss") + " [" + result + "]";
        }

        private void btnExpSql_Click(object sender, EventArgs e)
        {
            UICommon.ShowExplorer(txtDirSql.Text);
        }

        private void btnExpResult_Click(object sender, EventArgs e)
        {
            UICommon.ShowExplorer(txtDirResult.Text);
        }

        private void frmSql_Resize(object sender, EventArgs e)
        {
            // Minimizing in timer mode hides the window into the tray icon; the state is reset to
            // Normal so the window comes back restored.
            if (this.WindowState == FormWindowState.Minimized && _isWaiting == true)
            {
                this.Visible = false;
                this.WindowState = FormWindowState.Normal;
                this.notifyIconTray.Visible = true;
            }
        }

        private void notifyIconTray_Click(object sender, EventArgs e)
        {
            // Reverses the tray hiding done in frmSql_Resize and brings the window to the front.
            this.Visible = true;
            this.WindowState = FormWindowState.Normal;
            notifyIconTray.Visible = false;
            Activate();
            Application.DoEvents();
        }
    }
}
