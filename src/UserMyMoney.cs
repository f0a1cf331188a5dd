using System;

/// <summary>
/// 余额和分享客信息 (GetMyMoney, tg/GetSpreadInfo)。
/// </summary>
public class UserMyMoney
{
    /// <summary>总余额</summary>
    public decimal AllMoney { get; set; }
    /// <summary>可提现</summary>
    public decimal CanMoney { get; set; }
    /// <summary>不可提现</summary>
    public decimal CanNotMoney { get; set; }
    /// <summary>冻结</summary>
    public decimal FrozenMoney { get; set; }
    /// <summary>限额</summary>
    public decimal LimitMoney { get; set; }
    /// <summary>团队奖励</summary>
    public decimal TeamReward { get; set; }
    /// <summary>团队消费</summary>
    public decimal TeamSpend { get; set; }
    /// <summary>已提现合计</summary>
    public decimal TotalTackMoney { get; set; }
    /// <summary>团队冻结</summary>
    public decimal FrozenTeamMoney { get; set; }
    /// <summary>分享客等级: 0 注册会员, 1 店长, 2 经理, 3 合伙人</summary>
    public int Grade { get; set; }
    /// <summary>等级到期时间</summary>
    public DateTime ExpireTime { get; set; }
    /// <summary>是否首次开通</summary>
    public bool IsFirstGrade { get; set; }
}
