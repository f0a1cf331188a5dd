/*
 * Drives a window that casts a hexagram in one of four ways, each laid out in its own panel: from
 * a picked time, from a main and changed hexagram name, from six hand-picked line values, or from
 * upper and lower trigrams plus a moving line. Each panel's Sure button checks its inputs, records
 * the method in typeFlag and posts a purchase check. On success, GetMeiHuaYiShuData posts the time
 * saved for that method, and HandleMeiHuaYiShuData stores a six-entry line list and the raw reply
 * in UserData before opening the result page. The method is shared only through typeFlag,
 * chooseTime1–4, guaList1–4 and shichenshu, so a time must be picked before Sure; the
 * placeholder-text checks stand in for that. Requests go through HttpHelper.RequestPost and are
 * paired by name with public Handle methods that take an ApiResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BDFramework.ResourceMgr;
using BDFramework.UI;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

[UI(54, "Windows/MeiHuaYiShu")]
public class Window_MeiHuaYiShu : AWindow
{
    /// <summary>
    /// Trigram names with their 1–8 number as the second character; index 0 is a filler so a
    /// computed number from 1 to 8 can index the array directly, e.g. 8 gives "坤8".
    /// </summary>
    private string[] GUA_NAME = {"#", "乾1", "兑2", "离3", "震4", "巽5", "坎6", "艮7", "坤8"};

    [TransformPath("StatusBar")] public RawImage StatusBar;

    [TransformPath("TitleBar")] public RawImage TitleBar;

    [TransformPath("TitleBar/title")] public Text text_title;

    [TransformPath("TitleBar/back")] public UIMessageButton btn_back;

    /// <summary>
    /// Set by each Sure handler before the purchase check and read again when the data reply
    /// arrives, so it decides which chooseTime and which guaList are used at that later point.
    /// </summary>
    private int typeFlag = 1; // 1是时间起卦法 2是报卦象起卦法 3是手动指定爻值 4是报卦象带时间起卦法


    [TransformPath("ScrollView/Viewport/Content/1")]
    public Transform item1;

    [TransformPath("ScrollView/Viewport/Content/2")]
    public Transform item2;

    [TransformPath("ScrollView/Viewport/Content/3")]
    public Transform item3;

    [TransformPath("ScrollView/Viewport/Content/4")]
    public Transform item4;

    [TransformPath("ChooseLiuYao")] public Transform ChooseLiuYao;

    [TransformPath("ChooseLiuYao/BG")] public UIMessageButton LiuYao_bg;

    [TransformPath("ChooseLiuYao/Title/Text")]
    public Text LiuYao_title;

    [TransformPath("ChooseLiuYao/Yao/laoyin")]
    public UIMessageButton LiuYao_laoyin;

    [TransformPath("ChooseLiuYao/Yao/laoyang")]
    public UIMessageButton LiuYao_laoyang;

    [TransformPath("ChooseLiuYao/Yao/shaoyin")]
    public UIMessageButton LiuYao_shaoyin;

    [TransformPath("ChooseLiuYao/Yao/shaoyang")]
    public UIMessageButton LiuYao_shaoyang;

    /// <summary>
    /// The reverse-lookup dialog built in HandleZalraRixList; it is replaced on each successful
    /// reply and destroyed when a row or its background is clicked.
    /// </summary>
    private GameObject zalraRixDialog;
    private UIMessageButton zalrarix_bg;
    private Text qiguatime2; // 梅花易数法  报卦象起卦法

    /// <summary>
    /// Filled only when a time is picked for the fourth method, as the 1–12 index of the hour's
    /// branch in dizhiList; it stays 0 until then and is used in that method's moving-line sum.
    /// </summary>
    private int shichenshu = 0; // 算出的时辰数


    [TransformPath("ChooseDongYao")] public Transform ChooseDongYao;

    [TransformPath("ChooseDongYao/BG")] public UIMessageButton DongYao_bg;

    [TransformPath("ChooseDongYao/DongYao")]
    public Transform DongYao_dy;

    /// <summary>
    /// These four lookup lists start with "#" so that IndexOf returns 1-based numbers, e.g. "丙"
    /// gives 3 and "冬" gives 11; a string that is not found gives -1.
    /// </summary>
    private string[] tianganList = {"#", "甲", "乙", "丙", "丁", "戊", "己", "庚", "辛", "壬", "癸"};
    private string[] dizhiList = {"#", "子", "丑", "寅", "卯", "辰", "巳", "午", "未", "申", "酉", "戌", "亥"};
    private string[] yuefenList = {"#", "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊"};
    private string[] riqiList = {"#", "初一", "初二", "初三", "初四", "初五", "初六", "初七", "初八", "初九", "初十", "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十", "廿一", "廿二", "廿三", "廿四", "廿五", "廿六", "廿七", "廿八", "廿九", "三十"};

    /// <summary>
    /// One line list per method, lower trigram first, where 0 and 1 are fixed lines and 2 and 3 are
    /// moving lines that came from 0 and 1; whichever list matches typeFlag is handed to UserData
    /// as the object itself, not a copy.
    /// </summary>
    private List<int> guaList1 = new List<int>();
    private List<int> guaList2 = new List<int>();
    private List<int> guaList3 = new List<int>();
    private List<int> guaList4 = new List<int>();

    /// <summary>
    /// Each stays null until a time is picked for its method; GetMeiHuaYiShuData reads the field
    /// that matches typeFlag.
    /// </summary>
    private Window_MeiHuaYiShu.ChooseTime chooseTime1; // 梅花易数法  时间起卦法
    private Window_MeiHuaYiShu.ChooseTime chooseTime2; // 梅花易数法  报卦象起卦法  时间
    private Window_MeiHuaYiShu.ChooseTime chooseTime3; // 梅花易数法  手动指定爻值起卦法
    private Window_MeiHuaYiShu.ChooseTime chooseTime4; // 梅花易数法  报卦象带时间起卦法

    private Color skinColor;

    /// <summary>
    /// Static handle to the instance most recently passed through Init.
    /// </summary>
    public static Window_MeiHuaYiShu _thisPage;

    public Window_MeiHuaYiShu(string path) : base(path)
    {
    }

    /// <summary>
    /// Sets the static handle, applies the saved skin color to both bars, wires the back button and
    /// title, then wires all four panels once; the panels' handlers stay bound for the window's
    /// lifetime.
    /// </summary>
    public override void Init()
    {
        _thisPage = this;
        base.Init();

        // Falls back to the built-in hex color when no "SkinColor" preference has been saved.
        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = skinColor;
        TitleBar.color = skinColor;

        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });

        text_title.text = "您现在占卜的是：" + UserData.instance.ZhanBuType;

        initFirstKind();
        initSecondKind();
        initThirdKind();
        initFourthKind();
    }

    #region 第一种方式-时间起卦法

    /// <summary>
    /// The first method only asks for a time; its trigram numbers are worked out later in
    /// HandleMeiHuaYiShuData from the lunar date in the server's reply.
    /// </summary>
    private void initFirstKind()
    {
        Text qiguatime = item1.Find("qiguatime").GetComponent<Text>();
        qiguatime.GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            ShowChooseTimeDate(1, qiguatime);
        });

        item1.Find("Sure").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            // The label keeps its placeholder until ShowChooseTimeDate writes a picked time, and
            // chooseTime1 is set in the same callback, so this text check is what keeps
            // chooseTime1 from being null at request time.
            if (qiguatime.text == "请输入起卦时间")
            {
                CommonUtil.Toast("请完善信息");
                return;
            }

            typeFlag = 1;
            GetIsBuyDivination();
        });
    }

    #endregion

    #region 第二种方式-报卦象起卦法

    /// <summary>
    /// The second method takes a main and a changed hexagram by name, plus a time that can be
    /// picked from the calendar or found by reverse lookup from four pillars.
    /// </summary>
    private void initSecondKind()
    {
        Text zhugua = item2.Find("xuangua/zhugua").GetComponent<Text>();
        Text biangua = item2.Find("xuangua/biangua").GetComponent<Text>();
        // A new picker is made on each click, and its callback is set before Init so that a choice
        // writes both names into the panel.
        item2.Find("xuangua").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            ChooseGuaMing chooseGuaMing = new ChooseGuaMing();
            chooseGuaMing.GainDataAction = () =>
            {
                zhugua.color = CommonUtil.HexToColor("323232");
                zhugua.text = chooseGuaMing.selectedZhu;
                biangua.color = CommonUtil.HexToColor("323232");
                biangua.text = chooseGuaMing.selectedBian;
            };
            chooseGuaMing.Init(this.Transform, "卦名");
        });

        Toggle anShijian = item2.Find("type/shijian").GetComponent<Toggle>();
        Toggle anSiZhu = item2.Find("type/sizhu").GetComponent<Toggle>();
        qiguatime2 = item2.Find("qiguatime").GetComponent<Text>();
        qiguatime2.GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            // The two toggles are checked separately; when neither is on, clicking the time label
            // does nothing.
            if (anShijian.isOn)
            {
                ShowChooseTimeDate(2, qiguatime2);
            }

            // In four-pillars mode, the picked stems and branches go to the server, which returns
            // candidate birth dates. HandleZalraRixList shows them, and the chosen one fills
            // qiguatime2 and chooseTime2.
            if (anSiZhu.isOn)
            {
                ChooseGanZhi chooseGanZhi = new ChooseGanZhi();
                chooseGanZhi.Init(this.Transform);
                chooseGanZhi.GainDataAction = () =>
                {
                    // The pillars are kept in UserData because BaZiZalraRixListData builds its
                    // request body from there rather than from the picker.
                    UserData.instance.BaZiZalraRixData.MLBZ = new BaZiShuJuModel()
                    {
                        NGZ = chooseGanZhi.selectedYear,
                        YGZ = chooseGanZhi.selectedMonth,
                        RGZ = chooseGanZhi.selectedDay,
                        SGZ = chooseGanZhi.selectedHour,
                    };
                    BaZiZalraRixListData();
                };
            }
        });

        item2.Find("Sure").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            // All three labels must have left their placeholders; qiguatime2 can be filled either
            // by the calendar picker or by a row in the reverse-lookup dialog.
            if (zhugua.text == "请输入" || biangua.text == "请输入" || qiguatime2.text == "请输入起卦时间")
            {
                CommonUtil.Toast("请完善信息");
                return;
            }

            // Each name becomes a code string whose first six characters are read below, so both
            // codes must be at least six characters long.
            string zhuGuaBinaryCode = NativeData.guamingbianma(zhugua.text);
            string bianGuaBinaryCode = NativeData.guamingbianma(biangua.text);

            guaList2.Clear();
            // Equal positions keep the digit and differing positions become moving lines, 0 to 2
            // and 1 to 3; e.g. main "111111" with changed "011111" gives [3,1,1,1,1,1].
            for (int i = 0; i < 6; i++)
            {
            
                if (zhuGuaBinaryCode[i].ToString() == bianGuaBinaryCode[i].ToString())
                {
                    guaList2.Add(int.Parse(zhuGuaBinaryCode[i].ToString()));
                }
                else
                {
                    // A differing character that is neither '0' nor '1' adds nothing, which would
                    // leave the list shorter than six.
                    if (zhuGuaBinaryCode[i].ToString() == "0")
                    {
                        guaList2.Add(2);
                    }

                    if (zhuGuaBinaryCode[i].ToString() == "1")
                    {
                        guaList2.Add(3);
                    }
                }
            }

            typeFlag = 2;
            GetIsBuyDivination();
        });
    }

    #endregion

    #region 第三种方式-手动指定爻值起卦法

    /// <summary>
    /// The third method takes each of the six lines by hand, first line at the bottom, plus a time.
    /// </summary>
    private void initThirdKind()
    {
        Text yao1 = item3.Find("yao1").GetComponent<Text>();
        Text yao2 = item3.Find("yao2").GetComponent<Text>();
        Text yao3 = item3.Find("yao3").GetComponent<Text>();
        Text yao4 = item3.Find("yao4").GetComponent<Text>();
        Text yao5 = item3.Find("yao5").GetComponent<Text>();
        Text yao6 = item3.Find("yao6").GetComponent<Text>();

        // All six labels share the one ChooseLiuYao panel; each click rebinds it to write into
        // that label.
        yao1.GetComponent<UIMessageButton>().AddClickEvent(() => { ShowChooseLiuYao("手工指定初爻", yao1); });
        yao2.GetComponent<UIMessageButton>().AddClickEvent(() => { ShowChooseLiuYao("手工指定二爻", yao2); });
        yao3.GetComponent<UIMessageButton>().AddClickEvent(() => { ShowChooseLiuYao("手工指定三爻", yao3); });
        yao4.GetComponent<UIMessageButton>().AddClickEvent(() => { ShowChooseLiuYao("手工指定四爻", yao4); });
        yao5.GetComponent<UIMessageButton>().AddClickEvent(() => { ShowChooseLiuYao("手工指定五爻", yao5); });
        yao6.GetComponent<UIMessageButton>().AddClickEvent(() => { ShowChooseLiuYao("手工指定上爻", yao6); });

        Text qiguatime = item3.Find("qiguatime").GetComponent<Text>();
        qiguatime.GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            ShowChooseTimeDate(3, qiguatime);
        });

        item3.Find("Sure").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            if (
                yao1.text == "请输入" ||
                yao2.text == "请输入" ||
                yao3.text == "请输入" ||
                yao4.text == "请输入" ||
                yao5.text == "请输入" ||
                yao6.text == "请输入" ||
                qiguatime.text == "请输入起卦时间"
            )
            {
                CommonUtil.Toast("请完善信息");
                return;
            }

            // The index order gives 少阴 0, 少阳 1, 老阴 2, 老阳 3, the same fixed/moving codes the other
            // methods produce, so labels set by ShowChooseLiuYao map straight to list values.
            string[] YAOCI_NAME = new[] {"少阴", "少阳", "老阴", "老阳"};
            guaList3.Clear();
            // yao1 is the first (bottom) line, so the list runs bottom to top like the
            // trigram-built lists.
            guaList3.Add(YAOCI_NAME.ToList().IndexOf(yao1.text));
            guaList3.Add(YAOCI_NAME.ToList().IndexOf(yao2.text));
            guaList3.Add(YAOCI_NAME.ToList().IndexOf(yao3.text));
            guaList3.Add(YAOCI_NAME.ToList().IndexOf(yao4.text));
            guaList3.Add(YAOCI_NAME.ToList().IndexOf(yao5.text));
            guaList3.Add(YAOCI_NAME.ToList().IndexOf(yao6.text));

            typeFlag = 3;
            GetIsBuyDivination();
        });
    }

    #endregion
    
    #region 第四种方式-报卦象带时间起卦法

    /// <summary>
    /// The fourth method takes an upper and a lower trigram, a moving line from the hour branch or
    /// a chosen number, and a time.
    /// </summary>
    private void initFourthKind()
    {
        Text shanggua = item4.Find("guashu/shanggua").GetComponent<Text>();
        Text xiagua = item4.Find("guashu/xiagua").GetComponent<Text>();
        // The picker's main choice fills the upper trigram and its changed choice fills the lower.
        item4.Find("guashu").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            ChooseGuaMing chooseGuaMing = new ChooseGuaMing();
            chooseGuaMing.GainDataAction = () =>
            {
                shanggua.color = CommonUtil.HexToColor("323232");
                shanggua.text = chooseGuaMing.selectedZhu;
                xiagua.color = CommonUtil.HexToColor("323232");
                xiagua.text = chooseGuaMing.selectedBian;
            };
            chooseGuaMing.Init(this.Transform, "上下卦");
        });

        // Each child of DongYao_dy passes its own index i as the click argument, and the label
        // shows i + 1, so the choices run from 1 to the child count.
        item4.Find("type/num").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            ChooseDongYao.gameObject.SetActive(true);
            DongYao_bg.AddClickEvent(() => { ChooseDongYao.gameObject.SetActive(false); });
            for (int i = 0; i < DongYao_dy.childCount; i++)
            {
                // Clearing first stops handlers from piling up when the chooser is opened again.
                DongYao_dy.GetChild(i).GetComponent<UIMessageButton>().RemoveClickEvents();
                DongYao_dy.GetChild(i).GetComponent<UIMessageButton>().AddClickEvent(obj =>
                {
                    int index = (int) obj;
                    item4.Find("type/num").GetComponent<Text>().text = (index + 1).ToString();
                    ChooseDongYao.gameObject.SetActive(false);
                }, i);
            }
        });

        Text qiguatime = item4.Find("qiguatime").GetComponent<Text>();
        qiguatime.GetComponent<UIMessageButton>().AddClickEvent(() => { ShowChooseTimeDate(4, qiguatime); });

        item4.Find("Sure").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            if (
                shanggua.text == "请输入" ||
                xiagua.text == "请输入" ||
                qiguatime.text == "请输入起卦时间"
            )
            {
                CommonUtil.Toast("请完善信息");
                return;
            }

            string shangZhiNum = NativeData.shangxiaguabianma(shanggua.text);
            // The lower trigram's code comes first, so the lower trigram fills the front of the
            // list, matching the order used in HandleMeiHuaYiShuData.
            string shangxiaZhiNum = NativeData.shangxiaguabianma(xiagua.text) + shangZhiNum;

            int dongYao = 0;
            if (item4.Find("type/shichen").GetComponent<Toggle>().isOn)
            {
                // The second character of each trigram name is its number; e.g. lower "坎6", upper
                // "乾1" and shichenshu 3 give (6+1+3)%6 = 4, which becomes index 3 below.
                dongYao = (int.Parse(xiagua.text[1].ToString()) + int.Parse(shanggua.text[1].ToString()) + shichenshu) % 6;
            }

            // This is checked after the hour toggle, so it wins if both are on; if neither is on,
            // dongYao stays 0 and becomes the top line.
            if (item4.Find("type/zidingyi").GetComponent<Toggle>().isOn)
            {
                dongYao = int.Parse(item4.Find("type/num").GetComponent<Text>().text);
            }

            // Turns the 1-based count into a 0-based list index, with a remainder of 0 taken as
            // the sixth line: 0→5, 1→0, 6→5.
            dongYao = dongYao == 0 ? 5 : dongYao - 1;

            guaList4.Clear();
            // Only the position at dongYao becomes moving (0→2, 1→3); every other digit is copied
            // as 0 or 1.
            for (int i = 0; i < shangxiaZhiNum.Length; i++)
            {
                if (i == dongYao)
                {
                    if (shangxiaZhiNum[i].ToString() == "0")
                    {
                        guaList4.Add(2);
                    }

                    if (shangxiaZhiNum[i].ToString() == "1")
                    {
                        guaList4.Add(3);
                    }
                }
                else
                {
                    guaList4.Add(int.Parse(shangxiaZhiNum[i].ToString()));
                }
            }

            typeFlag = 4;
            GetIsBuyDivination();
        });
    }

    #endregion

    /// <summary>
    /// Shows the shared line picker and rebinds its four buttons to the given label; clearing each
    /// button first means only the label of the latest call receives the choice.
    /// </summary>
    private void ShowChooseLiuYao(string title, Text theText)
    {
        ChooseLiuYao.gameObject.SetActive(true);
        LiuYao_title.text = title;

        LiuYao_bg.RemoveClickEvents();
        LiuYao_bg.AddClickEvent(() => { ChooseLiuYao.gameObject.SetActive(false); });

        LiuYao_laoyin.RemoveClickEvents();
        LiuYao_laoyin.AddClickEvent(() =>
        {
            theText.color = CommonUtil.HexToColor("323232");
            theText.text = "老阴";
            ChooseLiuYao.gameObject.SetActive(false);
        });

        LiuYao_laoyang.RemoveClickEvents();
        LiuYao_laoyang.AddClickEvent(() =>
        {
            theText.color = CommonUtil.HexToColor("323232");
            theText.text = "老阳";
            ChooseLiuYao.gameObject.SetActive(false);
        });

        LiuYao_shaoyin.RemoveClickEvents();
        LiuYao_shaoyin.AddClickEvent(() =>
        {
            theText.color = CommonUtil.HexToColor("323232");
            theText.text = "少阴";
            ChooseLiuYao.gameObject.SetActive(false);
        });

        LiuYao_shaoyang.RemoveClickEvents();
        LiuYao_shaoyang.AddClickEvent(() =>
        {
            theText.color = CommonUtil.HexToColor("323232");
            theText.text = "少阳";
            ChooseLiuYao.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Opens a new Gregorian/lunar calendar picker spanning years 1–9999, defaulting to Gregorian,
    /// and stores the picked time for the method given by type (1–4).
    /// </summary>
    private void ShowChooseTimeDate(int type, Text qiguatime)
    {
        ChooseGongLiNongLi chooseGongLiNongLi = new ChooseGongLiNongLi();
        //设置范围
        chooseGongLiNongLi.gStartYear = 1;
        chooseGongLiNongLi.gYearCount = 9999;

        chooseGongLiNongLi.nStartYear = 1;
        chooseGongLiNongLi.nYearCount = 9999;
        chooseGongLiNongLi.gTitle = "公元1年—公元9999年";
        chooseGongLiNongLi.nTitle = "公元1年—公元9999年";

        chooseGongLiNongLi.BiaoZhunType = "公历";

        chooseGongLiNongLi.GainDataAction = () =>
        {
            // The label shows the text of whichever calendar was selected, but every ChooseTime
            // below is built from the g-prefixed fields whichever calendar is shown.
            if (chooseGongLiNongLi.SelectedRiLi == "公历")
            {
                qiguatime.text = chooseGongLiNongLi.gSelectedData;
            }
            else
            {
                qiguatime.text = chooseGongLiNongLi.nSelectedData;
            }

            qiguatime.color = CommonUtil.HexToColor("323232");

            //获取选择的时间
            if (type == 1)
            {
                chooseTime1 = new ChooseTime(int.Parse(chooseGongLiNongLi.gSelectedYear),
                    int.Parse(chooseGongLiNongLi.gSelectedMonth),
                    int.Parse(chooseGongLiNongLi.gSelectedDay),
                    int.Parse(chooseGongLiNongLi.gSelectedHour),
                    int.Parse(chooseGongLiNongLi.gSelectedMinute));
            }

            //获取选择的时间
            if (type == 2)
            {
                chooseTime2 = new ChooseTime(int.Parse(chooseGongLiNongLi.gSelectedYear),
                    int.Parse(chooseGongLiNongLi.gSelectedMonth),
                    int.Parse(chooseGongLiNongLi.gSelectedDay),
                    int.Parse(chooseGongLiNongLi.gSelectedHour),
                    int.Parse(chooseGongLiNongLi.gSelectedMinute));
            }

            //获取选择的时间
            if (type == 3)
            {
                chooseTime3 = new ChooseTime(int.Parse(chooseGongLiNongLi.gSelectedYear),
                    int.Parse(chooseGongLiNongLi.gSelectedMonth),
                    int.Parse(chooseGongLiNongLi.gSelectedDay),
                    int.Parse(chooseGongLiNongLi.gSelectedHour),
                    int.Parse(chooseGongLiNongLi.gSelectedMinute));
            }

            //获取选择的时间
            if (type == 4)
            {
                chooseTime4 = new ChooseTime(int.Parse(chooseGongLiNongLi.gSelectedYear),
                    int.Parse(chooseGongLiNongLi.gSelectedMonth),
                    int.Parse(chooseGongLiNongLi.gSelectedDay),
                    int.Parse(chooseGongLiNongLi.gSelectedHour),
                    int.Parse(chooseGongLiNongLi.gSelectedMinute));

                // The picked hour indexes the picker's hour-to-branch table, and the branch is
                // then looked up in dizhiList for a 1–12 number, or -1 if it is not there.
                string shiChen = chooseGongLiNongLi.SHI_JIAN_SHI_CHEN[int.Parse(chooseGongLiNongLi.gSelectedHour)]; //选择的时辰

                shichenshu = dizhiList.ToList().IndexOf(shiChen);
            }
        };

        // The era lookup is handed to Window_BaZiPaiPan through its static fields, which have to
        // be set before GetAllChaoDai is called.
        chooseGongLiNongLi.GetChaoDaiAction = () =>
        {
            Window_BaZiPaiPan.chooseRiLi = chooseGongLiNongLi.gongNongLi;
            Window_BaZiPaiPan.ThisTransform = this.Transform;
            Window_BaZiPaiPan.skinColor = skinColor;
            Window_BaZiPaiPan.RiLiType = 1;
            Window_BaZiPaiPan.chooseType = chooseGongLiNongLi;
            Window_BaZiPaiPan.GetAllChaoDai();
        };
        // Init runs after both callbacks are set, so the picker already has them when it opens.
        chooseGongLiNongLi.Init(this.Transform);
    }

    /// <summary>
    /// 获取八字排盘反推数据
    /// </summary>
    public void BaZiZalraRixListData()
    {
        // Posts the four pillar strings saved in UserData as form fields, and they are put into
        // the body as they are; the reply is handled by HandleZalraRixList.
        MonoSingleton<HttpHelper>.instance.RequestPost("bz/GetShengRiByBaZi",
            $"NGZ={UserData.instance.BaZiZalraRixData.MLBZ.NGZ}" +
            $"&YGZ={UserData.instance.BaZiZalraRixData.MLBZ.YGZ}" +
            $"&RGZ={UserData.instance.BaZiZalraRixData.MLBZ.RGZ}" +
            $"&SGZ={UserData.instance.BaZiZalraRixData.MLBZ.SGZ}");
    }

    /// <summary>
    /// 处理返回的反推列表
    /// </summary>
    public void HandleZalraRixList(ApiResult data)
    {
        // On code 0, builds a dialog that slides in from its prefab position to x = 0, and fills
        // one row per candidate date from the SJLB list; any other code shows the server message.
        int returnCode = data.ReturnCode;

        if (returnCode == 0)
        {
            zalraRixDialog = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "BaZiZalraRixDialog"));
            zalraRixDialog.transform.SetParent(this.Transform, false);
            // zalrarix_bg is only assigned when the slide-in finishes.
            zalraRixDialog.transform.DOLocalMoveX(0, 0.3f).OnComplete(() =>
            {
                zalrarix_bg = zalraRixDialog.transform.Find("BG").GetComponent<UIMessageButton>();
                zalrarix_bg.gameObject.SetActive(true);
                zalrarix_bg.AddClickEvent(() =>
                {
                    zalrarix_bg.gameObject.SetActive(false);
                    zalraRixDialog.transform.DOLocalMoveX(800f, 0.3f);
                    UnityEngine.Object.Destroy(zalraRixDialog, 0.8f);
                });
            });

            // If SJLB is empty, the dialog opens with no rows.
            BaZiZalraRixShuJu baZiZalraRixShuJu = JsonMapper.ToObject<BaZiZalraRixShuJu>(data.ReturnData);

            Transform item = zalraRixDialog.transform.Find("ScrollView/Viewport/item");
            Transform Content = zalraRixDialog.transform.Find("ScrollView/Viewport/Content");

            for (int i = 0; i < baZiZalraRixShuJu.SJLB.Count; i++)
            {
                BaZiZalraRixList data2 = baZiZalraRixShuJu.SJLB[i];
                // The "item" child is a template; each row is a clone, activated and parented
                // under Content.
                Transform item2 = UnityEngine.Object.Instantiate(item).transform;
                item2.gameObject.SetActive(true);
                item2.SetParent(Content, false);
                // 年月日时
                item2.Find("ngz/Text").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(baZiZalraRixShuJu.MLBZ.NGZ);
                item2.Find("ygz/Text").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(baZiZalraRixShuJu.MLBZ.YGZ);
                item2.Find("rgz/Text").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(baZiZalraRixShuJu.MLBZ.RGZ);
                item2.Find("sgz/Text").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(baZiZalraRixShuJu.MLBZ.SGZ);

                Text time = item2.Find("time").GetComponent<Text>();
                // Month, day, hour and minute are padded to two digits, and this same text is
                // copied into qiguatime2 when the row is picked.
                time.text = $"{data2.CSRQ.Year}年{data2.CSRQ.Month:00}月{data2.CSRQ.Day:00}日{data2.CSRQ.Hour:00}点{data2.CSRQ.Minute:00}分";

                // The dynasty strings are shown one per line.
                item2.Find("chaodai").GetComponent<Text>().text = String.Join("\r\n", data2.CDXX);

                // Picking a row fills the second method's time label and chooseTime2, then slides
                // the dialog out to x = 800 over 0.3 s and destroys it after 0.8 s so the slide
                // can finish.
                item2.GetComponent<UIMessageButton>().AddClickEvent((o) =>
                {
                    this.qiguatime2.text = time.text;
                    qiguatime2.color = CommonUtil.HexToColor("323232");
                    zalrarix_bg.gameObject.SetActive(false);
                    zalraRixDialog.transform.DOLocalMoveX(800f, 0.3f);
                    UnityEngine.Object.Destroy(zalraRixDialog, 0.8f);

                    chooseTime2 = new ChooseTime(data2.CSRQ.Year,
                        data2.CSRQ.Month,
                        data2.CSRQ.Day,
                        data2.CSRQ.Hour,
                        data2.CSRQ.Minute);
                });
            }
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// Posts the user id with a fixed ZBLX of 2; the reply decides in HandleIsBuyDivination whether
    /// the divination goes ahead.
    /// </summary>
    public void GetIsBuyDivination()
    {
        MonoSingleton<HttpHelper>.instance.RequestPost("qg/GetIsBuyDivination", $"Uid={UserData.instance.UserId}&ZBLX={2}");
    }

    /// <summary>
    /// Code 0 goes straight on to the data request, code 1 offers a dialog to pay or to open the
    /// membership page, and any other code only shows the message.
    /// </summary>
    public void HandleIsBuyDivination(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                GetMeiHuaYiShuData();
                break;
            case 1:
                GameObject vipDialog = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "VipDialog"));
                vipDialog.transform.SetParent(this.Transform, false);
                vipDialog.transform.Find("BG/Content").GetComponent<Text>().text = data.ReturnMessage;
                vipDialog.transform.Find("BG/Function/YuanBao").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    // Buying does not start the divination by itself: HandleUserGouMaiDivination
                    // only shows a message and updates the balance, so Sure has to be pressed
                    // again.
                    UserGouMaiDivination();
                    UnityEngine.Object.Destroy(vipDialog);
                });
                vipDialog.transform.Find("BG/Function/HuiYuan").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    CommonUtil.NextPage("HuiYuanOrder");
                });
                vipDialog.GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    UnityEngine.Object.Destroy(vipDialog);
                });
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    private void UserGouMaiDivination()
    {
        // The device type is 1 on Android and 2 on every other platform.
        int sbType = Application.platform == RuntimePlatform.Android ? 1 : 2;
        int zfType = 2;

        MonoSingleton<HttpHelper>.instance.RequestPost("qg/UserGouMaiDivination",
            $"Uid={UserData.instance.UserId}&zfType={0}&sbType={sbType}&zbType={zfType}");
    }

    public void HandleUserGouMaiDivination(ApiResult data)
    {
        // On code 0, the reply data is read as the user's new balance.
        int returnCode = data.ReturnCode;
        if (returnCode == 0)
        {
            CommonUtil.Toast(data.ReturnMessage);
            UserData.instance.Yuanbao = int.Parse(data.ReturnData);
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// Sends the saved time for the current method with seconds fixed at 0; when typeFlag is
    /// outside 1–4, nothing is sent.
    /// </summary>
    private void GetMeiHuaYiShuData()
    {
        int uid = UserData.instance.UserId;
        if (typeFlag == 1)
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("qg/GetMeiHuaYiShuData",
                $"Uid={uid}&year={chooseTime1.year}&month={chooseTime1.month}&day={chooseTime1.day}&hour={chooseTime1.hour}&minute={chooseTime1.minute}&second={0}");
        }

        if (typeFlag == 2)
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("qg/GetMeiHuaYiShuData",
                $"Uid={uid}&year={chooseTime2.year}&month={chooseTime2.month}&day={chooseTime2.day}&hour={chooseTime2.hour}&minute={chooseTime2.minute}&second={0}");
        }

        if (typeFlag == 3)
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("qg/GetMeiHuaYiShuData",
                $"Uid={uid}&year={chooseTime3.year}&month={chooseTime3.month}&day={chooseTime3.day}&hour={chooseTime3.hour}&minute={chooseTime3.minute}&second={0}");
        }

        if (typeFlag == 4)
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("qg/GetMeiHuaYiShuData",
                $"Uid={uid}&year={chooseTime4.year}&month={chooseTime4.month}&day={chooseTime4.day}&hour={chooseTime4.hour}&minute={chooseTime4.minute}&second={0}");
        }
    }

    /// <summary>
    /// On code 0, picks or builds the line list for the current method, stores it and the raw reply
    /// in UserData, then moves to the result page.
    /// </summary>
    public void HandleMeiHuaYiShuData(ApiResult data)
    {
        int returnCode = data.ReturnCode;
        if (returnCode == 0)
        {
            LiuYaoBean liuYaoBean = JsonMapper.ToObject<LiuYaoBean>(data.ReturnData);

            if (typeFlag == 1)//第一种时之间起卦方法
            {
                // 求上卦-内卦
                int shiNum;
                // The year number comes from the year branch (second character of NGZ) or the year
                // stem (first character), depending on the toggle.
                if (item1.Find("ganzhi/nianzhi").GetComponent<Toggle>().isOn)
                {
                    shiNum = dizhiList.ToList().IndexOf(liuYaoBean.MLBZ.NGZ[1].ToString());
                }
                else
                {
                    shiNum = tianganList.ToList().IndexOf(liuYaoBean.MLBZ.NGZ[0].ToString());
                }

                int yueNum = yuefenList.ToList().IndexOf(liuYaoBean.QGNL.NLY);
                int riNum = riqiList.ToList().IndexOf(liuYaoBean.QGNL.NLR);

                int thisShiNum = dizhiList.ToList().IndexOf(liuYaoBean.QGNL.NLS);

                // Example: year branch 辰 = 5, month 三 = 3, day 初八 = 8 give 16 % 8 = 0, which
                // becomes 8, i.e. "坤8".
                int shangNum = (shiNum + yueNum + riNum) % 8;
                shangNum = shangNum == 0 ? 8 : shangNum;

                // 求下卦-外卦
                int xiaNum = (shiNum + yueNum + riNum + thisShiNum) % 8;
                xiaNum = xiaNum == 0 ? 8 : xiaNum;

                // 求动爻
                // 注：占用总值除以六，余数即为动爻（如未除尽，就从下卦上来计算，例如余二为外卦的第二爻发动，如除得尽，则以六作为动爻；）
                int dongyao = (shiNum + yueNum + riNum + thisShiNum) % 6;
                // The same total gives 23 % 6 = 5, so the moving line is index 4; a remainder of 0
                // would give index 5, the top line.
                dongyao = (dongyao == 0 ? 5 : dongyao - 1);
                
                
                // Logs the intermediate numbers at error level so they show up in any log filter.
                Debug.LogError("年" + shiNum + "月" + yueNum + "日" + riNum + "时" + thisShiNum);
                Debug.LogError("总值" + (shiNum + yueNum + riNum + thisShiNum ));
                Debug.LogError("求上卦" + shangNum);
                Debug.LogError("求下卦" + xiaNum);
                Debug.LogError("动爻" + dongyao);

                // GUA_NAME is indexed 1–8 here, and the lower trigram's code is put first, as in
                // the fourth method.
                string shangZhiNum = NativeData.shangxiaguabianma(GUA_NAME[shangNum]);
                string shangxiaZhiNum = NativeData.shangxiaguabianma(GUA_NAME[xiaNum]) + shangZhiNum;

                guaList1.Clear();
                for (int i = 0; i < shangxiaZhiNum.Length; i++)
                {
                    if (i == dongyao)
                    {
                        if (shangxiaZhiNum[i].ToString() == "0")
                        {
                            guaList1.Add(2);
                        }

                        if (shangxiaZhiNum[i].ToString() == "1")
                        {
                            guaList1.Add(3);
                        }
                    }
                    else
                    {
                        guaList1.Add(int.Parse(shangxiaZhiNum[i].ToString()));
                    }
                }

                // Only the first method builds its list here, since it needs the lunar date from
                // this reply; the other three built theirs on Sure.
                UserData.instance.LiuGuaList = guaList1;
            }

            if (typeFlag == 2)//梅花易数法  报卦象起卦法
            {
                UserData.instance.LiuGuaList = guaList2;
            }

            if (typeFlag == 3)//梅花易数法  手动指定爻值起卦法
            {
                UserData.instance.LiuGuaList = guaList3;
            }
            
            if (typeFlag == 4)//梅花易数法  报卦象带时间起卦法
            {
                UserData.instance.LiuGuaList = guaList4;
            }
            
            // The raw JSON is kept for the next page, alongside the line list.
            UserData.instance.LiuYaoBeanString = data.ReturnData;
            CommonUtil.NextPage("GuaXiangJieGua");
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// These overrides only forward to AWindow.
    /// </summary>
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

    /// <summary>
    /// Plain holder for a picked time down to the minute, with no range checks; seconds are not
    /// kept, and the data request always sends 0 for them.
    /// </summary>
    public class ChooseTime
    {
        public int year;
        public int month;
        public int day;
        public int hour;
        public int minute;

        public ChooseTime(int year, int month, int day, int hour, int minute)
        {
            this.year = year;
            this.month = month;
            this.day = day;
            this.hour = hour;
            this.minute = minute;
        }
    }
}
