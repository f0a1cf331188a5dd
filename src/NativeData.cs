/*
 * Static lookups that turn ages, birth years, hours, day stems and compass degrees into short
 * Chinese labels, plus two index-aligned arrays of regions and dial codes. GanZhiDayString is the
 * one chained path. An hour goes through SDZSwitch to a branch, and RiShangQiShi combines that
 * branch with a day stem into a stem-branch pair of the same form as the keys GetJxwx maps to its
 * thirty labels. ChaXunMingGong reduces a birth year modulo 9 by sex, lets mingGongJieGuo name a
 * trigram, and folds that trigram into one of two group labels. No method reads or writes the
 * static fields or any other shared state, so calls need no particular order; the string-keyed
 * lookups compare exact (sometimes trimmed) text and return an empty string when nothing matches.
 */
using System.Collections.Generic;

public partial class NativeData
{
    /// <summary>区号选择: the countries and regions, and their dial codes at the same index.</summary>
    public static string[] QuHaoCountry = { "中国大陆", "中国香港", "中国澳门", "中国台湾", "新加坡", "马来西亚", "日本", "韩国", "美国", "加拿大", "英国", "澳大利亚" };
    /// <summary>
    /// Both arrays hold twelve entries and must keep the same length and order, because a position
    /// in one names the matching entry in the other; "+1" sits at indices 8 and 9, so a dial code
    /// alone does not pick out a single region.
    /// </summary>
    public static string[] QuHaoCode = { "+86", "+852", "+853", "+886", "+65", "+60", "+81", "+82", "+1", "+1", "+44", "+61" };
    /// <summary>
    /// Declared without an initializer, so it holds null until something assigns it; none of the
    /// methods below read or write it.
    /// </summary>
    public static List<QiuQian> QiuQianList;


    /// <summary>
    /// Looks up the label for an exact stem-branch pair such as "丙寅". The argument is compared as
    /// is, with no trimming, so " 丙寅" or any text outside the sixty listed pairs returns the empty
    /// string; a null argument matches no string case and also returns empty rather than throwing.
    /// </summary>
    public static string GetJxwx(string SGZ)
    {
        // Starts empty so that unmatched input has a defined result.
        string jxwx = "";
        switch (SGZ)
        {
            // Cases follow the sixty-pair cycle in order, two consecutive pairs per label:
            // positions 1 and 2 (甲子, 乙丑) share the first label, 3 and 4 the second, so position p
            // lands on label (p + 1) / 2 with integer division; 丙寅 at position 3 gives label 2,
            // 炉中火.
            case "甲子":
            case "乙丑":
                // Each of the thirty labels is used for exactly two inputs, no label repeats, and
                // every label ends in one of 金, 火, 木, 土, 水.
                jxwx = "海中金";
                break;
            case "丙寅":
            case "丁卯":
                jxwx = "炉中火";
                break;
            case "戊辰":
            case "己巳":
                jxwx = "大林木";
                break;
            case "庚午":
            case "辛未":
                jxwx = "路旁土";
                break;
            case "壬申":
            case "癸酉":
                jxwx = "剑锋金";
                break;
            case "甲戌":
            case "乙亥":
                jxwx = "山头火";
                break;
            case "丙子":
            case "丁丑":
                jxwx = "涧下水";
                break;
            case "戊寅":
            case "己卯":
                jxwx = "城墙土";
                break;
            case "庚辰":
            case "辛巳":
                jxwx = "白腊金";
                break;
            case "壬午":
            case "癸未":
                jxwx = "杨柳木";
                break;
            case "甲申":
            case "乙酉":
                jxwx = "泉中水";
                break;
            case "丙戌":
            case "丁亥":
                jxwx = "屋上土";
                break;
            case "戊子":
            case "己丑":
                jxwx = "霹雷火";
                break;
            case "庚寅":
            case "辛卯":
                jxwx = "松柏木";
                break;
            case "壬辰":
            case "癸巳":
                jxwx = "常流水";
                break;
            // From 甲午 on, the final characters of the labels repeat those of the first fifteen
            // labels in the same sequence, so an edited label can be checked against the one
            // fifteen labels earlier: 甲午's 沙中金 matches 甲子's 海中金 in its last character.
            case "甲午":
            case "乙未":
                jxwx = "沙中金";
                break;
            case "丙申":
            case "丁酉":
                jxwx = "山下火";
                break;
            case "戊戌":
            case "己亥":
                jxwx = "平地木";
                break;
            case "庚子":
            case "辛丑":
                jxwx = "壁上土";
                break;
            case "壬寅":
            case "癸卯":
                jxwx = "金箔金";
                break;
            case "甲辰":
            case "乙巳":
                jxwx = "佛灯火";
                break;
            case "丙午":
            case "丁未":
                jxwx = "天河水";
                break;
            case "戊申":
            case "己酉":
                jxwx = "大驿土";
                break;
            case "庚戌":
            case "辛亥":
                jxwx = "钗钏金";
                break;
            case "壬子":
            case "癸丑":
                jxwx = "桑松木";
                break;
            case "甲寅":
            case "乙卯":
                jxwx = "大溪水";
                break;
            case "丙辰":
            case "丁巳":
                jxwx = "沙中土";
                break;
            case "戊午":
            case "己未":
                jxwx = "天上火";
                break;
            case "庚申":
            case "辛酉":
                jxwx = "石榴木";
                break;
            case "壬戌":
            case "癸亥":
                jxwx = "大海水";
                break;
        }

        // Empty when no case matched, otherwise one of the thirty labels.
        return jxwx;
    }

