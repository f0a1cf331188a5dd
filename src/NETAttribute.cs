namespace BDFramework.Mgr
{
    /// <summary>
    /// 网络消息处理类的标记 of the NetMessageProcessing manager.
    /// </summary>
    public class NETAttribute : ManagerAtrribute
    {
    }
}
