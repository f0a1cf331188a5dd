/// <summary>
/// 聊天室成员。
/// </summary>
public class ChatRoomMamber
{
    /// <summary>用户 Id</summary>
    public int UserId { get; set; }
    /// <summary>头像</summary>
    public string HeadIcon { get; set; }
}
