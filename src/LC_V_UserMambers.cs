using System;

/// <summary>
/// 我的用户 (GetMyMambers) 的一个。
/// </summary>
public class LC_V_UserMambers
{
    /// <summary>用户 Id</summary>
    public int Id { get; set; }
    /// <summary>昵称</summary>
    public string NickName { get; set; }
    /// <summary>头像</summary>
    public string HeadIcon { get; set; }
    /// <summary>手机号</summary>
    public string Telephone { get; set; }
    /// <summary>注册时间</summary>
    public DateTime RegisterDate { get; set; }
}
