using System.Windows.Forms;
namespace DataUnit.Windows
{
    partial class frmSql
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private RichTextBox rtxResult;
        private Label lblNext;
        private GroupBox grpTimer;
        private Label lblSpan;
        private NumericUpDown nudSpan;
        private ComboBox cmbUnit;
        private ImageList imgList;
        private Timer timExec;
        private Button btnClose;
        private Label lblExplain;
        private Label lblExplainConsole;
        private Button btnSQL;
        private Button btnWait;
        private GroupBox grpDir;
        private Label lblDirResult;
        private Label lblDirSql;
        private Button btnExpResult;
        private Button btnExpSql;
        private TextBox txtDirResult;
        private TextBox txtDirSql;
        private PictureBox picLock;
        private Framework.Controls.XpProgressBar pgbExec;
        private NotifyIcon notifyIconTray;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSql));
            this.rtxResult = new System.Windows.Forms.RichTextBox();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.lblNext = new System.Windows.Forms.Label();
            this.grpTimer = new System.Windows.Forms.GroupBox();
            this.picLock = new System.Windows.Forms.PictureBox();
            this.lblExplainConsole = new System.Windows.Forms.Label();
            this.lblExplain = new System.Windows.Forms.Label();
            this.lblSpan = new System.Windows.Forms.Label();
            this.nudSpan = new System.Windows.Forms.NumericUpDown();
            this.cmbUnit = new System.Windows.Forms.ComboBox();
            this.timExec = new System.Windows.Forms.Timer(this.components);
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSQL = new System.Windows.Forms.Button();
            this.btnWait = new System.Windows.Forms.Button();
            this.grpDir = new System.Windows.Forms.GroupBox();
            this.lblDirResult = new System.Windows.Forms.Label();
            this.lblDirSql = new System.Windows.Forms.Label();
            this.btnExpResult = new System.Windows.Forms.Button();
            this.btnExpSql = new System.Windows.Forms.Button();
            this.txtDirResult = new System.Windows.Forms.TextBox();
            this.txtDirSql = new System.Windows.Forms.TextBox();
            this.pgbExec = new Framework.Controls.XpProgressBar();
            this.notifyIconTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.grpTimer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpan)).BeginInit();
            this.grpDir.SuspendLayout();
            this.SuspendLayout();
            // 
            // rtxResult
            // 
            this.rtxResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.rtxResult.Location = new System.Drawing.Point(2, 229);
            this.rtxResult.Name = "rtxResult";
            this.rtxResult.ReadOnly = true;
            this.rtxResult.Size = new System.Drawing.Size(573, 200);
            this.rtxResult.TabIndex = 0;
            this.rtxResult.Text = "";
            // 
            // imgList
            // 
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgList.Images.SetKeyName(0, "ExpirationHS.png");
            this.imgList.Images.SetKeyName(1, "StopHS.png");
            // 
            // lblNext
            // 
            this.lblNext.AutoSize = true;
            this.lblNext.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblNext.Location = new System.Drawing.Point(220, 11);
            this.lblNext.Name = "lblNext";
            this.lblNext.Size = new System.Drawing.Size(112, 15);
            this.lblNext.TabIndex = 3;
            this.lblNext.Text = "実行予定時刻：";
            this.lblNext.Visible = false;
            // 
            // grpTimer
            // 
            this.grpTimer.Controls.Add(this.picLock);
            this.grpTimer.Controls.Add(this.lblExplainConsole);
            this.grpTimer.Controls.Add(this.lblExplain);
            this.grpTimer.Controls.Add(this.lblSpan);
            this.grpTimer.Controls.Add(this.nudSpan);
            this.grpTimer.Controls.Add(this.cmbUnit);
            this.grpTimer.Location = new System.Drawing.Point(5, 124);
            this.grpTimer.Name = "grpTimer";
            this.grpTimer.Size = new System.Drawing.Size(570, 77);
            this.grpTimer.TabIndex = 6;
            this.grpTimer.TabStop = false;
            this.grpTimer.Text = "タイマー設定";
            // 
            // picLock
            // 
            this.picLock.Image = ((System.Drawing.Image)(resources.GetObject("picLock.Image")));
            this.picLock.Location = new System.Drawing.Point(510, 16);
            this.picLock.Name = "picLock";
            this.picLock.Size = new System.Drawing.Size(48, 50);
            this.picLock.TabIndex = 5;
            this.picLock.TabStop = false;
            this.picLock.Visible = false;
            // 
            // lblExplainConsole
            // 
            this.lblExplainConsole.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExplainConsole.AutoSize = true;
            this.lblExplainConsole.Location = new System.Drawing.Point(7, 60);
            this.lblExplainConsole.Name = "lblExplainConsole";
            this.lblExplainConsole.Size = new System.Drawing.Size(415, 12);
            this.lblExplainConsole.TabIndex = 4;
            this.lblExplainConsole.Text = "その場合は、コンソール用アプリケーション「DataUnit.Console.exe」を呼び出してください。";
            // 
            // lblExplain
            // 
            this.lblExplain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExplain.AutoSize = true;
            this.lblExplain.Location = new System.Drawing.Point(6, 46);
            this.lblExplain.Name = "lblExplain";
            this.lblExplain.Size = new System.Drawing.Size(356, 12);
            this.lblExplain.TabIndex = 3;
            this.lblExplain.Text = "高度なスケジュール管理は、コントロールパネルの[タスク]を使用してください。";
            // 
            // lblSpan
            // 
            this.lblSpan.AutoSize = true;
            this.lblSpan.Location = new System.Drawing.Point(136, 20);
            this.lblSpan.Name = "lblSpan";
            this.lblSpan.Size = new System.Drawing.Size(93, 12);
            this.lblSpan.TabIndex = 2;
            this.lblSpan.Text = "間隔でSQLを実行";
            // 
            // nudSpan
            // 
            this.nudSpan.Location = new System.Drawing.Point(8, 17);
            this.nudSpan.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudSpan.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSpan.Name = "nudSpan";
            this.nudSpan.Size = new System.Drawing.Size(66, 19);
            this.nudSpan.TabIndex = 0;
            this.nudSpan.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // cmbUnit
            // 
            this.cmbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnit.FormattingEnabled = true;
            this.cmbUnit.Items.AddRange(new object[] {
            "分",
            "時間",
            "日"});
            this.cmbUnit.Location = new System.Drawing.Point(77, 16);
            this.cmbUnit.Name = "cmbUnit";
            this.cmbUnit.Size = new System.Drawing.Size(55, 20);
            this.cmbUnit.TabIndex = 1;
            // 
            // timExec
            // 
            this.timExec.Interval = 30000;
            this.timExec.Tick += new System.EventHandler(this.timExec_Tick);
            // 
            // btnClose
            // 
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.Location = new System.Drawing.Point(484, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 26);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "閉じる";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSQL
            // 
            this.btnSQL.Image = global::DataUnit.Windows.Properties.Resources.DataContainer_MoveNextHS;
            this.btnSQL.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSQL.Location = new System.Drawing.Point(7, 4);
            this.btnSQL.Name = "btnSQL";
            this.btnSQL.Size = new System.Drawing.Size(105, 26);
            this.btnSQL.TabIndex = 0;
            this.btnSQL.Text = "　SQL実行";
            this.btnSQL.UseVisualStyleBackColor = true;
            this.btnSQL.Click += new System.EventHandler(this.btnSQL_Click);
            // 
            // btnWait
            // 
            this.btnWait.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnWait.ImageIndex = 0;
            this.btnWait.ImageList = this.imgList;
            this.btnWait.Location = new System.Drawing.Point(113, 4);
            this.btnWait.Name = "btnWait";
            this.btnWait.Size = new System.Drawing.Size(105, 26);
            this.btnWait.TabIndex = 1;
            this.btnWait.Text = "　タイマー開始";
            this.btnWait.UseVisualStyleBackColor = true;
            this.btnWait.Click += new System.EventHandler(this.btnWait_Click);
            // 
            // grpDir
            // 
            this.grpDir.Controls.Add(this.lblDirResult);
            this.grpDir.Controls.Add(this.lblDirSql);
            this.grpDir.Controls.Add(this.btnExpResult);
            this.grpDir.Controls.Add(this.btnExpSql);
            this.grpDir.Controls.Add(this.txtDirResult);
            this.grpDir.Controls.Add(this.txtDirSql);
            this.grpDir.Location = new System.Drawing.Point(5, 39);
            this.grpDir.Name = "grpDir";
            this.grpDir.Size = new System.Drawing.Size(570, 80);
            this.grpDir.TabIndex = 4;
            this.grpDir.TabStop = false;
            this.grpDir.Text = "フォルダ設定(参照のみ)";
            // 
            // lblDirResult
            // 
            this.lblDirResult.AutoSize = true;
            this.lblDirResult.Location = new System.Drawing.Point(4, 46);
            this.lblDirResult.Name = "lblDirResult";
            this.lblDirResult.Size = new System.Drawing.Size(126, 12);
            this.lblDirResult.TabIndex = 3;
            this.lblDirResult.Text = "結果が出力されるフォルダ";
            // 
            // lblDirSql
            // 
            this.lblDirSql.AutoSize = true;
            this.lblDirSql.Location = new System.Drawing.Point(16, 23);
            this.lblDirSql.Name = "lblDirSql";
            this.lblDirSql.Size = new System.Drawing.Size(114, 12);
            this.lblDirSql.TabIndex = 0;
            this.lblDirSql.Text = "SQLが存在するフォルダ";
            // 
            // btnExpResult
            // 
            this.btnExpResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExpResult.Font = new System.Drawing.Font("MS UI Gothic", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnExpResult.Location = new System.Drawing.Point(485, 43);
            this.btnExpResult.Name = "btnExpResult";
            this.btnExpResult.Size = new System.Drawing.Size(75, 20);
            this.btnExpResult.TabIndex = 5;
            this.btnExpResult.Text = "フォルダを参照";
            this.btnExpResult.Click += new System.EventHandler(this.btnExpResult_Click);
            // 
            // btnExpSql
            // 
            this.btnExpSql.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExpSql.Font = new System.Drawing.Font("MS UI Gothic", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnExpSql.Location = new System.Drawing.Point(485, 17);
            this.btnExpSql.Name = "btnExpSql";
            this.btnExpSql.Size = new System.Drawing.Size(75, 20);
            this.btnExpSql.TabIndex = 2;
            this.btnExpSql.Text = "フォルダを参照";
            this.btnExpSql.Click += new System.EventHandler(this.btnExpSql_Click);
            // 
            // txtDirResult
            // 
            this.txtDirResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDirResult.Location = new System.Drawing.Point(133, 43);
            this.txtDirResult.Name = "txtDirResult";
            this.txtDirResult.ReadOnly = true;
            this.txtDirResult.Size = new System.Drawing.Size(352, 19);
            this.txtDirResult.TabIndex = 4;
            // 
            // txtDirSql
            // 
            this.txtDirSql.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDirSql.Location = new System.Drawing.Point(133, 18);
            this.txtDirSql.Name = "txtDirSql";
            this.txtDirSql.ReadOnly = true;
            this.txtDirSql.Size = new System.Drawing.Size(352, 19);
            this.txtDirSql.TabIndex = 1;
            // 
            // pgbExec
            // 
            this.pgbExec.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pgbExec.ColorBackGround = System.Drawing.Color.White;
            this.pgbExec.ColorBarBorder = System.Drawing.Color.Lime;
            this.pgbExec.ColorBarCenter = System.Drawing.Color.White;
            this.pgbExec.ColorText = System.Drawing.Color.Gray;
            this.pgbExec.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pgbExec.Location = new System.Drawing.Point(4, 205);
            this.pgbExec.Name = "pgbExec";
            this.pgbExec.Position = 0;
            this.pgbExec.PositionMax = 100;
            this.pgbExec.PositionMin = 0;
            this.pgbExec.Size = new System.Drawing.Size(570, 20);
            this.pgbExec.SteepDistance = ((byte)(0));
            this.pgbExec.SteepWidth = ((byte)(3));
            this.pgbExec.TabIndex = 7;
            // 
            // notifyIconTray
            // 
            this.notifyIconTray.BalloonTipText = "DataUnitです";
            this.notifyIconTray.BalloonTipTitle = "DataUnit本文です";
            this.notifyIconTray.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconTray.Icon")));
            this.notifyIconTray.Text = "DataUnit";
            this.notifyIconTray.Click += new System.EventHandler(this.notifyIconTray_Click);
            // 
            // frmSql
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(578, 441);
            this.Controls.Add(this.pgbExec);
            this.Controls.Add(this.grpDir);
            this.Controls.Add(this.btnWait);
            this.Controls.Add(this.btnSQL);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.grpTimer);
            this.Controls.Add(this.lblNext);
            this.Controls.Add(this.rtxResult);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmSql";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DataUnit";
            this.Load += new System.EventHandler(this.frmSql_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSql_FormClosing);
            this.Resize += new System.EventHandler(this.frmSql_Resize);
            this.grpTimer.ResumeLayout(false);
            this.grpTimer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpan)).EndInit();
            this.grpDir.ResumeLayout(false);
            this.grpDir.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
