/*
 * Turns a hexagram name or a trigram name into a string of '1' and '0' characters, six for a
 * hexagram and three for a trigram. Both lookups are independent, stateless static switches, so
 * they can be called in any order. The two tables line up: a hexagram's six-character code is its
 * lower trigram's code from shangxiaguabianma followed by its upper trigram's code.
 */
using Newtonsoft.Json;
using UnityEngine;


public partial class NativeData
{
  
  


    /// <summary>
    /// Returns the six-character code for a hexagram name given exactly as one of the case strings,
    /// or an empty string for anything else. The name lists the upper element first, but the code
    /// puts the lower trigram's three characters first and the upper trigram's three last.
    /// </summary>
    public static string guamingbianma(string guaming)
    {
        // Matching is exact and ordinal, so a name with extra spaces or a different character form
        // falls through to the default, and a null argument also reaches the default instead of
        // throwing.
        switch (guaming)
        {
            case "乾为天":
                return "111111";
            case "坤为地":
                return "000000";
            // Worked example: 水 is 坎 (010) and 雷 is 震 (100); with thunder below, the lower code
            // "100" comes first and the upper "010" follows, giving "100010".
            case "水雷屯":
                return "100010";
            // Likewise 山 over 水: the lower 坎 gives "010" and the upper 艮 gives "001", so the
            // result is "010001".
            case "山水蒙":
                return "010001";
            case "水天需":
                return "111010";
            case "天水讼":
                return "010111";
            case "地水师":
                return "010000";
            case "水地比":
                return "000010";
            case "风天小畜":
                return "111011";
            case "天泽履":
                return "110111";
            case "天地否":
                return "000111";
            case "地天泰":
                return "111000";
            case "天火同人":
                return "101111";
            case "火天大有":
                return "111101";
            case "地山谦":
                return "001000";
            case "雷地豫":
                return "000100";
            case "泽雷随":
                return "100110";
            case "山风蛊":
                return "011001";
            case "地泽临":
                return "110000";
            case "风地观":
                return "000011";
            case "火雷噬嗑":
                return "100101";
            case "山火贲":
                return "101001";
            case "山地剥":
                return "000001";
            case "地雷复":
                return "100000";
            case "天雷无妄":
                return "100111";
            case "山天大畜":
                return "111001";
            case "山雷颐":
                return "100001";
            case "泽风大过":
                return "011110";
            case "坎为水":
                return "010010";
            case "离为火":
                return "101101";
            case "泽山咸":
                return "001110";
            case "雷风恒":
                return "011100";
            case "天山遁":
                return "001111";
            case "雷天大壮":
                return "111100";
            case "火地晋":
                return "000101";
            case "地火明夷":
                return "101000";
            case "风火家人":
                return "101011";
            case "火泽睽":
                return "110101";
            case "水山蹇":
                return "001010";
            case "雷水解":
                return "010100";
            case "山泽损":
                return "110001";
            case "风雷益":
                return "100011";
            case "泽天夬":
                return "111110";
            case "天风姤":
                return "011111";
            case "泽地萃":
                return "000110";
            case "地风升":
                return "011000";
            case "泽水困":
                return "010110";
            case "水风井":
                return "011010";
            case "泽火革":
                return "101110";
            case "火风鼎":
                return "011101";
            case "震为雷":
                return "100100";
            case "艮为山":
                return "001001";
            case "风山渐":
                return "001011";
            case "雷泽归妹":
                return "110100";
            case "雷火丰":
                return "101100";
            case "火山旅":
                return "001101";
            case "巽为风":
                return "011011";
            case "兑为泽":
                return "110110";
            case "风水涣":
                return "010011";
            case "水泽节":
                return "110010";
            case "风泽中孚":
                return "110011";
            case "雷山小过":
                return "001100";
            case "水火既济":
                return "101010";
            case "火水未济":
                return "010101";
            // Callers get an empty string rather than an exception for unknown names, so they must
            // check for it before indexing into the result.
            default:
                return "";
        }
    }



    /// <summary>
    /// Returns the three-character code for a trigram key, or an empty string when the key is not
    /// one of the listed keys.
    /// </summary>
    public static string shangxiaguabianma(string gm)
    {
        switch (gm)
        {
            // Keys carry a digit suffix from 1 to 8, so a bare "乾" without its digit returns an
            // empty string.
            case "乾1":
                return "111";
            case "兑2":
                return "110";
            case "离3":
                return "101";
            case "震4":
                return "100";
            case "巽5":
                return "011";
            case "坎6":
                return "010";
            case "艮7":
                return "001";
            case "坤8":
                return "000";
            // An unmatched or null key ends here, just as in guamingbianma.
            default:
                return "";
        }
    }
}
