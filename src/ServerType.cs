/// <summary>
/// 服务器类型 of the socket connection.
/// </summary>
public enum ServerType
{
}
