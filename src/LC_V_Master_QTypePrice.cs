/// <summary>
/// 某问题类型下的一位大师和价格。
/// </summary>
public class LC_V_Master_QTypePrice
{
    /// <summary>价格 Id</summary>
    public int PriceId { get; set; }
    /// <summary>大师 Id</summary>
    public int MasterId { get; set; }
    /// <summary>大师的用户 Id</summary>
    public int MasterUserId { get; set; }
    /// <summary>名字</summary>
    public string MasterName { get; set; }
    /// <summary>头像</summary>
    public string MasterIcon { get; set; }
    /// <summary>身份: 0 新晋, 1 高级, 2 资深</summary>
    public int MasterIdentity { get; set; }
    /// <summary>评分</summary>
    public double Score { get; set; }
    /// <summary>擅长, 逗号分隔</summary>
    public string Skill { get; set; }
    /// <summary>点评</summary>
    public string Comment { get; set; }
    /// <summary>订单数</summary>
    public int OrderNumber { get; set; }
    /// <summary>关注数</summary>
    public int FollowNumber { get; set; }
    /// <summary>回复用时合计, 分钟</summary>
    public int ReplySpeed { get; set; }
    /// <summary>互动问答价格</summary>
    public int HdPrice { get; set; }
    /// <summary>互动问答接单已满</summary>
    public bool IsOrderTakingHd { get; set; }
    /// <summary>即时咨询接单已满</summary>
    public bool IsOrderTakingJs { get; set; }
}
