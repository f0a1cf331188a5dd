/// <summary>
/// socket操作码: the MainCode of the chat requests that are not a consultation's (SendMessageCode),
/// and the ChildCode of a consultation's requests, whose MainCode is PlateEnumCode.Master.
/// </summary>
public enum OperationCode
{
    SendMessageCode = 1,
    SendMessage = 2,
    PageChatMessage = 3,
    ReadMessage = 4,
}
