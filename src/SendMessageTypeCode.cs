/// <summary>
/// 聊天室操作: the ChildCode of the requests under OperationCode.SendMessageCode, and of every
/// socket reply.
/// </summary>
public enum SendMessageTypeCode
{
    SendMessage = 1,
    GetMessage = 2,
    GetMessageMambers = 3,
}
