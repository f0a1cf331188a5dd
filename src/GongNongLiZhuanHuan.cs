using System;
using System.Globalization;

/// <summary>
/// 公历与农历互转(农历年 1901-2100, 即公历 1901-02-19 至 2101-01-28), 并给出这一天的
/// 生肖和年、月、日三柱。生肖与年柱一样在立春换年, 月柱在交节时换(见 ChineseDateTime)。
/// 超出范围或农历日期不存在时抛 ChineseCalendarException。
/// </summary>
public class GongNongLiZhuanHuan
{
    private const string SHENG_XIAO = "鼠牛虎兔龙蛇马羊猴鸡狗猪";
    private const string DI_ZHI = "子丑寅卯辰巳午未申酉戌亥";
    private static readonly ChineseLunisolarCalendar calendar = new ChineseLunisolarCalendar();

    private readonly ChineseDateTime ganZhi;

    /// <summary>
    /// 由公历日期(可带时刻)求农历。
    /// </summary>
    public GongNongLiZhuanHuan(DateTime date)
    {
        if (date < calendar.MinSupportedDateTime || date > calendar.MaxSupportedDateTime)
        {
            throw new ChineseCalendarException("公历日期超出农历可算范围: " + date.ToString("yyyy-MM-dd"));
        }
        Date = date;
        ChineseYear = calendar.GetYear(date);
        int month = calendar.GetMonth(date);
        int leapMonth = calendar.GetLeapMonth(ChineseYear);
        IsChineseLeapMonth = month == leapMonth;
        // 有闰月的年, 闰月及其后各月的序号比月份数大 1。
        ChineseMonth = leapMonth > 0 && month >= leapMonth ? month - 1 : month;
        ChineseDay = calendar.GetDayOfMonth(date);
        ganZhi = new ChineseDateTime(date);
    }

    /// <summary>
    /// 由农历年月日求公历: month 为 1-12, isLeapMonth 表示是否为该月之后的闰月。
    /// </summary>
    public GongNongLiZhuanHuan(int year, int month, int day, bool isLeapMonth)
    {
        if (year < 1901 || year > 2100 || month < 1 || month > 12)
        {
            throw new ChineseCalendarException(string.Format("农历日期超出范围: {0}年{1}月", year, month));
        }
        int leapMonth = calendar.GetLeapMonth(year);
        if (isLeapMonth && leapMonth != month + 1)
        {
            throw new ChineseCalendarException(string.Format("农历{0}年没有闰{1}月", year, month));
        }
        int index = isLeapMonth || (leapMonth > 0 && month >= leapMonth) ? month + 1 : month;
        if (day < 1 || day > calendar.GetDaysInMonth(year, index))
        {
            throw new ChineseCalendarException(
                string.Format("农历{0}年{1}{2}月没有{3}日", year, isLeapMonth ? "闰" : "", month, day));
        }
        Date = calendar.ToDateTime(year, index, day, 0, 0, 0, 0);
        ChineseYear = year;
        ChineseMonth = month;
        ChineseDay = day;
        IsChineseLeapMonth = isLeapMonth;
        ganZhi = new ChineseDateTime(Date);
    }

    /// <summary>
    /// 公历日期(由农历建立时为当日 0 点)。
    /// </summary>
    public DateTime Date { get; private set; }

    /// <summary>
    /// 农历年(正月初一换年)。
    /// </summary>
    public int ChineseYear { get; private set; }

    /// <summary>
    /// 农历月 1-12; 闰月与它前面的月同号, 由 IsChineseLeapMonth 区分。
    /// </summary>
    public int ChineseMonth { get; private set; }

    /// <summary>
    /// 农历日 1-30。
    /// </summary>
    public int ChineseDay { get; private set; }

    /// <summary>
    /// 是否闰月。
    /// </summary>
    public bool IsChineseLeapMonth { get; private set; }

    /// <summary>
    /// 生肖序号 1-12(1 为鼠), 按立春换年, 与 GanZhiYearString 的地支对应。
    /// </summary>
    public int Animal
    {
        get { return DI_ZHI.IndexOf(GanZhiYearString[1]) + 1; }
    }

    /// <summary>
    /// 生肖名, 如 "龙"。
    /// </summary>
    public string AnimalString
    {
        get { return SHENG_XIAO[Animal - 1].ToString(); }
    }

    /// <summary>
    /// 年柱(立春换年), 如 "甲辰"。
    /// </summary>
    public string GanZhiYearString
    {
        get { return ganZhi.GetEraYear(); }
    }

    /// <summary>
    /// 月柱(交节换月), 如 "丙寅"。
    /// </summary>
    public string GanZhiMonthString
    {
        get { return ganZhi.GetEraMonth(); }
    }

    /// <summary>
    /// 日柱, 如 "戊午"。
    /// </summary>
    public string GanZhiDayString
    {
        get { return ganZhi.GetEraDay(); }
    }
}
