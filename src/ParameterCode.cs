/// <summary>
/// 聊天室的参数: the keys of a chat room request's ReturnData; 4 is the plate, 5 the message type.
/// </summary>
public enum ParameterCode
{
    UserId = 0,
    Key = 1,
    Message = 2,
    PageIndex = 3,
}
