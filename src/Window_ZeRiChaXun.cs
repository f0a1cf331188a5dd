/*
 * Builds a screen for looking up suitable or unsuitable days for a chosen activity. Init clones
 * one card per entry of the static ZeRiList and one button per label. A label click stores its
 * position in index_i/index_j, resets the shared date dialog and rewires its buttons. The date
 * pickers write str1 to str5, and Sure sends a purchase check. On a success code
 * HandleGetIsBuyZeRuChaXun validates the fields and starts JianTingXianCheng, which scans each day
 * in range and hands the matches and all selections to UserData before opening ZeRiListPage.
 */
using BDFramework.ResourceMgr;
using BDFramework.UI;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[UI(59, "Windows/ZeRiChaXun")]
public class Window_ZeRiChaXun : AWindow
{
    /// <summary>
    /// One category: title is the card header, type holds the labels shown on buttons, and value
    /// holds the term looked up for the label at the same index. type and value must be the same
    /// length, because the click handler reads value[index_j] with index_j taken from the loop over
    /// type. Several labels may share one term: the last three 婚姻 labels all look up 结婚.
    /// </summary>
    public class ZeRiType
    {
        public string title;
        public string[] type;
        public string[] value;
        public ZeRiType(string title, string[] type, string[] value)
        {
            this.title = title;
            this.type = type;
            this.value = value;
        }
    }
    [TransformPath("StatusBar")]
    public RawImage StatusBar = null;
    [TransformPath("TitleBar")]
    public RawImage TitleBar = null;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back = null;

    [TransformPath("ChaYi")]
    public UIMessageButton ChaYi = null;
    [TransformPath("ChaJi")]
    public UIMessageButton ChaJi = null;
    [TransformPath("Line")]
    public Transform Line = null;

    [TransformPath("ScrollView/Viewport/Content")]
    public Transform Content = null;
    [TransformPath("ScrollView/Viewport/Item")]
    public Transform Item = null;

    [TransformPath("DateDialog")]
    public Transform DateDialog = null;
    [TransformPath("DateDialog/Close")]
    public UIMessageButton Dialog_Close = null;
    [TransformPath("DateDialog/BG/Name/Text")]
    public Text Dialog_Name = null;
    [TransformPath("DateDialog/BG/JainJie")]
    public Text Dialog_JainJie = null;

    [TransformPath("DateDialog/BG/Start/date")]
    public Text Dialog_Start = null;
    [TransformPath("DateDialog/BG/End/date")]
    public Text Dialog_End = null;
    [TransformPath("DateDialog/BG/Birth/date")]
    public Text Dialog_Birth = null;
    [TransformPath("DateDialog/BG/ManDate/date")]
    public Text Dialog_ManDate = null;
    [TransformPath("DateDialog/BG/WomanDate/date")]
    public Text Dialog_WomanDate = null;

    [TransformPath("DateDialog/BG/UseBaZi")]
    public Toggle Dialog_UseBaZi = null;
    [TransformPath("DateDialog/BG/Sure")]
    public UIMessageButton Dialog_Sure = null;


    /// <summary>
    /// 1 while the Yi tab was last chosen and 2 for the Ji tab; JianTingXianCheng uses it to pick
    /// the YS or the JS list of a day.
    /// </summary>
    int YiJiFlag = 1;
    /// <summary>
    /// Category and label position of the last clicked button. index_i == 0 (the first category)
    /// switches the dialog to separate man and woman dates instead of a single birth date.
    /// </summary>
    int index_i, index_j;
    /// <summary>
    /// str1 and str2 hold the start and end dates as Year-Month-Day, and str3 to str5 also carry
    /// hour:minute; all five are reset each time a label opens the dialog.
    /// </summary>
    private string str1 = "";
    private string str2 = "";
    private string str3 = "";
    private string str4 = "";
    private string str5 = "";
    List<ZeRiChaXunData> DateList;

