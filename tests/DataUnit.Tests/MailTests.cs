/*
 * Checks the mail side of a run by reading delivered messages back as files from the local mail
 * folder. It covers recipients, attachments and the text view, SMTP login over TLS, and a POP3
 * login before sending. Run snapshots the folder before a check, counts only files that appear
 * during it, and keys each one by the script name in its encoded subject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using DataUnit.Core;
using Xunit;

namespace DataUnit.Tests
{
  /// <summary>Mail through the SMTP and POP3 servers of stubs/, started by .ci/run.</summary>
  public class MailTests
  {
    const string NamesSql = "select name from du_items";
    static readonly string Maildir = Path.Combine(TestSupport.Root(), ".run", "mail", "new");
    static readonly string PopLog = Path.Combine(TestSupport.Root(), ".run", "pop3", "log.txt");

    /// <summary>Cc and Bcc stay unset, as in a settings file without them.</summary>
    static Config MailConfig(MailAuth auth, string password)
    {
      Config config = TestSupport.NewConfig("items.sql", TestSupport.ItemsSql, "names.sql", NamesSql);
      Mail mail = config.MailConfig;
      mail.IsSend = true;
      mail.AuthType = auth;
      mail.SmtpServer = "localhost";
      mail.SmtpPort = 2525;
      mail.SmtpUser = "dataunit";
      mail.SmtpPassword = password;
      mail.PopServer = "localhost";
      mail.From = "dataunit@localhost";
      mail.To = "to1@localhost,to2@localhost";
      mail.Title = "データ確認：";
      mail.Body = "本文です。";
      mail.IsFileNameAddToTitle = true;
      mail.CanAddSqlToBody = true;
      return config;
    }

    static string[] Mails()
    {
      // Before the first delivery the folder may not exist yet, which counts as no mail.
      return Directory.Exists(Maildir) ? Directory.GetFiles(Maildir) : new string[0];
    }

    /// <summary>Runs the check and returns the mails it delivered, by the file name in their subject.</summary>
    static Dictionary<string, string> Run(Config config, List<StatusKind> kinds)
    {
      string[] before = Mails();
      Host host = new Host(config);
      host.Status += (sender, e) => kinds.Add(e.Kind);
      host.CheckData();
      Encoding jis = Encoding.GetEncoding("iso-2022-jp");
      // The subject must be the ISO-2022-JP base64 encoded word of the title followed by the
      // script name; First throws for a mail that matches neither name, and ToDictionary throws if
      // one script gets two mails.
      return Mails().Except(before).Select(File.ReadAllText).ToDictionary(
        text => new[] { "items", "names" }.First(name => text.Contains("Subject: =?iso-2022-jp?B?" + Convert.ToBase64String(jis.GetBytes("データ確認：" + name)) + "?=")));
    }

    [Fact]
    public void EachCsvGoesToEveryRecipientWithTheSqlInTheTextView()
    {
      Config config = MailConfig(MailAuth.None, "");
      config.MailConfig.Cc = "cc1@localhost; cc2@localhost";
      config.MailConfig.Bcc = "bcc1@localhost bcc2@localhost";
      Dictionary<string, string> mails = Run(config, new List<StatusKind>());

      Assert.Equal(2, mails.Count);
      foreach (string name in mails.Keys)
      {
        string mail = mails[name];
        // To is split at commas, Cc at semicolons and Bcc at spaces, and all six addresses must
        // appear in the X-RcptTo line in that order.
        Assert.Contains("X-RcptTo: to1@localhost, to2@localhost, cc1@localhost, cc2@localhost, bcc1@localhost, bcc2@localhost", mail);
        string csv = Assert.Single(Directory.GetFiles(config.OutputPath, name + "_*.csv"));
        Assert.Contains("attachment; filename=" + Path.GetFileName(csv), mail);
        Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(csv)).Substring(0, 40), mail);
        // The text view is the part running from the iso-2022-jp charset up to the next boundary.
        string textView = mail.Substring(mail.IndexOf("charset=iso-2022-jp"));
        textView = textView.Substring(0, textView.IndexOf("--boundary"));
        // For items only the first 16 characters, "select id, name,", are sought, because the
        // Japanese literal after them would not appear as such in iso-2022-jp text.
        Assert.Contains(name == "items" ? TestSupport.ItemsSql.Substring(0, 16) : NamesSql, textView);
      }
    }

    /// <summary>The server offers AUTH only after STARTTLS, with the certificate that .ci/run made for it.</summary>
    [Theory]
    [InlineData("secret", true)]
    [InlineData("wrong", false)]
    public void SmtpAuthLogsInOverTlsWithTheUserAndPassword(string password, bool delivered)
    {
      string certificate = new X509Certificate(Path.Combine(TestSupport.Root(), ".run", "smtp.crt")).GetCertHashString();
      // This callback is process-wide and stays set after this test; it accepts only the
      // certificate made for the server.
      ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) => cert.GetCertHashString() == certificate;
      Config config = MailConfig(MailAuth.Smtp, password);
      List<StatusKind> kinds = new List<StatusKind>();
      if (delivered)
      {
        Assert.Equal(2, Run(config, kinds).Count);
      }
      else
      {
        string[] before = Mails();
        // With the wrong password the check throws, no mail file appears, and End is never raised.
        Assert.ThrowsAny<Exception>(() => Run(config, kinds));
        Assert.Equal(before, Mails());
      }
      Assert.Equal(delivered, kinds.Contains(StatusKind.End));
    }

    [Fact]
    public void PopBeforeSmtpLogsInToThePop3ServerFirst()
    {
      int logins = File.ReadAllLines(PopLog).Count(line => line.Contains("Login: user=<dataunit>"));

      Assert.Equal(2, Run(MailConfig(MailAuth.PopBefore, "secret"), new List<StatusKind>()).Count);

      // Two mails give two more POP3 logins for dataunit in the server log, one login per mail
      // sent.
      Assert.Equal(logins + 2, File.ReadAllLines(PopLog).Count(line => line.Contains("Login: user=<dataunit>")));
    }
  }
}