    /// <summary>
    /// Reads a nested table. The outer switch picks a block by age text from "18" to "45", and the
    /// inner one picks "男" or "女" by one of twelve branch characters. Both arguments are trimmed
    /// first, so " 25 " matches "25", but "025" or an age with a unit does not. A null nianling
    /// throws on Trim, while yuefen is only trimmed after an age block matched, so a null yuefen
    /// throws only for ages 18 to 45.
    /// </summary>
    public static string ShengNanShengNv(string nianling, string yuefen)
    {
        // Stays empty when the age is outside 18 to 45 or the branch is not one of the twelve, so
        // an empty return means no answer rather than either result.
        string result = "";
        switch (nianling.Trim())
        {
            // Age 18: every branch gives 男 except 寅 and 辰.
            case "18":
                // In every age block the branches are listed from 寅 round to 子 and 丑, in the same
                // order for all twenty-eight blocks, which makes the blocks comparable column by
                // column.
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "女";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "男";
                        break;
                    case "未":
                        result = "男";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "男";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 19: 女 for 卯, 巳, 午, 子 and 丑, 男 for the other seven.
            case "19":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "男";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "男";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 20: 女 only for 寅, 辰 and 亥.
            case "20":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "女";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "男";
                        break;
                    case "未":
                        result = "男";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 21: 男 only for 寅, 女 for the other eleven branches.
            case "21":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "女";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 22: 男 for 卯, 辰, 午 and 酉, 女 for the rest.
            case "22":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "女";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "男";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 23: 女 for 辰, 未, 酉 and 丑, 男 for the rest.
            case "23":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "男";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "女";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "男";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 24: 男 for 寅, 辰, 巳, 未 and 申, 女 for the rest.
            case "24":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "男";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "女";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 25: 女 for 寅, 巳, 午 and 申, 男 for the rest.
            case "25":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "女";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "男";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "男";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 26: 男 for 寅, 辰, 未 and 酉, 女 for the rest.
            case "26":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "男";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 27: 女 for 寅, 辰, 午, 未 and 子, 男 for the rest.
            case "27":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "女";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "男";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 28: 男 for 寅, 辰, 申, 酉, 戌 and 亥, 女 for the rest.
            case "28":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "男";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 29: 男 for 卯, 午, 未, 申, 酉 and 戌, 女 for the rest.
            case "29":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "女";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "男";
                        break;
                    case "未":
                        result = "男";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 30: 男 for 寅, 子 and 丑 only.
            case "30":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "女";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 31: 男 for 寅, 辰 and 丑 only.
            case "31":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "女";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 32: every entry is the same as for age 31, so the two ages give identical
            // results.
            case "32":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "女";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 33: 男 for 卯, 巳, 酉 and 丑, 女 for the rest.
            case "33":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "女";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 34: 男 for 寅, 辰, 子 and 丑, 女 for the rest.
            case "34":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "女";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 35: 男 for 寅, 卯, 巳, 酉, 子 and 丑, 女 for the rest.
            case "35":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 36: 女 for 寅, 巳, 未, 申 and 酉, 男 for the rest.
            case "36":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "女";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "男";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "女";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "男";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 37: 女 for 卯, 午, 申, 戌 and 子, 男 for the rest.
            case "37":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "男";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "男";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 38: 女 for 寅, 辰, 未, 酉, 亥 and 丑, 男 for the rest.
            case "38":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "女";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "男";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "女";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 39: 女 for 卯, 未, 申, 戌, 子 and 丑, 男 for the rest.
            case "39":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "男";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "男";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 40: 女 for 寅, 辰, 午, 酉, 亥 and 丑, 男 for the rest.
            case "40":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "女";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "男";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "女";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 41: 女 for 卯, 巳, 未, 戌 and 子, 男 for the rest.
            case "41":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "男";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "男";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 42: 女 for 寅, 辰, 午, 申, 亥 and 丑, 男 for the rest.
            case "42":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "女";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "男";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 43: 女 for 卯, 巳, 未 and 酉, 男 for the rest.
            case "43":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "女";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "男";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "女";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "男";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
            // Age 44: 女 for 辰, 申, 戌, 子 and 丑, 男 for the rest.
            case "44":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "男";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "女";
                        break;
                    case "巳":
                        result = "男";
                        break;
                    case "午":
                        result = "男";
                        break;
                    case "未":
                        result = "男";
                        break;
                    case "申":
                        result = "女";
                        break;
                    case "酉":
                        result = "男";
                        break;
                    case "戌":
                        result = "女";
                        break;
                    case "亥":
                        result = "男";
                        break;
                    case "子":
                        result = "女";
                        break;
                    case "丑":
                        result = "女";
                        break;
                }
                break;
            // Age 45, the last block: 女 for 寅, 巳, 午, 未, 酉 and 亥, 男 for the rest; any age above
            // this falls through with an empty result.
            case "45":
                switch (yuefen.Trim())
                {
                    case "寅":
                        result = "女";
                        break;
                    case "卯":
                        result = "男";
                        break;
                    case "辰":
                        result = "男";
                        break;
                    case "巳":
                        result = "女";
                        break;
                    case "午":
                        result = "女";
                        break;
                    case "未":
                        result = "女";
                        break;
                    case "申":
                        result = "男";
                        break;
                    case "酉":
                        result = "女";
                        break;
                    case "戌":
                        result = "男";
                        break;
                    case "亥":
                        result = "女";
                        break;
                    case "子":
                        result = "男";
                        break;
                    case "丑":
                        result = "男";
                        break;
                }
                break;
        }

