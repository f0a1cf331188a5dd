using System;

/// <summary>
/// 对大师的一条评价。
/// </summary>
public class LC_V_Master_Comment
{
    /// <summary>评价人 Id</summary>
    public int UserId { get; set; }
    /// <summary>评价人昵称</summary>
    public string NickName { get; set; }
    /// <summary>评价人头像</summary>
    public string HeadIcon { get; set; }
    /// <summary>时间</summary>
    public DateTime CreateTime { get; set; }
    /// <summary>购买的问题类型</summary>
    public string QuestionType { get; set; }
    /// <summary>内容</summary>
    public string Comment { get; set; }
}
