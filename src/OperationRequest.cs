using System.Collections.Generic;

/// <summary>
/// socket请求: sent to the chat socket as JSON.
/// </summary>
public class OperationRequest
{
    public int MainCode { get; set; }
    public int ChildCode { get; set; }
    public Dictionary<int, object> ReturnData { get; set; }
}
