/*
 * Declares the main page window as a partial AWindow subclass that holds references to the UI
 * elements of a five-tab layout, plus the state and lookup tables those tabs use. Most public
 * fields carry a TransformPath attribute whose slash-separated path starts at either NavigationBar
 * or one of the five panel roots (ShouYeMianBan, WanNianLiBan, ZiXunMianBan, QiMingBan,
 * WoDeMianBan), so the field groups mirror the object hierarchy. Private fields hold calendar
 * paging state, initial-data lists and fixed tables: a constellation JSON string and lunar
 * numeral, month, weekday, branch and solar-term names. The constructor and FirstLoadData only
 * pass control to AWindow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;
using BDFramework.Core.Tools;
using DG.Tweening;
using BDFramework.Asset;
using UnityEngine.EventSystems;
using SuperScrollView;
using Newtonsoft.Json.Linq;
using TodayInHistory.CsvData;
using Framework.Core;
using UnityEngine.Networking;
using BDFramework.Http;
using Framework;
using GameBox.HunCha;

using BDFramework.UI;
    public partial class Window_MainPage : AWindow
    {
        #region 定义
        /// <summary>
        /// Static, so every instance shares this one slot and at most one page reference is held at
        /// a time.
        /// </summary>
        public static Window_MainPage _thisPage;
        UnityEngine.Color skinColor;
        #region 顶部按钮
        /// <summary>
        /// Each navigation button path has a Color child, and the RawImage on that child is kept
        /// next to its button, so the five button/icon pairs line up one for one with the five
        /// panels below.
        /// </summary>
        [TransformPath("NavigationBar/shouye")]
        public UIMessageButton btn_shouye;
        [TransformPath("NavigationBar/shouye/Color")]
        public RawImage icon_shouye_color;

        [TransformPath("NavigationBar/wannianli")]
        public UIMessageButton btn_wannianli;
        [TransformPath("NavigationBar/wannianli/Color")]
        public RawImage icon_wannianli_color;

        [TransformPath("NavigationBar/zixun")]
        public UIMessageButton btn_zixun;
        [TransformPath("NavigationBar/zixun/Color")]
        public RawImage icon_zixun_color;

        [TransformPath("NavigationBar/qiming")]
        public UIMessageButton btn_qiming;
        [TransformPath("NavigationBar/qiming/Color")]
        public RawImage icon_qiming_color;

        [TransformPath("NavigationBar/wode")]
        public UIMessageButton btn_wode;
        [TransformPath("NavigationBar/wode/Color")]
        public RawImage icon_wode_color;
        #endregion
        #region 子页面
        /// <summary>
        /// The five panel roots are typed as RawImage, and their names are the first path segment
        /// of every panel-specific field that follows.
        /// </summary>
        [TransformPath("ShouYeMianBan")]
        public RawImage ShouYeMianBan;

        [TransformPath("WanNianLiBan")]
        public RawImage WanNianLiBan;

        [TransformPath("ZiXunMianBan")]
        public RawImage ZiXunMianBan;

        [TransformPath("QiMingBan")]
        public RawImage QiMingBan;
        [TransformPath("WoDeMianBan")]
        public RawImage WoDeMianBan;

        private int checkVersionFlag = 0;
        #endregion
        #endregion

        #region 首页
        #region 定义

        #region 上部
        /// <summary>
        /// GuanLi sits under TitleBar, so its path goes through the title bar object rather than
        /// directly under the panel root.
        /// </summary>
        [TransformPath("ShouYeMianBan/StatusBar")]
        public RawImage ShouYe_StatusBar;
        [TransformPath("ShouYeMianBan/TitleBar")]
        public RawImage ShouYe_TitleBar;
        [TransformPath("ShouYeMianBan/TitleBar/GuanLi")]
        public UIMessageButton ShouYe_GuanLi;
        #endregion
        #region 中部
        #region 测算
        /// <summary>
        /// These five buttons share the Function/CeSuan parent; segments such as 24Jieqi and
        /// 60jiazi are plain object names, and the leading digits are part of the name.
        /// </summary>
        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/Function/CeSuan/24Jieqi")]
        public UIMessageButton ShouYe_24Jieqi;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/Function/CeSuan/60jiazi")]
        public UIMessageButton ShouYe_60jiazi;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/Function/CeSuan/baisuitu")]
        public UIMessageButton ShouYe_baisuitu;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/Function/CeSuan/jiemeng")]
        public UIMessageButton ShouYe_jiemeng;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/Function/CeSuan/jirichaxun")]
        public UIMessageButton ShouYe_jirichaxun;

        #endregion
        /// <summary>
        /// HuangLi is bound as a UIMessageButton, while its sibling blocks QiFuTai, LingQian and
        /// XingZuoYunShi are bound only as RawImage.
        /// </summary>
        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/HuangLi")]
        public UIMessageButton ShouYe_HuangLi;
        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/QiFuTai")]
        public RawImage ShouYe_QiFuTai;
        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/LingQian")]
        public RawImage ShouYe_LingQian;
        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/XingZuoYunShi")]
        public RawImage ShouYe_XingZuo;

        #region 命试测算

        /// <summary>
        /// The container itself is a RawImage, and the eleven buttons below all sit under its
        /// Content child, so moving or renaming that child changes every one of their paths.
        /// </summary>
        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan")]
        public RawImage ShouYe_MinSuCeSuan;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/caixiluopan")]
        public UIMessageButton ShouYe_caixiluopan;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/chenggucesuan")]
        public UIMessageButton ShouYe_chenggucesuan;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/shengnannv")]
        public UIMessageButton ShouYe_shengnannv;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/bazihehun")]
        public UIMessageButton ShouYe_bazihehun;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/haomacesuan")]
        public UIMessageButton ShouYe_haomacesuan;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/xiangshufenxi")]
        public UIMessageButton ShouYe_xiangshufenxi;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/28xingxiu")]
        public UIMessageButton ShouYe_28xingxiu;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/rigui")]
        public UIMessageButton ShouYe_rigui;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/bazhaifengshui")]
        public UIMessageButton ShouYe_bazhaifengshui;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/xuankongfengshui")]
        public UIMessageButton ShouYe_xuankongfengshui;

        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/shengxiao")]
        public UIMessageButton ShouYe_shengxiao;

        #endregion

        /// <summary>
        /// These six blocks are bound as RawImage only, with no button field at this level.
        /// </summary>
        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/BaZiPaiPan")]
        public RawImage ShouYe_BaZiPaiPan;
        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/LiuYaoPaiPan")]
        public RawImage ShouYe_LiuYaoPaiPan;
        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/MeiHuaYiShu")]
        public RawImage ShouYe_MeiHuaYiShu;
        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/LiuRenPaiPan")]
        public RawImage ShouYe_LiuRenPaiPan;
        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/QiMenDunJia")]
        public RawImage ShouYe_QiMenDunJia;
        [TransformPath("ShouYeMianBan/ScrollView/Viewport/Content/ZiWeiDouShu")]
        public RawImage ShouYe_ZiWeiDouShu;
        #endregion

        private XingZuoBean xingZuoBean;
        #endregion
        #endregion
        #region 万年历
        #region 定义

        #region 上部
        /// <summary>
        /// The calendar tab header binds a Text for the title and two buttons, HeadIcon and
        /// Setting, all under TitleBar.
        /// </summary>
        [TransformPath("WanNianLiBan/StatusBar")]
        public RawImage WanNianLi_StatusBar;
        [TransformPath("WanNianLiBan/TitleBar")]
        public RawImage WanNianLi_TitleBar;
        [TransformPath("WanNianLiBan/TitleBar/Title")]
        public Text WanNianLi_Title;
        [TransformPath("WanNianLiBan/TitleBar/HeadIcon")]
        public UIMessageButton WanNianLi_HeadIcon;
        [TransformPath("WanNianLiBan/TitleBar/Setting")]
        public UIMessageButton WanNianLi_Setting;
        #endregion
        #region 设置
        /// <summary>
        /// The SettingDialog root is itself typed UIMessageButton, and its function child holds the
        /// four option buttons gongli, nongli, jieqili and fankui.
        /// </summary>
        [TransformPath("WanNianLiBan/SettingDialog")]
        public UIMessageButton WanNianLi_SetDialog;
        [TransformPath("WanNianLiBan/SettingDialog/function")]
        public RawImage Wnl_Set_function;
        [TransformPath("WanNianLiBan/SettingDialog/function/gongli")]
        public UIMessageButton Wnl_Set_gongli;
        [TransformPath("WanNianLiBan/SettingDialog/function/nongli")]
        public UIMessageButton Wnl_Set_nongli;
        [TransformPath("WanNianLiBan/SettingDialog/function/jieqili")]
        public UIMessageButton Wnl_Set_jieqili;
        [TransformPath("WanNianLiBan/SettingDialog/function/fankui")]
        public UIMessageButton Wnl_Set_fankui;
        #endregion
        #region 中部
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content/ChaoDaiInfo")]
        public RawImage Wnl_ChaoDai;
        /// <summary>
        /// This path is the same one used by GongLiDetail further down; the two fields take
        /// different component types (UIMessageButton here, Image there) from the same object, and
        /// the NongLi and JieQiLi pairs repeat the pattern.
        /// </summary>
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content/GongLiDetail")]
        public UIMessageButton Wnl_GongLi_Info;
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content/NongLiDetail")]
        public UIMessageButton Wnl_NongLi_Info;
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content/JieQiLiDetail")]
        public UIMessageButton Wnl_JieQiLi_Info;
        #endregion
        #region 下部
        /// <summary>
        /// The year and month texts are the num children of the ChooseYear and ChooseMonth buttons,
        /// so each displayed number lives inside the button that changes it.
        /// </summary>
        [TransformPath("WanNianLiBan/DataChoose/ChooseYear")]
        public UIMessageButton btn_ChooseYear;
        [TransformPath("WanNianLiBan/DataChoose/ChooseMonth")]
        public UIMessageButton btn_ChooseMonth;
        [TransformPath("WanNianLiBan/DataChoose/ChooseHoliday")]
        public UIMessageButton btn_ChooseHoliday;
        [TransformPath("WanNianLiBan/DataChoose/ChooseToday")]
        public UIMessageButton btn_ChooseToday;
        [TransformPath("WanNianLiBan/DataChoose/ChooseYear/num")]
        public Text text_ChooseYear;
        [TransformPath("WanNianLiBan/DataChoose/ChooseMonth/num")]
        public Text text_ChooseMonth;
        #endregion

        #region 中部日历信息
        /// <summary>
        /// Content is the parent of the calendar list and the three detail objects, and a
        /// VerticalLayoutGroup stacks its children vertically, so their order in the hierarchy sets
        /// their order on screen.
        /// </summary>
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content")]
        public VerticalLayoutGroup ScrollViewContent;
        /// <summary>
        /// LoopListView2 is the SuperScrollView list view, placed inside the outer scroll content.
        /// </summary>
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content/ScrollViewRiLi")]
        public LoopListView2 ScrollViewRiLi;
        /// <summary>
        /// Shares its path with Wnl_GongLi_Info, giving a second typed handle to the same object.
        /// </summary>
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content/GongLiDetail")]
        public Image GongLiDetail;
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content/NongLiDetail")]
        public Image NongLiDetail;
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content/JieQiLiDetail")]
        public Image JieQiLiDetail;
        #endregion
        #region 中部历史上的今天
        /// <summary>
        /// The parent segment is spelled QiTaDatail, and these paths must match that spelling as it
        /// stands.
        /// </summary>
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content/QiTaDatail/rediantoutiao")]
        public UIMessageButton rediantoutiao;
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content/QiTaDatail/baiduxinwen")]
        public UIMessageButton baiduxinwen;
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content/QiTaDatail/lishijintian")]
        public UIMessageButton lishijintian;
        [TransformPath("WanNianLiBan/ScrollView/Viewport/Content/QiTaDatail/banquan")]
        public Text banquan;
        #endregion
        /// <summary>
        /// A second LoopListView2 field with no TransformPath attribute, so nothing here ties it to
        /// a path.
        /// </summary>
        private LoopListView2 mScrollViewRiLi;
        public bool IsRun;
        private int mPageCount;
        private bool toItemType;
        private int year;
        private int month;
        private bool IsInit;
        private int nlliPage;
        /// <summary>
        /// Both list fields start as null under C# field defaults and must be created before
        /// anything is added to them.
        /// </summary>
        private List<NongLiInitData> nlInitList;
        private List<JieQiLiInitData> jqlInitList;
        /// <summary>
        /// A GameObject reference that is null until assigned.
        /// </summary>
        private GameObject vipDialog;

        #endregion
        #region 解析及回调

        /// <summary>
        /// All three start at 0, outside the month range 1–12 and the day range 1–31.
        /// </summary>
        private int GongLiYear;
        private int GongLiMonth;
        private int GongLiDay;

        #endregion
        #endregion
        #region 资讯
        #region 定义

        #region 上部
        /// <summary>
        /// The customer-service button sits under TitleBar/kefu, so it is part of the title bar
        /// object.
        /// </summary>
        [TransformPath("ZiXunMianBan/TitleBar/kefu")]
        public UIMessageButton btn_KeFu;
        [TransformPath("ZiXunMianBan/StatusBar")]
        public RawImage ZiXun_StatusBar;
        [TransformPath("ZiXunMianBan/TitleBar")]
        public RawImage ZiXun_TitleBar;
        #endregion
        #region 中部
        [TransformPath("ZiXunMianBan/ScrollView/Viewport/Content/JiShiZiXun")]
        public UIMessageButton ZiXun_JiShiZiXun;
        [TransformPath("ZiXunMianBan/ScrollView/Viewport/Content/HuDongWenDa")]
        public UIMessageButton ZiXun_HuDongWenDa;
        [TransformPath("ZiXunMianBan/ScrollView/Viewport/Content/XuanShang")]
        public UIMessageButton ZiXun_XuanShang;
        /// <summary>
        /// Both order buttons share the Order parent inside the scroll content.
        /// </summary>
        [TransformPath("ZiXunMianBan/ScrollView/Viewport/Content/Order/ZiXun")]
        public UIMessageButton btn_OrderZiXun;
        [TransformPath("ZiXunMianBan/ScrollView/Viewport/Content/Order/WenDa")]
        public UIMessageButton btn_OrderWenDa;
        /// <summary>
        /// The button is bound on the BG child, not on DaShiZhaoMu itself, so only that child's
        /// area receives the clicks.
        /// </summary>
        [TransformPath("ZiXunMianBan/ScrollView/Viewport/Content/DaShiZhaoMu/BG")]
        public UIMessageButton btn_DaShiZhaoMu;
        #endregion

        #endregion
        #endregion
        #region 起名
        #region 定义

        #region 上部
        [TransformPath("QiMingBan/StatusBar")]
        public RawImage QiMing_StatusBar;
        [TransformPath("QiMingBan/TitleBar")]
        public RawImage QiMing_TitleBar;
        /// <summary>
        /// The single header button beixuan lives under TitleBar.
        /// </summary>
        [TransformPath("QiMingBan/TitleBar/beixuan")]
        public UIMessageButton QiMing_beixuan;
        #endregion
        #region 中部
        [TransformPath("QiMingBan/ScrollView/Viewport/Content/toqiming")]
        public UIMessageButton btn_QM_KaiShiQiMing;
        [TransformPath("QiMingBan/ScrollView/Viewport/Content/man")]
        public UIMessageButton btn_QM_XingBieNan;
        [TransformPath("QiMingBan/ScrollView/Viewport/Content/woman")]
        public UIMessageButton btn_QM_XingBieNv;
        /// <summary>
        /// Despite its btn_ prefix this is an InputField, so it holds typed text rather than
        /// raising clicks.
        /// </summary>
        [TransformPath("QiMingBan/ScrollView/Viewport/Content/xingshi")]
        public InputField btn_QM_XingShi;
        [TransformPath("QiMingBan/ScrollView/Viewport/Content/shengri")]
        public UIMessageButton btn_QM_ChuShengRiQi;
        /// <summary>
        /// dan and shuang are separate Toggle fields under zishu, and each keeps its own isOn
        /// state.
        /// </summary>
        [TransformPath("QiMingBan/ScrollView/Viewport/Content/zishu/dan")]
        public Toggle btn_QM_QiMingDanZi;
        [TransformPath("QiMingBan/ScrollView/Viewport/Content/zishu/shuang")]
        public Toggle btn_QM_QiMingShuangZi;
        /// <summary>
        /// Bound as a Text on the dingzi/Text child, not as a button, despite the prefix.
        /// </summary>
        [TransformPath("QiMingBan/ScrollView/Viewport/Content/dingzi/Text")]
        public Text btn_QM_QiMingDingZi;
        #endregion

        #endregion

        #endregion
        #region 我的
        #region 定义

        #region 上部
        /// <summary>
        /// sign is the one action button in this tab's title bar.
        /// </summary>
        [TransformPath("WoDeMianBan/StatusBar")]
        public RawImage WoDe_StatusBar;
        [TransformPath("WoDeMianBan/TitleBar")]
        public RawImage WoDe_TitleBar;
        [TransformPath("WoDeMianBan/TitleBar/sign")]
        public UIMessageButton btn_sign;
        #endregion
        #region 中部
        /// <summary>
        /// The LoginRegist group binds head, yuanbao and yongjin as buttons, name as Text, and vip
        /// and rank as Image.
        /// </summary>
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/LoginRegist/head")]
        public UIMessageButton WoDe_head;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/LoginRegist/name")]
        public Text WoDe_name;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/LoginRegist/yuanbao")]
        public UIMessageButton btn_yuanbao;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/LoginRegist/yongjin")]
        public UIMessageButton btn_yongjin;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/LoginRegist/vip")]
        public Image img_vip;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/LoginRegist/rank")]
        public Image img_rank;
        /// <summary>
        /// Each of these rows is a direct child of Content, bound as its own button.
        /// </summary>
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/ShouCang")]
        public UIMessageButton btn_ShouCang;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/TuiGuang")]
        public UIMessageButton btn_TuiGuang;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/DaShiRuZhu")]
        public UIMessageButton btn_DaShiRuZhu;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/FanKui")]
        public UIMessageButton btn_FanKui;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/GengXin")]
        public UIMessageButton btn_GengXin;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/Skin")]
        public UIMessageButton btn_Skin;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/Promise1")]
        public UIMessageButton btn_Promise1;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/Promise2")]
        public UIMessageButton btn_Promise2;
        [TransformPath("WoDeMianBan/ScrollView/Viewport/Content/AboutUs")]
        public UIMessageButton btn_AboutUs;
        #endregion

        #endregion
        #endregion

        #region localData
        /// <summary>
        /// A JSON object whose result array has twelve entries with astroid 1 to 12, a name and a
        /// month-day range as "M-D~M-D"; the entry with astroid 10, "12-22~1-19", crosses the year
        /// end, so a plain start-to-end comparison on month and day does not match it without
        /// wrapping.
        /// </summary>
        private string data = "{\"result\":[{\"astroid\":1,\"astroname\":\"白羊座\",\"date\":\"3-21~4-19\"},{\"astroid\":2,\"astroname\":\"金牛座\",\"date\":\"4-20~5-20\"},{\"astroid\":3,\"astroname\":\"双子座\",\"date\":\"5-21~6-21\"},{\"astroid\":4,\"astroname\":\"巨蟹座\",\"date\":\"6-22~7-22\"},{\"astroid\":5,\"astroname\":\"狮子座\",\"date\":\"7-23~8-22\"},{\"astroid\":6,\"astroname\":\"处女座\",\"date\":\"8-23~9-22\"},{\"astroid\":7,\"astroname\":\"天秤座\",\"date\":\"9-23~10-23\"},{\"astroid\":8,\"astroname\":\"天蝎座\",\"date\":\"10-24~11-22\"},{\"astroid\":9,\"astroname\":\"射手座\",\"date\":\"11-23~12-21\"},{\"astroid\":10,\"astroname\":\"摩羯座\",\"date\":\"12-22~1-19\"},{\"astroid\":11,\"astroname\":\"水瓶座\",\"date\":\"1-20~2-18\"},{\"astroid\":12,\"astroname\":\"双鱼座\",\"date\":\"2-19~3-20\"}]}";

        /// <summary>
        /// 农历常用的数组定义
        /// </summary>
        string NIAN_NAME = "零一二三四五六七八九";
        /// <summary>
        /// Twelve characters in month order, so month 1 maps to index 0 ('正') and month 12 to index
        /// 11 ('腊').
        /// </summary>
        string YUE_NAME = "正二三四五六七八九十冬腊";
        /// <summary>
        /// Index 0 is 日, which matches System.DayOfWeek numbering where Sunday is 0, so
        /// (int)date.DayOfWeek indexes straight into this array.
        /// </summary>
        string[] XingQi = new string[] { "日", "一", "二", "三", "四", "五", "六" };
        /// <summary>
        /// The twelve branches start at 寅 rather than 子, so index 0 pairs with YUE_NAME[0] and each
        /// later index keeps that pairing.
        /// </summary>
        string[] diZhiList = new string[] { "寅", "卯", "辰", "巳", "午", "未", "申", "酉", "戌", "亥", "子", "丑" };
        /// <summary>
        /// Twenty-four terms starting at 立春 (index 0) and ending at 大寒 (index 23), two per month in
        /// that order.
        /// </summary>
        string[] jieqiList = new string[] { "立春", "雨水", "惊蛰", "春分", "清明", "谷雨", "立夏", "小满", "芒种", "夏至", "小暑", "大暑", "立秋", "处暑", "白露", "秋分", "寒露", "霜降", "立冬", "小雪", "大雪", "冬至", "小寒", "大寒" };

        private string SHANG_CI_QING_QIU = String.Empty;
        #endregion


        /// <summary>
        /// Passes the path straight to AWindow and does no setup of its own.
        /// </summary>
        public Window_MainPage(string path) : base(path)
        {
        }
        /// <summary>
        /// Only calls the base version, so loading behaves exactly as in AWindow.
        /// </summary>
        public override void FirstLoadData()
        {
            base.FirstLoadData();
        }
    }
