/*
 * Windows entry point that loads the settings and hands their Config to frmSql; Application.Run
 * returns once frmSql closes, and only then is the owner form disposed, which is never shown here.
 */
using System;
using System.Windows.Forms;
using DataUnit.Core;

namespace DataUnit.Windows
{
    static class Program
    {
        /// <summary>
        /// 設定ファイル（省略時はカレントの DataUnit.xml）を読み込み、frmSql を表示する。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Host host = new Host(args.Length > 0 ? args[0] : "DataUnit.xml");
            host.ReadConfig();
            Application.EnableVisualStyles();
            // frmSql は閉じる際に Owner を再表示するため、表示しないオーナーを渡す。
            using (Form owner = new Form())
            {
                Application.Run(new frmSql(host.Config) { Owner = owner });
            }
        }
    }
}
