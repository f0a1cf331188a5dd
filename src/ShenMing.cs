/// <summary>
/// 神明: 祈福台上可以供奉的一尊神 (BlessTowerHelper.DaoJiaoShenMingDic)。
/// </summary>
public class ShenMing
{
    /// <summary>图标名, 即神明代码, 如 "4001"</summary>
    public string icon { get; set; }
    /// <summary>是否道家, 否则为佛家</summary>
    public bool IsDao { get; set; }
    /// <summary>名称</summary>
    public string name { get; set; }
    /// <summary>保佑方向</summary>
    public string type { get; set; }
    /// <summary>简介</summary>
    public string desc { get; set; }

    public ShenMing(string icon, bool IsDao, string name, string type, string desc)
    {
        this.icon = icon;
        this.IsDao = IsDao;
        this.name = name;
        this.type = type;
        this.desc = desc;
    }
}
