/*
 * Reads an SQLite database through Mono.Data.Sqlite to serve lunar-calendar, region, naming,
 * almanac, bazi, number-reading and bone-weight lookups. Each public method creates its own
 * SQLiteHelper in a using block, runs its query (AddBeiXuanDan runs up to three) and maps the rows
 * it reads onto result objects or plain values. The helper is disposed when the method returns.
 * Text inputs pass through EscapeSqlText and comma-separated inputs through ToSqlInList before
 * they are joined into query text. Most single-object lookups keep the last row read and return
 * null when nothing matches, list lookups return empty lists, and the calendar helpers fall back
 * to fixed numbers.
 */
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Holds no state. Every member is static and builds its own SQLiteHelper, so no helper instance is
/// shared between calls and calls do not depend on each other's order.
/// </summary>
public class DbData
{
    #region 获取年月天的数据,计算对应的月和日
    /// <summary>
    /// 农历检查 计算年
    /// </summary>
    /// <param name="Y"></param>
    /// <returns></returns>
    public static int GetRunNianCount(int Y)
    {
        // Counts the rows of LC_T_RL_RunNian whose nian is at most Y, so the result is how many
        // listed years fall at or before Y. A Y below every stored year gives 0.
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // Y goes in as bare digit text. The text keys elsewhere in this class are passed
            // already escaped and wrapped in single quotes.
            SqliteDataReader reader = sqliteDBHelper.ReadTable("LC_T_RL_RunNian", new string[] { "COUNT(*) AS nCount" }, new string[] { "nian" }, new string[] { "<=" }, new string[] { Y.ToString() });
            while (reader.Read())
            {
                // COUNT(*) produces one row, so the loop body runs once and returns. Leaving the
                // using block through return still disposes the helper.
                return reader.GetInt32(reader.GetOrdinal("nCount"));
            }
        }
        // Reached only when the reader yields no row at all.
        return 0;
    }
    /// <summary>
    /// 获取是否有闰月
    /// </summary>
    /// <param name="Y"></param>
    /// <returns></returns>
    public static int GetIsRunYue(int Y)
    {
        // Looks up the year's packed month data in LC_T_RL_NongLi. shuju is hexadecimal text
        // parsed with Convert.ToInt32(..., 16), and a non-hex value makes that call throw
        // FormatException.
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ReadTable("LC_T_RL_NongLi", new string[] { "shuju" }, new string[] { "nian" }, new string[] { "=" }, new string[] { Y.ToString() });
            while (reader.Read())
            {
                // Masking with 0b01111 keeps bits 0 to 3, so the result lies between 0 and 15. For
                // example, a shuju of "1A" (26, binary 11010) gives 10. Bit 4 is read by
                // GetRunYueDays, and the bits above it are read by GetYueDays.
                return (Convert.ToInt32(reader.GetString(reader.GetOrdinal("shuju")), 16) & 0b01111)//获取闰月 因为第0位的bit的上一个bit是是否是大月(30天)
                ;
            }
        }
        // A year absent from the table reports 0, the same value a stored year with all four low
        // bits clear reports.
        return 0;
    }
    /// <summary>
    /// 获取闰月的天数
    /// </summary>
    /// <param name="Y"></param>
    /// <returns></returns>
    public static int GetRunYueDays(int Y)
    {
        // Reads the same shuju row as GetIsRunYue but tests a different bit, so both methods must
        // agree on one bit layout.
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ReadTable("LC_T_RL_NongLi", new string[] { "shuju" }, new string[] { "nian" }, new string[] { "=" }, new string[] { Y.ToString() });
            while (reader.Read())
            {
                // 0b010000 is 16, bit 4 alone. For example, "1A" (26) has bit 4 set and gives 30
                // days, while "0A" (10) does not and gives 29.
                int retInt = Convert.ToInt32(reader.GetString(reader.GetOrdinal("shuju")), 16) & 0b010000;//获取闰月 因为第0位的bit的上一个bit是是否是大月(30天)
                if (retInt != 0)
                {
                    return 30;
                }
                else
                {
                    return 29;
                }
            }
        }
        // A missing year defaults to 30 here, whereas GetIsRunYue defaults to 0.
        return 30;
    }
    /// <summary>
    /// 获取农历非闰年每月的数据 
    /// </summary>
    /// <param name="Y"></param>
    /// <param name="M"></param>
    /// <returns></returns>
    public static int GetYueDays(int Y, int M)
    {
        // Returns the length of ordinary month M of year Y, taken from one bit of the same packed
        // shuju value the two methods above use.
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ReadTable("LC_T_RL_NongLi", new string[] { "shuju" }, new string[] { "nian" }, new string[] { "=" }, new string[] { Y.ToString() });
            while (reader.Read())
            {
                // The mask is a zero followed by seventeen ones, so it keeps bits 0 to 16 and
                // drops everything higher.
                int dayAndYueData = Convert.ToInt32(reader.GetString(reader.GetOrdinal("shuju")), 16) & 0b011111111111111111;//获取大小月数据
                // Month M maps to bit 17 - M. M = 1 reads bit 16 and M = 12 reads bit 5, so the
                // ordinary months sit above the five low bits that hold the extra-month data. M =
                // 13 would land on bit 4, the extra-month size bit.
                int indexIndex = 17 - M;
                // C# uses only the low five bits of a shift count, so an M outside the month range
                // does not throw here but tests some other bit. For example, dayAndYueData =
                // 0x10000 has only bit 16 set, so month 1 gives 30 and months 2 to 12 give 29.
                int datatestNum = 1 << indexIndex;
                if ((dayAndYueData & datatestNum) == 0)//查看该年农历每个月 是否是大月 小月
                {
                    //按照写入oracle的格式 小月是0
                    return 29;
                }
                else
                {
                    return 30;
                }
            }
        }
        // A missing year falls back to 30 days.
        return 30;
    }
    /// <summary>
    /// 获取节气每月的天数
    /// </summary>
    /// <param name="Y"></param>
    /// <param name="M"></param>
    /// <returns></returns>
    public static int GetJieQiLiYueDays(int Y, int M)
    {
        // The position of a character in this string is its value: '0' to '9' are 0 to 9 and 'a'
        // to 'z' are 10 to 35. For example, 'u' is 30 and 't' is 29.
        string dayRule = "0123456789abcdefghijklmnopqrstuvwxyz";
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // LC_T_RL_JieQiLi stores one character per month for each year, not bit-packed hex
            // like LC_T_RL_NongLi.
            SqliteDataReader reader = sqliteDBHelper.ReadTable("LC_T_RL_JieQiLi", new string[] { "shuju" }, new string[] { "nian" }, new string[] { "=" }, new string[] { Y.ToString() });
            while (reader.Read())
            {
                // The month character is taken at M - 1, so M = 1 reads the first character. An M
                // beyond the string's length throws IndexOutOfRangeException.
                string rule4JieQi = reader.GetString(reader.GetOrdinal("shuju"));
                // IndexOf is case-sensitive, so an uppercase letter or any character not in
                // dayRule yields -1 rather than a day count.
                return dayRule.IndexOf(rule4JieQi[M - 1]);
            }
        }
        // A missing year falls back to 30.
        return 30;
    }
    /// <summary>
    /// 获取节假日的日期 a.所属的农历月 b.日期（）
    /// </summary>
    /// <param name="Y"></param>
    /// <returns></returns>
    public static Dictionary<int, DateTime> GetJieJiaRiRiQi(int Y)
    {
        // Keys are the lx values read from the rows. Dictionary.Add throws ArgumentException when
        // two rows of the same year share an lx, so each lx may appear at most once per year.
        Dictionary<int, DateTime> retDic = new Dictionary<int, DateTime>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ReadTable("LC_T_RL_JieJiaRi", new string[] { "lx", "sj" }, new string[] { "nian" }, new string[] { "=" }, new string[] { Y.ToString() });
            while (reader.Read())
            {
                int lx = reader.GetInt32(reader.GetOrdinal("lx"));//写入数据的时候是1-12
                string jiejiariStr = reader.GetString(reader.GetOrdinal("sj"));
                // Convert.ToDateTime parses sj with the current culture, so the stored text must
                // be in a form that culture reads, or FormatException is thrown.
                retDic.Add(lx, Convert.ToDateTime(jiejiariStr));
            }
        }
        // The dictionary is empty when the year has no rows.
        return retDic;
    }
    /// <summary>
    /// 获取节假日的日期 
    /// </summary>
    /// <param name="JRN">年份列表</param>
    /// <param name="JRY">月份列表</param>
    /// <returns></returns>
    public static List<GuoJiaFaDingJIaRi> GetGuoJiaFaDingJIaRi(string JRN, string JRY)
    {
        // Returns every holiday row whose JRN is in the JRN list and whose JRY is in the JRY list.
        // Both arguments are comma-separated lists, for example "1,2".
        List<GuoJiaFaDingJIaRi> retList = new List<GuoJiaFaDingJIaRi>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // Both lists go through ToSqlInList. A null or empty argument comes back unchanged,
            // leaving nothing between the brackets of its IN clause.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_GuoJiaFaDingJiaRi WHERE JRN IN(" + ToSqlInList(JRN) + ") AND JRY IN (" + ToSqlInList(JRY) + ")");
            while (reader.Read())
            {
                retList.Add(new GuoJiaFaDingJIaRi
                {
                    JRN = reader.GetInt32(reader.GetOrdinal("JRN")),
                    JRY = reader.GetInt32(reader.GetOrdinal("JRY")),
                    JRR = reader.GetInt32(reader.GetOrdinal("JRR")),
                    JRMC = reader.GetString(reader.GetOrdinal("JRMC")),
                    JRZT = reader.GetInt32(reader.GetOrdinal("JRZT")),
                });
            };
        }
        // Rows appear in whatever order the query returns them. The list is empty when nothing
        // matches.
        return retList;
    }
    #endregion

    #region 获取地址相关信息
    /// <summary>
    /// 查询备选地址列表（省  市  区  村）
    /// </summary>
    /// <param name="fbm">父编码 0 为省</param>
    /// <returns></returns>
    public static List<AddressInfoBean> GetPlace(string fbm)
    {
        // Lists the entries whose fbm equals the given code. Each returned bm is the code to pass
        // back as fbm to fetch the level below it.
        List<AddressInfoBean> List = new List<AddressInfoBean>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // fbm goes to the helper exactly as given. It is not escaped or quoted here, unlike
            // the surname in GetXingShiInfoByXing.
            SqliteDataReader reader = sqliteDBHelper.ReadTable("LC_T_DiQuZuoBiao", new string[] { "bm", "mc", "jd", "wd" }, new string[] { "fbm" }, new string[] { "=" }, new string[] { fbm });
            while (reader.Read())
            {
                List.Add(new AddressInfoBean
                {
                    bm = reader.GetString(reader.GetOrdinal("bm")),
                    mc = reader.GetString(reader.GetOrdinal("mc")),
                    jd = reader.GetString(reader.GetOrdinal("jd")),
                    wd = reader.GetString(reader.GetOrdinal("wd")),
                });
            }
            // Returning inside the using block still disposes the helper. An fbm with no children
            // yields an empty list.
            return List;
        }
    }
    #endregion

    #region 取名相关接口
    /// <summary>
    /// 查询姓氏数据
    /// </summary>
    /// <param name="xingshi">姓</param>
    /// <returns></returns>
    public static NamingXingShiBean GetXingShiInfoByXing(string xingshi)
    {
        // Stays null unless a row matches, so callers must check for null before use.
        NamingXingShiBean retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // The surname is escaped and wrapped in single quotes before it reaches the helper.
            // For example, a'b is sent as 'a''b'.
            SqliteDataReader reader = sqliteDBHelper.ReadTable("LC_T_QM_XingShi", new string[] { "ID", "BH", "XS", "WX", "YD", "PYDYD", "PYBDYD", "SM", "YM", "JS" }, new string[] { "XS" }, new string[] { "=" }, new string[] { "'" + EscapeSqlText(xingshi) + "'" });
            while (reader.Read())
            {
                // Each row read overwrites retEntity, so when XS is duplicated the last row read
                // wins.
                retEntity = new NamingXingShiBean()
                {
                    ID = reader.GetInt32(reader.GetOrdinal("ID")),
                    BH = reader.GetInt32(reader.GetOrdinal("BH")),
                    XS = reader.GetString(reader.GetOrdinal("XS")),
                    WX = reader.GetString(reader.GetOrdinal("WX")),
                    YD = reader.GetInt32(reader.GetOrdinal("YD")),
                    PYDYD = reader.GetString(reader.GetOrdinal("PYDYD")),
                    PYBDYD = reader.GetString(reader.GetOrdinal("PYBDYD")),
                    SM = reader.GetString(reader.GetOrdinal("SM")),
                    YM = reader.GetString(reader.GetOrdinal("YM")),
                    JS = reader.GetString(reader.GetOrdinal("JS")),
                };
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 查询名字信息
    /// </summary>
    /// <param name="DZ">名字</param>
    /// <returns></returns>
    public static NamingNameBean GetNameInfoByUserInput(string DZ)
    {
        // Looks up a single character row in LC_T_QM_ZiDian by exact match on HZ. It returns null
        // when none matches, and the last row read wins when several do.
        NamingNameBean retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_QM_ZiDian WHERE HZ = '" + EscapeSqlText(DZ) + "'");
            while (reader.Read())
            {
                // Uses the same column-to-field mapping as GetMingZiList and GetQianHouBiZuHeInfo.
                // A column added to NamingNameBean has to be read in all three places.
                retEntity = new NamingNameBean()
                {
                    HZ = reader.GetString(reader.GetOrdinal("HZ")),
                    BH = reader.GetInt32(reader.GetOrdinal("BH")),
                    WX = reader.GetString(reader.GetOrdinal("WX")),
                    SD = reader.GetInt32(reader.GetOrdinal("SD")),
                    XB = reader.GetInt32(reader.GetOrdinal("XB")),
                    PYDYD = reader.GetString(reader.GetOrdinal("PYDYD")),
                    PYBDYD = reader.GetString(reader.GetOrdinal("PYBDYD")),
                    SM = reader.GetString(reader.GetOrdinal("SM")),
                    YM = reader.GetString(reader.GetOrdinal("YM")),
                    JS = reader.GetString(reader.GetOrdinal("JS")),
                    JD = reader.GetString(reader.GetOrdinal("JD")),
                    MR = reader.GetString(reader.GetOrdinal("MR")),
                    WZ = reader.GetInt32(reader.GetOrdinal("WZ")),
                    ZY = reader.GetInt32(reader.GetOrdinal("ZY")),
                    BZH = reader.GetString(reader.GetOrdinal("BZH")),
                    BZHQ = reader.GetString(reader.GetOrdinal("BZHQ")),
                    BZHH = reader.GetString(reader.GetOrdinal("BZHH")),
                    FG = reader.GetString(reader.GetOrdinal("FG")),
                    QW = reader.GetString(reader.GetOrdinal("QW")),
                    WEN = reader.GetString(reader.GetOrdinal("WEN")),
                };
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 查询声母数据
    /// </summary>
    /// <returns></returns>
    public static List<NamingShengMuBean> GetShengMuData()
    {
        // Reads the whole LC_T_QM_ShengMu table and maps only its SM column, so other columns, if
        // any, are ignored.
        List<NamingShengMuBean> retEntityList = new List<NamingShengMuBean>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ReadFullTable("LC_T_QM_ShengMu");
            while (reader.Read())
            {
                retEntityList.Add(new NamingShengMuBean()
                {
                    SM = reader.GetString(reader.GetOrdinal("SM"))
                });
            }
        }
        return retEntityList;
    }
    /// <summary>
    /// 查询韵母数据
    /// </summary>
    /// <returns></returns>
    public static List<NamingYunMuBean> GetYunMuData()
    {
        // Reads the whole LC_T_QM_YunMu table and keeps only YM.
        List<NamingYunMuBean> retEntityList = new List<NamingYunMuBean>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ReadFullTable("LC_T_QM_YunMu");
            while (reader.Read())
            {
                retEntityList.Add(new NamingYunMuBean()
                {
                    YM = reader.GetString(reader.GetOrdinal("YM"))
                });
            }
        }
        return retEntityList;
    }
    /// <summary>
    /// 查询名字列表
    /// </summary>
    /// <returns></returns>
    public static List<NamingNameBean> GetMingZiList(string bzhSM, string bzhYM, int XB, int ZY)
    {
        // Filters LC_T_QM_ZiDian by exclusion lists and by sex and ZY code, returning every
        // matching character row.
        List<NamingNameBean> retEntityList = new List<NamingNameBean>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // bzhSM and bzhYM are comma lists excluded with NOT IN. XB and ZY must match exactly,
            // or the row must store 0, which matches any value. For example, XB = 1 keeps rows
            // with XB 1 or 0 and drops XB 2. Being ints, XB and ZY enter the text as bare digits.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery(string.Format("SELECT * FROM LC_T_QM_ZiDian WHERE SM NOT IN ({0}) AND YM NOT IN ({1})  AND (XB = {2} OR XB = 0) AND (ZY = {3} OR ZY = 0)", ToSqlInList(bzhSM), ToSqlInList(bzhYM), XB, ZY));
            while (reader.Read())
            {
                // Produces one bean per matching row, with no ORDER BY, so the order is whatever
                // the query yields.
                retEntityList.Add(new NamingNameBean()
                {
                    HZ = reader.GetString(reader.GetOrdinal("HZ")),
                    BH = reader.GetInt32(reader.GetOrdinal("BH")),
                    WX = reader.GetString(reader.GetOrdinal("WX")),
                    SD = reader.GetInt32(reader.GetOrdinal("SD")),
                    XB = reader.GetInt32(reader.GetOrdinal("XB")),
                    PYDYD = reader.GetString(reader.GetOrdinal("PYDYD")),
                    PYBDYD = reader.GetString(reader.GetOrdinal("PYBDYD")),
                    SM = reader.GetString(reader.GetOrdinal("SM")),
                    YM = reader.GetString(reader.GetOrdinal("YM")),
                    JS = reader.GetString(reader.GetOrdinal("JS")),
                    JD = reader.GetString(reader.GetOrdinal("JD")),
                    MR = reader.GetString(reader.GetOrdinal("MR")),
                    WZ = reader.GetInt32(reader.GetOrdinal("WZ")),
                    ZY = reader.GetInt32(reader.GetOrdinal("ZY")),
                    BZH = reader.GetString(reader.GetOrdinal("BZH")),
                    BZHQ = reader.GetString(reader.GetOrdinal("BZHQ")),
                    BZHH = reader.GetString(reader.GetOrdinal("BZHH")),
                    FG = reader.GetString(reader.GetOrdinal("FG")),
                    QW = reader.GetString(reader.GetOrdinal("QW")),
                    WEN = reader.GetString(reader.GetOrdinal("WEN"))
                });
            }
        }
        return retEntityList;
    }
    /// <summary>
    /// 查询名字信息
    /// </summary>
    /// <param name="BZHHZ">前后辈名(用,分割)</param>
    /// <returns></returns>
    public static List<NamingNameBean> GetQianHouBiZuHeInfo(string BZHHZ)
    {
        // Fetches the dictionary rows for every character in the comma-separated BZHHZ, built into
        // an IN list by ToSqlInList.
        List<NamingNameBean> retEntityList = new List<NamingNameBean>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // IN matches each stored row once, so a character listed twice in BZHHZ does not
            // duplicate its row. A character missing from the table is simply absent, so the
            // result can be shorter than the input and need not follow its order.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_QM_ZiDian WHERE HZ IN(" + ToSqlInList(BZHHZ) + ")");
            while (reader.Read())
            {
                retEntityList.Add(new NamingNameBean()
                {
                    HZ = reader.GetString(reader.GetOrdinal("HZ")),
                    BH = reader.GetInt32(reader.GetOrdinal("BH")),
                    WX = reader.GetString(reader.GetOrdinal("WX")),
                    SD = reader.GetInt32(reader.GetOrdinal("SD")),
                    XB = reader.GetInt32(reader.GetOrdinal("XB")),
                    PYDYD = reader.GetString(reader.GetOrdinal("PYDYD")),
                    PYBDYD = reader.GetString(reader.GetOrdinal("PYBDYD")),
                    SM = reader.GetString(reader.GetOrdinal("SM")),
                    YM = reader.GetString(reader.GetOrdinal("YM")),
                    JS = reader.GetString(reader.GetOrdinal("JS")),
                    JD = reader.GetString(reader.GetOrdinal("JD")),
                    MR = reader.GetString(reader.GetOrdinal("MR")),
                    WZ = reader.GetInt32(reader.GetOrdinal("WZ")),
                    ZY = reader.GetInt32(reader.GetOrdinal("ZY")),
                    BZH = reader.GetString(reader.GetOrdinal("BZH")),
                    BZHQ = reader.GetString(reader.GetOrdinal("BZHQ")),
                    BZHH = reader.GetString(reader.GetOrdinal("BZHH")),
                    FG = reader.GetString(reader.GetOrdinal("FG")),
                    QW = reader.GetString(reader.GetOrdinal("QW")),
                    WEN = reader.GetString(reader.GetOrdinal("WEN"))
                });
            }
        }
        return retEntityList;
    }
    /// <summary>
    /// 查询声调数据
    /// </summary>
    /// <returns></returns>
    public static List<NamingShengDiaoBean> GetShengDiaoData()
    {
        // Reads the whole LC_T_QM_ShengDiao table. Each row becomes four integers: DSZ, XSSD, MSD1
        // and MSD2.
        List<NamingShengDiaoBean> retEntityList = new List<NamingShengDiaoBean>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ReadFullTable("LC_T_QM_ShengDiao");
            while (reader.Read())
            {
                // All four columns are read with GetInt32, so each must hold a value that reads as
                // an integer.
                retEntityList.Add(new NamingShengDiaoBean()
                {
                    DSZ = reader.GetInt32(reader.GetOrdinal("DSZ")),
                    XSSD = reader.GetInt32(reader.GetOrdinal("XSSD")),
                    MSD1 = reader.GetInt32(reader.GetOrdinal("MSD1")),
                    MSD2 = reader.GetInt32(reader.GetOrdinal("MSD2"))
                });
            }
        }
        return retEntityList;
    }
    /// <summary>
    /// 查询有调谐音数据
    /// </summary>
    /// <returns></returns>
    public static List<NamingYouDiaoXieYinBean> GetYouDiaoXieYinData()
    {
        // Reads every HZ/PY pair from LC_T_QM_YouDiaoXieYin with no filter.
        List<NamingYouDiaoXieYinBean> retEntityList = new List<NamingYouDiaoXieYinBean>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ReadFullTable("LC_T_QM_YouDiaoXieYin");
            while (reader.Read())
            {
                retEntityList.Add(new NamingYouDiaoXieYinBean()
                {
                    HZ = reader.GetString(reader.GetOrdinal("HZ")),
                    PY = reader.GetString(reader.GetOrdinal("PY"))
                });
            }
        }
        return retEntityList;
    }
    /// <summary>
    /// 查询无调谐音数据
    /// </summary>
    /// <returns></returns>
    public static List<NamingWuDiaoXieYinBean> GetWuDiaoXIeYinData()
    {
        // Same shape as GetYouDiaoXieYinData but reads LC_T_QM_WuDiaoXieYin.
        List<NamingWuDiaoXieYinBean> retEntityList = new List<NamingWuDiaoXieYinBean>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ReadFullTable("LC_T_QM_WuDiaoXieYin");
            while (reader.Read())
            {
                retEntityList.Add(new NamingWuDiaoXieYinBean()
                {
                    HZ = reader.GetString(reader.GetOrdinal("HZ")),
                    PY = reader.GetString(reader.GetOrdinal("PY"))
                });
            }
        }
        return retEntityList;
    }
    /// <summary>
    /// 加入备选单
    /// </summary>
    /// <returns></returns>
    public static int AddBeiXuanDan(string XS, string MZ, string SR, int BH, int XB, string PY, string YYJS, string BHJS, string JS, string JD, string MR)
    {
        // Returns 3 when the list already holds 30 or more rows, 2 when the same surname and name
        // are already stored, 1 when the insert affected a row, and 0 otherwise. The checks run in
        // that order, so a full list reports 3 even for a duplicate name.
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // The 30-row cap counts the whole table, not rows per surname.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT COUNT(*) AS NUM FROM LC_T_QM_BeiXuanDan");
            while (reader.Read())
            {
                if (reader.GetInt32(reader.GetOrdinal("NUM")) >= 30)
                {
                    return 3;
                }
            }
            bool isSameName = false;
            // The duplicate check uses the surname and name together, with MZ compared against
            // column HZ. The same name under a different surname is therefore still accepted.
            SqliteDataReader reader2 = sqliteDBHelper.ExecuteQuery("SELECT COUNT(*) AS NUM FROM LC_T_QM_BeiXuanDan WHERE XS = '" + EscapeSqlText(XS) + "' AND HZ = '" + EscapeSqlText(MZ) + "'");
            while (reader2.Read())
            {
                // COUNT(*) returns a single row, so isSameName ends up reflecting that one count.
                if (reader2.GetInt32(reader2.GetOrdinal("NUM")) > 0)
                {
                    isSameName = true;
                }
                else
                {
                    isSameName = false;
                }
            }
            if (!isSameName)
            {
                // Values are positional with no column names, so their order must follow the
                // table's columns: NULL for ID first, then XS, MZ, SR, BH, XB, PY, YYJS, BHJS, JS,
                // JD and MR. GetBeiXuanDanList reads MZ back from HZ and PY from PYDYD. Text
                // values are escaped and quoted, while ints go in as bare digits.
                return sqliteDBHelper.InsertValues("LC_T_QM_BeiXuanDan", new string[]{
                    "NULL",
                    "'" + EscapeSqlText(XS) + "'",
                    "'" + EscapeSqlText(MZ) + "'",
                    "'" + EscapeSqlText(SR) + "'",
                    BH.ToString(),
                    XB.ToString(),
                    "'" + EscapeSqlText(PY) + "'",
                    "'" + EscapeSqlText(YYJS) + "'",
                    "'" + EscapeSqlText(BHJS) + "'",
                    "'" + EscapeSqlText(JS) + "'",
                    "'" + EscapeSqlText(JD) + "'",
                    "'" + EscapeSqlText(MR) + "'",
                }).RecordsAffected > 0 ? 1 : 0;
            }
            else
            {
                // An existing surname-and-name pair is reported without inserting anything.
                return 2;
            }
        }
    }
    /// <summary>
    /// 获取备选单列表
    /// </summary>
    /// <returns></returns>
    public static List<NamingBeiXuanDanBean> GetBeiXuanDanList()
    {
        // Reads every stored shortlist row. The list is empty when nothing has been added.
        List<NamingBeiXuanDanBean> retEntity = new List<NamingBeiXuanDanBean>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ReadFullTable("LC_T_QM_BeiXuanDan");
            while (reader.Read())
            {
                // The column names differ from the bean's: HZ fills MZ and PYDYD fills PY,
                // mirroring the positions AddBeiXuanDan writes them to.
                retEntity.Add(new NamingBeiXuanDanBean()
                {
                    ID = reader.GetInt32(reader.GetOrdinal("ID")),
                    XS = reader.GetString(reader.GetOrdinal("XS")),
                    MZ = reader.GetString(reader.GetOrdinal("HZ")),
                    SR = reader.GetString(reader.GetOrdinal("SR")),
                    BH = reader.GetInt32(reader.GetOrdinal("BH")),
                    XB = reader.GetInt32(reader.GetOrdinal("XB")),
                    PY = reader.GetString(reader.GetOrdinal("PYDYD")),
                    YYJS = reader.GetString(reader.GetOrdinal("YYJS")),
                    BHJS = reader.GetString(reader.GetOrdinal("BHJS")),
                    JS = reader.GetString(reader.GetOrdinal("JS")),
                    JD = reader.GetString(reader.GetOrdinal("JD")),
                    MR = reader.GetString(reader.GetOrdinal("MR"))
                });
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 删除备选单
    /// </summary>
    /// <param name="ID">编号</param>
    /// <returns></returns>
    public static bool DeleteBeiXuanDanList(int ID)
    {
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // The DELETE runs through ExecuteQuery, and RecordsAffected on the returned reader
            // gives the number of rows it removed. ID is an int, so it enters the text as digits.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery(string.Format("DELETE FROM LC_T_QM_BeiXuanDan WHERE ID = {0}", ID));
            // An ID that matches no row gives false.
            return (reader.RecordsAffected > 0) ? true : false;
        }
    }
    #endregion

    #region 获取火历相关信息
    /// <summary>
    /// 获取黄黑道列表
    /// </summary>
    /// <param name="YDZ">月地支</param>
    /// <param name="RDZ">日地支</param>
    /// <returns></returns>
    public static HuangHeiDao GetHuangHeiDao(string YDZ, string RDZ)
    {
        // Looks up the row for a month branch and a day branch. The last matching row wins, and
        // null means no match.
        HuangHeiDao retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_HL_HuangHeiDao WHERE YDZ = '" + EscapeSqlText(YDZ) + "' AND RDZ = '" + EscapeSqlText(RDZ) + "'");
            while (reader.Read())
            {
                retEntity = new HuangHeiDao()
                {
                    xs = reader.GetString(reader.GetOrdinal("XS")),
                    js = reader.GetString(reader.GetOrdinal("JS"))
                };
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 获取二十八星秀
    /// </summary>
    /// <param name="RDZ">日地支</param>
    /// <param name="XQ">星曜</param>
    /// <returns></returns>
    public static ErBaXiu GetErBaXiu(string RDZ, string XQ)
    {
        // Keyed on the day branch and XQ. It returns null when no row matches.
        ErBaXiu retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_HL_ErBaXingXiu WHERE RDZ = '" + EscapeSqlText(RDZ) + "' AND XQ = '" + EscapeSqlText(XQ) + "'");
            while (reader.Read())
            {
                retEntity = new ErBaXiu()
                {
                    xx = reader.GetString(reader.GetOrdinal("XX")),
                    js = reader.GetString(reader.GetOrdinal("JS"))
                };
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 获取每日宜忌
    /// </summary>
    /// <param name="YDZ">月地支</param>
    /// <param name="RGZ">日干支</param>
    /// <returns></returns>
    public static YiJiContent GetDayYiJi(string YDZ, string RGZ)
    {
        // Returns YS and JS exactly as stored. GetAllYiJi reads the same table and splits the same
        // columns into arrays.
        YiJiContent retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_RL_YiJiNeiRong WHERE YDZ = '" + EscapeSqlText(YDZ) + "' AND RGZ = '" + EscapeSqlText(RGZ) + "'");
            while (reader.Read())
            {
                retEntity = new YiJiContent()
                {
                    ys = reader.GetString(reader.GetOrdinal("YS")),
                    js = reader.GetString(reader.GetOrdinal("JS"))
                };
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 获取所有宜忌内容
    /// </summary>
    /// <returns></returns>
    public static List<YiJiAllData> GetAllYiJi()
    {
        // Loads all of LC_T_RL_YiJiNeiRong at once, one entry per stored row.
        List<YiJiAllData> retEntity = new List<YiJiAllData>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_RL_YiJiNeiRong");
            while (reader.Read())
            {
                // YS and JS are split on commas with empty entries removed, so "a,,b," becomes
                // ["a","b"] and an empty column becomes an empty array.
                retEntity.Add(new YiJiAllData
                {
                    YDZ = reader.GetString(reader.GetOrdinal("YDZ")),
                    RGZ = reader.GetString(reader.GetOrdinal("RGZ")),
                    YS = reader.GetString(reader.GetOrdinal("YS")).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries),
                    JS = reader.GetString(reader.GetOrdinal("JS")).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries),
                });
            }
        }
        return retEntity;

    }
    /// <summary>
    /// 获取宜忌解释
    /// </summary>
    /// <param name="yjType">宜忌列表</param>
    /// <returns></returns>
    public static Dictionary<string, string> GetYiJiJieShi(string yjType)
    {
        // yjType is a comma list turned into an IN list by ToSqlInList. Items with no stored
        // explanation are absent from the dictionary, so lookups by its indexer throw
        // KeyNotFoundException for them, while TryGetValue does not.
        Dictionary<string, string> retEntity = new Dictionary<string, string>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            //LC_T_RL_YiJiJieShi
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_RL_YiJiJieShi WHERE YJ IN (" + ToSqlInList(yjType) + ")");
            while (reader.Read())
            {
                // Dictionary.Add throws ArgumentException if the table holds two rows with the
                // same YJ.
                retEntity.Add(reader.GetString(reader.GetOrdinal("YJ")), reader.GetString(reader.GetOrdinal("JS")));
            }
        }
        return retEntity;

    }
    /// <summary>
    /// 获取日冲
    /// </summary>
    /// <param name="RDZ">日地支</param>
    /// <returns></returns>
    public static RiChong GetRiChong(string RDZ)
    {
        // Keyed only on the day branch, so each branch is expected to have one row. The last row
        // read wins.
        RiChong retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_HL_RiChong WHERE RDZ = '" + EscapeSqlText(RDZ) + "'");
            while (reader.Read())
            {
                retEntity = new RiChong()
                {
                    rc = reader.GetString(reader.GetOrdinal("RC")),
                    cx = reader.GetString(reader.GetOrdinal("CX")),
                    js = reader.GetString(reader.GetOrdinal("JS"))
                };
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 获取胎神
    /// </summary>
    /// <param name="RGZ">日干支</param>
    /// <returns></returns>
    public static TaiShen GetTaiShen(string RGZ)
    {
        // Looks up by day stem-branch alone, returning the TS and JS texts or null.
        TaiShen retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_HL_TaiShen WHERE RGZ = '" + EscapeSqlText(RGZ) + "'");
            while (reader.Read())
            {
                retEntity = new TaiShen()
                {
                    ts = reader.GetString(reader.GetOrdinal("TS")),
                    js = reader.GetString(reader.GetOrdinal("JS")),
                };
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 获取彭祖百忌
    /// </summary>
    /// <param name="RGZ">日干支</param>
    /// <returns></returns>
    public static PengZuBaiJi GetPengZuBaiJi(string RGZ)
    {
        // Looks up by day stem-branch. The last matching row wins, and null means no row.
        PengZuBaiJi retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_HL_PengZuBaiJi WHERE RGZ = '" + EscapeSqlText(RGZ) + "'");
            while (reader.Read())
            {
                retEntity = new PengZuBaiJi()
                {
                    bj = reader.GetString(reader.GetOrdinal("BJ")),
                    js = reader.GetString(reader.GetOrdinal("JS"))
                };
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 获取十二神
    /// </summary>
    /// <param name="YDZ">月地支</param>
    /// <param name="RDZ">日地支</param>
    /// <returns></returns>
    public static ShiErShen GetShiErShen(string YDZ, string RDZ)
    {
        // Needs both the month branch and the day branch, and maps four text columns: ZW, NR, JS
        // and XQ.
        ShiErShen retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_HL_ShiErShen WHERE YDZ = '" + EscapeSqlText(YDZ) + "' AND RDZ = '" + EscapeSqlText(RDZ) + "'");
            while (reader.Read())
            {
                retEntity = new ShiErShen()
                {
                    zw = reader.GetString(reader.GetOrdinal("ZW")),
                    nr = reader.GetString(reader.GetOrdinal("NR")),
                    js = reader.GetString(reader.GetOrdinal("JS")),
                    xq = reader.GetString(reader.GetOrdinal("XQ"))
                };
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 获取吉神方位
    /// </summary>
    /// <param name="RTG">日天干</param>
    /// <returns></returns>
    public static JiShenFangWei GetJiShenFangWei(string RTG)
    {
        // Each of the five direction texts comes with an integer read by GetInt32 from the
        // matching JD column, so those columns must be numeric.
        JiShenFangWei retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_HL_JiShenFangWei WHERE RTG = '" + EscapeSqlText(RTG) + "'");
            while (reader.Read())
            {
                retEntity = new JiShenFangWei()
                {
                    xsfw = reader.GetString(reader.GetOrdinal("XSFW")),
                    xsjd = reader.GetInt32(reader.GetOrdinal("XSJD")),
                    csfw = reader.GetString(reader.GetOrdinal("CSFW")),
                    csjd = reader.GetInt32(reader.GetOrdinal("CSJD")),
                    gsfw = reader.GetString(reader.GetOrdinal("GSFW")),
                    gsjd = reader.GetInt32(reader.GetOrdinal("GSJD")),
                    gsfw2 = reader.GetString(reader.GetOrdinal("GSFW2")),
                    gsjd2 = reader.GetInt32(reader.GetOrdinal("GSJD2")),
                    fsfw = reader.GetString(reader.GetOrdinal("FSFW")),
                    fsjd = reader.GetInt32(reader.GetOrdinal("FSJD")),
                };
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 获取时辰吉凶
    /// </summary>
    /// <param name="RGZ">日干支</param>
    /// <param name="SDZ">时地支</param>
    /// <returns></returns>
    public static ShiChenJiXiong GetShiChenJiXiong(string RGZ, string SDZ)
    {
        // Keyed on day stem-branch plus hour branch. It returns null when the pair is not stored.
        ShiChenJiXiong retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_HL_ShiChenJiXiong  WHERE RGZ = '" + EscapeSqlText(RGZ) + "' AND SDZ = '" + EscapeSqlText(SDZ) + "'");
            while (reader.Read())
            {
                retEntity = new ShiChenJiXiong()
                {
                    xs = reader.GetString(reader.GetOrdinal("XS")),
                    jx = reader.GetString(reader.GetOrdinal("JX"))
                };
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 获取时辰
    /// </summary>
    /// <param name="SDZ">时地支</param>
    /// <returns></returns>
    public static ShiChenNeiRong GetShiChenNeiRong(string SDZ)
    {
        // Keyed on the hour branch alone, and maps every text column of the matching row.
        ShiChenNeiRong retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT * FROM LC_T_HL_ShiChenNeiRong  WHERE SDZ = '" + EscapeSqlText(SDZ) + "'");
            while (reader.Read())
            {
                retEntity = new ShiChenNeiRong()
                {
                    sj = reader.GetString(reader.GetOrdinal("SJ")),
                    sx = reader.GetString(reader.GetOrdinal("SX")),
                    jx = reader.GetString(reader.GetOrdinal("JX")),
                    qg = reader.GetString(reader.GetOrdinal("QG")),
                    ys = reader.GetString(reader.GetOrdinal("YS")),
                    js = reader.GetString(reader.GetOrdinal("JS")),
                    yt = reader.GetString(reader.GetOrdinal("YT")),
                    em = reader.GetString(reader.GetOrdinal("EM")),
                    er = reader.GetString(reader.GetOrdinal("ER")),
                    mr = reader.GetString(reader.GetOrdinal("MR")),
                    rc = reader.GetString(reader.GetOrdinal("RC")),
                    xj = reader.GetString(reader.GetOrdinal("XJ")),
                    pt = reader.GetString(reader.GetOrdinal("PT")),
                    yl = reader.GetString(reader.GetOrdinal("YL")),
                    fm = reader.GetString(reader.GetOrdinal("FM")),
                    hy = reader.GetString(reader.GetOrdinal("HY")),
                    qf = reader.GetString(reader.GetOrdinal("QF")),
                    qz = reader.GetString(reader.GetOrdinal("QZ")),
                };
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 获取红砂日
    /// </summary>
    /// <param name="YDZ">月地支</param>
    /// <param name="RDZ">日地支</param>
    /// <returns></returns>
    public static bool GetHongShaRi(string YDZ, string RDZ)
    {
        // Seven methods from here down share one shape: count the matching rows and answer true
        // when at least one exists. A missing table row therefore means false, not an error.
        int returnInt = 0;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // YDZ is compared with column YZ and RDZ with column RZ.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT COUNT(*) AS SL FROM LC_T_HL_HongShaRi  WHERE YZ = '" + EscapeSqlText(YDZ) + "' AND RZ = '" + EscapeSqlText(RDZ) + "'");
            while (reader.Read())
            {
                returnInt = reader.GetInt32(reader.GetOrdinal("SL"));
            }
        }
        return returnInt > 0;
    }

    /// <summary>
    /// 获取绝炎火日
    /// </summary>
    /// <param name="YDZ">月地支</param>
    /// <param name="RGZ">日干支</param>
    /// <returns></returns>
    public static bool GetJueYanHuoRi(string YDZ, string RGZ)
    {
        int returnInt = 0;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // YDZ is matched against YZ and RGZ against RGZ.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT COUNT(*) AS SL FROM LC_T_HL_JueYanHuoRi  WHERE YZ = '" + EscapeSqlText(YDZ) + "' AND RGZ = '" + EscapeSqlText(RGZ) + "'");
            while (reader.Read())
            {
                returnInt = reader.GetInt32(reader.GetOrdinal("SL"));
            }
        }
        return returnInt > 0;
    }
    /// <summary>
    /// 获取伤煞日
    /// </summary>
    /// <param name="NTG">年天干</param>
    /// <param name="RGZ">日干支</param>
    /// <returns></returns>
    public static bool GetShangShuoRi(string NTG, string RGZ)
    {
        int returnInt = 0;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // The year stem NTG is compared with column NG.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT COUNT(*) AS SL FROM LC_T_HL_ShangShuoRi  WHERE NG = '" + EscapeSqlText(NTG) + "' AND RGZ = '" + EscapeSqlText(RGZ) + "'");
            while (reader.Read())
            {
                returnInt = reader.GetInt32(reader.GetOrdinal("SL"));
            }
        }
        return returnInt > 0;
    }
    /// <summary>
    /// 获取十恶大败日
    /// </summary>
    /// <param name="NGZ">年干支</param>
    /// <param name="RGZ">日干支</param>
    /// <returns></returns>
    public static bool GetShiEDaBaiRi(string NGZ, string RGZ)
    {
        int returnInt = 0;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // Both keys are full stem-branch pairs: the year's against NGZ and the day's against
            // RGZ.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT COUNT(*) AS SL FROM LC_T_HL_ShiEDaBaiRi  WHERE NGZ = '" + EscapeSqlText(NGZ) + "' AND RGZ = '" + EscapeSqlText(RGZ) + "'");
            while (reader.Read())
            {
                returnInt = reader.GetInt32(reader.GetOrdinal("SL"));
            }
        }
        return returnInt > 0;
    }
    /// <summary>
    /// 获取四废日
    /// </summary>
    /// <param name="YDZ">月地支</param>
    /// <param name="RGZ">日干支</param>
    /// <returns></returns>
    public static bool GetSiFeiRi(string YDZ, string RGZ)
    {
        int returnInt = 0;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // Uses the month branch against YZ and the day stem-branch against RGZ.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT COUNT(*) AS SL FROM LC_T_HL_SiFeiRi  WHERE YZ = '" + EscapeSqlText(YDZ) + "' AND RGZ = '" + EscapeSqlText(RGZ) + "'");
            while (reader.Read())
            {
                returnInt = reader.GetInt32(reader.GetOrdinal("SL"));
            }
        }
        return returnInt > 0;
    }
    /// <summary>
    /// 获取秧姑十三忌
    /// </summary>
    /// <param name="YDZ">月地支</param>
    /// <param name="NLR">农历日</param>
    /// <returns></returns>
    public static bool GetYangGongShiSanJi(string YDZ, string NLR)
    {
        int returnInt = 0;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // NLR is passed as text and compared as a quoted literal against column NLR.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT COUNT(*) AS SL FROM LC_T_HL_YangGongShiSanJi  WHERE YZ = '" + EscapeSqlText(YDZ) + "' AND NLR = '" + EscapeSqlText(NLR) + "'");
            while (reader.Read())
            {
                returnInt = reader.GetInt32(reader.GetOrdinal("SL"));
            }
        }
        return returnInt > 0;
    }
    /// <summary>
    /// 获取碎破与月破日
    /// </summary>
    /// <param name="DZ">地支</param>
    /// <param name="RDZ">日地支</param>
    /// <returns></returns>
    public static bool GetSuiPoYuePo(string DZ, string RDZ)
    {
        int returnInt = 0;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // One table serves whichever branch the caller passes as DZ, compared against column
            // DZ, with the day branch against RZ.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT COUNT(*) AS SL FROM LC_T_HL_SuiPoYuePo  WHERE DZ = '" + EscapeSqlText(DZ) + "' AND RZ = '" + EscapeSqlText(RDZ) + "'");
            while (reader.Read())
            {
                returnInt = reader.GetInt32(reader.GetOrdinal("SL"));
            }
        }
        return returnInt > 0;
    }
    #endregion

    #region 天干地支吉凶喜忌数据
    /// <summary>
    /// 查询天干吉凶喜忌列表 
    /// </summary>
    /// <returns></returns>
    public static List<string> Get_JSXS_TianGan(string NTG, string DZ)
    {
        // Returns every JSXS string stored for the pair, so the list can hold several entries or
        // none.
        List<string> retEntity = new List<string>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT JSXS FROM LC_T_BZ_JSXS_TianGan  WHERE NTG = '" + EscapeSqlText(NTG) + "' AND DZ = '" + EscapeSqlText(DZ) + "'");
            while (reader.Read())
            {
                retEntity.Add(reader.GetString(reader.GetOrdinal("JSXS")));
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 查询地支吉凶喜忌列表 
    /// </summary>
    /// <returns></returns>
    public static List<string> Get_JSXS_DiZhi(string NDZ, string DZ)
    {
        List<string> retEntity = new List<string>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // Same shape as Get_JSXS_TianGan, but keyed on NDZ and DZ of LC_T_BZ_JSXS_DiZhi.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT JSXS FROM LC_T_BZ_JSXS_DiZhi  WHERE NDZ = '" + EscapeSqlText(NDZ) + "' AND DZ = '" + EscapeSqlText(DZ) + "'");
            while (reader.Read())
            {
                retEntity.Add(reader.GetString(reader.GetOrdinal("JSXS")));
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 查询日柱吉凶喜忌列表 
    /// </summary>
    /// <returns></returns>
    public static List<string> Get_JSXS_RiZhu(string RTG, string RDZ)
    {
        List<string> retEntity = new List<string>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // RTG is compared with column NDZ and RDZ with column DZ, since this table reuses the
            // column names of the branch table.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT JSXS FROM LC_T_BZ_JSXS_RiZhu  WHERE NDZ = '" + EscapeSqlText(RTG) + "' AND DZ = '" + EscapeSqlText(RDZ) + "'");
            while (reader.Read())
            {
                retEntity.Add(reader.GetString(reader.GetOrdinal("JSXS")));
            }
        }
        return retEntity;
    }
    /// <summary>
    /// 查询月柱吉凶喜忌列表 
    /// </summary>
    /// <param name="YDZ">传入干支</param>
    /// <returns></returns>
    public static List<string> Get_JSXS_YueZhu(string YDZ, string YGZ)
    {
        List<string> retEntity = new List<string>();
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // YDZ is compared with column NDZ and YGZ with column DZ.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT JSXS FROM LC_T_BZ_JSXS_YueZhu  WHERE NDZ = '" + EscapeSqlText(YDZ) + "' AND DZ = '" + EscapeSqlText(YGZ) + "'");
            while (reader.Read())
            {
                retEntity.Add(reader.GetString(reader.GetOrdinal("JSXS")));
            }
        }
        return retEntity;
    }
    #endregion

    #region 查询号码解法类
    /// <summary>
    /// 获取号码测算解法
    /// </summary>
    /// <param name="ShuZhi">号码</param>
    /// <returns></returns>
    public static HaoMaCeSuanEntity GetHaoMaResult(int ShuZhi)
    {
        HaoMaCeSuanEntity retEntity = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // ShuZhi is an int, so it enters the query as digits and matches column SZ
            // numerically. Null means no row for that number.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery(string.Format("SELECT * FROM LC_T_JC_BaShiYiShuLi  WHERE SZ = {0}", ShuZhi));
            while (reader.Read())
            {
                retEntity = new HaoMaCeSuanEntity()
                {
                    SJ = reader.GetString(reader.GetOrdinal("SJ")),
                    JX = reader.GetString(reader.GetOrdinal("JX")),
                    XG = reader.GetString(reader.GetOrdinal("XG")),
                    JS = reader.GetString(reader.GetOrdinal("JS")),
                };
            }
        }
        return retEntity;
    }
    #endregion

    #region 称骨算命
    /// <summary>
    /// 获取年的称骨
    /// </summary>
    /// <param name="NGZ"></param>
    /// <returns></returns>
    public static double GetChengGuNian(string NGZ)
    {
        // A missing NGZ yields 0.0, which cannot be told apart from a stored weight of 0. The last
        // matching row wins.
        double retDouble = 0.0f;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT ZL FROM LC_T_JC_ChengGuNian  WHERE NGZ = '" + EscapeSqlText(NGZ) + "'");
            while (reader.Read())
            {
                // GetDouble reads ZL as a double, so the column must hold numeric data.
                retDouble = reader.GetDouble(reader.GetOrdinal("ZL"));
            }
        }
        return retDouble;
    }
    /// <summary>
    /// 获取月的称骨
    /// </summary>
    /// <param name="YDZ"></param>
    /// <returns></returns>
    public static double GetChengGuYue(string YDZ)
    {
        double retDouble = 0.0f;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // The month branch is compared with column YZ. A miss leaves 0.0.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT ZL FROM LC_T_JC_ChengGuYue  WHERE YZ = '" + EscapeSqlText(YDZ) + "'");
            while (reader.Read())
            {
                retDouble = reader.GetDouble(reader.GetOrdinal("ZL"));
            }
        }
        return retDouble;
    }
    /// <summary>
    /// 获取日的称骨
    /// </summary>
    /// <param name="NLR"></param>
    /// <returns></returns>
    public static double GetChengGuRi(string NLR)
    {
        double retDouble = 0.0f;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // NLR is matched as quoted text against column NLR. A miss leaves 0.0.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT ZL FROM LC_T_JC_ChengGuRi  WHERE NLR = '" + EscapeSqlText(NLR) + "'");
            while (reader.Read())
            {
                retDouble = reader.GetDouble(reader.GetOrdinal("ZL"));
            }
        }
        return retDouble;
    }
    /// <summary>
    /// 获取时的称骨
    /// </summary>
    /// <param name="SDZ"></param>
    /// <returns></returns>
    public static double GetChengGuShi(string SDZ)
    {
        double retDouble = 0.0f;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // The hour branch is compared with column SZ, not SDZ. A miss leaves 0.0.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery("SELECT ZL FROM LC_T_JC_ChengGuShi  WHERE SZ = '" + EscapeSqlText(SDZ) + "'");
            while (reader.Read())
            {
                retDouble = reader.GetDouble(reader.GetOrdinal("ZL"));
            }
        }
        return retDouble;
    }
    /// <summary>
    /// 获取称骨断语
    /// </summary>
    /// <param name="ZL">重量</param>
    /// <param name="XB">性别</param>
    /// <returns></returns>
    public static ChengGuJiSuanReslut GetChengGuDuanYu(double ZL, int XB)
    {
        // Stays null when no row has this sex and weight, and the last matching row wins when
        // several do.
        ChengGuJiSuanReslut retDouble = null;
        using (SQLiteHelper sqliteDBHelper = new SQLiteHelper())
        {
            // The weight is matched by exact equality, so the sum the caller passes must equal the
            // stored ZL exactly. ZL is formatted with the invariant culture. GetValue with ToString
            // turns the text columns into strings whatever their storage type is, and a NULL
            // column becomes an empty string.
            SqliteDataReader reader = sqliteDBHelper.ExecuteQuery(string.Format(CultureInfo.InvariantCulture, "SELECT * FROM LC_T_JC_ChengGuDuanYu  WHERE XB = {0} AND ZL = {1}", XB, ZL));
            while (reader.Read())
            {
                retDouble = new ChengGuJiSuanReslut()
                {
                    ZLJS = reader.GetValue(reader.GetOrdinal("ZLJS")).ToString(),
                    CGGW = reader.GetValue(reader.GetOrdinal("CGGW")).ToString(),
                    CGGJS = reader.GetValue(reader.GetOrdinal("CGGJS")).ToString(),
                    MYJS = reader.GetValue(reader.GetOrdinal("MYJS")).ToString(),
                };
            }
        }
        return retDouble;
    }
    #endregion

    /// <summary>
    /// 转义SQL文本中的单引号
    /// </summary>
    /// <param name="value">文本</param>
    /// <returns></returns>
    private static string EscapeSqlText(string value)
    {
        // Doubling each single quote keeps the text inside a '...' literal as one value: a'b
        // becomes a''b. A null input returns null, and "'" + null + "'" then yields '', an empty
        // literal.
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// 将逗号分隔的列表转换为IN子句中的值列表(整数保持原样,其余作为文本)
    /// </summary>
    /// <param name="list">逗号分隔的列表</param>
    /// <returns></returns>
    private static string ToSqlInList(string list)
    {
        // Null or empty input is returned as is, so the caller's IN clause ends up with nothing
        // between its brackets.
        if (string.IsNullOrEmpty(list))
        {
            return list;
        }
        List<string> items = new List<string>();
        // The split ignores quoting, so a comma inside a quoted item still splits it in two.
        foreach (string part in list.Split(','))
        {
            // Items are trimmed, and blank items are skipped: "1, ,2" yields 1,2.
            string item = part.Trim();
            if (item.Length == 0)
            {
                continue;
            }
            long number;
            // An integer with an optional leading sign is written back in normalized digits: "+05"
            // becomes 5 and "-7" stays -7. A value outside the long range fails to parse and is
            // treated as text.
            if (long.TryParse(item, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
            {
                items.Add(number.ToString(CultureInfo.InvariantCulture));
                continue;
            }
            // An item already wrapped in single quotes is unwrapped and its doubled quotes
            // collapsed, so the escape below does not double them a second time: 'a''b' becomes
            // a'b, then 'a''b' again.
            if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
            {
                item = item.Substring(1, item.Length - 2).Replace("''", "'");
            }
            else if (item.Length >= 2 && item[0] == '"' && item[item.Length - 1] == '"')
            {
                // Double quotes around an item are removed, and any quotes inside are left for the
                // escape below.
                item = item.Substring(1, item.Length - 2);
            }
            // Every non-numeric item ends as an escaped single-quoted literal: x becomes 'x'.
            items.Add("'" + EscapeSqlText(item) + "'");
        }
        // Traced example: the input 3, 'a''b', "c", ,d produces 3,'a''b','c','d'. An input of only
        // commas, such as ",,", produces an empty string.
        return string.Join(",", items.ToArray());
    }
}
