/*
 * Backs the auspicious-date result page, which is registered as page 60 and built once, in
 * Window_ZeRiListPage.Init. The screen view loads window 60 and shows it on the bottom layer. When
 * the user's birth data is in use, Init first clones a personal-info card from the PersionInfo
 * template: two cards when the type flag is 0, otherwise one. It then clones one DateInfo card per
 * entry in UserData's date list. Each card is filled from the entry's solar date, its stem-branch
 * pillars and DbData lookups. A red label shows the first unlucky-day rule that matches.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static CommonUtil;
using BDFramework;
using BDFramework.Configure;
using BDFramework.UI;
using BDFramework.ScreenView;
using ResourceMgr = BDFramework.ResourceMgr;

[ScreenView("ZeRiListPage", false)]
public class ScreenView_ZeRiListPage : IScreenView
{
    //名称
    public string Name
    {
        get;
        private set;
    }
    //是否加载
    public bool IsLoad
    {
        get;
        private set;
    }
    //起始制定
    public void BeginExit()
    {
        IsLoad = false;
        // The id 60 used here and in BeginInit must match the one in the UI attribute on
        // Window_ZeRiListPage.
        UIManager.instance.UnLoadWindows(60);
    }
    //起始制定
    public void BeginInit(bool IsLoadPage = true)
    {
        // LoadWindows runs whatever the flag is, so passing false loads window 60 without showing
        // it, and IsLoad records which of the two happened.
        IsLoad = IsLoadPage;
        //UI管理器加载UI
        UIManager.instance.LoadWindows(60, true);
        //是否加载
        if (IsLoadPage)
            UIManager.instance.ShowWindow(60, true, UILayer.Bottom);

		Debug.Log("进入  ZeRiListPage");
    }

    //防止屏蔽代码的方法
    public void ScreenViewCodeBinding()
    {
    }
}

/// <summary>
/// Each TransformPath field below is bound to the child at that path inside the prefab loaded for
/// id 60.
/// </summary>
[UI(60, "Windows/ZeRiListPage")]
public class Window_ZeRiListPage : AWindow
{
    //0----------------绑定的工具---------------
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("TitleBar/title")]
    public Text text_title;

    [TransformPath("ScrollView/Viewport/Content")]
    public Transform Content;

    /// <summary>
    /// PersionInfo and DateInfo are used only as templates: Init clones them, activates each clone
    /// and parents it to Content, so the templates themselves are never filled.
    /// </summary>
    [TransformPath("ScrollView/Viewport/PersionInfo")]
    public RawImage PersionInfo;
    [TransformPath("ScrollView/Viewport/DateInfo")]
    public RawImage DateInfo;


    //1--------------------构造方法-----------------------
    public Window_ZeRiListPage(string path) : base(path)
    {
    }

    //2---------------------具体方法-------------------------

    //初始化方法
    public override void Init()
    {
        base.Init();

        // The shared offline notice is hidden only if it exists, so the page still opens when it
        // was never created.
        if (ConnecteManager.OffLineNotice != null)
        {
            ConnecteManager.OffLineNotice.SetActive(false);
        }

        // The saved skin color tints both bars, and the fixed hex value is used when no color has
        // been saved.
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        // The title is set before the date loop because every date card copies it into its 宜/忌
        // line.
        text_title.text = UserData.instance.ZeRiTypeContent;

        //生成个人信息
        if(UserData.instance.IsUseBaZi)
        {
            // With flag 0, the man's card is added first and the woman's second, each with its own
            // gender passed to ChaXunMingGong. Any other value gives a single card from ZeRiBirth,
            // treated as male.
            if(UserData.instance.ZeRiTypeFlag==0)
            {
                var jiben = UnityEngine.Object.Instantiate<RawImage>(PersionInfo).transform;
                jiben.gameObject.SetActive(true);
                // Passing false keeps the clone's local layout from the prefab instead of its
                // world position, so it fits the content layout.
                jiben.SetParent(Content, false);
                var m = UserData.instance.ZeRiManDate;
                Debug.LogError("****  "+m.Date.Year+"-"+ m.Date.Month+ "-"+ m.Date.Day + "-"+ m.Date.Hour);
                jiben.Find("icon").GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicHead",m.Animal.ToString());
                jiben.Find("sx").GetComponent<Text>().text = "<color=#AE7D34>生肖：</color> "+ m.AnimalString;
                jiben.Find("mg").GetComponent<Text>().text = "<color=#AE7D34>命宫：</color> "+ NativeData.ChaXunMingGong(m.Date.Year, m.Date.Month, m.Date.Day,"男");
                // Each pillar prints its first and second characters; the fourth part is computed
                // by NativeData from the day's first character and the birth hour.
                jiben.Find("bz").GetComponent<Text>().text = "<color=#AE7D34>八字：</color> "+ m.GanZhiYearString[0]+""+ m.GanZhiYearString[1]+"  "+ m.GanZhiMonthString[0] + "" + m.GanZhiMonthString[1] + "  "+ m.GanZhiDayString[0]+""+ m.GanZhiDayString[1] + "  " + NativeData.GanZhiDayString(m.GanZhiDayString[0].ToString(), m.Date.Hour);

                var jiben2 = UnityEngine.Object.Instantiate<RawImage>(PersionInfo).transform;
                jiben2.gameObject.SetActive(true);
                jiben2.SetParent(Content, false);
                var m1 = UserData.instance.ZeRiWomanDate;
                jiben2.Find("icon").GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicHead", m1.Animal.ToString());
                jiben2.Find("sx").GetComponent<Text>().text = "<color=#AE7D34>生肖：</color> " + m1.AnimalString;
                jiben2.Find("mg").GetComponent<Text>().text = "<color=#AE7D34>命宫：</color> " + NativeData.ChaXunMingGong(m1.Date.Year, m1.Date.Month, m1.Date.Day, "女");
                jiben2.Find("bz").GetComponent<Text>().text = "<color=#AE7D34>八字：</color> " + m1.GanZhiYearString[0] + "" + m1.GanZhiYearString[1] + "  " + m1.GanZhiMonthString[0] + "" + m1.GanZhiMonthString[1] + "  " + m1.GanZhiDayString[0] + "" + m1.GanZhiDayString[1] + "  " + NativeData.GanZhiDayString(m1.GanZhiDayString[0].ToString(), m1.Date.Hour);
            }
            else
            {
                var jiben3 = UnityEngine.Object.Instantiate<RawImage>(PersionInfo).transform;
                jiben3.gameObject.SetActive(true);
                jiben3.SetParent(Content, false);
                var m2 = UserData.instance.ZeRiBirth;
                jiben3.Find("icon").GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicHead", m2.Animal.ToString());
                jiben3.Find("sx").GetComponent<Text>().text = "<color=#AE7D34>生肖：</color> " + m2.AnimalString;
                jiben3.Find("mg").GetComponent<Text>().text = "<color=#AE7D34>命宫：</color> " + NativeData.ChaXunMingGong(m2.Date.Year, m2.Date.Month, m2.Date.Day, "男");
                jiben3.Find("bz").GetComponent<Text>().text = "<color=#AE7D34>八字：</color> " + m2.GanZhiYearString[0] + "" + m2.GanZhiYearString[1] + "  " + m2.GanZhiMonthString[0] + "" + m2.GanZhiMonthString[1] + "  " + m2.GanZhiDayString[0] + "" + m2.GanZhiDayString[1]  + "  " + NativeData.GanZhiDayString(m2.GanZhiDayString[0].ToString(), m2.Date.Hour);
            }
        }

        // An empty date list produces no date cards. The red variable is reassigned on every
        // iteration, so no label leaks from one card into the next.
        var timeinfo = UserData.instance.ZeRiDateList;
        var red = string.Empty;
        for(int i=0;i<timeinfo.Count;i++)
        {
            var tran = UnityEngine.Object.Instantiate<RawImage>(DateInfo).transform;
            tran.gameObject.SetActive(true);
            tran.SetParent(Content, false);
            //时间信息
            var huangheidao = DbData.GetHuangHeiDao(timeinfo[i].BZSJ.YGZ[1].ToString(), timeinfo[i].BZSJ.RGZ[1].ToString());
            var shiershen = DbData.GetShiErShen(timeinfo[i].BZSJ.YGZ[1].ToString(), timeinfo[i].BZSJ.RGZ[1].ToString());
            var ebaxiu = DbData.GetErBaXiu(timeinfo[i].BZSJ.RGZ[1].ToString(), ((int)timeinfo[i].ZRSJ.GetDateTime().DayOfWeek).ToString());
            tran.Find("NianYue").GetComponent<Text>().text =timeinfo[i].ZRSJ.GetDateTime().Year+"年"+ timeinfo[i].ZRSJ.GetDateTime().Month + "月";
            tran.Find("Ri").GetComponent<Text>().text = timeinfo[i].ZRSJ.GetDateTime().Day.ToString();
            // A flag of 1 prefixes 宜; any other value prefixes 忌.
            tran.Find("YiJi").GetComponent<Text>().text = UserData.instance.ZeRiYiJiFlag==1?"宜："+ this.text_title.text:"忌：" + this.text_title.text;
            tran.Find("NianYueRi").GetComponent<Text>().text = timeinfo[i].BZSJ.NGZ + "年" + timeinfo[i].ZRSJ.ToChineseString("Md");
            tran.Find("XingQi").GetComponent<Text>().text = timeinfo[i].ZRSJ.ChineseWeek;
            tran.Find("GanZhi").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(timeinfo[i].BZSJ.NGZ) + "年" + CommonUtil.BaZiYanSeSheZhiStr(timeinfo[i].BZSJ.YGZ) + "月" + CommonUtil.BaZiYanSeSheZhiStr(timeinfo[i].BZSJ.RGZ) + "日";
            tran.Find("XingShen").GetComponent<Text>().text = "<color=#AE7D34>星神：</color> " + huangheidao.xs;
            tran.Find("ShiErShen").GetComponent<Text>().text = "<color=#AE7D34>十二神：</color> " + shiershen.zw;
            tran.Find("ErBaXiu").GetComponent<Text>().text = "<color=#AE7D34>廿八宿：</color> " + ebaxiu.xx;
            // Only the first matching rule is shown: a day that is both 红沙日 and 四废日 shows 红沙日. The
            // last two checks call the same lookup, first with the year's second character and
            // then with the month's.
            if(DbData.GetHongShaRi(timeinfo[i].BZSJ.YGZ[1].ToString(), timeinfo[i].BZSJ.RGZ[1].ToString()))
            {
                red = "红沙日";
            }else if(DbData.GetJueYanHuoRi(timeinfo[i].BZSJ.YGZ[1].ToString(), timeinfo[i].BZSJ.RGZ))
            {
                red = "绝烟火日";
            }else if(DbData.GetShangShuoRi(timeinfo[i].BZSJ.NGZ[0].ToString(), timeinfo[i].BZSJ.RGZ))
            {
                red = "上朔日";
            }
            else if (DbData.GetShiEDaBaiRi(timeinfo[i].BZSJ.NGZ, timeinfo[i].BZSJ.RGZ))
            {
                red = "十恶大败日";
            }else if (DbData.GetSiFeiRi(timeinfo[i].BZSJ.YGZ[1].ToString(), timeinfo[i].BZSJ.RGZ))
            {
                red = "四废日";
            }
            else if (DbData.GetYangGongShiSanJi(timeinfo[i].BZSJ.YGZ[1].ToString(), timeinfo[i].ZRSJ.ToChineseString("d")))
            {
                red = "杨公十三忌";
            }else if (DbData.GetSuiPoYuePo(timeinfo[i].BZSJ.NGZ[1].ToString(), timeinfo[i].BZSJ.RGZ[1].ToString()))
            {
                red = "日值岁破";
            }else if (DbData.GetSuiPoYuePo(timeinfo[i].BZSJ.YGZ[1].ToString(), timeinfo[i].BZSJ.RGZ[1].ToString()))
            {
                red = "日值月破";
            }
            else
            {
                red = string.Empty;
            }
            // When no rule matches, the label gets an empty red color tag plus a space.
            tran.Find("FanYiJi").GetComponent<Text>().text = "<color=#E20C0C>"+red+"</color> ";
        }
    }

    //销毁方法
    public override void Destroy()
    {
        // Destroy, Close and Update add nothing and just call the AWindow base.
        base.Destroy();
    }

    //关闭方法
    public override void Close()
    {
        base.Close();
    }

    //每帧调用
    public override void Update()
    {
        base.Update();
    }
}
