/// <summary>
/// socket回复: a message from the chat socket; ReturnData is JSON text.
/// </summary>
public class OperationResponse
{
    public int MainCode { get; set; }
    public int ChildCode { get; set; }
    public string ReturnData { get; set; }
}
