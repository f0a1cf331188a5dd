/*
 * Maps a whole-number heading in degrees to one of 24 labels, each covering a 15-degree band with
 * edges at 7, 22, 37 and so on up to 352. A label's two halves swap in the band 180 degrees away,
 * so 0 gives 坐午向子 and 180 gives 坐子向午.
 */
using UnityEngine;


public partial class NativeData
{
    /// <summary>
    /// Bands are tested in ascending order, so 100 fails every test up to 97 &lt;= degree &lt; 112
    /// and returns 坐辛向乙.
    /// </summary>
    public static string getJsFw(int degree)
    {
        string msg = "";
        // This band wraps past north, so it joins two conditions with an or. Any value from 352
        // up, including values above 359, lands here, as does any value below 7, including
        // negatives.
        if (352 <= degree || degree < 7)
        {
            msg = "坐午向子";
        }
        else if (7 <= degree && degree < 22)
        {
            msg = "坐丁向癸";
        }
        else if (22 <= degree && degree < 37)
        {
            msg = "坐未向丑";
        }
        else if (37 <= degree && degree < 52)
        {
            msg = "坐坤向艮";
        }
        else if (52 <= degree && degree < 67)
        {
            msg = "坐申向寅";
        }
        else if (67 <= degree && degree < 82)
        {
            msg = "坐庚向甲";
        }
        else if (82 <= degree && degree < 97)
        {
            msg = "坐酉向卯";
        }
        else if (97 <= degree && degree < 112)
        {
            msg = "坐辛向乙";
        }
        else if (112 <= degree && degree < 127)
        {
            msg = "坐戌向辰";
        }
        else if (127 <= degree && degree < 142)
        {
            msg = "坐乾向巽";
        }
        else if (142 <= degree && degree < 157)
        {
            msg = "坐亥向巳";
        }
        else if (157 <= degree && degree < 172)
        {
            msg = "坐壬向丙";
        }
        else if (172 <= degree && degree < 187)
        {
            msg = "坐子向午";
        }
        else if (187 <= degree && degree < 202)
        {
            msg = "坐癸向丁";
        }
        else if (202 <= degree && degree < 217)
        {
            msg = "坐丑向未";
        }
        else if (217 <= degree && degree < 232)
        {
            msg = "坐艮向坤";
        }
        else if (232 <= degree && degree < 247)
        {
            msg = "坐寅向申";
        }
        else if (247 <= degree && degree < 262)
        {
            msg = "坐甲向庚";
        }
        else if (262 <= degree && degree < 277)
        {
            msg = "坐卯向酉";
        }
        else if (277 <= degree && degree < 292)
        {
            msg = "坐乙向辛";
        }
        else if (292 <= degree && degree < 307)
        {
            msg = "坐辰向戌";
        }
        else if (307 <= degree && degree < 322)
        {
            msg = "坐巽向乾";
        }
        else if (322 <= degree && degree < 337)
        {
            msg = "坐巳向亥";
        }
        else
        {
            // Only 337 through 351 reach this branch.
            msg = "坐丙向壬";
        }
        return msg;
    }
}
