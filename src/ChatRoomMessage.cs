using System;

/// <summary>
/// 聊天室的一条消息。
/// </summary>
public class ChatRoomMessage
{
    /// <summary>发送人 Id</summary>
    public int Sender { get; set; }
    /// <summary>类型: 0 文字, 其他为图片 (base64)</summary>
    public int MsgType { get; set; }
    /// <summary>内容</summary>
    public string Message { get; set; }
    /// <summary>发送时间</summary>
    public DateTime SendTime { get; set; }
}
