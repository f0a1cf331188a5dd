/*
 * Shows the solar-term table for a year in window 64, drawn from the cached jc/GetErShiSiJieQi
 * JSON on first load. Tapping the title opens a year dialog that posts a request for another year.
 * ScreenView_ErSiJieQi routes the responses through the static _thisPage to
 * HandleErShiSiJieQiList, which redraws the table on code 0 and opens a purchase dialog on code 1.
 * Choosing to buy there posts jc/UserBuyErShiSiJieQiBiao, and HandleBuyErShiSiJieQiBiao stores the
 * returned Yuanbao. Each redraw clears Content, then adds a header, one row per entry and an intro
 * block, in that order.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.UI;
using ResourceMgr = BDFramework.ResourceMgr;

[UI(64, "Windows/ErSiJieQi")]
public class Window_ErSiJieQi : AWindow
{
    [TransformPath("StatusBar")] public RawImage StatusBar;
    [TransformPath("TitleBar")] public RawImage TitleBar;
    [TransformPath("TitleBar/back")] public UIMessageButton btn_back;
    [TransformPath("TitleBar/title")] public Text text_title;
    [TransformPath("ScrollView/Viewport/Content")] public Transform rect_JieQiContent;
    [TransformPath("ScrollView/Viewport/JieQiGe")] public RawImage rect_ErShiSiJieQiGe;
    [TransformPath("ScrollView/Viewport/Item")] public Transform rect_JieQiItem;
    [TransformPath("ScrollView/Viewport/JieShao")] public Transform rect_JieQiJieShao;

    /// <summary>
    /// Assigned first in Init; the response callbacks bound in ScreenView_ErSiJieQi call through
    /// it, so it must be set before any response arrives.
    /// </summary>
    public static Window_ErSiJieQi _thisPage;
    /// <summary>
    /// Indexed by item.XQ, so XQ must lie in 0..6, where 0 selects the first entry.
    /// </summary>
    string[] XING_QI_SHU_JU = { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
    public Window_ErSiJieQi(string path) : base(path)
    {
    }

    /// <summary>
    /// Read from PlayerPrefs once when the window is constructed, with a default hex value; a later
    /// change to SkinColor does not reach this instance.
    /// </summary>
    Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
    public override void Init()
    {
        _thisPage = this;
        base.Init();
        //////状态栏//////
        StatusBar.color = skinColor;
        //////标题栏//////
        TitleBar.color = skinColor;
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        // The title Text also carries a UIMessageButton, which makes the year in the title
        // tappable.
        text_title.GetComponent<UIMessageButton>().AddClickEvent(ClickTitle);
    }

    public override void FirstLoadData()
    {
        // Expects the cached data for this route to be a JSON list with at least one entry,
        // because the redraw reads the first element.
        List<ErShiSiJieQiBiaoResult> resultList = JsonMapper.ToObject<List<ErShiSiJieQiBiaoResult>>(NetMessage.GetDataManager<string>("jc/GetErShiSiJieQi", false));
        XuanRanJieQiList(resultList);
        base.FirstLoadData();
    }

    private void ClickTitle(object _Message)
    {
        GameObject inputYear = GameObject.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "InputYear"));
        inputYear.transform.SetParent(Transform, false);
        inputYear.transform.Find("Title").GetComponent<RawImage>().color = skinColor;
        InputField input = inputYear.transform.Find("Type/input").GetComponent<InputField>();
        inputYear.transform.Find("Operation/Cencle").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            GameObject.Destroy(inputYear);
        });
        inputYear.transform.Find("Operation/Sure").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            int year;
            // Only whole numbers from 1 to 9999 are accepted; e.g. "500" sends a request and
            // closes the dialog, while "0" or "abc" show a toast and keep the dialog open.
            if (int.TryParse(input.text, out year) && year >= 1 && year <= 9999)
            {
                GetErShiSiJieQiList(year);
                GameObject.Destroy(inputYear);
            }
            else
            {
                CommonUtil.Toast("请输入1-9999年");
            }
        });
    }
    private void XuanRanJieQiList(List<ErShiSiJieQiBiaoResult> resultList)
    {
        // Unity's Destroy is deferred to the end of the frame, so childCount stays the same during
        // this loop and every old child is removed by index.
        for (int i = 0; i < rect_JieQiContent.childCount; i++)
        {
            GameObject.Destroy(rect_JieQiContent.GetChild(i).gameObject);
        }
        // The title year comes from the first entry, so an empty list throws here before anything
        // is added.
        text_title.text = string.Format("二十四节气 {0}年", resultList[0].SSN);

        // The templates live under Viewport, outside Content; each one is cloned, activated and
        // parented without keeping its world position.
        Transform yentran_titleItem = GameObject.Instantiate(rect_ErShiSiJieQiGe.transform);
        yentran_titleItem.gameObject.SetActive(true);
        yentran_titleItem.SetParent(rect_JieQiContent, false);

        foreach (ErShiSiJieQiBiaoResult item in resultList)
        {
            Transform yentran_item = GameObject.Instantiate(rect_JieQiItem.transform);
            yentran_item.gameObject.SetActive(true);
            yentran_item.SetParent(rect_JieQiContent, false);

            yentran_item.Find("nian").GetComponent<Text>().text = item.SSN + "年";
            yentran_item.Find("jieqi").GetComponent<Text>().text = ErShiSiJieQiYanSeArr(item);
            // Each pillar is coloured by CommonUtil; for the hour only the character at index 1 of
            // SGZ is shown, so SGZ needs at least two characters.
            yentran_item.Find("jieqili").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(item.BZSJ.NGZ) + "年" + CommonUtil.BaZiYanSeSheZhiStr(item.BZSJ.YGZ) + "月" + CommonUtil.BaZiYanSeSheZhiStr(item.BZSJ.RGZ) + "日" + CommonUtil.BaZiYanSeSheZhiStr(item.BZSJ.SGZ[1].ToString()) + "时";
            // A leap-month prefix is added when RYZT is true; the lunar month and day are followed
            // by the hour of the Gregorian JQSJ.
            yentran_item.Find("nongli/Text").GetComponent<Text>().text = string.Format("{0}{1}月{2}日{3}时", item.NLSJ.RYZT ? "闰" : string.Empty, item.NLSJ.NLY, item.NLSJ.NLR, item.JQSJ.Hour);
            // Month through second are zero-padded to two digits, e.g. month 3 shows as "03".
            yentran_item.Find("gongli/Text").GetComponent<Text>().text = string.Format("{0}年{1:00}月{2:00}日{3:00}时{4:00}分{5:00}秒", item.JQSJ.Year, item.JQSJ.Month, item.JQSJ.Day, item.JQSJ.Hour, item.JQSJ.Minute, item.JQSJ.Second);
            yentran_item.Find("xingqi").GetComponent<Text>().text = XING_QI_SHU_JU[item.XQ];

            // Each row's handler captures its own item and looks up a page address by JQMC; a name
            // that no case matches leaves Url empty, and that empty address is still passed to
            // WebviewPage.
            yentran_item.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                string Url = "";
                switch (item.JQMC)
                {
                    case "立春":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/lichun.html";
                        break;
                    case "雨水":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/yushui.html";
                        break;
                    case "惊蛰":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/jingzhe.html";
                        break;
                    case "春分":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/chunfen.html";
                        break;
                    case "清明":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/qingming.html";
                        break;
                    case "谷雨":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/guyu.html";
                        break;
                    case "立夏":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/lixia.html";
                        break;
                    case "小满":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/xiaoman.html";
                        break;
                    case "芒种":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/mangzhong.html";
                        break;
                    case "夏至":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/xiazhi.html";
                        break;
                    case "小暑":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/xiaoshu.html";
                        break;
                    case "大暑":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/dashu.html";
                        break;
                    case "立秋":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/liqiu.html";
                        break;
                    case "处暑":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/chushu.html";
                        break;
                    case "白露":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/bailu.html";
                        break;
                    case "秋分":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/qiufen.html";
                        break;
                    case "寒露":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/hanlu.html";
                        break;
                    case "霜降":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/shuangjiang.html";
                        break;
                    case "立冬":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/lidong.html";
                        break;
                    case "小雪":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/xiaoxue.html";
                        break;
                    case "大雪":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/daxue.html";
                        break;
                    case "冬至":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/dongzhi.html";
                        break;
                    case "小寒":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/xiaohan.html";
                        break;
                    case "大寒":
                        Url = "http://files.almanac-app.example/files/Unity/AppWeb/dahan.html";
                        break;
                }
                Debug.LogError("节气 " + item.JQMC);
                UserData.instance.WebViewTitle = "二十四节气";
                UserData.instance.WebViewUrl = Url;
                CommonUtil.NextPage("WebviewPage");
            });
        }

        Transform yentran_jieshao = GameObject.Instantiate(rect_JieQiJieShao.transform);
        yentran_jieshao.gameObject.SetActive(true);
        yentran_jieshao.SetParent(rect_JieQiContent, false);
    }

    /// <summary>
    /// Wraps the name in a rich-text color tag, and names grouped under the same hex share a color;
    /// a name that matches no case returns an empty string, so the row's term cell stays blank.
    /// </summary>
    public static string ErShiSiJieQiYanSeArr(ErShiSiJieQiBiaoResult item)
    {
        string str = "";
        switch (item.JQMC)
        {
            case "立春":
                str = "<color=#2cbf0e>" + item.JQMC + "</color>";
                break;
            case "雨水":
                str = "<color=#2cbf0e>" + item.JQMC + "</color>";
                break;
            case "惊蛰":
                str = "<color=#2cbf0e>" + item.JQMC + "</color>";
                break;
            case "春分":
                str = "<color=#2cbf0e>" + item.JQMC + "</color>";
                break;
            case "清明":
                str = "<color=#c58b54>" + item.JQMC + "</color>";
                break;
            case "谷雨":
                str = "<color=#c58b54>" + item.JQMC + "</color>";
                break;
            case "立夏":
                str = "<color=#ef0808>" + item.JQMC + "</color>";
                break;
            case "小满":
                str = "<color=#ef0808>" + item.JQMC + "</color>";
                break;
            case "芒种":
                str = "<color=#ef0808>" + item.JQMC + "</color>";
                break;
            case "夏至":
                str = "<color=#ef0808>" + item.JQMC + "</color>";
                break;
            case "小暑":
                str = "<color=#c58b54>" + item.JQMC + "</color>";
                break;
            case "大暑":
                str = "<color=#c58b54>" + item.JQMC + "</color>";
                break;
            case "立秋":
                str = "<color=#f5c234>" + item.JQMC + "</color>";
                break;
            case "处暑":
                str = "<color=#f5c234>" + item.JQMC + "</color>";
                break;
            case "白露":
                str = "<color=#f5c234>" + item.JQMC + "</color>";
                break;
            case "秋分":
                str = "<color=#f5c234>" + item.JQMC + "</color>";
                break;
            case "寒露":
                str = "<color=#c58b54>" + item.JQMC + "</color>";
                break;
            case "霜降":
                str = "<color=#c58b54>" + item.JQMC + "</color>";
                break;
            case "立冬":
                str = "<color=#40bbc9>" + item.JQMC + "</color>";
                break;
            case "小雪":
                str = "<color=#40bbc9>" + item.JQMC + "</color>";
                break;
            case "大雪":
                str = "<color=#40bbc9>" + item.JQMC + "</color>";
                break;
            case "冬至":
                str = "<color=#40bbc9>" + item.JQMC + "</color>";
                break;
            case "小寒":
                str = "<color=#c58b54>" + item.JQMC + "</color>";
                break;
            case "大寒":
                str = "<color=#c58b54>" + item.JQMC + "</color>";
                break;
        }
        return str;
    }

    private void GetErShiSiJieQiList(int Year)
    {
        // The response is delivered through the jc/GetErShiSiJieQi binding in ScreenView_ErSiJieQi
        // to HandleErShiSiJieQiList.
        HttpHelper.instance.RequestPost("jc/GetErShiSiJieQi", string.Format("Uid={0}&Year={1}", UserData.instance.UserId, Year));
    }

    public void HandleErShiSiJieQiList(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                XuanRanJieQiList(JsonMapper.ToObject<List<ErShiSiJieQiBiaoResult>>(data.ReturnData));
                break;
            // Shows ReturnMessage in the dialog. YuanBao buys and closes it; HuiYuan opens the
            // membership order page and leaves it open; tapping the dialog's own button closes it.
            case 1:
                GameObject vipDialog = GameObject.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "VipDialog"));
                vipDialog.transform.SetParent(Transform, false);
                vipDialog.transform.Find("BG/Content").GetComponent<Text>().text = data.ReturnMessage;
                vipDialog.transform.Find("BG/Function/YuanBao").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    BuyErShiSiJieQiBiao();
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

    private void BuyErShiSiJieQiBiao()
    {
        // sbType is 1 on Android and 2 on any other platform; zfType is always sent as 0.
        int sbType = (Application.platform == RuntimePlatform.Android ? 1 : 2);
        HttpHelper.instance.RequestPost("jc/UserBuyErShiSiJieQiBiao", string.Format("uid={0}&zfType={1}&sbType={2}", UserData.instance.UserId, 0, sbType));
    }

    public void HandleBuyErShiSiJieQiBiao(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                CommonUtil.Toast(data.ReturnMessage);
                // On success ReturnData must be an integer string, which becomes the new Yuanbao
                // value; int.Parse throws on anything else.
                UserData.instance.Yuanbao = int.Parse(data.ReturnData);
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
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
}
