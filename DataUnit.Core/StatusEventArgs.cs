using System;

namespace DataUnit.Core
{
  /// <summary>
  /// Statusイベント用デリゲートのためのクラス
  /// </summary>
  public class StatusEventArgs : EventArgs
  {   
    /// <summary>
    /// SQL総数
    /// </summary>
    public int AllCount;

    /// <summary>
    /// 現在の処理数
    /// </summary>
    public int CurrentCount;

    /// <summary>
    /// ステータスメッセージ
    /// </summary>
    public string Message;

    /// <summary>
    /// ステータスの種類
    /// </summary>
    public StatusKind Kind;
  }
}