    /// <summary>
    /// Category order matters, since position 0 gets the two-date layout. Labels pair with terms by
    /// index, e.g. in 生活 index 1 shows 逛街买衣 but searches for 裁衣. Being static, the list is shared
    /// by every instance.
    /// </summary>
    public static List<ZeRiType> ZeRiList = new List<ZeRiType>()
    {
        new ZeRiType("婚姻",new string[]{"结婚大典","安床","求婚","商定亲事","会亲家","换盅"},new string[]{"嫁娶","安床","纳采","结婚","结婚","结婚"}),
        new ZeRiType("生活",new string[]{"求医治病","逛街买衣","清扫房屋","整手足甲","酿酒发酵","会亲友","搬家","入宅","出行","买房",
            "买车","安碓","收养","入学","针灸","理发","扫舍","伐木","栽种","牧养","取鱼","纳畜","打猎","除虫"},
        new string[]{"求医疗病","裁衣","扫舍","整手足甲","酝酿","会亲友","移徙","入宅","出行","修置产室","经络","安碓",
            "进人口","入学","针刺","剃头","扫舍","伐木","栽种","牧养","取鱼","纳畜","畋猎","捕捉"}),
        new ZeRiType("建筑",new string[]{"动土","破土","开渠","穿井","修造","鼓铸","筑堤","竖柱上梁","补垣","平治道涂","修饰垣墙",
            "修仓库","破屋坏垣","补垣塞穴","翻修屋顶"},new string[]{"动土","破土","开渠","穿井","修造","鼓铸","筑堤","竖柱","补垣","平治道涂","修饰垣墙",
                "修仓库","破屋坏垣","补垣塞穴","苫盖"}),
        new ZeRiType("工商",new string[]{ "开市","立券交易","纳财","出货","上官赴任","基层视察","策划提案","上册受封","开仓库"},
        new string[]{"开市","立券交易","纳财","出货财","上官赴任","临政亲民","上表章","上册受封","开仓库"}),
        new ZeRiType("祭祀",new string[]{ "祭祀","沐浴","祈福","安葬","启攒","求嗣","就职典礼"},
        new string[]{"祭祀","沐浴","祈福","安葬","启攒","求嗣","袭爵受封"}),
    };

    /// <summary>
    /// Assigned in Init, so it holds whichever instance initialised last.
    /// </summary>
    public static Window_ZeRiChaXun _thisPage;

