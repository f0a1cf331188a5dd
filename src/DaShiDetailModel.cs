using System;
using System.Collections.Generic;

/// <summary>
/// 大师详情 (MasterHelper.DaShiDetail)。
/// </summary>
public class DaShiDetailModel
{
    /// <summary>大师 Id</summary>
    public int MasterId { get; set; }
    /// <summary>大师的用户 Id</summary>
    public int MasterUserId { get; set; }
    /// <summary>名字</summary>
    public string MasterName { get; set; }
    /// <summary>头像</summary>
    public string MasterIcon { get; set; }
    /// <summary>照片</summary>
    public string MasterPhoto { get; set; }
    /// <summary>简介</summary>
    public string MasterIntro { get; set; }
    /// <summary>身份: 0 新晋, 1 高级, 2 资深</summary>
    public int MasterIdentity { get; set; }
    /// <summary>擅长, 逗号分隔</summary>
    public string Skill { get; set; }
    /// <summary>点评</summary>
    public string Comment { get; set; }
    /// <summary>入驻时间</summary>
    public DateTime CreateTime { get; set; }
    /// <summary>入驻前的从业年数</summary>
    public int WorkYear { get; set; }
    /// <summary>平均回复用时, 分钟</summary>
    public int ReplySpeed { get; set; }
    /// <summary>订单数</summary>
    public int OrderNumber { get; set; }
    /// <summary>关注数</summary>
    public int FollowNumber { get; set; }
    /// <summary>我关注他的记录 Id, 0 为未关注</summary>
    public int FollowId { get; set; }
    /// <summary>评价数</summary>
    public int CommentNumber { get; set; }
    /// <summary>评分</summary>
    public double Score { get; set; }
    /// <summary>解答质量</summary>
    public double ScoreQuality { get; set; }
    /// <summary>服务态度</summary>
    public double ScoreAttitude { get; set; }
    /// <summary>回复速度</summary>
    public double ScoreReply { get; set; }
    /// <summary>最近的评价</summary>
    public List<LC_V_Master_Comment> lC_V_Master_Comments { get; set; }
    /// <summary>服务价格</summary>
    public List<LC_V_Master_Price> lC_V_Master_Prices { get; set; }
}
