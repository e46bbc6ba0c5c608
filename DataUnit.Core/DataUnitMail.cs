using System;
using System.Text;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.IO;
using System.Text.RegularExpressions;
using System.Data;

namespace DataUnit.Core
{
  /// <summary>
  /// 認証方法
  /// </summary>
  public enum MailAuth
  {
    /// <summary>認証なし</summary>
    None,
    /// <summary>SMTPによる認証</summary>
    Smtp,
    /// <summary>POP before SMTP認証</summary>
    PopBefore,
  }
  /// <summary>
  /// メール送信用クラス
  /// </summary>
  public class Mail
  {
    /// <summary>Log4Net使用時のロガー</summary>
    private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    #region "プロパティ"
    /// <summary>
    /// メール認証の有無
    /// </summary>
    private MailAuth _authType;
    /// <summary>
    /// メール認証の有無
    /// </summary>
    public MailAuth AuthType
    {
      get { return _authType; }
      set { _authType = value; }
    }

    /// <summary> メールの本文 </summary>
    private string _body;
    /// <summary> メールの本文 </summary>
    public string Body
    {
      get { return _body; }
      set
      {
        // Trims the text, then turns every line break into CRLF: "a\nb\r\nc" becomes
        // "a\r\nb\r\nc". A null value throws here, and so do the other trimming setters.
        _body = value.Trim().Replace("\r\n", "\n").Replace("\n", "\r\n");
      }
    }

    /// <summary> メールの送信者 </summary>
    private string _from;
    /// <summary> メールの送信者 </summary>
    public string From
    {
      get { return _from; }
      set { _from = value.Trim(); }
    }

    /// <summary> SMTP認証時に使用するメールの送信者のパスワード </summary>
    private string _smtpPassword;
    /// <summary> SMTP認証時に使用するメールの送信者のパスワード </summary>
    public string SmtpPassword
    {
      get { return _smtpPassword; }
      set { _smtpPassword = value.Trim(); }
    }

    /// <summary> メールを送信する際に使用するSMTPサーバー </summary>
    private string _smtpServer;
    /// <summary> メールを送信する際に使用するSMTPサーバー </summary>
    public string SmtpServer
    {
      get { return _smtpServer; }
      set { _smtpServer = value.Trim(); }
    }

    /// <summary> 認証時に使用するユーザー名 </summary>
    private string _smtpUser;
    /// <summary> 認証時に使用するユーザー名 </summary>
    public string SmtpUser
    {
      get { return _smtpUser; }
      set { _smtpUser = value.Trim(); }
    }

    /// <summary> メールを送信する際に使用するSMTPポート番号 </summary>
    private int _smtpPort;
    /// <summary> メールを送信する際に使用するSMTPポート番号 </summary>
    public int SmtpPort
    {
      get { return _smtpPort; }
      set { _smtpPort = value; }
    }

    /// <summary> POP before SMTP認証の場合に使用するPOPサーバ </summary>
    private string _popServer;
    /// <summary> POP before SMTP認証の場合に使用するPOPサーバ </summary>
    public string PopServer
    {
      get { return _popServer; }
      set { _popServer = value.Trim(); }
    }

    /// <summary> メールのタイトル </summary>
    private string _title;
    /// <summary> メールのタイトル </summary>
    public string Title
    {
      get { return _title; }
      set { _title = value.Trim(); }
    }

    /// <summary> メールのタイトルに添付ファイル名を付ける（true だったら付ける、false だったら付けない） </summary>
    private bool _isFileNameAddToTitle;
    /// <summary> メールのタイトルに添付ファイル名を付ける（true だったら付ける、false だったら付けない） </summary>
    public bool IsFileNameAddToTitle
    {
      get { return _isFileNameAddToTitle; }
      set { _isFileNameAddToTitle = value; }
    }

    /// <summary> メールの本文に実行したSQLを追記する（true だったら付ける、false だったら付けない） </summary>
    private bool _canAddSqlToBody;
    /// <summary> メールの本文に実行したSQLを追記する（true だったら付ける、false だったら付けない） </summary>
    public bool CanAddSqlToBody
    {
      get { return _canAddSqlToBody; }
      set { _canAddSqlToBody = value; }
    }

    /// <summary> メールの受信者（TO） </summary>
    private string _to;
    /// <summary> メールの受信者（TO） </summary>
    public string To
    {
      get { return _to; }
      set { _to = value.Trim(); }
    }

    /// <summary> メールの受信者に対して同じメールを送るアドレス（CC） </summary>
    private string _cc;
    /// <summary> メールの受信者に対して同じメールを送るアドレス（CC） </summary>
    public string Cc
    {
      get { return _cc; }
      set { _cc = value.Trim(); }
    }

    /// <summary> メールの受信者に対して同じメールを送るアドレス（BCC） </summary>
    private string _bcc;
    /// <summary> メールの受信者に対して同じメールを送るアドレス（BCC） </summary>
    public string Bcc
    {
      get { return _bcc; }
      set { _bcc = value.Trim(); }
    }

    /// <summary> メールを送信する（true なら送信する） </summary>
    private bool _isSend = false;
    /// <summary> メールを送信する（true なら送信する） </summary>
    public bool IsSend
    {
      get { return _isSend; }
      set { _isSend = value; }
    }
    #endregion

