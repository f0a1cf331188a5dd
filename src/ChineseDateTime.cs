using System;

/// <summary>
/// 干支历日期: 一个公历时刻(北京时间, UTC+8)的年、月、日、时四柱, 以及它的农历月日和星期。
/// 年柱在立春换, 月柱在每个"节"(立春、惊蛰、清明 ... 小寒, 太阳视黄经 315°、345°、15° ...)换,
/// 日柱在 0 点换, 子时从 23 点起且与 0 点同用当日日干(与 NativeData.GanZhiDayString 一致)。
/// 节气时刻由太阳视黄经算出(VSOP87 截断级数, 加章动与光行差), 1901-2100 年与完整 VSOP87
/// 相差不过 20 秒。
/// </summary>
public class ChineseDateTime
{
    public const string TIAN_GAN = "甲乙丙丁戊己庚辛壬癸";
    public const string DI_ZHI = "子丑寅卯辰巳午未申酉戌亥";
    private const string XING_QI = "日一二三四五六";
    private static readonly string[] YUE_MING = { "", "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
    private static readonly string[] RI_MING =
    {
        "", "初一", "初二", "初三", "初四", "初五", "初六", "初七", "初八", "初九", "初十",
        "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十",
        "廿一", "廿二", "廿三", "廿四", "廿五", "廿六", "廿七", "廿八", "廿九", "三十"
    };

    /// <summary>
    /// 一个公历年里的二十四节气, 按交节先后排列: 下标 0 是小寒(太阳视黄经 285°), 每个加 15°,
    /// 下标 2 是立春, 23 是冬至。偶数下标是"节", 奇数下标是"中气"。
    /// </summary>
    public static readonly string[] JieQiNames =
    {
        "小寒", "大寒", "立春", "雨水", "惊蛰", "春分", "清明", "谷雨", "立夏", "小满", "芒种", "夏至",
        "小暑", "大暑", "立秋", "处暑", "白露", "秋分", "寒露", "霜降", "立冬", "小雪", "大雪", "冬至"
    };

    private readonly DateTime dateTime;
    private readonly string eraYear;
    private readonly string eraMonth;
    private readonly string eraDay;
    private readonly string eraHour;

    /// <summary>
    /// 以北京时间 dateTime 建立干支日期(Kind 不论, 一律按北京时间的钟点看)。
    /// </summary>
    public ChineseDateTime(DateTime dateTime)
    {
        this.dateTime = dateTime;

        // g: 从公元 0 年小寒数起, dateTime 所在的节气序号(每年 24 个)。先用此刻的太阳黄经定位,
        // 再与 GetJieQiTime 的交节时刻比一次, 使换月恰好落在公布的那一秒。
        int n = (int)Math.Floor(Mod(SunLongitude(ToJde(dateTime)) - 285, 360) / 15);
        int year = dateTime.Year;
        if (dateTime.Month == 1 && n >= 22)
        {
            year--;
        }
        int g = year * 24 + n;
        if (dateTime.Ticks < JieQiTicks(g))
        {
            g--;
        }
        else if (dateTime.Ticks >= JieQiTicks(g + 1))
        {
            g++;
        }

        // 立春(序号 2)起算的年; 1984 年为甲子年。
        eraYear = GanZhi((int)Math.Floor((g - 2) / 24.0) - 4);
        // 节月: 2024 年立春(g = 2024*24+2, 节月号 24289)起为丙寅月(第 2 个干支)。
        eraMonth = GanZhi(g / 2 - 24287);
        // 2000-01-01 为戊午日(第 54 个干支), 730119 是它距公元 1 年 1 月 1 日的天数。
        int dayIndex = (int)(dateTime.Ticks / TimeSpan.TicksPerDay) - 730119 + 54;
        eraDay = GanZhi(dayIndex);
        // 五鼠遁: 甲己日子时为甲子, 乙庚日丙子 ...; 23 点与 0 点同为子时。
        int hourBranch = (dateTime.Hour + 1) / 2 % 12;
        eraHour = TIAN_GAN[(int)Mod(Mod(dayIndex, 10) * 2 + hourBranch, 10)].ToString() + DI_ZHI[hourBranch];
    }

    /// <summary>
    /// 公历年份。
    /// </summary>
    public int Year
    {
        get { return dateTime.Year; }
    }

    /// <summary>
    /// 星期, 如 "星期一"。
    /// </summary>
    public string ChineseWeek
    {
        get { return "星期" + XING_QI[(int)dateTime.DayOfWeek]; }
    }

    /// <summary>
    /// 建立时传入的公历时刻。
    /// </summary>
    public DateTime GetDateTime()
    {
        return dateTime;
    }

    /// <summary>
    /// 年柱(立春换年), 如 "甲辰"。
    /// </summary>
    public string GetEraYear()
    {
        return eraYear;
    }

    /// <summary>
    /// 月柱(交节换月), 如 "丙寅"。
    /// </summary>
    public string GetEraMonth()
    {
        return eraMonth;
    }

    /// <summary>
    /// 日柱(0 点换日), 如 "戊午"。
    /// </summary>
    public string GetEraDay()
    {
        return eraDay;
    }

    /// <summary>
    /// 时柱, 如 "甲子"。
    /// </summary>
    public string GetEraHour()
    {
        return eraHour;
    }

    /// <summary>
    /// 农历月日的中文写法: 格式里的 M 写成月名("正月" ... "冬月"、"腊月", 闰月前加"闰"),
    /// d 写成日名("初一" ... "三十"), 其余字符照抄。如 "Md" 得 "闰二月初五"。
    /// 超出农历可算范围(1901-02-19 至 2101-01-28)时抛 ChineseCalendarException。
    /// </summary>
    public string ToChineseString(string format)
    {
        GongNongLiZhuanHuan nongLi = new GongNongLiZhuanHuan(dateTime);
        string result = string.Empty;
        foreach (char c in format)
        {
            if (c == 'M')
            {
                result += (nongLi.IsChineseLeapMonth ? "闰" : string.Empty) + YUE_MING[nongLi.ChineseMonth] + "月";
            }
            else if (c == 'd')
            {
                result += RI_MING[nongLi.ChineseDay];
            }
            else
            {
                result += c;
            }
        }
        return result;
    }

    /// <summary>
    /// 公历 year 年第 index 个节气(见 JieQiNames)的交节时刻, 北京时间, 取到整秒。
    /// </summary>
    public static DateTime GetJieQiTime(int year, int index)
    {
        return new DateTime(JieQiTicks(year * 24 + index));
    }

    #region 天文计算

    /// <summary>
    /// 第 g 个节气(g = 年 * 24 + 序号)的北京时间, 以 DateTime 的 Ticks 计, 取到整秒。
    /// 用牛顿迭代求太阳视黄经等于 285° + 15° * 序号 的时刻。
    /// </summary>
    private static long JieQiTicks(int g)
    {
        double target = Mod(285 + 15 * (g % 24), 360);
        // 公元 1 年 1 月 1 日 0 时的儒略日为 1721425.5; 小寒约在 1 月 5 日, 其后每气约 15.2 日。
        double jde = 1721425.5 + (g / 24 - 1) * 365.2425 + 5 + (g % 24) * 15.2184;
        for (int i = 0; i < 10; i++)
        {
            double d = Mod(target - SunLongitude(jde) + 180, 360) - 180;
            jde += d * 365.2422 / 360;
            if (Math.Abs(d) < 1e-7)
            {
                break;
            }
        }
        double seconds = (jde - DeltaT(jde) / 86400 + 8 / 24.0 - 1721425.5) * 86400;
        return (long)Math.Round(seconds) * TimeSpan.TicksPerSecond;
    }

    /// <summary>
    /// 北京时间 dateTime 的力学时儒略日。
    /// </summary>
    private static double ToJde(DateTime dateTime)
    {
        double jd = 1721425.5 + dateTime.Ticks / (double)TimeSpan.TicksPerDay - 8 / 24.0;
        return jd + DeltaT(jd) / 86400;
    }

    /// <summary>
    /// 力学时与世界时之差 ΔT(秒)。1900-2005 按实测值每 10 年插值, 2005-2150 用 Espenak-Meeus
    /// 式, 其余年份用长期抛物线 -20 + 32u²。
    /// </summary>
    private static double DeltaT(double jd)
    {
        double y = 2000 + (jd - 2451545) / 365.25;
        if (y >= 1900 && y < 2005)
        {
            int i = (int)((y - 1900) / 10);
            return DELTA_T[i] + (DELTA_T[i + 1] - DELTA_T[i]) * (y - 1900 - i * 10) / 10;
        }
        if (y >= 2005 && y < 2050)
        {
            double t = y - 2000;
            return 62.92 + 0.32217 * t + 0.005589 * t * t;
        }
        double u = (y - 1820) / 100;
        if (y >= 2050 && y < 2150)
        {
            return -20 + 32 * u * u - 0.5628 * (2150 - y);
        }
        return -20 + 32 * u * u;
    }

    // 1900, 1910 ... 2010 年的 ΔT(秒)
    private static readonly double[] DELTA_T =
    {
        -2.72, 10.46, 21.16, 24.02, 24.33, 29.15, 33.15, 40.18, 50.54, 56.86, 63.83, 66.07
    };

    /// <summary>
    /// 力学时儒略日 jde 时太阳的视黄经(度): 地球日心黄经(VSOP87 截断)加 180°, 转到 FK5,
    /// 加黄经章动, 减光行差。
    /// </summary>
    private static double SunLongitude(double jde)
    {
        double tau = (jde - 2451545) / 365250;
        double l = (Series(L0, tau) + tau * (Series(L1, tau) + tau * (Series(L2, tau)
            + tau * (Series(L3, tau) + tau * Series(L4, tau))))) / 1e8;
        double t = tau * 10;
        double omega = (125.04452 - 1934.136261 * t) * Math.PI / 180;
        double ls = (280.4665 + 36000.7698 * t) * Math.PI / 180;
        double lm = (218.3165 + 481267.8813 * t) * Math.PI / 180;
        double m = (357.52911 + 35999.05029 * t) * Math.PI / 180;
        // 章动(角秒)
        double nutation = -17.20 * Math.Sin(omega) - 1.32 * Math.Sin(2 * ls) - 0.23 * Math.Sin(2 * lm)
            + 0.21 * Math.Sin(2 * omega);
        // 日地距离(天文单位), 只用于光行差
        double r = 1.00014 - 0.01671 * Math.Cos(m) - 0.00014 * Math.Cos(2 * m);
        return Mod(l * 180 / Math.PI + 180 + (-0.09033 + nutation - 20.4898 / r) / 3600, 360);
    }

    private static double Series(double[] terms, double tau)
    {
        double sum = 0;
        for (int i = 0; i < terms.Length; i += 3)
        {
            sum += terms[i] * Math.Cos(terms[i + 1] + terms[i + 2] * tau);
        }
        return sum;
    }

    // VSOP87D 地球日心黄经的主要各项 A, B, C(A 以 1e-8 弧度计, 项 = A cos(B + C τ), τ 为儒略千年),
    // 取到 1900-2100 年误差约 1 角秒(约合 20 秒时间)为止。
    private static readonly double[] L0 =
    {
        175347046, 0, 0, 3341656, 4.6692568, 6283.07585, 34894, 4.6261, 12566.1517, 3497, 2.7441, 5753.3849,
        3418, 2.8289, 3.5231, 3136, 3.6277, 77713.7715, 2676, 4.4181, 7860.4194, 2343, 6.1352, 3930.2097,
        1324, 0.7425, 11506.7698, 1273, 2.0371, 529.691, 1199, 1.1096, 1577.3435, 990, 5.233, 5884.927,
        902, 2.045, 26.298, 857, 3.508, 398.149, 780, 1.179, 5223.694, 753, 2.533, 5507.553,
        505, 4.583, 18849.228, 492, 4.205, 775.523, 357, 2.92, 0.067, 317, 5.849, 11790.629,
        284, 1.899, 796.298, 271, 0.315, 10977.079, 243, 0.345, 5486.778, 206, 4.806, 2544.314,
        205, 1.869, 5573.143, 202, 2.458, 6069.777, 156, 0.833, 213.299, 132, 3.411, 2942.463,
        126, 1.083, 20.775, 115, 0.645, 0.98, 103, 0.636, 4694.003, 102, 0.976, 15720.839,
        102, 4.267, 7.114, 99, 6.21, 2146.17, 98, 0.68, 155.42, 86, 5.98, 161000.69,
        85, 1.3, 6275.96, 85, 3.67, 71430.7, 80, 1.81, 17260.15, 79, 3.04, 12036.46,
        75, 1.76, 5088.63, 74, 3.5, 3154.69, 74, 4.68, 801.82, 70, 0.83, 9437.76,
        62, 3.98, 8827.39, 61, 1.82, 7084.9, 57, 2.78, 6286.6, 56, 4.39, 14143.5,
        56, 3.47, 6279.55, 52, 0.19, 12139.55, 52, 1.33, 1748.02, 51, 0.28, 5856.48,
        49, 0.49, 1194.45, 41, 5.37, 8429.24, 41, 2.4, 19651.05, 39, 6.17, 10447.39,
        37, 6.04, 10213.29, 37, 2.57, 1059.38, 36, 1.71, 2352.87, 36, 1.78, 6812.77,
        33, 0.59, 17789.85, 30, 0.44, 83996.85, 30, 2.74, 1349.87, 25, 3.16, 4690.48
    };

    private static readonly double[] L1 =
    {
        628331966747, 0, 0, 206059, 2.678235, 6283.07585, 4303, 2.6351, 12566.1517, 425, 1.59, 3.523
    };
    private static readonly double[] L2 = { 52919, 0, 0, 8720, 1.0721, 6283.0758, 309, 0.867, 12566.152 };
    private static readonly double[] L3 = { 289, 5.844, 6283.076, 35, 0, 0 };
    private static readonly double[] L4 = { 114, 3.142, 0 };

    #endregion

    private static string GanZhi(int index)
    {
        int i = (int)Mod(index, 60);
        return TIAN_GAN[i % 10].ToString() + DI_ZHI[i % 12];
    }

    private static double Mod(double x, double m)
    {
        return x - m * Math.Floor(x / m);
    }
}
