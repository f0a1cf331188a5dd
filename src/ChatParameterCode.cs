/// <summary>
/// 咨询聊天的参数: the keys of a consultation request's ReturnData. DeviceNumber carries the plate.
/// </summary>
public enum ChatParameterCode
{
    UserId = 0,
    OrderNumber = 1,
    Message = 2,
    PageIndex = 3,
    DeviceNumber = 4,
    MessageType = 5,
}
