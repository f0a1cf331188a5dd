/// <summary>
/// 起名: 用户填写的条件。
/// </summary>
public class QMUserInputData
{
    /// <summary>姓氏</summary>
    public NamingXingShiBean XS { get; set; }
    /// <summary>性别: 1 男, 2 女</summary>
    public int XB { get; set; }
    /// <summary>字数: 1 单字, 2 双字, 0 不限</summary>
    public int ZS { get; set; }
    /// <summary>指定的字, 没有时为 null</summary>
    public NamingNameBean DZ { get; set; }
    /// <summary>出生日期</summary>
    public DateTimeEntity CSRQ { get; set; }
}
