using System;
using System.Collections.Generic;

/// <summary>
/// 一个聊天室: 板块、成员、未读数和一页消息。
/// </summary>
public class ChatRoomMessageKey
{
    /// <summary>聊天室 Key, 咨询时为订单号</summary>
    public string MessageKey { get; set; }
    /// <summary>板块, 见 PlateEnumCode</summary>
    public string Plate { get; set; }
    /// <summary>订单类型: 1 互动问答, 2 即时咨询</summary>
    public int SecondType { get; set; }
    /// <summary>创建人 Id</summary>
    public int CreateUserId { get; set; }
    /// <summary>创建时间</summary>
    public DateTime CreateTime { get; set; }
    /// <summary>过期时间</summary>
    public DateTime ExpireTime { get; set; }
    /// <summary>成员</summary>
    public List<ChatRoomMamber> Mambers { get; set; }
    /// <summary>未读数</summary>
    public int UnreadNumber { get; set; }
    /// <summary>最后一条消息</summary>
    public ChatRoomMessage LastMessage { get; set; }
    /// <summary>这一页的消息</summary>
    public List<ChatRoomMessage> chatRoomMessages { get; set; }
    /// <summary>总页数</summary>
    public int allPage { get; set; }
}