    public Window_ZeRiChaXun(string path)
      : base(path)
    {

    }
    /// <summary>
    /// Runs the one-time setup: theme colours, tab and back buttons, then one card per category
    /// holding one button per label, each registering the full dialog logic.
    /// </summary>
    public override void Init()
    {
        _thisPage = this;
        base.Init();

        // Theme colour comes from the saved SkinColor preference, falling back to the given hex,
        // and tints the status bar, title bar and tab underline.
        Color theme = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = theme;
        TitleBar.color = theme;
        Line.GetComponent<RawImage>().color = theme;

        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });

        ChaYi.AddClickEvent(ClickYi, null);
        ChaJi.AddClickEvent(ClickJi, null);

        // Each card is a clone of the Item template and must contain children named Title, type
        // (the button template) and Types (the button container).
        for (int i = 0; i < ZeRiList.Count; i++)
        {
            Transform titems = GameObject.Instantiate(Item);
            titems.Find("Title").GetComponent<Text>().text = ZeRiList[i].title;
            Transform typeItem = titems.Find("type");
            Transform types = titems.Find("Types");
            for (int j = 0; j < ZeRiList[i].type.Length; j++)
            {
                Transform type = GameObject.Instantiate(typeItem);

                type.GetChild(0).GetComponent<Text>().text = ZeRiList[i].type[j];

                // The position arrives as the message string registered with this handler, "i,j",
                // and is split back apart. Clicking the third 婚姻 button passes "0,2", giving
                // index_i 0, index_j 2 and the term 纳采. Capturing the for-loop variables i and j
                // in the lambda instead would give every button the values left after the loops
                // end.
                type.GetComponent<UIMessageButton>().AddClickEvent(delegate (object obj)
                {
                    string[] index = obj.ToString().Split(',');
                    index_i = int.Parse(index[0]);
                    index_j = int.Parse(index[1]);
                    // str3 to str5 get a fixed parseable date because JianTingXianCheng parses all
                    // three even when no birth date was picked.
                    str1 = ""; str2 = ""; str3 = "2020-11-11"; str4 = "2020-11-11"; str5 = "2020-11-11";
                    DateList = new List<ZeRiChaXunData>();
                    // The fields go back to the placeholder colour and text.
                    // HandleGetIsBuyZeRuChaXun detects an unfilled field by comparing against this
                    // exact placeholder text, so the two literals must stay identical.
                    Dialog_Start.color = CommonUtil.HexToColor("888888");
                    Dialog_End.color = CommonUtil.HexToColor("888888");
                    Dialog_Birth.color = CommonUtil.HexToColor("888888");
                    Dialog_ManDate.color = CommonUtil.HexToColor("888888");
                    Dialog_WomanDate.color = CommonUtil.HexToColor("888888");
                    Dialog_Start.text = "请选择日期";
                    Dialog_End.text = "请选择日期";
                    Dialog_Birth.text = "请选择日期";
                    Dialog_ManDate.text = "请选择日期";
                    Dialog_WomanDate.text = "请选择日期";
                    //开启弹窗
                    DateDialog.gameObject.SetActive(true);
                    // The term is passed wrapped in single quotes, but the returned dictionary is
                    // indexed by the bare term. A term with no entry makes the indexer throw
                    // KeyNotFoundException.
                    Dictionary<string, string> YiJiMeanings = DbData.GetYiJiJieShi("'" + ZeRiList[index_i].value[index_j] + "'");
                    Dialog_Name.text = ZeRiList[index_i].type[index_j];
                    Dialog_JainJie.text = YiJiMeanings[ZeRiList[index_i].value[index_j]];
                    // Rows are shown or hidden through each Text's parent. Category 0 uses the man
                    // and woman rows, and every other category uses the birth row; either set
                    // appears only while the toggle is on.
                    if (index_i == 0)
                    {
                        Dialog_Birth.transform.parent.gameObject.SetActive(false);
                        if (Dialog_UseBaZi.isOn)
                        {
                            Dialog_ManDate.transform.parent.gameObject.SetActive(true);
                            Dialog_WomanDate.transform.parent.gameObject.SetActive(true);
                        }
                        else
                        {
                            Dialog_ManDate.transform.parent.gameObject.SetActive(false);
                            Dialog_WomanDate.transform.parent.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        Dialog_ManDate.transform.parent.gameObject.SetActive(false);
                        Dialog_WomanDate.transform.parent.gameObject.SetActive(false);
                        if (Dialog_UseBaZi.isOn)
                        {
                            Dialog_Birth.transform.parent.gameObject.SetActive(true);
                        }
                        else
                        {
                            Dialog_Birth.transform.parent.gameObject.SetActive(false);
                        }
                    }
                    // The toggle is shared by all labels, so old listeners are cleared before
                    // adding one. The new listener reads index_i when the toggle changes, so it
                    // follows the latest clicked category.
                    Dialog_UseBaZi.onValueChanged.RemoveAllListeners();
                    Dialog_UseBaZi.onValueChanged.AddListener(delegate (bool value)
                    {
                        if (value)
                        {
                            if (index_i == 0)
                            {
                                Dialog_ManDate.transform.parent.gameObject.SetActive(true);
                                Dialog_WomanDate.transform.parent.gameObject.SetActive(true);
                            }
                            else
                            {
                                Dialog_Birth.transform.parent.gameObject.SetActive(true);
                            }

                        }
                        else
                        {
                            if (index_i == 0)
                            {
                                Dialog_ManDate.transform.parent.gameObject.SetActive(false);
                                Dialog_WomanDate.transform.parent.gameObject.SetActive(false);
                            }
                            else
                            {
                                Dialog_Birth.transform.parent.gameObject.SetActive(false);
                            }
                        }

                    });
                    // Every dialog button is cleared before being rewired, so handlers from
                    // earlier opens do not fire alongside the new ones.
                    Dialog_Close.GetComponent<UIMessageButton>().RemoveClickEvents();
                    Dialog_Start.GetComponent<UIMessageButton>().RemoveClickEvents();
                    Dialog_End.GetComponent<UIMessageButton>().RemoveClickEvents();
                    Dialog_Birth.GetComponent<UIMessageButton>().RemoveClickEvents();
                    Dialog_ManDate.GetComponent<UIMessageButton>().RemoveClickEvents();
                    Dialog_WomanDate.GetComponent<UIMessageButton>().RemoveClickEvents();
                    Dialog_Sure.GetComponent<UIMessageButton>().RemoveClickEvents();
                    Dialog_Close.GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        DateDialog.gameObject.SetActive(false);
                    });
                    // Each click creates a fresh picker and sets GainDataAction before
                    // Init(this.Transform). Both branches convert the pick through
                    // GongNongLiZhuanHuan and store its solar Date as Year-Month-Day with no zero
                    // padding. The lunar branch, taken when SelectedRiLi equals the 农历 literal,
                    // uses nSelectedMonth2, nSelectedDay2 and isRunYue. The solar branch joins the
                    // g* parts into a string for Convert.ToDateTime.
                    Dialog_Start.GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        ChooseGongNongLi chooseRiLi = new ChooseGongNongLi();
                        chooseRiLi.GainDataAction = () =>
                        {
                            if (chooseRiLi.SelectedRiLi == "农历")
                            {
                                GongNongLiZhuanHuan ss = new GongNongLiZhuanHuan(int.Parse(chooseRiLi.nSelectedYear), chooseRiLi.nSelectedMonth2, chooseRiLi.nSelectedDay2, chooseRiLi.isRunYue);
                                this.str1 = ss.Date.Year + "-" + ss.Date.Month + "-" + ss.Date.Day;
                                Dialog_Start.color = CommonUtil.HexToColor("323232");
                                Dialog_Start.text = chooseRiLi.nSelectedYear + "年" + chooseRiLi.nSelectedMonth + "月" + chooseRiLi.nSelectedDay + chooseRiLi.nSelectedHour + "时" + chooseRiLi.nSelectedMinute + "分";
                            }
                            else
                            {
                                GongNongLiZhuanHuan ss = new GongNongLiZhuanHuan(Convert.ToDateTime(chooseRiLi.gSelectedYear + "-" + chooseRiLi.gSelectedMonth + "-" + chooseRiLi.gSelectedDay));
                                this.str1 = ss.Date.Year + "-" + ss.Date.Month + "-" + ss.Date.Day;
                                Dialog_Start.color = CommonUtil.HexToColor("323232");
                                Dialog_Start.text = chooseRiLi.gSelectedYear + "年" + chooseRiLi.gSelectedMonth + "月" + chooseRiLi.gSelectedDay + "日" + chooseRiLi.gSelectedHour + "时" + chooseRiLi.gSelectedMinute + "分";
                            }
                        };
                        chooseRiLi.Init(this.Transform);
                    });
                    // Same flow as the start picker, but writes str2 and the end field.
                    Dialog_End.GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        ChooseGongNongLi chooseRiLi = new ChooseGongNongLi();
                        chooseRiLi.GainDataAction = () =>
                        {
                            if (chooseRiLi.SelectedRiLi == "农历")
                            {
                                GongNongLiZhuanHuan ss = new GongNongLiZhuanHuan(int.Parse(chooseRiLi.nSelectedYear), chooseRiLi.nSelectedMonth2, chooseRiLi.nSelectedDay2, chooseRiLi.isRunYue);
                                this.str2 = ss.Date.Year + "-" + ss.Date.Month + "-" + ss.Date.Day;
                                Dialog_End.color = CommonUtil.HexToColor("323232");
                                Dialog_End.text = chooseRiLi.nSelectedYear + "年" + chooseRiLi.nSelectedMonth + "月" + chooseRiLi.nSelectedDay + chooseRiLi.nSelectedHour + "时" + chooseRiLi.nSelectedMinute + "分";
                            }
                            else
                            {
                                GongNongLiZhuanHuan ss = new GongNongLiZhuanHuan(Convert.ToDateTime(chooseRiLi.gSelectedYear + "-" + chooseRiLi.gSelectedMonth + "-" + chooseRiLi.gSelectedDay));
                                this.str2 = ss.Date.Year + "-" + ss.Date.Month + "-" + ss.Date.Day;
                                Dialog_End.color = CommonUtil.HexToColor("323232");
                                Dialog_End.text = chooseRiLi.gSelectedYear + "年" + chooseRiLi.gSelectedMonth + "月" + chooseRiLi.gSelectedDay + "日" + chooseRiLi.gSelectedHour + "时" + chooseRiLi.gSelectedMinute + "分";
                            }
                        };
                        chooseRiLi.Init(this.Transform);
                    });
                    // Like the start picker, but str3 also gets " hour:minute". In the lunar
                    // branch the last character of nSelectedHour is dropped before use, while the
                    // solar branch uses gSelectedHour as it is; the result must remain parseable
                    // by DateTime.Parse in JianTingXianCheng.
                    Dialog_Birth.GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        ChooseGongNongLi chooseRiLi = new ChooseGongNongLi();
                        chooseRiLi.GainDataAction = () =>
                        {
                            if (chooseRiLi.SelectedRiLi == "农历")
                            {
                                GongNongLiZhuanHuan ss = new GongNongLiZhuanHuan(int.Parse(chooseRiLi.nSelectedYear), chooseRiLi.nSelectedMonth2, chooseRiLi.nSelectedDay2, chooseRiLi.isRunYue);
                                this.str3 = ss.Date.Year + "-" + ss.Date.Month + "-" + ss.Date.Day + " " + chooseRiLi.nSelectedHour.Substring(0, chooseRiLi.nSelectedHour.Length - 1) + ":" + chooseRiLi.nSelectedMinute;
                                Dialog_Birth.color = CommonUtil.HexToColor("323232");
                                Dialog_Birth.text = chooseRiLi.nSelectedYear + "年" + chooseRiLi.nSelectedMonth + "月" + chooseRiLi.nSelectedDay + chooseRiLi.nSelectedHour + "时" + chooseRiLi.nSelectedMinute + "分";
                            }
                            else
                            {
                                GongNongLiZhuanHuan ss = new GongNongLiZhuanHuan(Convert.ToDateTime(chooseRiLi.gSelectedYear + "-" + chooseRiLi.gSelectedMonth + "-" + chooseRiLi.gSelectedDay));
                                this.str3 = ss.Date.Year + "-" + ss.Date.Month + "-" + ss.Date.Day + " " + chooseRiLi.gSelectedHour + ":" + chooseRiLi.gSelectedMinute;
                                Dialog_Birth.color = CommonUtil.HexToColor("323232");
                                Dialog_Birth.text = chooseRiLi.gSelectedYear + "年" + chooseRiLi.gSelectedMonth + "月" + chooseRiLi.gSelectedDay + "日" + chooseRiLi.gSelectedHour + "时" + chooseRiLi.gSelectedMinute + "分";
                            }
                        };
                        chooseRiLi.Init(this.Transform);
                    });
                    // Same as the birth picker, writing str4 for the man's date.
                    Dialog_ManDate.GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        ChooseGongNongLi chooseRiLi = new ChooseGongNongLi();
                        chooseRiLi.GainDataAction = () =>
                        {
                            if (chooseRiLi.SelectedRiLi == "农历")
                            {
                                GongNongLiZhuanHuan ss = new GongNongLiZhuanHuan(int.Parse(chooseRiLi.nSelectedYear), chooseRiLi.nSelectedMonth2, chooseRiLi.nSelectedDay2, chooseRiLi.isRunYue);
                                this.str4 = ss.Date.Year + "-" + ss.Date.Month + "-" + ss.Date.Day + " " + chooseRiLi.nSelectedHour.Substring(0, chooseRiLi.nSelectedHour.Length - 1) + ":" + chooseRiLi.nSelectedMinute;
                                Dialog_ManDate.color = CommonUtil.HexToColor("323232");
                                Dialog_ManDate.text = chooseRiLi.nSelectedYear + "年" + chooseRiLi.nSelectedMonth + "月" + chooseRiLi.nSelectedDay + chooseRiLi.nSelectedHour + "时" + chooseRiLi.nSelectedMinute + "分";
                            }
                            else
                            {
                                GongNongLiZhuanHuan ss = new GongNongLiZhuanHuan(Convert.ToDateTime(chooseRiLi.gSelectedYear + "-" + chooseRiLi.gSelectedMonth + "-" + chooseRiLi.gSelectedDay));
                                this.str4 = ss.Date.Year + "-" + ss.Date.Month + "-" + ss.Date.Day + " " + chooseRiLi.gSelectedHour + ":" + chooseRiLi.gSelectedMinute;
                                Dialog_ManDate.color = CommonUtil.HexToColor("323232");
                                Dialog_ManDate.text = chooseRiLi.gSelectedYear + "年" + chooseRiLi.gSelectedMonth + "月" + chooseRiLi.gSelectedDay + "日" + chooseRiLi.gSelectedHour + "时" + chooseRiLi.gSelectedMinute + "分";
                            }
                        };
                        chooseRiLi.Init(this.Transform);
                    });
                    // Same as the birth picker, writing str5 for the woman's date.
                    Dialog_WomanDate.GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        ChooseGongNongLi chooseRiLi = new ChooseGongNongLi();
                        chooseRiLi.GainDataAction = () =>
                        {
                            if (chooseRiLi.SelectedRiLi == "农历")
                            {
                                GongNongLiZhuanHuan ss = new GongNongLiZhuanHuan(int.Parse(chooseRiLi.nSelectedYear), chooseRiLi.nSelectedMonth2, chooseRiLi.nSelectedDay2, chooseRiLi.isRunYue);
                                this.str5 = ss.Date.Year + "-" + ss.Date.Month + "-" + ss.Date.Day + " " + chooseRiLi.nSelectedHour.Substring(0, chooseRiLi.nSelectedHour.Length - 1) + ":" + chooseRiLi.nSelectedMinute;
                                Dialog_WomanDate.color = CommonUtil.HexToColor("323232");
                                Dialog_WomanDate.text = chooseRiLi.nSelectedYear + "年" + chooseRiLi.nSelectedMonth + "月" + chooseRiLi.nSelectedDay + chooseRiLi.nSelectedHour + "时" + chooseRiLi.nSelectedMinute + "分";
                            }
                            else
                            {
                                GongNongLiZhuanHuan ss = new GongNongLiZhuanHuan(Convert.ToDateTime(chooseRiLi.gSelectedYear + "-" + chooseRiLi.gSelectedMonth + "-" + chooseRiLi.gSelectedDay));
                                this.str5 = ss.Date.Year + "-" + ss.Date.Month + "-" + ss.Date.Day + " " + chooseRiLi.gSelectedHour + ":" + chooseRiLi.gSelectedMinute;
                                Dialog_WomanDate.color = CommonUtil.HexToColor("323232");
                                Dialog_WomanDate.text = chooseRiLi.gSelectedYear + "年" + chooseRiLi.gSelectedMonth + "月" + chooseRiLi.gSelectedDay + "日" + chooseRiLi.gSelectedHour + "时" + chooseRiLi.gSelectedMinute + "分";
                            }
                        };
                        chooseRiLi.Init(this.Transform);
                    });

                    // Sure only sends the purchase check; the field checks run afterwards, when
                    // HandleGetIsBuyZeRuChaXun sees a success code.
                    Dialog_Sure.GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        ConnecteManager.ShowNotice("正在计算相关数据");
                        GetIsBuyZeRuChaXun();
                    });
                    // Rebuilds the layout of the dialog's second child in the same frame, so rows
                    // shown or hidden above take effect at once.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(DateDialog.GetChild(1).GetComponent<RectTransform>());
                }, i + "," + j);
                // The clone is activated and parented with worldPositionStays false so it follows
                // the container's layout.
                type.gameObject.SetActive(true);
                type.SetParent(types, false);
            }
            titems.gameObject.SetActive(true);
            titems.SetParent(Content, false);
        }
    }

    /// <summary>
    /// Slides the underline to local x -180 over 0.3 s, colours the Yi tab and every card title,
    /// then sets YiJiFlag to 1. Titles are reached as child 0 of each card, so Title must remain
    /// the first child of the Item template.
    /// </summary>
    void ClickYi(object _Message)
    {
        this.Line.DOLocalMoveX(-180, 0.3f, false);
        Color YiColor = CommonUtil.HexToColor("167330");
        ChaYi.GetComponent<Text>().color = YiColor;
        ChaJi.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
        for (int i = 0; i < Content.childCount; i++)
        {
            Content.GetChild(i).GetChild(0).GetComponent<Text>().color = YiColor;
        }
        YiJiFlag = 1;
    }
    /// <summary>
    /// Mirror of ClickYi: moves the underline to x 180, uses the Ji colour and sets YiJiFlag to 2.
    /// </summary>
    void ClickJi(object _Message)
    {
        this.Line.DOLocalMoveX(180, 0.3f, false);
        Color JiColor = CommonUtil.HexToColor("e81123");
        ChaYi.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
        ChaJi.GetComponent<Text>().color = JiColor;
        for (int i = 0; i < Content.childCount; i++)
        {
            Content.GetChild(i).GetChild(0).GetComponent<Text>().color = JiColor;
        }
        YiJiFlag = 2;
    }

    /// <summary>
    /// Posts the user id to the purchase-check endpoint with a null third argument.
    /// </summary>
    private void GetIsBuyZeRuChaXun()
    {
        string param = string.Format("Uid={0}", UserData.instance.UserId);
        HttpHelper.instance.RequestPost("jc/GetIsBuyZeRiChaXun", param, null);
    }
    /// <summary>
    /// ReturnCode 0 goes on to validation and the search, 1 opens the VIP dialog, and any other
    /// code toasts the server message. The notice shown by Sure is hidden first in every case.
    /// </summary>
    public void HandleGetIsBuyZeRuChaXun(ApiResult data)
    {
        GameObject vipDialog;
        ConnecteManager.HideNotice();
        switch (data.ReturnCode)
        {
            case 0:
                // Checks run in order, start, end, then birth data only while the toggle is on,
                // and the first empty field stops the flow with a toast. Category 0 needs both the
                // man's and the woman's date.
                if (Dialog_Start.text == "请选择日期")
                {
                    CommonUtil.Toast("请选择开始时间");
                    return;
                }
                if (Dialog_End.text == "请选择日期")
                {
                    CommonUtil.Toast("请选择结束时间");
                    return;
                }
                if (Dialog_UseBaZi.isOn)
                {
                    if (index_i == 0)
                    {
                        if (Dialog_ManDate.text == "请选择日期")
                        {
                            CommonUtil.Toast("请选择男方生辰");
                            return;
                        }
                        if (Dialog_WomanDate.text == "请选择日期")
                        {
                            CommonUtil.Toast("请选择女方生辰");
                            return;
                        }
                    }
                    else
                    {
                        if (Dialog_Birth.text == "请选择日期")
                        {
                            CommonUtil.Toast("请选择出生日期");
                            return;
                        }
                    }
                }
                // The day count in nums[0] is computed before the order check, and start after end
                // is rejected. A gap of exactly 365 still passes, and because the scan includes
                // both ends it covers up to 366 days.
                DateTime times1 = DateTime.Parse(str1);
                DateTime times2 = DateTime.Parse(str2);
                int[] nums = CommonUtil.CalculationDate(times1, times2, global::CommonUtil.diffResultFormat.dd);
                Debug.LogError("天数" + nums[0]);
                if (times1 > times2)
                {
                    CommonUtil.Toast("开始时间大于结束时间");
                    return;
                }
                if (nums[0] > 365)
                {
                    CommonUtil.Toast("您输入的时间差超过1年");
                    return;
                }
                ConnecteManager.ShowNotice("正在计算相关数据");
                // The coroutine is registered under a name, and its completion action stops it
                // again by looking up the ID for that name.
                IEnumeratorTool.StartCoroutine(JianTingXianCheng(nums, times1, () =>
                {
                    IEnumeratorTool.StopCoroutine(IEnumeratorTool.GetIenumeratorID("ZeRiChaXunJiSuanShuJu"));
                }), "ZeRiChaXunJiSuanShuJu");
                break;
            // Shows the server message in a VipDialog prefab. The YuanBao button buys and then
            // closes the dialog, HuiYuan opens HuiYuanOrder and leaves the dialog in place, and
            // tapping the dialog root closes it.
            case 1:
                vipDialog = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "VipDialog"));
                vipDialog.transform.SetParent(Transform, false);
                vipDialog.transform.Find("BG/Content").GetComponent<Text>().text = data.ReturnMessage;
                vipDialog.transform.Find("BG/Function/YuanBao").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    BuyZeRiChaXun();
                    GameObject.Destroy(vipDialog);
                });
                vipDialog.transform.Find("BG/Function/HuiYuan").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    CommonUtil.NextPage("HuiYuanOrder");
                });
                vipDialog.GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    GameObject.Destroy(vipDialog);
                });
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    /// <summary>
    /// All day checks run before the first yield, so the whole scan finishes in the coroutine's
    /// first step. Rows are loaded once with GetAllYiJi, then the loop runs num[0] + 1 times, from
    /// date forward one day at a time. If num[0] is 0, only the start day is checked.
    /// </summary>
    IEnumerator JianTingXianCheng(int[] num, DateTime date, Action action)
    {
        List<ZeRiChaXunData> dateList = new List<ZeRiChaXunData>();
        List<YiJiAllData> yiJiAllList = DbData.GetAllYiJi();
        ChineseDateTime chineseDateTime = null;
        for (int j = 0; j <= num[0]; j++)
        {
            chineseDateTime = new ChineseDateTime(date);
            string NGZ = chineseDateTime.GetEraYear();
            string YGZ = chineseDateTime.GetEraMonth();
            string RGZ = chineseDateTime.GetEraDay();
            string SGZ = chineseDateTime.GetEraHour();
            // A row matches when its YDZ equals the second character of the month string and its
            // RGZ equals the whole day string. Find returns the first such row, or null, which
            // skips the day.
            YiJiAllData date1 = yiJiAllList.Find(F => F.YDZ == YGZ[1].ToString() && F.RGZ == RGZ);
            if (date1 != null)
            {
                // The term must equal one entry of YS (宜) or JS (忌) exactly.
                if (YiJiFlag == 1 && MyLinq.Count(date1.YS, C => C == ZeRiList[index_i].value[index_j]) > 0)
                {
                    dateList.Add(new ZeRiChaXunData { ZRSJ = chineseDateTime, BZSJ = new BaZiShuJuModel() { NGZ = NGZ, YGZ = YGZ, RGZ = RGZ, SGZ = SGZ } });
                }
                if (YiJiFlag == 2 && MyLinq.Count(date1.JS, C => C == ZeRiList[index_i].value[index_j]) > 0)
                {
                    dateList.Add(new ZeRiChaXunData { ZRSJ = chineseDateTime, BZSJ = new BaZiShuJuModel() { NGZ = NGZ, YGZ = YGZ, RGZ = RGZ, SGZ = SGZ } });
                }
            }
            // Advancing here, after both checks, keeps the day count equal to the loop count.
            date = date.AddDays(1);
        }
        // Results are sorted by each entry's ZRSJ date, and every selection is stored in UserData
        // before NextPage, so ZeRiListPage can read them when it opens. str3 to str5 are parsed
        // unconditionally, which relies on the defaults set when the dialog opened.
        UserData.instance.ZeRiDateList = MyLinq.MyOrderBy(dateList, O => O.ZRSJ.GetDateTime(), null);
        UserData.instance.ZeRiYiJiFlag = YiJiFlag;
        UserData.instance.ZeRiTypeFlag = index_i;
        UserData.instance.ZeRiTypeContent = Dialog_Name.text;
        UserData.instance.IsUseBaZi = Dialog_UseBaZi.isOn;
        UserData.instance.ZeRiBirth = new GongNongLiZhuanHuan(DateTime.Parse(str3));
        UserData.instance.ZeRiManDate = new GongNongLiZhuanHuan(DateTime.Parse(str4));
        UserData.instance.ZeRiWomanDate = new GongNongLiZhuanHuan(DateTime.Parse(str5));
        CommonUtil.NextPage("ZeRiListPage");
        // Yields once, then runs the completion action that stops the named coroutine.
        yield return null;
        action.Invoke();
    }

    /// <summary>
    /// Sends the purchase with zfType fixed at 0 and sbType 1 on Android or 2 on any other
    /// platform.
    /// </summary>
    private void BuyZeRiChaXun()
    {
        int device = Application.platform == RuntimePlatform.Android ? 1 : 2;
        string param = string.Format("Uid={0}&zfType={1}&sbType={2}"
                                    , UserData.instance.UserId, 0, device);
        HttpHelper.instance.RequestPost("jc/UserBuyZeRiChaXun", param, null);
    }
    /// <summary>
    /// On code 0 the returned ReturnData is parsed as the new Yuanbao balance; int.Parse throws if
    /// it is not an integer. Any other code only toasts the server message.
    /// </summary>
    public void HandleBuyZeRiChaXun(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                CommonUtil.Toast(data.ReturnMessage);
                UserData.instance.Yuanbao = int.Parse(data.ReturnData);
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }
    /// <summary>
    /// Destroy, Close and Update only call the base implementation; the window adds no behaviour of
    /// its own to them.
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
}
