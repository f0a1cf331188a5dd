/*
 * Renders a Qi Men Dun Jia chart in a Unity UI window from a QMDJWebResult supplied by the server,
 * and lets the user step the chart's date by a day or by two hours. FirstLoadData gets the first
 * result, and XuanRanDunJiaData fills the summary texts and finds the hour's 旬首 in the six-旬
 * table. It then hands off to ZhuanPanPaiFa or FeiPanPaiFa according to PaiPan. Both layout
 * methods build the earth plate with GetQiGuoJuShu plus GetSanQiLiuYiYang or GetSanQiLiuYiYin,
 * then write stars, doors and deities into named child panels. The time buttons shift
 * WEB_QING_QIU_RESULT.RiQi and post a new request; HandleQiMenDunJia takes a reply, carries the
 * user's own fields over from the old result, stores it and renders again.
 */
using BDFramework.UI;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The nine-entry palace tables share one palace order, 巽四 离九 坤二 震三 中五 兑七 艮八 坎一 乾六, so one index
/// names the same palace in each. These are GONG_WEI, JIU_XING_YUAN_SHI, BA_MEN_YUAN_SHI,
/// JIU_XING_ZHUAN_SHUN_XU and the GetSanQiLiuYi lists. The rotating star and door tables and
/// BA_XING_BA_MEN_WEI_ZHI follow the outer ring 巽四 离九 坤二 兑七 乾六 坎一 艮八 震三. The flying star and door
/// tables list home palaces by number, ascending for 阳 and descending for 阴. The walked star, door
/// and flying-deity tables are written twice, so a walk can start at any entry and cover a full lap
/// without wrapping its index.
/// </summary>
[UI(56, "Windows/QiMenDunJiaPaiPang")]
public class Window_QiMenDunJiaPaiPang : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("ScrollView/Viewport/Content/ChangeTime/RiJia")]
    public UIMessageButton btn_RiJia;
    [TransformPath("ScrollView/Viewport/Content/ChangeTime/RiJian")]
    public UIMessageButton btn_RiJian;
    [TransformPath("ScrollView/Viewport/Content/ChangeTime/ShiJia")]
    public UIMessageButton btn_ShiJia;
    [TransformPath("ScrollView/Viewport/Content/ChangeTime/ShiJian")]
    public UIMessageButton btn_ShiJian;

    /// <summary>
    /// Header button that folds or unfolds the 排盘步骤 panel through PaiPanBuZhouClick.
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content/BuZhou/title/zhedie")]
    public UIMessageButton btn_PaiPanBuZhou;
    [TransformPath("ScrollView/Viewport/Content/ChangYong/title/zhedie")]
    public UIMessageButton btn_ChangYongZhiShi;

    

    /// <summary>
    /// 奇门遁甲网络请求结果信息
    /// </summary>
    private QMDJWebResult WEB_QING_QIU_RESULT { get; set; }

    /// <summary> 六甲旬首详细信息数据 </summary>
    private List<QMDJLiuJiaInfoShuJu> LIU_JIA_XUN_SHOU_ARR = new List<QMDJLiuJiaInfoShuJu>()
    {
        new QMDJLiuJiaInfoShuJu(){JS="甲子",JSCG="戊",SGGZ=new string[]{"甲子","乙丑","丙寅","丁卯","戊辰","己巳","庚午","辛未","壬申","癸酉"}},
        new QMDJLiuJiaInfoShuJu(){JS="甲戌",JSCG="己",SGGZ=new string[]{"甲戌","乙亥","丙子","丁丑","戊寅","己卯","庚辰","辛巳","壬午","癸未"}},
        new QMDJLiuJiaInfoShuJu(){JS="甲申",JSCG="庚",SGGZ=new string[]{"甲申","乙酉","丙戌","丁亥","戊子","己丑","庚寅","辛卯","壬辰","癸巳"}},
        new QMDJLiuJiaInfoShuJu(){JS="甲午",JSCG="辛",SGGZ=new string[]{"甲午","乙未","丙申","丁酉","戊戌","己亥","庚子","辛丑","壬寅","癸卯"}},
        new QMDJLiuJiaInfoShuJu(){JS="甲辰",JSCG="壬",SGGZ=new string[]{"甲辰","乙巳","丙午","丁未","戊申","己酉","庚戌","辛亥","壬子","癸丑"}},
        new QMDJLiuJiaInfoShuJu(){JS="甲寅",JSCG="癸",SGGZ=new string[]{"甲寅","乙卯","丙辰","丁巳","戊午","己未","庚申","辛酉","壬戌","癸亥"}}
    };

    /// <summary> 三奇六仪起局数组 </summary>
    private List<string> SAN_QI_LIU_YI_QI_JU = new List<string>()
    {
        "", "戊", "己", "庚", "辛", "壬", "癸", "丁", "丙", "乙"
    };

    /// <summary> 三奇六仪排盘顺序数组 </summary>
    private List<string> SAN_QI_LIU_YI_SHUN_XU = new List<string>()
    {
        "戊", "己", "庚", "辛", "壬", "癸", "丁", "丙", "乙"
    };

    /// <summary> 八门宫位 </summary>
    private List<string> GONG_WEI = new List<string>()
    {
        "巽四", "离九", "坤二", "震三", "中五", "兑七", "艮八", "坎一", "乾六"
    };

    /// <summary> 九星原始数组 </summary>
    private List<string> JIU_XING_YUAN_SHI = new List<string>()
    {
        "天辅", "天英", "天芮", "天冲", "天禽", "天柱", "天任", "天蓬", "天心"
    };

    /// <summary> 八门原始数组 </summary>
    private List<string> BA_MEN_YUAN_SHI = new List<string>()
    {
        "杜门", "景门", "死门", "伤门", "死门", "惊门", "生门", "休门", "开门"
    };
    /// <summary> 八星八门宫位 </summary>
    private List<string> BA_XING_BA_MEN_WEI_ZHI = new List<string>()
    {
        "巽四", "离九", "坤二", "兑七", "乾六", "坎一", "艮八", "震三"
    };

    /// <summary> 九星排盘顺序 </summary>
    private List<string> JIU_XING_ZHUAN_SHUN_XU = new List<string>()
    {
        "天辅", "天英", "天芮天禽", "天冲", "天芮天禽", "天柱", "天任", "天蓬", "天心"
    };
    /// <summary> 3奇6仪转盘数组 </summary>
    private List<string> SAN_QI_LIU_YI_ZHUAN = new List<string>();

    /// <summary> 九星转盘阳遁 </summary>
    private List<string> JIU_XING_ZHUAN_YANG = new List<string>()
    {
        "天辅", "天英", "天芮天禽", "天柱", "天心", "天蓬", "天任", "天冲",
        "天辅", "天英", "天芮天禽", "天柱", "天心", "天蓬", "天任", "天冲"
    };
    /// <summary> 八门转盘阳遁 </summary>
    private List<string> BA_MEN_ZHUAN_YANG = new List<string>()
    {
        "杜门", "景门", "死门", "惊门", "开门", "休门", "生门", "伤门",
        "杜门", "景门", "死门", "惊门", "开门", "休门", "生门", "伤门"
    };
    /// <summary> 九神转盘阳遁 </summary>
    private List<string> JIU_SHEN_ZHUAN_YANG = new List<string>()
    {
        "值符", "腾蛇", "太阴", "六合", "白虎", "玄武", "九地", "九天"
    };
    /// <summary> 九神转盘阴遁 </summary>
    private List<string> JIU_SHEN_ZHUAN_YIN = new List<string>()
    {
        "值符", "九天", "九地", "玄武", "白虎", "六合", "太阴", "腾蛇"
    };
    /// <summary> 九星八门方位数组 </summary>
    private List<string> JIU_XING_BA_MEN_WEI_ZHI = new List<string>()
    {
        "坎一", "坤二", "震三", "巽四", "中五", "乾六", "兑七", "艮八", "离九"
    };

    /// <summary> 3奇6仪飞盘数据 </summary>
    private List<string> SAN_QI_LIU_YI_FEI = new List<string>();
    /// <summary> 九星飞盘阳遁 </summary>
    private List<string> JIU_XING_FEI_YANG = new List<string>()
    {
        "天蓬","天芮","天冲","天辅","天禽","天心","天柱","天任","天英",
        "天蓬","天芮","天冲","天辅","天禽","天心","天柱","天任","天英"
    };
    /// <summary> 九星飞盘阴遁 </summary>
    private List<string> JIU_XING_FEI_YIN = new List<string>()
    {
        "天英","天任","天柱","天心","天禽","天辅","天冲","天芮","天蓬",
        "天英","天任","天柱","天心","天禽","天辅","天冲","天芮","天蓬"
    };
    /// <summary> 八门飞盘阳遁 </summary>
    private List<string> BA_MEN_FEI_YANG = new List<string>()
    {
        "休门","死门","伤门","杜门","开门","惊门","生门","景门",
        "休门","死门","伤门","杜门","开门","惊门","生门","景门"
    };
    /// <summary> 八门飞盘阴遁 </summary>
    private List<string> BA_MEN_FEI_YIN = new List<string>()
    {
        "休门","景门","生门","惊门","开门","杜门","伤门","死门",
        "休门","景门","生门","惊门","开门","杜门","伤门","死门"
    };
    /// <summary> 九神飞盘阳遁 </summary>
    private List<string> JIU_SHEN_FEI_YANG = new List<string>()
    {
        "值符","腾蛇","太阴","六合","勾陈","太常","朱雀","九地","九天",
        "值符","腾蛇","太阴","六合","勾陈","太常","朱雀","九地","九天"
    };
    /// <summary> 九神飞盘阴遁 </summary>
    private List<string> JIU_SHEN_FEI_YIN = new List<string>()
    {
        "值符","九天","九地","玄武","太常","白虎","六合","太阴","腾蛇",
        "值符","九天","九地","玄武","太常","白虎","六合","太阴","腾蛇"
    };

    /// <summary>
    /// Set to this in Init, so the live window and its public members, such as HandleQiMenDunJia,
    /// can be reached without an instance reference.
    /// </summary>
    public static Window_QiMenDunJiaPaiPang _thisPage;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="path"></param>
    public Window_QiMenDunJiaPaiPang(string path) : base(path)
    {
        
    }

    public override void Init()
    {
        _thisPage = this;

        base.Init();

        // Both bars take the saved SkinColor hex string, or e81123 when no preference is stored,
        // converted by CommonUtil.HexToColor.
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

        // Back returns through CommonUtil.BackPage. The four time buttons each shift the stored
        // date, one day forward or back or two hours forward or back, and request a new chart.
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        btn_RiJia.AddClickEvent(JiaRiClick, null);
        btn_RiJian.AddClickEvent(JianRiClick, null);
        btn_ShiJia.AddClickEvent(JiaShiClick, null);
        btn_ShiJian.AddClickEvent(JianShiClick, null);

        btn_PaiPanBuZhou.AddClickEvent(PaiPanBuZhouClick, null);
        btn_ChangYongZhiShi.AddClickEvent(ChangYongZhiShiClick, null);
    }

    /// <summary>
    /// The time-step handlers read RiQi and QiJu from the stored result, so it must be set here
    /// before any of them can run.
    /// </summary>
    public override void FirstLoadData()
    {
        // Obtains the first chart through NetMessage under the same route that QiMenDunJiaShuJu
        // later posts to, and keeps it as the shared current result.
        WEB_QING_QIU_RESULT = NetMessage.GetDataManager<QMDJWebResult>("qg/GetQiMenDunJiaData", false);


        XuanRanDunJiaData(WEB_QING_QIU_RESULT);
    }

    /// <summary>
    /// 渲染奇门遁甲排盘数据
    /// </summary>
    public void XuanRanDunJiaData(QMDJWebResult result)
    {
        // The Info subtree holds the summary texts; both layout methods find it again to write the
        // 值符/值使 line.
        Transform Info = this.Transform.Find("ScrollView/Viewport/Content/Info");

        //占断事项
        Info.Find("zhanshi/Text").GetComponent<Text>().text = result.ZBSX;
        Info.Find("info/name/Text").GetComponent<Text>().text = result.XingMing;
        // XingBie 1 shows 男; any other value shows 女.
        Info.Find("info/gender/Text").GetComponent<Text>().text = result.XingBie == 1 ? "男" : "女";
        // QiJu 1 and 2 name 置闰法 and 拆补法, and every other value names 茅山法. PaiPan 1 is 转盘 and
        // anything else 飞盘, which matches the branch at the end of this method.
        Info.Find("fangshi/Text").GetComponent<Text>().text = (result.QiJu == 1 ? "置闰法" : result.QiJu == 2 ? "拆补法" : "茅山法") + "_" + (result.PaiPan == 1 ? "转盘" : "飞盘");
        //公历当前时间
        Info.Find("gongli/Text").GetComponent<Text>().text = string.Format("<color=red>{0}</color>年<color=red>{1:00}</color>月<color=red>{2:00}</color>日 <color=red>{3:00}</color>时<color=red>{4:00}</color>分<color=red>{5:00}</color>秒",
                result.QGGL.Year, result.QGGL.Month, result.QGGL.Day, result.QGGL.Hour, result.QGGL.Minute, result.QGGL.Second);

        // Same six-part red-number format as the 公历 line, applied to the ZTYS date.
        Info.Find("ztys/Text").GetComponent<Text>().text = string.Format("<color=red>{0}</color>年<color=red>{1:00}</color>月<color=red>{2:00}</color>日 <color=red>{3:00}</color>时<color=red>{4:00}</color>分<color=red>{5:00}</color>秒",
                result.ZTYS.Year, result.ZTYS.Month, result.ZTYS.Day, result.ZTYS.Hour, result.ZTYS.Minute, result.ZTYS.Second);

        //当前农历时间
        Info.Find("nongli/Text").GetComponent<Text>().text = "<color=red>" + result.QGNL.NLN + "</color>年" +
            "<color=red>" + (result.QGNL.RYZT ? "闰" : string.Empty) + result.QGNL.NLY + "</color>月" +
            "<color=red>" + result.QGNL.NLR + "</color>日" +
            "<color=red>" + result.QGNL.NLS + "</color>时";

        //当前所在节气
        Info.Find("jieqi1").GetComponent<Text>().text = result.SSJQ.JQMC + "：";
        Info.Find("jieqi1/Text").GetComponent<Text>().text = result.SSJQ.JJSJ.DTSTR_CN;

        //下个节气
        Info.Find("jieqi2").GetComponent<Text>().text = result.XGJQ.JQMC + "：";
        Info.Find("jieqi2/Text").GetComponent<Text>().text = result.XGJQ.JJSJ.DTSTR_CN;

        //当前四柱八字
        Info.Find("ganzhi/Text").GetComponent<Text>().text = "<color=red>" + result.MLBZ.NGZ + "</color>年" +
            "<color=red>" + result.MLBZ.YGZ + "</color>月" +
            "<color=red>" + result.MLBZ.RGZ + "</color>日" +
            "<color=red>" + result.MLBZ.SGZ + "</color>时";

        //当前四柱空亡
        Info.Find("kongw/Text").GetComponent<Text>().text = "<color=red>" + result.KWSJ.N + "</color>空" +
            "<color=red>" + result.KWSJ.Y + "</color>空" +
            "<color=red>" + result.KWSJ.R + "</color>空" +
            "<color=red>" + result.KWSJ.S + "</color>空";

        //旬首
        QMDJLiuJiaInfoShuJu liujiaInfo = LIU_JIA_XUN_SHOU_ARR.Find(F => F.SGGZ.Contains(result.MLBZ.SGZ));
        //当前起数
        Info.Find("qiju/Text").GetComponent<Text>().text =
            string.Format("<color=green>{0}遁{1}局 {2}{3}</color>",
                result.QJSJ.YYLX, result.QJSJ.JS, liujiaInfo.JS, liujiaInfo.JSCG);

        //步骤详解
        {
            // Fills the folding step panel. text5 is written again by ZhuanPanPaiFa with the same
            // string, and text6 to text12 are left to whichever layout method runs.
            Transform buzhou = this.Transform.Find("ScrollView/Viewport/Content/BuZhou/zhedie");
            //公历当前时间
            buzhou.Find("text1").GetComponent<Text>().text =
                string.Format("  公历：<color=red>{0}</color>年<color=red>{1:00}</color>月<color=red>{2:00}</color>日 <color=red>{3:00}</color>时<color=red>{4:00}</color>分<color=red>{5:00}</color>秒",
                    result.QGGL.Year, result.QGGL.Month, result.QGGL.Day, result.QGGL.Hour, result.QGGL.Minute, result.QGGL.Second);
            //当前农历时间
            buzhou.Find("text3").GetComponent<Text>().text = "  农历：<color=red>" + result.QGNL.NLN + "</color>年" +
             "<color=red>" + (result.QGNL.RYZT ? "闰" : string.Empty) + result.QGNL.NLY + "</color>月" +
             "<color=red>" + result.QGNL.NLR + "</color>日" +
             "<color=red>" + result.QGNL.NLS + "</color>时";
            //当前四柱八字
            buzhou.Find("text2").GetComponent<Text>().text = "  八字：<color=red>" + result.MLBZ.NGZ + "</color>年" +
                        "<color=red>" + result.MLBZ.YGZ + "</color>月" +
                        "<color=red>" + result.MLBZ.RGZ + "</color>日" +
                        "<color=red>" + result.MLBZ.SGZ + "</color>时";
            // liujiaInfo comes from searching the six 旬 tables for the hour 干支. If MLBZ.SGZ
            // matches none of the sixty entries, it is null and every line that uses it throws.
            buzhou.Find("text4").GetComponent<Text>().text = "旬首：" + liujiaInfo.JS + liujiaInfo.JSCG;
            buzhou.Find("text5").GetComponent<Text>().text = string.Format("用局：{0}遁{1}局", result.QJSJ.YYLX, result.QJSJ.JS);
        }

        //开始排盘
        if (result.PaiPan == 1)
            ZhuanPanPaiFa(result, liujiaInfo);
        else
            FeiPanPaiFa(result, liujiaInfo);
    }

    /// <summary>
    /// 转盘排法
    /// </summary>
    private void ZhuanPanPaiFa(QMDJWebResult result, QMDJLiuJiaInfoShuJu ljsj)
    {
        // Outer palaces go through the ring slot list below, and 中五 is folded into 坤二 because the
        // ring has no center slot.
        Transform Info = this.Transform.Find("ScrollView/Viewport/Content/Info");

        // Only the exact string 阳 selects the yang branch; any other value of YYLX is treated as
        // 阴.
        bool yyl = result.QJSJ.YYLX == "阳";

        // Slot k here is the panel for palace BA_XING_BA_MEN_WEI_ZHI[k]. For example, slot 0 is
        // Pan_4 for 巽四 and slot 3 is Pan_7 for 兑七.
        List<string> pan = new List<string> { "Pan_4", "Pan_9", "Pan_2", "Pan_7", "Pan_6", "Pan_1", "Pan_8", "Pan_3" };

        Transform paipan = this.Transform.Find("ScrollView/Viewport/Content/PaiPan");
        
        //时干支在旬首的位置
        int index = ljsj.SGGZ.ToList().IndexOf(result.MLBZ.SGZ);

        // index is the hour's offset inside its 旬: 0 for the 甲 hour up to 9 for the 癸 hour. It
        // drives the 值使 count further down.
        List<string> JIU_SHEN_ZHUAN = new List<string>();
        if (yyl)
        {
            // The earth plate: GetQiGuoJuShu turns the 局 number into a 1 to 9 index into
            // SAN_QI_LIU_YI_QI_JU, and that stem selects a fixed nine-stem layout in palace order.
            // For example, 阳遁1局 gives 14-1=13, minus 9 is 4, which is stem 辛; its yang layout puts
            // 戊 at index 7, 坎一.
            SAN_QI_LIU_YI_ZHUAN = GetSanQiLiuYiYang(SAN_QI_LIU_YI_QI_JU[GetQiGuoJuShu(result.QJSJ.JS, yyl)]);
            // The deity list is the only table chosen by 遁 here. The star and door walks below
            // move forward through the same ring tables in both cases.
            JIU_SHEN_ZHUAN = JIU_SHEN_ZHUAN_YANG;
        }
        else
        {
            // For example, 阴遁9局 gives 9-3=6, which is stem 癸; its yin layout puts 戊 at index 1,
            // 离九.
            SAN_QI_LIU_YI_ZHUAN = GetSanQiLiuYiYin(SAN_QI_LIU_YI_QI_JU[GetQiGuoJuShu(result.QJSJ.JS, yyl)]);
            JIU_SHEN_ZHUAN = JIU_SHEN_ZHUAN_YIN;
        }

        //渲染三奇六仪
        for (int i = 0; i < 9; i++) { paipan.GetChild(i).Find("9").GetComponent<Text>().text = SAN_QI_LIU_YI_ZHUAN[i]; }

        //戊的宫位
        string wlz = GONG_WEI[SAN_QI_LIU_YI_ZHUAN.IndexOf("戊")];

        //旬首的3奇6仪位置
        int sqljs = SAN_QI_LIU_YI_ZHUAN.IndexOf(ljsj.JSCG);
        //旬首的九星
        string jiuxjs = JIU_XING_ZHUAN_SHUN_XU[sqljs];
        //旬首的八门
        string bamjs = BA_MEN_YUAN_SHI[sqljs];
        //时干所在的方位
        string sgws = GONG_WEI[SAN_QI_LIU_YI_ZHUAN.IndexOf(result.MLBZ.SGZ[0].ToString() == "甲" ? ljsj.JSCG : result.MLBZ.SGZ[0].ToString())];

        //旬首在本宫的排顺
        int xspssj = SAN_QI_LIU_YI_SHUN_XU.IndexOf(ljsj.JSCG);
        // Counts index steps from the 旬首's hidden stem along 戊己庚辛壬癸丁丙乙. The sum is at most 9+8=17,
        // so one subtraction of 9 keeps it in 0 to 8. For example, hour 丙寅 in 甲子旬 has index 2 and
        // 戊 sits at 0, so the stem reached is 庚, and the earth-plate palace holding 庚 is where 值使
        // lands.
        int timepssy = index + xspssj;
        if (timepssy > 8) { timepssy -= 9; }
        string timepssyjq = SAN_QI_LIU_YI_SHUN_XU[timepssy];
        //旬首在本宫排顺的方位
        string sgwsjqzb = GONG_WEI[SAN_QI_LIU_YI_ZHUAN.IndexOf(timepssyjq)];
        // A 甲 hour has already been replaced by its hidden stem when the 时干 palace was looked up.
        // A 中五 result is taken as 坤二, which matches JIU_XING_ZHUAN_SHUN_XU and BA_MEN_YUAN_SHI
        // giving 中五 the same 天芮天禽 star and 死门 door as 坤二.
        if (sgws == "中五") { sgws = "坤二"; }
        if (sgwsjqzb == "中五") { sgwsjqzb = "坤二"; }

        // The two palaces become ring slots 0 to 7, the starting slots for the star walk and the
        // door walk.
        int sxzpsj = BA_XING_BA_MEN_WEI_ZHI.IndexOf(sgws);
        int sxzpsy = BA_XING_BA_MEN_WEI_ZHI.IndexOf(sgwsjqzb);

        //最后计算星门的转盘
        Info.Find("zhifu/Text").GetComponent<Text>().text =
            "<color=#ea25d5>" + (jiuxjs == "天芮天禽" ? "天芮(禽)" : jiuxjs) + "星</color>" + "落" + sgws + "宫，" + "值使" +
            "<color=#ea25d5>" + bamjs + "</color>" + "落" + sgwsjqzb + "宫";

        //用旬首起点开始顺转或逆转
        for (int i = 0; i < 8; i++)
        {
            // The star walk starts at the ring entry equal to the 值符 star and lays stars on
            // successive slots from the 时干 palace's slot. The deity list advances in step, so 值符
            // always shares the starting slot with the 值符 star.
            if (JIU_XING_ZHUAN_YANG[i] == jiuxjs)
            {
                int sjjq = 0;
                for (int a = i; a < JIU_XING_ZHUAN_YANG.Count; a++)
                {
                    // Wraps the slot back into 0 to 7 after passing 震三.
                    if (sxzpsj > 7) { sxzpsj -= 8; }
                    // The 值符 star is highlighted in purple; other stars are written plain.
                    paipan.Find(pan[sxzpsj] + "/5").GetComponent<Text>().text =
                        JIU_XING_ZHUAN_YANG[a] == jiuxjs ? ("<color=#ea25d5>" + JIU_XING_ZHUAN_YANG[a] + "</color>") : JIU_XING_ZHUAN_YANG[a];

                    //天芮天禽同宫
                    if (JIU_XING_ZHUAN_YANG[a] == "天芮天禽")
                    {
                        // 天芮天禽 is not an entry of JIU_XING_YUAN_SHI, so the home stems of 坤二 and
                        // 中五 are looked up separately and shown on two lines.
                        string xingtq = SAN_QI_LIU_YI_ZHUAN[JIU_XING_YUAN_SHI.IndexOf("天芮")];
                        string xingtq2 = SAN_QI_LIU_YI_ZHUAN[JIU_XING_YUAN_SHI.IndexOf("天禽")];
                        paipan.Find(pan[sxzpsj] + "/6").GetComponent<Text>().text = xingtq + "\n" + xingtq2;
                    }
                    else
                        paipan.Find(pan[sxzpsj] + "/6").GetComponent<Text>().text = SAN_QI_LIU_YI_ZHUAN[JIU_XING_YUAN_SHI.IndexOf(JIU_XING_ZHUAN_YANG[a])];

                    // The 值符 deity is purple and the other seven deities are blue.
                    paipan.Find(pan[sxzpsj] + "/1").GetComponent<Text>().text = JIU_SHEN_ZHUAN[sjjq] == "值符" ? "<color=#ea25d5>" + JIU_SHEN_ZHUAN[sjjq] + "</color>" : "<color=#1c80f1>" + JIU_SHEN_ZHUAN[sjjq] + "</color>";
                    sxzpsj += 1; sjjq += 1;
                    // The walk stops after eight writes. Because i is at most 7, the doubled table
                    // always has at least nine entries left, so the break ends the walk rather
                    // than the end of the list.
                    if (sjjq > 7) { break; }
                }
            }

            // The door walk starts at the 值使 door's ring entry and the 值使 palace's slot. It runs
            // to the end of the doubled table; since the table repeats every eight entries and the
            // ring has eight slots, a later lap writes the same door into each slot it already
            // filled.
            if (BA_MEN_ZHUAN_YANG[i] == bamjs)
            {
                int sjjq = 0;
                for (int a = i; a < BA_MEN_ZHUAN_YANG.Count; a++)
                {
                    if (sjjq >= 9) { break; }
                    if (sxzpsy > 7) { sxzpsy -= 8; }
                    // The 值使 door is purple and the other doors are red.
                    paipan.Find(pan[sxzpsy] + "/8").GetComponent<Text>().text =
                        BA_MEN_ZHUAN_YANG[a] == bamjs ? ("<color=#ea25d5>" + BA_MEN_ZHUAN_YANG[a] + "</color>") : ("<color=red>" + BA_MEN_ZHUAN_YANG[a] + "</color>");
                    sxzpsy += 1;
                }
            }
        }

        //步骤详解
        Transform buzhou = this.Transform.Find("ScrollView/Viewport/Content/BuZhou/zhedie");
        //用局
        buzhou.Find("text5").GetComponent<Text>().text = string.Format("用局：{0}遁{1}局", result.QJSJ.YYLX, result.QJSJ.JS);
        //从戊的位置，顺逆转
        buzhou.Find("text6").GetComponent<Text>().text = "故本局从" + wlz + "宫" + (yyl ? "顺转" : "逆转");
        //时辰旬首所在宫位的九星和八门为值符值使
        buzhou.Find("text7").GetComponent<Text>().text = "时辰旬首所在宫位的九星和八门为值符和值使" + "\n" +
                                                         "值符：" + "<color=red>" + (jiuxjs == "天芮天禽" ? "天芮(禽)" : jiuxjs) + "星</color>" + "值使：" + "<color=red>" + bamjs + "</color>";
        // The explanation texts reuse the values computed above; a 天芮天禽 值符 is shown as 天芮(禽).
        buzhou.Find("text8").GetComponent<Text>().text = "时辰：" + result.MLBZ.SGZ + "时";
        //值符落宫
        buzhou.Find("text9").GetComponent<Text>().text =
            "值符落宫：" + "时干" + "<color=red>" + result.MLBZ.SGZ[0] + "</color>所在地盘" + "为<color=red>" + sgws + "宫</color>，则值符（<color=red>" + (jiuxjs == "天芮天禽" ? "天芮(禽)" : jiuxjs) + "星</color>）落<color=red>" + sgws + "宫</color>";
        //值使落宫
        buzhou.Find("text10").GetComponent<Text>().text =
            "值使落宫：" + "时干支为 " + "<color=red>" + result.MLBZ.SGZ + "</color>" + "。从旬首" + "<color=red>" + ljsj.JS + "</color>" + "所在的宫位" + "<color=red>" + (yyl ? "顺" : "逆") + "转</color>到<color=red>" + result.MLBZ.SGZ + "</color>，则值使（" + "<color=red>" + bamjs + "</color>）" + "落<color=red>" + sgwsjqzb + "宫</color>";
        //九神值符值使排盘
        buzhou.Find("text11").GetComponent<Text>().text = "九神值符和九星值符（<color=red>" + (jiuxjs == "天芮天禽" ? "天芮(禽)" : jiuxjs) + "星</color>）在同一宫位，" + (yyl ? "阳遁<color=red>顺" : "阴遁<color=red>逆") + "转</color>";
        //三奇6仪转宫观念及方位
        buzhou.Find("text12").GetComponent<Text>().text = "将<color=red>" + (yyl ? "顺" : "逆") + "转</color>到每个宫位的星，其地盘本位的三奇六仪带到目前所在宫位里（黑字的三奇六仪）";
    }

    /// <summary>
    /// 飞盘排法
    /// </summary>
    private void FeiPanPaiFa(QMDJWebResult result, QMDJLiuJiaInfoShuJu ljsj)
    {


        // Same inputs as ZhuanPanPaiFa, but all nine palaces are addressed by number as Pan_1 to
        // Pan_9, so 中五 keeps its own panel and 天禽 can be the 值符 star.
        Transform Info = this.Transform.Find("ScrollView/Viewport/Content/Info");

        bool yyl = result.QJSJ.YYLX == "阳";

        Transform paipan = this.Transform.Find("ScrollView/Viewport/Content/PaiPan");

        //时干支在旬首的位置
        int index = ljsj.SGGZ.ToList().IndexOf(result.MLBZ.SGZ);

        // ZHI_FU receives the flying door table, JIU_XING the flying star table and JIU_SHEN the
        // flying deity table for the chosen 遁.
        List<string> ZHI_FU = new List<string>();
        List<string> JIU_XING = new List<string>();
        List<string> JIU_SHEN = new List<string>();
        if (yyl)
        {
            // The earth plate is built the same way as in ZhuanPanPaiFa.
            SAN_QI_LIU_YI_FEI = GetSanQiLiuYiYang(SAN_QI_LIU_YI_QI_JU[GetQiGuoJuShu(result.QJSJ.JS, yyl)]);
            ZHI_FU = BA_MEN_FEI_YANG;
            JIU_XING = JIU_XING_FEI_YANG;
            JIU_SHEN = JIU_SHEN_FEI_YANG;
        }
        else
        {
            SAN_QI_LIU_YI_FEI = GetSanQiLiuYiYin(SAN_QI_LIU_YI_QI_JU[GetQiGuoJuShu(result.QJSJ.JS, yyl)]);
            ZHI_FU = BA_MEN_FEI_YIN;
            JIU_XING = JIU_XING_FEI_YIN;
            JIU_SHEN = JIU_SHEN_FEI_YIN;
        }

        //渲染三奇六仪
        for (int i = 0; i < 9; i++) { paipan.GetChild(i).Find("9").GetComponent<Text>().text = SAN_QI_LIU_YI_FEI[i]; }

        //戊的宫位
        string wlz = GONG_WEI[SAN_QI_LIU_YI_FEI.IndexOf("戊")];
        //旬首的3奇6仪位置
        int sqljs = SAN_QI_LIU_YI_FEI.IndexOf(ljsj.JSCG);
        //旬首的九星
        string jiuxjs = JIU_XING_YUAN_SHI[sqljs];
        //旬首的八门
        string bamjs = BA_MEN_YUAN_SHI[sqljs];
        //时干所在的方位
        string sgws = GONG_WEI[SAN_QI_LIU_YI_FEI.IndexOf(result.MLBZ.SGZ[0].ToString() == "甲" ? ljsj.JSCG : result.MLBZ.SGZ[0].ToString())];

        //旬首在本宫的排顺
        int xspssj = SAN_QI_LIU_YI_SHUN_XU.IndexOf(ljsj.JSCG);
        // Same 值使 count as in ZhuanPanPaiFa; the stem reached names the 值使 palace.
        int timepssy = index + xspssj;
        if (timepssy > 8) { timepssy -= 9; }
        string timepssyjq = SAN_QI_LIU_YI_SHUN_XU[timepssy];
        //旬首在本宫排顺的方位
        string sgwsjqzb = GONG_WEI[SAN_QI_LIU_YI_FEI.IndexOf(timepssyjq)];

        // JIU_XING_BA_MEN_WEI_ZHI lists palaces by number, so index plus 1 is the number used in
        // the Pan_{n} names. For example, 坎一 gives 1 and 中五 gives 5.
        int sxzpsj = JIU_XING_BA_MEN_WEI_ZHI.IndexOf(sgws) + 1;
        int sxzpsy = JIU_XING_BA_MEN_WEI_ZHI.IndexOf(sgwsjqzb) + 1;
        // A 值使 landing on 中五 moves to 乾六 (6) for 阳 and to 巽四 (4) for 阴, because the door walk
        // never writes Pan_5.
        if (sgwsjqzb == "中五")
        {
            if (yyl)
            {
                sxzpsy += 1;
                sgwsjqzb = "乾六";
            }
            else
            {
                sxzpsy -= 1;
                sgwsjqzb = "巽四";
            }
        }

        //最后计算星门的飞盘
        Info.Find("zhifu/Text").GetComponent<Text>().text =
            "<color=#ea25d5>" + jiuxjs + "星</color>" + "落" + sgws + "宫，" + "值使" +
            "<color=#ea25d5>" + bamjs + "</color>" + "落" + sgwsjqzb + "宫";

        //用旬首起点开始顺飞或逆飞
        for (int i = 0; i < 9; i++)
        {
            //九星开始排
            if (JIU_XING[i] == jiuxjs)
            {
                // Writes consecutive flying-table entries into ascending palace numbers from the
                // 时干 palace, wrapping past 9. Under 阴, the descending table means each next palace
                // receives the star from the next lower home palace.
                int sjjq = 0;
                for (int a = i; a < JIU_XING.Count; a++)
                {
                    if (sxzpsj > 9) { sxzpsj -= 9; }
                    paipan.Find(string.Format("Pan_{0}/5", sxzpsj)).GetComponent<Text>().text =
                        JIU_XING[a] == jiuxjs ? ("<color=#ea25d5>" + JIU_XING[a] + "</color>") : JIU_XING[a];
                    // JIU_XING_YUAN_SHI holds 天禽 at 中五, so every star, 天禽 included, finds its home
                    // stem directly.
                    paipan.Find(string.Format("Pan_{0}/6", sxzpsj)).GetComponent<Text>().text = SAN_QI_LIU_YI_FEI[JIU_XING_YUAN_SHI.IndexOf(JIU_XING[a])];
                    paipan.Find(string.Format("Pan_{0}/1", sxzpsj)).GetComponent<Text>().text =
                        JIU_SHEN[sjjq] == "值符" ? ("<color=#ea25d5>" + JIU_SHEN[sjjq] + "</color>") : ("<color=#1c80f1>" + JIU_SHEN[sjjq] + "</color>");
                    sxzpsj += 1; sjjq += 1;
                    // The break comes after ten writes. The tenth lands on the starting palace
                    // again with the same star and 值符, since both tables repeat every nine
                    // entries.
                    if (sjjq > 9) { break; }
                }
            }

            //八门开始排
            if (ZHI_FU[i] == bamjs)
            {
                // sjjq is raised before the check, so the walk writes eight doors, one per outer
                // palace, and palace 5 is skipped by jumping to 6. A door at entry 0 also matches
                // at entry 8. That second walk resumes where the first stopped, which after eight
                // steps round the outer palaces is the same start, so it rewrites the same doors.
                int sjjq = 0;
                for (int a = i; a < ZHI_FU.Count; a++)
                {
                    sjjq += 1;
                    if (sjjq >= 9) { break; }
                    if (sxzpsy > 9) { sxzpsy -= 9; }
                    if (sxzpsy == 5) { sxzpsy += 1; }
                    paipan.Find(string.Format("Pan_{0}/8", sxzpsy)).GetComponent<Text>().text =
                        ZHI_FU[a] == bamjs ? ("<color=#ea25d5>" + ZHI_FU[a] + "</color>") : ("<color=red>" + ZHI_FU[a] + "</color>");
                    sxzpsy += 1;
                }
            }
        }

        //步骤详解
        Transform buzhou = this.Transform.Find("ScrollView/Viewport/Content/BuZhou/zhedie");
        //从戊的位置，顺逆飞
        buzhou.Find("text6").GetComponent<Text>().text = "故本局从" + wlz + "宫" + (yyl ? "顺飞" : "逆飞");
        //时辰旬首所在宫位的九星和八门为值符值使
        buzhou.Find("text7").GetComponent<Text>().text = "时辰旬首所在宫位的九星和八门为值符和值使" + "\n" +
                                                         "值符：" + "<color=red>" + (jiuxjs == "天芮天禽" ? "天芮(禽)" : jiuxjs) + "星</color>" + "值使：" + "<color=red>" + bamjs + "</color>";
        // This method leaves text5 unchanged; the 用局 line written by XuanRanDunJiaData stays.
        buzhou.Find("text8").GetComponent<Text>().text = "时辰：" + result.MLBZ.SGZ + "时";
        //值符落宫
        buzhou.Find("text9").GetComponent<Text>().text =
            "值符落宫：" + "时干" + "<color=red>" + result.MLBZ.SGZ[0] + "</color>所在地盘" + "为<color=red>" + sgws + "宫</color>，则值符（<color=red>" + (jiuxjs == "天芮天禽" ? "天芮(禽)" : jiuxjs) + "星</color>）落<color=red>" + sgws + "宫</color>";
        //值使落宫
        buzhou.Find("text10").GetComponent<Text>().text =
            "值使落宫：" + "时干支为 " + "<color=red>" + result.MLBZ.SGZ + "</color>" + "。从旬首" + "<color=red>" + ljsj.JS + "</color>" + "所在的宫位" + "<color=red>" + (yyl ? "顺" : "逆") + "飞</color>到<color=red>" + result.MLBZ.SGZ + "</color>，则值使（" + "<color=red>" + bamjs + "</color>）" + "落<color=red>" + sgwsjqzb + "宫</color>";
        //九神值符值使排盘
        buzhou.Find("text11").GetComponent<Text>().text = "九神值符和九星值符（<color=red>" + (jiuxjs == "天芮天禽" ? "天芮(禽)" : jiuxjs) + "星</color>）在同一宫位，" + (yyl ? "阳遁<color=red>顺" : "阴遁<color=red>逆") + "飞</color>";
        //三奇6仪飞宫观念及方位
        buzhou.Find("text12").GetComponent<Text>().text = "将<color=red>" + (yyl ? "顺" : "逆") + "飞</color>到每个宫位的星，其地盘本位的三奇六仪带到目前所在宫位里（黑字的三奇六仪）";


    }

    /// <summary>
    /// 获"起局"局数
    /// </summary>
    private int GetQiGuoJuShu(int ju, bool yy)
    {
        // Maps a 局 number to an index into SAN_QI_LIU_YI_QI_JU: 阳 uses 14-ju and 阴 uses ju-3. One
        // wrap by 9 brings input 1 to 9 into 1 to 9, so the empty entry at index 0 is not reached.
        // For example, 阳5局 gives 9 (乙), 阴1局 gives -2 plus 9 = 7 (丁), and 阴3局 gives 0 plus 9 = 9
        // (乙).
        if (yy) { ju = 14 - ju; }
        else { ju = ju - 3; }

        if (ju > 9)
        {
            ju -= 9;
        }
        if (ju <= 0)
        {
            ju += 9;
        }
        return ju;
    }

    private List<string> GetSanQiLiuYiYang(string gw)
    {
        // Returns the yang earth plate in GONG_WEI order for the stem sitting at 巽四, and each list
        // starts with its key. Read by palace number, the plate follows 戊己庚辛壬癸丁丙乙; key 辛 puts 戊 at
        // 坎一 and 己 at 坤二. An unmatched key such as the empty string returns an empty list, and the
        // callers' indexing then throws.
        List<string> newsqly = new List<string>();
        switch (gw)
        {
            case "戊":
                newsqly = new List<string>() { "戊", "癸", "丙", "乙", "己", "辛", "壬", "丁", "庚" };
                break;
            case "己":
                newsqly = new List<string>() { "己", "丁", "乙", "戊", "庚", "壬", "癸", "丙", "辛" };
                break;
            case "庚":
                newsqly = new List<string>() { "庚", "丙", "戊", "己", "辛", "癸", "丁", "乙", "壬" };
                break;
            case "辛":
                newsqly = new List<string>() { "辛", "乙", "己", "庚", "壬", "丁", "丙", "戊", "癸" };
                break;
            case "壬":
                newsqly = new List<string>() { "壬", "戊", "庚", "辛", "癸", "丙", "乙", "己", "丁" };
                break;
            case "癸":
                newsqly = new List<string>() { "癸", "己", "辛", "壬", "丁", "乙", "戊", "庚", "丙" };
                break;
            case "丁":
                newsqly = new List<string>() { "丁", "庚", "壬", "癸", "丙", "戊", "己", "辛", "乙" };
                break;
            case "丙":
                newsqly = new List<string>() { "丙", "辛", "癸", "丁", "乙", "己", "庚", "壬", "戊" };
                break;
            case "乙":
                newsqly = new List<string>() { "乙", "壬", "丁", "丙", "戊", "庚", "辛", "癸", "己" };
                break;
        }
        return newsqly;
    }

    private List<string> GetSanQiLiuYiYin(string gw)
    {
        // Yin counterpart. Read by palace number from 9 down to 1, the plate follows 戊己庚辛壬癸丁丙乙;
        // key 癸 puts 戊 at 离九 and 己 at 艮八.
        List<string> newsqly = new List<string>();
        switch (gw)
        {
            case "戊":
                newsqly = new List<string>() { "戊", "壬", "庚", "己", "乙", "丁", "癸", "辛", "丙" };
                break;
            case "己":
                newsqly = new List<string>() { "己", "癸", "辛", "庚", "戊", "丙", "丁", "壬", "乙" };
                break;
            case "庚":
                newsqly = new List<string>() { "庚", "丁", "壬", "辛", "己", "乙", "丙", "癸", "戊" };
                break;
            case "辛":
                newsqly = new List<string>() { "辛", "丙", "癸", "壬", "庚", "戊", "乙", "丁", "己" };
                break;
            case "壬":
                newsqly = new List<string>() { "壬", "乙", "丁", "癸", "辛", "己", "戊", "丙", "庚" };
                break;
            case "癸":
                newsqly = new List<string>() { "癸", "戊", "丙", "丁", "壬", "庚", "己", "乙", "辛" };
                break;
            case "丁":
                newsqly = new List<string>() { "丁", "己", "乙", "丙", "癸", "辛", "庚", "戊", "壬" };
                break;
            case "丙":
                newsqly = new List<string>() { "丙", "庚", "戊", "乙", "丁", "壬", "辛", "己", "癸" };
                break;
            case "乙":
                newsqly = new List<string>() { "乙", "辛", "己", "戊", "丙", "癸", "壬", "庚", "丁" };
                break;
        }
        return newsqly;
    }



    /// <summary>
    /// 增加日
    /// </summary>
    private void JiaRiClick(object _Message)
    {
        ConnecteManager.ShowNotice("正在排盘......");

        // A DateTime is rebuilt from RiQi so that AddDays handles month and year rollover.
        DateTime dt = new DateTime(WEB_QING_QIU_RESULT.RiQi.Year, WEB_QING_QIU_RESULT.RiQi.Month, WEB_QING_QIU_RESULT.RiQi.Day,
         WEB_QING_QIU_RESULT.RiQi.Hour, WEB_QING_QIU_RESULT.RiQi.Minute, WEB_QING_QIU_RESULT.RiQi.Second);

        dt = dt.AddDays(1);

        // RiQi is replaced before the request goes out, so repeated clicks accumulate even before
        // a reply arrives or after a failed one.
        WEB_QING_QIU_RESULT.RiQi = new DateTimeEntity() { Year = dt.Year, Month = dt.Month, Day = dt.Day, Hour = dt.Hour, Minute = dt.Minute, Second = dt.Second };

        QiMenDunJiaShuJu(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
    }

    /// <summary>
    /// 减少日
    /// </summary>
    private void JianRiClick(object _Message)
    {
        ConnecteManager.ShowNotice("正在排盘......");
        DateTime dt = new DateTime(WEB_QING_QIU_RESULT.RiQi.Year, WEB_QING_QIU_RESULT.RiQi.Month, WEB_QING_QIU_RESULT.RiQi.Day,
         WEB_QING_QIU_RESULT.RiQi.Hour, WEB_QING_QIU_RESULT.RiQi.Minute, WEB_QING_QIU_RESULT.RiQi.Second);
        // Same sequence as JiaRiClick with a one-day step back.
        dt = dt.AddDays(-1);

        WEB_QING_QIU_RESULT.RiQi = new DateTimeEntity() { Year = dt.Year, Month = dt.Month, Day = dt.Day, Hour = dt.Hour, Minute = dt.Minute, Second = dt.Second };

        QiMenDunJiaShuJu(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
    }

    /// <summary>
    /// 自增2小时
    /// </summary>
    private void JiaShiClick(object _Message)
    {
        ConnecteManager.ShowNotice("正在排盘......");

        DateTime dt = new DateTime(WEB_QING_QIU_RESULT.RiQi.Year, WEB_QING_QIU_RESULT.RiQi.Month, WEB_QING_QIU_RESULT.RiQi.Day,
         WEB_QING_QIU_RESULT.RiQi.Hour, WEB_QING_QIU_RESULT.RiQi.Minute, WEB_QING_QIU_RESULT.RiQi.Second);

        // Two hours is one 时辰, so each click moves the chart to the adjacent hour.
        dt = dt.AddHours(2);

        WEB_QING_QIU_RESULT.RiQi = new DateTimeEntity() { Year = dt.Year, Month = dt.Month, Day = dt.Day, Hour = dt.Hour, Minute = dt.Minute, Second = dt.Second };

        QiMenDunJiaShuJu(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
    }

    /// <summary>
    /// 自减2小时
    /// </summary>
    private void JianShiClick(object _Message)
    {
        ConnecteManager.ShowNotice("正在排盘......");

        DateTime dt = new DateTime(WEB_QING_QIU_RESULT.RiQi.Year, WEB_QING_QIU_RESULT.RiQi.Month, WEB_QING_QIU_RESULT.RiQi.Day,
         WEB_QING_QIU_RESULT.RiQi.Hour, WEB_QING_QIU_RESULT.RiQi.Minute, WEB_QING_QIU_RESULT.RiQi.Second);
        // Same sequence as JiaShiClick with a two-hour step back.
        dt = dt.AddHours(-2);

        WEB_QING_QIU_RESULT.RiQi = new DateTimeEntity() { Year = dt.Year, Month = dt.Month, Day = dt.Day, Hour = dt.Hour, Minute = dt.Minute, Second = dt.Second };

        QiMenDunJiaShuJu(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
    }

    /// <summary>
    /// 奇门遁甲排盘数据
    /// </summary>
    private void QiMenDunJiaShuJu(int Y, int M, int D, int H, int m, int s)
    {
        // Posts the date as form fields with the user id, and QiJu is sent as DJLX. Nothing is
        // rendered here; HandleQiMenDunJia is the method in this class that renders an ApiResult.
        MonoSingleton<HttpHelper>.instance.RequestPost("qg/GetQiMenDunJiaData",
            string.Format("Uid={0}&year={1}&month={2}&day={3}&hour={4}&minute={5}&second={6}&DJLX={7}",
            UserData.instance.UserId, Y, M, D, H, m, s, WEB_QING_QIU_RESULT.QiJu), null);
    }

    public void HandleQiMenDunJia(ApiResult data)
    {
        // ReturnCode 0 is success. Any other code only shows ReturnMessage as a toast and leaves
        // the current chart, with its already shifted RiQi, in place.
        int returnCode = data.ReturnCode;
        if (returnCode == 0)
        {
            // The offline banner is hidden only when one exists.
            if (ConnecteManager.OffLineNotice != null)
            {
                ConnecteManager.OffLineNotice.SetActive(false);
            }

            QMDJWebResult resultData = JsonMapper.ToObject<QMDJWebResult>(data.ReturnData);

            // Copies the question, name, gender, requested date, type and the 起局/排盘 choices from
            // the previous result. These keep their values whatever the reply contains, and the
            // next time step reuses the same QiJu and PaiPan.
            resultData.ZBSX = WEB_QING_QIU_RESULT.ZBSX;
            resultData.XingMing = WEB_QING_QIU_RESULT.XingMing;
            resultData.XingBie = WEB_QING_QIU_RESULT.XingBie;
            resultData.RiQi = WEB_QING_QIU_RESULT.RiQi;
            resultData.LeiXing = WEB_QING_QIU_RESULT.LeiXing;
            resultData.QiJu = WEB_QING_QIU_RESULT.QiJu;
            resultData.PaiPan = WEB_QING_QIU_RESULT.PaiPan;

            // Replaces the shared result before rendering, so later clicks read the new data.
            WEB_QING_QIU_RESULT = resultData;

            XuanRanDunJiaData(WEB_QING_QIU_RESULT);
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// 排盘步骤
    /// </summary>
    private void PaiPanBuZhouClick(object _Message)
    {
        Transform buzhou = this.Transform.Find("ScrollView/Viewport/Content/BuZhou");
        // Shows or hides the separator line and the folding content together, based on the
        // content's current visibility.
        if (buzhou.Find("zhedie").gameObject.activeInHierarchy)
        {
            buzhou.Find("line").gameObject.SetActive(false);
            buzhou.Find("zhedie").gameObject.SetActive(false);
        }
        else
        {
            buzhou.Find("line").gameObject.SetActive(true);
            buzhou.Find("zhedie").gameObject.SetActive(true);
        }

        // Rebuilds from the innermost changed container outward, since each parent's size depends
        // on its children. This updates the scroll content height in the same frame rather than at
        // the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.Transform.Find("ScrollView/Viewport/Content/BuZhou/zhedie").GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.Transform.Find("ScrollView/Viewport/Content/BuZhou").GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.Transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>());
    }

    private void ChangYongZhiShiClick(object _Message)
    {

    }


    public override void Destroy()
    {
        base.Destroy();
    }

    public override void Close()
    {
        base.Close();
    }

    public override void Update()
    {
        base.Update();
    }


}