        // Empty unless both the age and the branch matched a case.
        return result;
    }

    /// <summary>
    /// Maps a birth year and a sex to 西四命 or 东四命. The year is reduced modulo 9 by one of four
    /// formulas chosen by era and sex, mingGongJieGuo turns the remainder into a trigram name, and
    /// that name is sorted into one of the two groups, so the method never returns an empty string.
    /// </summary>
    public static string ChaXunMingGong(int year, int month, int day, string xingBie)
    {
        string result;
        string x;
        // The split at 2000 keeps both sequences continuous: male remainders for 1998, 1999, 2000
        // and 2001 run 2, 1, 0, 8, counting down, and female ones for 1998, 1999 and 2000 run 4,
        // 5, 6, counting up.
        if (year < 2000)
        {
            // Any text other than exactly "男", including "", "男 " or any other label, takes the
            // female formula; a null xingBie throws here.
            if (xingBie.Equals("男"))
            {
                // Male, before 2000: for 1985, 100 - 85 = 15 and 15 % 9 = 6, which gives 乾 and so
                // 西四命; the dividend grows as the year falls, so it stays positive for every year
                // below 2000.
                x = mingGongJieGuo((100 - (year - 1900)) % 9, xingBie);
            }
            else
            {
                // Female, before 2000: for 1985, (85 - 4) % 9 = 0, which gives 离 and so 东四命. For
                // years before 1904 the dividend is negative, and the C# remainder keeps the
                // dividend's sign, so the value is negative and reaches mingGongJieGuo's default,
                // 艮.
                x = mingGongJieGuo(((year - 1900 - 4) % 9), xingBie);
            }
        }
        else
        {
            if (xingBie.Equals("男"))
            {
                // Male, from 2000: for 2010, 99 - 10 = 89 and 89 % 9 = 8, which reaches the
                // default and gives 艮, so 西四命; from 2100 on the dividend turns negative and
                // likewise reaches the default.
                x = mingGongJieGuo((99 - (year - 2000)) % 9, xingBie);
            }
            else
            {
                // Female, from 2000: for 2010, (10 + 6) % 9 = 7, which gives 兑 and so 西四命; this
                // dividend stays non-negative for every year from 2000 on.
                x = mingGongJieGuo(((year - 2000 + 6) % 9), xingBie);
            }
        }

        // Four trigram names give 西四命 and the other four (离, 坎, 震, 巽) give 东四命; since
        // mingGongJieGuo returns 坤 or 艮 for remainder 5, that remainder gives 西四命 for either sex.
        if (x.Equals("坤") || x.Equals("兑") || x.Equals("乾") || x.Equals("艮"))
        {
            result = "西四命";
        }
        else
        {
            result = "东四命";
        }

        return result;
    }

    /// <summary>
    /// Turns a remainder into a trigram name. Only 5 depends on xingBie, and 8, negatives and every
    /// other value outside 0 to 7 go to the default, so the result is never empty.
    /// </summary>
    public static string mingGongJieGuo(int jieGuo, string xingBie)
    {
        string result;
        switch (jieGuo)
        {
            case 0:
                result = "离";
                break;
            case 1:
                result = "坎";
                break;
            case 2:
                result = "坤";
                break;
            case 3:
                result = "震";
                break;
            case 4:
                result = "巽";
                break;
            // Remainder 5 is the one case split by sex: exactly "男" gives 坤, and anything else
            // gives 艮; a null xingBie throws only when this case is reached.
            case 5:
                if (xingBie.Equals("男"))
                {
                    result = "坤";
                }
                else
                {
                    result = "艮";
                }

                break;
            case 6:
                result = "乾";
                break;
            case 7:
                result = "兑";
                break;
            // Covers remainder 8 as well as every out-of-range value, both giving 艮.
            default:
                result = "艮";
                break;
        }

        return result;
    }


    /// <summary>
    /// Buckets an hour from 0 to 23 into one of twelve branches of two hours each, with the 子
    /// bucket wrapping midnight. The mapping equals branch index ((Hour + 1) / 2) % 12 counting 子
    /// as 0: hour 14 gives 15 / 2 = 7, 未, and hour 23 gives 24 / 2 = 12, and 12 % 12 = 0, 子.
    /// </summary>
    private  static string SDZSwitch(int Hour)
    {
        // Hours outside 0 to 23 match no case and leave this empty, which RiShangQiShi then also
        // turns into an empty result.
        var SDZ = string.Empty;
        switch (Hour)
        {
            case 1:
            case 2:
                SDZ = "丑";
                break;
            case 3:
            case 4:
                SDZ = "寅";
                break;
            case 5:
            case 6:
                SDZ = "卯";
                break;
            case 7:
            case 8:
                SDZ = "辰";
                break;
            case 9:
            case 10:
                SDZ = "巳";
                break;
            case 11:
            case 12:
                SDZ = "午";
                break;
            case 13:
            case 14:
                SDZ = "未";
                break;
            case 15:
            case 16:
                SDZ = "申";
                break;
            case 17:
            case 18:
                SDZ = "酉";
                break;
            case 19:
            case 20:
                SDZ = "戌";
                break;
            case 21:
            case 22:
                SDZ = "亥";
                break;
            // Hour 23 shares the 子 bucket with hour 0, so that bucket begins at the last hour of
            // the previous calendar day.
            case 23:
            case 0:
                SDZ = "子";
                break;
        }

        return SDZ;
    }

    /// <summary>
    /// Combines a day stem with an hour branch into a stem-branch pair. The ten stems form five
    /// pairs that share a row, and each row lists the twelve branches from 子 with the stem
    /// advancing one step per branch and wrapping from 癸 back to 甲. For example, 乙 with 未 reads the
    /// 乙/庚 row, which starts at 丙子 and reaches 癸未 seven steps later.
    /// </summary>
    private static string RiShangQiShi(string RTG, string SDZ)
    {
        // Stays empty when RTG is not one of the ten listed stems after trimming, or SDZ is not
        // one of the twelve branches.
        var result = string.Empty;
        // Both arguments are trimmed before matching; a null RTG throws here, while SDZ is only
        // trimmed after a stem has matched.
        switch (RTG.Trim())
        {
            // Taken in order, the five rows cover the sixty pairs consecutively: this row runs
            // from 甲子 to 乙亥, and the next row starts at 丙子, where this one ends.
            case "甲":
            case "己":
                switch (SDZ.Trim())
                {
                    case "子":
                        result = "甲子";
                        break;
                    case "丑":
                        result = "乙丑";
                        break;
                    case "寅":
                        result = "丙寅";
                        break;
                    case "卯":
                        result = "丁卯";
                        break;
                    case "辰":
                        result = "戊辰";
                        break;
                    case "巳":
                        result = "己巳";
                        break;
                    case "午":
                        result = "庚午";
                        break;
                    case "未":
                        result = "辛未";
                        break;
                    case "申":
                        result = "壬申";
                        break;
                    case "酉":
                        result = "癸酉";
                        break;
                    case "戌":
                        result = "甲戌";
                        break;
                    case "亥":
                        result = "乙亥";
                        break;
                }

                break;
            // Second row, 丙子 to 丁亥; moving twelve pairs along the cycle moves the stem two steps,
            // so each row's first stem is two after the previous row's.
            case "乙":
            case "庚":
                switch (SDZ.Trim())
                {
                    case "子":
                        result = "丙子";
                        break;
                    case "丑":
                        result = "丁丑";
                        break;
                    case "寅":
                        result = "戊寅";
                        break;
                    case "卯":
                        result = "己卯";
                        break;
                    case "辰":
                        result = "庚辰";
                        break;
                    case "巳":
                        result = "辛巳";
                        break;
                    case "午":
                        result = "壬午";
                        break;
                    case "未":
                        result = "癸未";
                        break;
                    case "申":
                        result = "甲申";
                        break;
                    case "酉":
                        result = "乙酉";
                        break;
                    case "戌":
                        result = "丙戌";
                        break;
                    case "亥":
                        result = "丁亥";
                        break;
                }

                break;
            // Third row, 戊子 to 己亥.
            case "丙":
            case "辛":
                switch (SDZ.Trim())
                {
                    case "子":
                        result = "戊子";
                        break;
                    case "丑":
                        result = "己丑";
                        break;
                    case "寅":
                        result = "庚寅";
                        break;
                    case "卯":
                        result = "辛卯";
                        break;
                    case "辰":
                        result = "壬辰";
                        break;
                    case "巳":
                        result = "癸巳";
                        break;
                    case "午":
                        result = "甲午";
                        break;
                    case "未":
                        result = "乙未";
                        break;
                    case "申":
                        result = "丙申";
                        break;
                    case "酉":
                        result = "丁酉";
                        break;
                    case "戌":
                        result = "戊戌";
                        break;
                    case "亥":
                        result = "己亥";
                        break;
                }

                break;
            // Fourth row, 庚子 to 辛亥.
            case "丁":
            case "壬":
                switch (SDZ.Trim())
                {
                    case "子":
                        result = "庚子";
                        break;
                    case "丑":
                        result = "辛丑";
                        break;
                    case "寅":
                        result = "壬寅";
                        break;
                    case "卯":
                        result = "癸卯";
                        break;
                    case "辰":
                        result = "甲辰";
                        break;
                    case "巳":
                        result = "乙巳";
                        break;
                    case "午":
                        result = "丙午";
                        break;
                    case "未":
                        result = "丁未";
                        break;
                    case "申":
                        result = "戊申";
                        break;
                    case "酉":
                        result = "己酉";
                        break;
                    case "戌":
                        result = "庚戌";
                        break;
                    case "亥":
                        result = "辛亥";
                        break;
                }

                break;
            // Fifth row, 壬子 to 癸亥, which closes the cycle, so every pair that GetJxwx accepts can
            // come out of this method.
            case "戊":
            case "癸":
                switch (SDZ.Trim())
                {
                    case "子":
                        result = "壬子";
                        break;
                    case "丑":
                        result = "癸丑";
                        break;
                    case "寅":
                        result = "甲寅";
                        break;
                    case "卯":
                        result = "乙卯";
                        break;
                    case "辰":
                        result = "丙辰";
                        break;
                    case "巳":
                        result = "丁巳";
                        break;
                    case "午":
                        result = "戊午";
                        break;
                    case "未":
                        result = "己未";
                        break;
                    case "申":
                        result = "庚申";
                        break;
                    case "酉":
                        result = "辛酉";
                        break;
                    case "戌":
                        result = "壬戌";
                        break;
                    case "亥":
                        result = "癸亥";
                        break;
                }

                break;
        }

        // Each non-empty result is one of the sixty case labels of GetJxwx.
        return result;
    }

    /// <summary>
    /// Chains the two private helpers: the hour is bucketed into a branch first, and that branch
    /// with the day stem gives the pair. For RTG "乙" and Hour 14 the branch is 未 and the result is
    /// 癸未, which GetJxwx maps to 杨柳木.
    /// </summary>
    public static string GanZhiDayString(string RTG, int Hour)
    {
        // An out-of-range hour yields an empty branch here, which no inner case matches, so the
        // method returns empty instead of throwing.
        var SDZ = SDZSwitch(Hour);
        return RiShangQiShi(RTG, SDZ);
    }
    
    
    //根据角度情况判断角度
    public static string getJsWz(int degree)
    {

        // The degree is an int, so fractional bearings must be converted by the caller. Exact
        // north is tested before the wider 北 range because 0 and 360 would satisfy that test first
        // and never reach "正北".
        if (degree == 0 || degree == 360)
        {
            return "正北";
        }
        else if (degree >= 338 || degree < 22)
        {
            // This range catches every int from 338 up and every int below 22, so negative degrees
            // such as -5 and values past 360 such as 400 return 北 and are not wrapped into 0 to
            // 359.
            return "北";
        } 
        else if (degree >= 22 && degree < 68)
        {
            // The diagonal sectors are 东北 from 22 to 67, 东南 from 113 to 157, 西南 from 203 to 246
            // and 西北 from 292 to 337, each bounded by the neighbouring single-direction ranges.
            return "东北";
        }
        else if (degree >= 68 && degree < 90)
        {
            return "东";
        }
        else if (degree == 90)
        {
            // Exact 90 is checked after the 68 to 89 range, which ends below it, and the next
            // range starts at 91, so only 90 gives 正东; 正南 at 180 and 正西 at 270 follow the same
            // layout.
            return "正东";
        }
        else if (degree >= 91 && degree < 113)
        {
            // 东 spans 68 to 112 apart from 90, split in two only so that 90 can be singled out.
            return "东";
        }
        else if (degree >= 113 && degree < 158)
        {
            return "东南";
        }
        else if (degree >= 158 && degree < 180)
        {
            // 南 spans 158 to 202 apart from 180.
            return "南";
        }
        else if (degree == 180)
        {
            return "正南";
        }
        else if (degree >= 181 && degree < 203)
        {
            return "南";
        }
        else if (degree >= 203 && degree < 247)
        {
            return "西南";
        }
        else if (degree >= 247 && degree < 270)
        {
            // 西 spans 247 to 291 apart from 270.
            return "西";
        }
        else if (degree == 270)
        {
            return "正西";
        }
        else if (degree >= 271 && degree < 292)
        {
            return "西";
        }
        else if (degree >= 292 && degree < 338)
        {
            return "西北";
        }
        return "";
    }
}
