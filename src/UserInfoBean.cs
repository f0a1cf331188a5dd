/// <summary>
/// 用户资料 (GetUserInfo)。
/// </summary>
public class UserInfoBean
{
    /// <summary>用户 Id</summary>
    public int UserId { get; set; }
    /// <summary>昵称</summary>
    public string NickName { get; set; }
    /// <summary>手机号</summary>
    public string Telephone { get; set; }
    /// <summary>头像: 网址, 或 PicHead 里的图名</summary>
    public string HeadIcon { get; set; }
    /// <summary>性别: 1 男, 2 女</summary>
    public int Gender { get; set; }
    /// <summary>元宝</summary>
    public int Yuanbao { get; set; }
    /// <summary>佣金</summary>
    public decimal Commission { get; set; }
    /// <summary>会员数 1</summary>
    public int MemberNumber1 { get; set; }
    /// <summary>会员数 2</summary>
    public int MemberNumber2 { get; set; }
    /// <summary>是否会员</summary>
    public bool IsVip { get; set; }
    /// <summary>今天是否已签到</summary>
    public bool IsSign { get; set; }
    /// <summary>大师状态: 0 未申请, 1 审核中, 其他为大师</summary>
    public int IsMaster { get; set; }
    /// <summary>分享客等级</summary>
    public int Grade { get; set; }
    /// <summary>大师 Id, 不是大师时为 0</summary>
    public int MasterId { get; set; }
    /// <summary>是否绑定 QQ</summary>
    public bool IsBindQQ { get; set; }
    /// <summary>是否绑定微信</summary>
    public bool IsBindWx { get; set; }
    /// <summary>互动问答是否接单已满</summary>
    public bool IsOrderTakingHd { get; set; }
    /// <summary>即时咨询是否接单已满</summary>
    public bool IsOrderTakingJs { get; set; }
}
