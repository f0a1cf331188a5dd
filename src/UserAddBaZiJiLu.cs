using System.Collections.Generic;

/// <summary>
/// 八字记录的一页 (bz/GetUserAddBaZi)。
/// </summary>
public class UserAddBaZiJiLu
{
    /// <summary>记录</summary>
    public List<BaZiJiLuShuJu> BZSJ { get; set; }
    /// <summary>总页数</summary>
    public int ZYS { get; set; }
}