    #region "メソッド"
    /// <summary>
    /// メール送信
    /// </summary>
    public void Send(string attachFilePath, string fileName, string sql)
    {
      _logger.Info(string.Format("メール送信開始[{0}]", fileName));
      try
      {
        //SmtpClientのインスタンスを作成
        SmtpClient smtp = new SmtpClient(_smtpServer, _smtpPort);
        if (_authType == MailAuth.Smtp)
        {
          //SMTPサーバー認証
          smtp.Credentials = new NetworkCredential(_smtpUser, _smtpPassword);
          // The user name and password are sent only after STARTTLS has encrypted the connection.
          smtp.EnableSsl = true;
        }
        else if (_authType == MailAuth.PopBefore)
        {
          //POP before SMTP認証
          ConnectPopServer();
        }
        using (MailMessage mess = CreateMailMessage(attachFilePath, fileName, sql))
        {
          smtp.Send(mess);
        }
      }
      catch (Exception ex)
      {
        _logger.Error("メール送信エラー", ex);
        throw;
      }
    }

    /// <summary>
    /// メールメッセージの作成
    /// </summary>
    /// <param name="attachFilePath">添付ファイルのパス</param>
    /// <param name="fileName">添付ファイル名</param>
    /// <param name="sql">ファイルに対応するSQL文</param>
    private MailMessage CreateMailMessage(string attachFilePath, string fileName, string sql)
    {
      //MailMessageのインスタンスを作成
      MailMessage mess = new MailMessage();
      // iso-2022-jpでエンコードする設定
      Encoding encoding = Encoding.GetEncoding("iso-2022-jp");
      // タイトルのエンコードをして設定
      string title = _title;
      if (_isFileNameAddToTitle)
      {
        // Only the part of the file name before the first dot is added, with no separator: title
        // "Check" and file "users.sql" give "Checkusers".
        title = title + fileName.Split('.')[0];
      }
      // The subject is encoded by hand as an RFC 2047 B-word: =?iso-2022-jp?B?<base64>?=.
      title = System.Convert.ToBase64String(encoding.GetBytes(title));
      mess.Subject = string.Format("=?{0}?B?{1}?=", encoding.BodyName, title);
      mess.Body = _body;
      //SQL文をメールの本文に記載する
      if (_canAddSqlToBody)
      {
        mess.Body = mess.Body + "\r\n" + sql;
      }
      //本文添付ファイルを作成
      AlternateView alternateView = AlternateView.CreateAlternateViewFromString(mess.Body, encoding, "text/plain");
      // iso-2022-jp is a 7-bit encoding, so the text view is sent without transfer encoding.
      alternateView.TransferEncoding = System.Net.Mime.TransferEncoding.SevenBit;
      mess.AlternateViews.Add(alternateView);
      //送信者を設定する
      mess.From = new MailAddress(_from);

      //受信者を設定する
      SetMailAddress(mess.To, _to);
      //CCを設定する
      SetMailAddress(mess.CC, _cc);
      //BCCを設定する
      SetMailAddress(mess.Bcc, _bcc);

      //添付ファイルを作成
      Attachment attach = new Attachment(attachFilePath);
      mess.Attachments.Add(attach); 
      return mess;
    }

    /// <summary>
    /// メールアドレスを設定する
    /// </summary>
    /// <param name="mailObjects">設定するメールコレクションオブジェクト</param>
    /// <param name="mailString">メールアドレス（複数はカンマ、セミコロンかブランクで区切り）</param>
    private static void SetMailAddress(MailAddressCollection mailObjects, string mailString)
    {
      string[] mailAddress = Regex.Split(mailString ?? "", ",|;|\\s");
      foreach (string s in mailAddress)
      {
        if (0 < s.Trim().Length)
        {
          mailObjects.Add(new MailAddress(s));
        }
      }
    }

    /// <summary>
    /// POPサーバにユーザ認証を通す（POP before SMTP認証用）
    /// </summary>
    private void ConnectPopServer()
    {
      // Closing the client also closes its stream, so the reader and writer need no closing.
      using (TcpClient popClient = new TcpClient())
      {
        //10秒のタイムアウト
        popClient.ReceiveTimeout = 10000;
        popClient.SendTimeout = 10000;
        // Port 110 is fixed, the plain POP3 port. Only the server name comes from the settings.
        popClient.Connect(_popServer, 110);

        //ネットワークストリームを取得
        StreamWriter popWriter = new StreamWriter(popClient.GetStream());
        StreamReader popReader = new StreamReader(popClient.GetStream());

        #region "ユーザ認証　サーバ接続"
        //接続時の挨拶を読む
        _logger.Debug("POP-接続レスポンス:" + popReader.ReadLine());
        //ユーザ名を指定
        popWriter.WriteLine("USER " + _smtpUser);
        popWriter.Flush();
        // Each reply is only logged and never checked, so a rejected login does not stop the send.
        _logger.Debug("POP-USERレスポンス:" + popReader.ReadLine());


        //パスワードを指定
        popWriter.WriteLine("PASS " + _smtpPassword);
        popWriter.Flush();
        _logger.Debug("POP-PASSレスポンス:" + popReader.ReadLine());

        //STATを発行、取得できる情報はないがPOPサーバ認証できるかのテスト
        popWriter.WriteLine("STAT");
        popWriter.Flush();
        _logger.Debug("POP-STATレスポンス:" + popReader.ReadLine());

        //QUITを発行
        popWriter.WriteLine("QUIT");
        popWriter.Flush();
        _logger.Debug("POP-QUITレスポンス:" + popReader.ReadLine());
        #endregion
      }
    }
    #endregion
  }
}
